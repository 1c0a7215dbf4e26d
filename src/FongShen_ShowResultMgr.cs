/*
 * Drives the win-line display on a 15-cell grid, read as five columns of three, by coordinating
 * frame boxes, line drawings, line-number marks and reel symbol darkening. showLineResult plays
 * each winning line once and, when it finishes, sets m_bLoopPlayResult. showLoopResult will only
 * run once that flag is set. showFinalAllResult lights every winning line at once and then blinks
 * the marks. All three share m_coroutine. clear resets the visuals and drops the flag, so running
 * loops exit at their next check.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using lannelio;

public class FongShen_ShowResultMgr : MonoBehaviour
{	
	public FS_FrameBoxGroupCtrl 	m_FrameBox;
	public FS_LineDrawGroupCtrl  	m_LineDraw;
	public FS_SingleLineNumberGroupCtrl	m_LineNumMark;
	public FS_SpinReelGroupCtrl 	m_ReelGroupCtrl;

	/// <summary>
	/// Tracks the current display coroutine so that clear and the next starter can stop it with
	/// StopCoroutine on the same enumerator.
	/// </summary>
	IEnumerator m_coroutine = null;
	/// <summary>
	/// Set only when the one-pass display ends. It gates showLoopResult and keeps both looping
	/// coroutines alive until clear resets it.
	/// </summary>
	bool m_bLoopPlayResult = false;
	//內部顯示參數
	private float m_fShowLineTime = 0.4f;
	private float m_fShowResultTime = 3f;

    public delegate void cbPerLine(int index);
    public cbPerLine m_showLineCb = null;
    public delegate void cbFunc();
    public cbFunc m_showLineFinishCb = null;
    private cbFunc m_callback = null;

	int[,] m_LinePositionIndex = 
	{
		{1,4,7,10,13},
		{0,3,6,9,12},
		{2,5,8,11,14},
		{0,4,8,10,12},
		{2,4,6,10,14},
		{0,3,7,9,12},
		{2,5,7,11,14},
		{1,3,6,9,13},
		{1,5,8,11,13}
	};	


    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
	}

	//清除
	public void clear()
	{
		HideBoxAndLine();
		m_ReelGroupCtrl.setReelLightSymbol();
		// Clearing the flag ends the loop and blink coroutines at their next while check, even
		// when no coroutine is tracked.
		m_bLoopPlayResult = false;
		if(m_coroutine != null)
		{
			StopCoroutine( m_coroutine );
		}
	}

	//清除中獎線表演
	public void HideBoxAndLine()
	{
		m_FrameBox.HideAllEffect();
		m_LineDraw.HideAllLineDraw();
		m_LineNumMark.showAllLineMarkNormal();
	}

	//單線依序顯示
	public void showLineResult(List<int> vecMainFace, List<iG05_WinLine> vecWinLine, cbFunc cbShowLine = null, cbPerLine cbShowPerLine = null)
	{
		m_showLineFinishCb = cbShowLine;
		m_showLineCb = cbShowPerLine;
		if(m_coroutine != null)
		{
			StopCoroutine( m_coroutine );
		}
		m_coroutine = onShowLineResult(vecMainFace, vecWinLine);
		StartCoroutine( m_coroutine );
	}
	/// <summary>
	/// Reports index i to the per-line callback after each line is drawn, then holds it for 0.4 s.
	/// An empty list sets the flag and fires the finish callback at once.
	/// </summary>
	IEnumerator onShowLineResult(List<int> vecMainFace, List<iG05_WinLine> vecWinLine)
	{
		int len = vecWinLine.Count;
		for(int i=0; i<len; i++)
		{
			m_ReelGroupCtrl.setReelAllDarkSymbol();
			HideBoxAndLine();
			iG05_WinLine line = vecWinLine[i];

			//Set Line Number Show
			m_LineDraw.setLineDrawActive(line.m_iLineIndex, true);
			m_LineNumMark.showAllLineMarkDark();
			m_LineNumMark.showLineMarkLight(line.m_iLineIndex);

			//Set Input Reel Show
			for(int boxIndex=0; boxIndex<5; boxIndex++)
			{
				// Only cells whose m_vecSymbolWin entry is 1 get a frame and are brightened; the
				// rest of the line stays dark.
				if(line.m_vecSymbolWin[boxIndex] == 1)
				{
					//框框特效
					m_FrameBox.setHitBoxActive(m_LinePositionIndex[line.m_iLineIndex, boxIndex], true);
					m_ReelGroupCtrl.setReelDarkSymbol(m_LinePositionIndex[line.m_iLineIndex, boxIndex], false);
				}
			}

			if (m_showLineCb != null)
				m_showLineCb(i);

			yield return new WaitForSeconds(m_fShowLineTime);
		}

		// Set before the finish callback, so the callback can call showLoopResult straight away.
		m_bLoopPlayResult = true;

		if (m_showLineFinishCb != null)
			m_showLineFinishCb();
	}

	//單線中獎依序顯示回圈
	public void showLoopResult(List<int> vecMainFace, List<iG05_WinLine> vecWinLine, cbFunc callback = null)
	{
		// Precondition: showLineResult must have completed, and clear must not have run since.
		if(m_bLoopPlayResult == false)
		{
			Debug.LogError("請先執行showLineResult完成後再呼叫我喔!!");
			return;
		}
		m_callback = callback;
		m_coroutine = onShowLoopResult(vecMainFace, vecWinLine);
		StartCoroutine( m_coroutine );
	}
	/// <summary>
	/// Waits 3 s, then cycles through every line at 0.8 s each (twice m_fShowLineTime) with a 3 s
	/// pause after each round. The callback fires after the first round only, because it is nulled.
	/// For example, with 4 lines the callback fires at 3 + 3.2 + 3 = 9.2 s.
	/// </summary>
	IEnumerator onShowLoopResult(List<int> vecMainFace, List<iG05_WinLine> vecWinLine)
	{
		yield return new WaitForSeconds(m_fShowResultTime);
		int len = vecWinLine.Count;
		while(m_bLoopPlayResult)
		{
			for(int i=0; i<len; i++)
			{
				m_ReelGroupCtrl.setReelAllDarkSymbol();
				HideBoxAndLine();
				iG05_WinLine line = vecWinLine[i];

				//Set Line Number Show
				m_LineDraw.setLineDrawActive(line.m_iLineIndex, true);
				m_LineNumMark.showAllLineMarkDark();
				m_LineNumMark.showLineMarkLight(line.m_iLineIndex);

				//Set Input Reel Show
				for(int boxIndex=0; boxIndex<5; boxIndex++)
				{
					if(line.m_vecSymbolWin[boxIndex] == 1)
					{
						//框框特效
						m_FrameBox.setHitBoxActive(m_LinePositionIndex[line.m_iLineIndex, boxIndex], true);
						m_ReelGroupCtrl.setReelDarkSymbol(m_LinePositionIndex[line.m_iLineIndex, boxIndex], false);
					}
				}

				yield return new WaitForSeconds(m_fShowLineTime*2);
			}
			yield return new WaitForSeconds(m_fShowResultTime);

			if (m_callback != null)
			{
				m_callback();
				m_callback = null;
			}
		}
	}

	//顯示本局總結線
	public void showFinalAllResult(List<int> vecMainFace, List<iG05_WinLine> vecWinLine)
	{
		int len = vecWinLine.Count;
		m_ReelGroupCtrl.setReelAllDarkSymbol();
		HideBoxAndLine();
		m_LineNumMark.showAllLineMarkDark();

		bool[] showReelLight = new bool[15];
		for(int boxIndex=0; boxIndex<15; boxIndex++)
		{
			showReelLight[boxIndex] = false;
		}

		for(int i=0; i<len; i++)
		{
			iG05_WinLine line = vecWinLine[i];
			//Set Line Number Show
			m_LineNumMark.showLineMarkLight(line.m_iLineIndex);
			//Set Input Reel Show
			for(int boxIndex=0; boxIndex<5; boxIndex++)
			{
				if(line.m_vecSymbolWin[boxIndex] == 1)
				{
					//框框特效
					int index = m_LinePositionIndex[line.m_iLineIndex, boxIndex];
					m_ReelGroupCtrl.setReelDarkSymbol(index, false);
					// vecMainFace is indexed by grid cell, so it needs at least 15 entries. A
					// value of 10 also turns on the wild effect for that cell.
					if(vecMainFace[index] == 10)
					{
						m_ReelGroupCtrl.setWildSymbolEftActive(index, true);
					}
					else if(vecMainFace[index] != 9)
					{
						if(showReelLight[index] == false)
						{
							showReelLight[index] = true;
						}
					}
				}
			}
		}

		//展現Light轉數動畫
		if(m_coroutine != null)
		{
			StopCoroutine( m_coroutine );
		}
		m_coroutine = onshowFinalResultLineNumber(vecMainFace, vecWinLine);
		StartCoroutine( m_coroutine );
	}
	/// <summary>
	/// Every 1 s it alternates between all marks dark and the winning marks lit, starting lit. It
	/// exits once m_bLoopPlayResult is false, which happens at once if clear ran before the call.
	/// </summary>
	IEnumerator onshowFinalResultLineNumber(List<int> vecMainFace, List<iG05_WinLine> vecWinLine)
	{
		int len = vecWinLine.Count;
		bool bLightFlag = true;
		while(m_bLoopPlayResult)
		{
			m_LineNumMark.showAllLineMarkDark();
			if(bLightFlag)
			{
				for(int i=0; i<len; i++)
				{
					iG05_WinLine line = vecWinLine[i];
					//Set Line Number Show
					m_LineNumMark.showLineMarkLight(line.m_iLineIndex);
				}
			}
			bLightFlag = !bLightFlag;
			yield return new WaitForSeconds(1);
		}
	}
}
