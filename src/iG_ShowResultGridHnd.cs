/*
 * Highlights the winning cells of a line. Each lineGrid lists, per cell, a frame effect, a result
 * symbol and an index into the mainFace list. The showLine methods clear everything unless told
 * not to, then play frames and show symbols where vecResult holds 1. Awake checks the inspector
 * lists and then calls the virtual init, which is empty here; m_vecLineGrid is not assigned in
 * this class.
 */
using UnityEngine;
using System.Collections.Generic;

public class iG_ShowResultGridHnd : MonoBehaviour
{
	[System.Serializable]
	public class lineGrid
	{
		public List<int>					m_vecMainFaceIndex;

		public List<ParticleAnimationEffect>			m_vecFrame;

		public List<iG_UIResultSymbolHnd>	m_vecSymbol;
	}

	public List<ParticleAnimationEffect>	m_vecEffectFrame;

	public List<iG_UIResultSymbolHnd>		m_vecResultSymbol;

	protected List<lineGrid>				m_vecLineGrid;

	protected virtual void Awake()
	{
		if( m_vecEffectFrame.Count == 0){
			Debug.LogError("請先依照順序設定所有的frame進陣列(順序跟server設定的mainFace順序一樣)");
		}

		if( m_vecResultSymbol.Count == 0){
			Debug.LogError("請先依照順序設定所有報獎Symbol進陣列(順序跟server設定的mainFace順序一樣)");
		}

		init();
	}

	protected virtual void Start ()
	{
		this.enabled = false;
	}

	protected virtual void init()
	{

	}

	public void clear()
	{
		// Both lists are indexed with the frame count, so m_vecResultSymbol needs at least as many
		// entries as m_vecEffectFrame.
		int		count = m_vecEffectFrame.Count;

		for( int i = 0 ; i < count ; ++i){
			m_vecEffectFrame[i].Stop();
			m_vecResultSymbol[i].unShow();
		}
	}

	public void showLineGrid( int lineIndex , List<byte> vecResult , List<int> mainFace , bool playAnim = false , bool bNotClear = false)
	{
		lineGrid				lg = m_vecLineGrid[lineIndex];

		List<ParticleAnimationEffect>	vecFrame = lg.m_vecFrame;

		List<iG_UIResultSymbolHnd>	vecSymbol = lg.m_vecSymbol;

		if( !bNotClear){
			clear();
		}
		
		int		count = vecFrame.Count;
		
		for( int i = 0 ; i < count ; ++i){
			if( vecResult[i] == 1){
				// Stopping first rewinds and hides the effect, so Play, which ignores a running
				// animation, restarts it.
				vecFrame[i].Stop();
				vecFrame[i].Play();
				
				// Example: with m_vecMainFaceIndex[i] = 7 and mainFace[7] = 4, cell i shows symbol
				// ID 4.
				vecSymbol[i].show( mainFace[lg.m_vecMainFaceIndex[i]] , playAnim , false);
			}
		}
	}

	public void showLineFrame( int lineIndex , List<int> vecResult , bool bNotClear = false)
	{
		List<ParticleAnimationEffect>	vecFrame = m_vecLineGrid[lineIndex].m_vecFrame;
		
		if( !bNotClear){
			clear();
		}
		
		int		count = vecFrame.Count;
		
		for( int i = 0 ; i < count ; ++i){
			if( vecResult[i] == 1){
				vecFrame[i].Stop();
				vecFrame[i].Play();
			}
		}
	}

	public void showLineResultSymbol( int lineIndex , List<int> vecResult , List<int> mainFace , bool playAnim = false , bool bNotClear = false)
	{
		lineGrid				lg = m_vecLineGrid[lineIndex];
		
		List<iG_UIResultSymbolHnd>	vecSymbol = lg.m_vecSymbol;
		
		if( !bNotClear){
			clear();
		}
		
		int		count = vecSymbol.Count;
		
		for( int i = 0 ; i < count ; ++i){
			if( vecResult[i] == 1){
				vecSymbol[i].show( mainFace[lg.m_vecMainFaceIndex[i]] , playAnim , false);
			}
		}
	}
}
