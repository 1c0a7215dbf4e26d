/*
 * Plays a sequence of swim atlases in turn: each plays once, and its finish callback starts the
 * next one, wrapping around.
 */
using UnityEngine;
using System.Collections.Generic;

public class OK2_fishKillerWhaleHnd : OK2_fishHnd
{
	public List<UIAtlas> m_vecSwimAtlas;
	
	private int m_iIndex;
	
	protected override void Awake()
	{
		base.Awake();
		if(m_vecSwimAtlas.Count == 0)
		{
			Debug.LogError("m_vecSwimAtlas.Count is 0");
		}
	}
	
	public override void Swim()
	{
		_setSwimAtlas();
	}
	
	private void _setSwimAtlas()
	{
		_setAniInfo(m_vecSwimAtlas[m_iIndex], m_aniInfo_Swim);
		m_AniScript.loop = false;
		m_AniScript.callWhenFinished = _setSwimAtlas;
		// Example: with 3 atlases the index runs 0, 1, 2, 0.
		m_iIndex = (m_iIndex + 1) % m_vecSwimAtlas.Count;
	}
}
