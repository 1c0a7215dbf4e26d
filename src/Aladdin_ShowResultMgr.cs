/*
 * Plays back a spin's winning pay lines on screen and keeps a running win total. showLineResult
 * starts a coroutine that steps through the win lines one at a time. Each step lights one line,
 * its symbols and its number marker, and adds that line's win to the total shown on the slot bar.
 * Afterwards it lights all winning lines together, plays one symbol voice and, if the game data
 * reports a scatter win, shows it. m_iTotalWin persists between playbacks; clear resets it only in
 * the base game, and RecoverTotalWin overwrites it. Status 0 reads
 * Aladdin_GameData.m_mainReelFace, and any other status reads m_vecMainReelFace.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Aladdin_ShowResultMgr : MonoBehaviour {
	
	public Aladdin_LineShow LineShow;
	public Aladdin_HitBox HitBox;
	
	Aladdin_GlobalResource GlobalResourceMgr;	// instance

	Aladdin_SoundMgr SoundMgr;

	/// <summary>
	/// Holds the single running result coroutine, so a new showLineResult or a clear can stop it
	/// before anything else is drawn.
	/// </summary>
	IEnumerator m_coroutine;

	private bool m_bLoopPlayResult;

	/// <summary>
	/// Seconds each line stays highlighted when status is 0; the free-game value below is used for
	/// any other status.
	/// </summary>
	private float m_fShowLineTime = 0.5f;

	float m_fFreeGameShowLineTime = 0.3f;

	public float m_fShowResultTime = 3.0f;	

	public delegate void cbPerLine(int index);

	public delegate void cbFunc();

	public cbPerLine m_showLineCb = null;	

	public cbFunc m_showLineFinishCb = null;

	private cbFunc m_callback;

	/// <summary>
	/// Sum of the line and scatter wins shown so far; it carries over between playbacks until it is
	/// cleared or recovered.
	/// </summary>
	private int m_iTotalWin;

	// Use this for initialization
	void Start () {
		GlobalResourceMgr = Aladdin_GlobalResource.Instance;
		SoundMgr = GlobalResourceMgr.SoundMgr;
	}

	// Update is called once per frame
	void Update () {	
		
	}

	public void clear(){
		LineShow.clear();
		HitBox.clear();
		// FreeToBase
		if (Aladdin_GameData.m_NowStatus == 0) {
			// The total is zeroed only when status is 0, so in free games wins keep adding up
			// across spins.
			m_iTotalWin =0;
		}
		HitBox.SymbolDark(false);
		m_bLoopPlayResult = false;
		// Stopping the coroutine here keeps a playback in progress from relighting lines after the
		// reset.
		if(m_coroutine != null)
			StopCoroutine(m_coroutine);
	}
	
	/// <summary>
	/// Replaces both callbacks and restarts playback from the first line. A playback still running
	/// is stopped, so it never reaches its finish callback.
	/// </summary>
	public void showLineResult(List<int> vecMainFace, List<iG12_WinLine> vecWinLine, cbFunc cbShowLine = null, cbPerLine cbShowPerLine = null)
	{
		m_showLineFinishCb = cbShowLine;
		m_showLineCb = cbShowPerLine;
		
		if(m_coroutine != null)
			StopCoroutine(m_coroutine);
		
		m_coroutine = onShowLineResult(vecMainFace, vecWinLine);
		StartCoroutine(m_coroutine);
	}

	private IEnumerator onShowLineResult(List<int> vecMainFace, List<iG12_WinLine> vecWinLine)
	{
		// With an empty vecWinLine the step loop is skipped, and playback goes straight to the
		// summary and scatter steps.
		int len = vecWinLine.Count;

		for(int i=0;i<len;i++){
			// Each step first darkens every symbol and all 20 markers, then relights only the
			// current line, so at most one line is lit at a time.
			HitBox.SymbolDark(true);
			for(int j=0;j<20;j++){
				GlobalResourceMgr.NumMarkMgr.NumMark[j].showLineMark(Aladdin_LineMark.emLineMarkType.Dark);
			}
			// Hides the line drawn in the previous step; the first step has none to hide.
			if (i>0){
				LineShow.ShowLine(vecWinLine[i-1].m_lineIndex,false);
			}
			iG12_WinLine line = vecWinLine[i];
			LineShow.ShowLine(line.m_lineIndex);
			SoundMgr.Play(SoundMgr.VOICE_SHOW_LINE);
			HitBox.showLineGrid(line.m_lineIndex, line.m_isSymbolWin,vecMainFace, false);
			// The total grows step by step, so the slot bar counts up. For example, line wins of
			// 50 and 30 show 50 and then 80, on top of any earlier total.
			m_iTotalWin += line.m_lineWin;
			GlobalResourceMgr.SlotBar.SetWinMoneyNow(m_iTotalWin);
			GlobalResourceMgr.NumMarkMgr.NumMark[line.m_lineIndex].showLineMark(Aladdin_LineMark.emLineMarkType.Light);
			if (Aladdin_GameData.m_NowStatus == 0){
				yield return new WaitForSeconds (m_fShowLineTime);
			}else{
				yield return new WaitForSeconds(m_fFreeGameShowLineTime);
			}
		}

		// After the step loop, every winning line's grid and marker is lit at once, passing true
		// as the last argument instead of false.
		LineShow.clear();
		HitBox.clear();
		GlobalResourceMgr.NumMarkMgr._Dark();
		// -- play the result that doesn't hit symbol no.
		for(int i=0;i<vecWinLine.Count;i++){
			iG12_WinLine line = vecWinLine[i];
			HitBox.showLineGrid(line.m_lineIndex, line.m_isSymbolWin,vecMainFace, true); 
			GlobalResourceMgr.NumMarkMgr.NumMark[line.m_lineIndex].showLineMark(Aladdin_LineMark.emLineMarkType.Light);
		}

		//-------------------------------------- symbol sound - stage-20
		if (Aladdin_GameData.m_NowStatus == 0) {
			// Status 1 plays the symbol voice only when m_iFreeMysteryWin is 0; any other status
			// plays none.
			PlaySoundForSymbol();
		}else if(Aladdin_GameData.m_NowStatus == 1 && Aladdin_GameData.m_iFreeMysteryWin == 0){
			FreeGamePlaySoundForSymbol();
		}

		//-------------------------------------- bg - stage-17
		if (Aladdin_GameData.m_iScatterWin > 0) {
			// Only the base game waits 1 s and plays the scatter voice; in other statuses the
			// scatter display follows immediately.
			if (Aladdin_GameData.m_NowStatus == 0) {
				yield return new WaitForSeconds (1f);
				SoundMgr.Play(SoundMgr.VOICE_FREEGAME_SHOW_BG);
			}
			HitBox.SymbolDark(true);
			HitBox.clear();
			GlobalResourceMgr.NumMarkMgr._Dark();
			ShowScatterAni ();
			// The scatter win is added after all line wins, so the slot bar ends on the line wins
			// plus the scatter win.
			ShowScatterWin ();
		}

		// Runs only when playback reaches its end; a playback stopped by clear or by a newer call
		// skips it.
		if (m_showLineFinishCb != null) {
			m_showLineFinishCb();
		}
	}
	
	/// <summary>
	/// Builds a 15-entry array in which each face cell holding 10 stores its IndexChange position
	/// and every other entry stays -1. It then adds the scatter win to the total. For example, a 10
	/// at face index 3 stores 1 in slot 3.
	/// </summary>
	private void ShowScatterWin() {
		int[] lightScatter = new int[] {-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1};
		if (Aladdin_GameData.m_NowStatus == 0) {
			for (int i = 0; i < Aladdin_GameData.m_mainReelFace.Count; ++i) {
				if (Aladdin_GameData.m_mainReelFace [i] == 10) {
					lightScatter[i] = IndexChange(i);
				}
			}
			HitBox.showScatterWin (lightScatter, false);
			
			m_iTotalWin += Aladdin_GameData.m_iScatterWin;
			
			GlobalResourceMgr.SlotBar.SetWinMoneyNow (m_iTotalWin);
		} else {
			for (int i = 0; i < Aladdin_GameData.m_vecMainReelFace.Count; ++i) {
				if (Aladdin_GameData.m_vecMainReelFace[i] == 10) {
					lightScatter[i] = IndexChange(i);
				}
			}
			HitBox.showScatterWin (lightScatter, false);
			
			m_iTotalWin += Aladdin_GameData.m_iScatterWin;
			
			GlobalResourceMgr.SlotBar.SetWinMoneyNow (m_iTotalWin);
		}
	}

	/// <summary>
	/// For each face cell equal to 10, it passes the whole face to PlayAnimation, which lights
	/// every such cell; further matches repeat the same activation.
	/// </summary>
	private void ShowScatterAni() {
		if (Aladdin_GameData.m_NowStatus == 0) {
			for (int i = 0; i < Aladdin_GameData.m_mainReelFace.Count; ++i) {
				if (Aladdin_GameData.m_mainReelFace [i] == 10) {
					GlobalResourceMgr.SymbolAnimationMgr.PlayAnimation(Aladdin_GameData.m_mainReelFace);
				}
			}
		} else {
			for (int i = 0; i < Aladdin_GameData.m_vecMainReelFace.Count; ++i) {
				if (Aladdin_GameData.m_vecMainReelFace[i] == 10) {
					GlobalResourceMgr.SymbolAnimationMgr.PlayAnimation(Aladdin_GameData.m_vecMainReelFace);
				}
			}
		}
	}
	
	//-------------------------------------- Free Game Symbol Sound - stage-20
	private void FreeGamePlaySoundForSymbol() {
		
		// Among the game's win lines that pass NoNumberSymbol, picks the one with the highest
		// m_lineWin, keeping the earliest line on ties. Then each of its cells with face value 6
		// or 7 plays VOICE_WINC, 8 plays VOICE_WINB and 9 plays VOICE_WINA, so one line can start
		// several sounds.
		bool find = false;
		iG12_WinLine findline = null;
		
		for (int i = 0; i < Aladdin_GameData.m_vecWinLines.Count; ++i) {
			iG12_WinLine line = Aladdin_GameData.m_vecWinLines[i];
			
			if (NoNumberSymbol(line.m_isSymbolWin)) {
				if (findline == null) {
					findline = line;
					find = true;
				} else if (line.m_lineWin > findline.m_lineWin) {
					findline = line;
					find = true;
				}
			}
		}
		
		if (find) {
			for (int i = 0; i < findline.m_isSymbolWin.Count; ++i) {
				int cmp = -1;
				// -1 marks a cell outside the win; any other entry is a grid index that Change
				// converts before the face is read.
				if (findline.m_isSymbolWin [i] != -1) {
					cmp = Change (findline.m_isSymbolWin [i]);
					switch (Aladdin_GameData.m_vecMainReelFace [cmp]) {
					case 6:
						SoundMgr.Play (SoundMgr.VOICE_WINC);
						break;
					case 7:
						SoundMgr.Play (SoundMgr.VOICE_WINC);
						break;
					case 8:
						SoundMgr.Play (SoundMgr.VOICE_WINB);
						break;
					case 9:
						SoundMgr.Play (SoundMgr.VOICE_WINA);
						break;
					}
				}
			}
		}
	}
	
	//-------------------------------------- MainGame Symbol Sound and stage-2
	private void PlaySoundForSymbol() {
		
		// Same selection and sounds as the free-game version, but over m_winLines and
		// m_mainReelFace.
		bool find = false;
		iG12_WinLine findline = null;
		
		for (int i = 0; i < Aladdin_GameData.m_winLines.Count; ++i) {
			iG12_WinLine line = Aladdin_GameData.m_winLines[i];
			
			if (NoNumberSymbol(line.m_isSymbolWin)) {
				if (findline == null) {
					findline = line;
					find = true;
				} else if (line.m_lineWin > findline.m_lineWin) {
					findline = line;
					find = true;
				}
			}
		}
		
		if (find) {
			for (int i = 0; i < findline.m_isSymbolWin.Count; ++i) {
				int cmp = -1;
				if (findline.m_isSymbolWin [i] != -1) {
					cmp = Change (findline.m_isSymbolWin [i]);
					switch (Aladdin_GameData.m_mainReelFace [cmp]) {
					case 6:
						SoundMgr.Play(SoundMgr.VOICE_WINC);
						break;
					case 7:
						SoundMgr.Play(SoundMgr.VOICE_WINC);
						break;
					case 8:
						SoundMgr.Play(SoundMgr.VOICE_WINB);
						break;
					case 9:
						SoundMgr.Play(SoundMgr.VOICE_WINA);
						break;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Returns true as soon as any non -1 cell of the line, converted by Change, holds a face value
	/// from 6 to 9. Returns false if none does, including for an empty list.
	/// </summary>
	private bool NoNumberSymbol(List<sbyte> line) {
		if (Aladdin_GameData.m_NowStatus == 0) {
			for (int i = 0; i < line.Count; ++i) {
				int cmp = -1;
				if (line [i] != -1) {
					cmp = Change(line [i]);
					switch (Aladdin_GameData.m_mainReelFace [cmp]) {
					case 6:
						return true;
					case 7:
						return true;
					case 8:
						return true;
					case 9:
						return true;
					}
				}
			}
			return false;
		} else {
			for (int i = 0; i < line.Count; ++i) {
				int cmp = -1;
				if (line [i] != -1) {
					cmp = Change (line [i]);
					switch (Aladdin_GameData.m_vecMainReelFace [cmp]) {
					case 6:
						return true;
					case 7:
						return true;
					case 8:
						return true;
					case 9:
						return true;
					}
				}
			}
			return false;
		}
	}

	/// <summary>
	/// Resyncs the running total from Aladdin_GameData.m_totalWin, so later line and scatter wins
	/// add on top of it.
	/// </summary>
	public void RecoverTotalWin() {
		m_iTotalWin = Aladdin_GameData.m_totalWin;
	}

	/// <summary>
	/// Maps i = a*5 + b (a in 0..2, b in 0..4) to b*3 + a. For example, 1 gives 3, 5 gives 1 and 8
	/// gives 10. Values outside 0..14 are returned unchanged.
	/// </summary>
	private int Change(int i){
		switch(i){
		case 0:
			i=0;
			break;
		case 1:
			i=3;
			break;
		case 2:
			i=6;
			break;
		case 3:
			i=9;
			break;
		case 4:
			i=12;
			break;
		case 5:
			i=1;
			break;
		case 6:
			i=4;
			break;
		case 7:
			i=7;
			break;
		case 8:
			i=10;
			break;
		case 9:
			i=13;
			break;
		case 10:
			i=2;
			break;
		case 11:
			i=5;
			break;
		case 12:
			i=8;
			break;
		case 13:
			i=11;
			break;
		case 14:
			i=14;
			break;
		}
		return i;
	}

	/// <summary>
	/// Inverse of Change: i = b*3 + a becomes a*5 + b, so 1 gives 5 and 3 gives 1. Values outside
	/// 0..14 pass through unchanged.
	/// </summary>
	private int IndexChange(int i){
		switch (i)
		{
		case 0:
			i=0;
			break;
		case 1:
			i=5;
			break;
		case 2:
			i=10;
			break;
		case 3:
			i=1;
			break;
		case 4:
			i=6;
			break;
		case 5:
			i=11;
			break;
		case 6:
			i=2;
			break;
		case 7:
			i=7;
			break;
		case 8:
			i=12;
			break;
		case 9:
			i=3;
			break;
		case 10:
			i=8;
			break;
		case 11:
			i=13;
			break;
		case 12:
			i=4;
			break;
		case 13:
			i=9;
			break;
		case 14:
			i=14;
			break;
		}
		return i;
	}

}
