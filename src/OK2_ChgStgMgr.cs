using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 切換水世界: the sea backgrounds, one per main script. showStage shows the script's background and
/// plays the wave; firing is locked (ChgStgLock) from the fade-out of the last fish until the new
/// stage is shown.
/// </summary>
public class OK2_ChgStgMgr : MonoBehaviour
{
	public List<GameObject> m_vecStage = new List<GameObject>();

	private int m_iStage = -1;

	public int Stage
	{
		get { return m_iStage; }
	}

	void Start()
	{
		enabled = false;
	}

	public void init()
	{
		m_iStage = -1;
	}

	public void clear()
	{
		m_iStage = -1;
	}

	public void showStage( int ScriptID )
	{
		OK2_GlobalResource GlobalResource = OK2_GlobalResource.Instance;
		int stage = m_vecStage.Count > 0 ? ScriptID % m_vecStage.Count : 0;
		for( int i = 0; i < m_vecStage.Count; i++ )
		{
			if( m_vecStage[i] != null )
				m_vecStage[i].SetActive( i == stage );
		}
		if( m_iStage != -1 && m_iStage != stage )
			GlobalResource.SndMgr.Play( GlobalResource.SndMgr.SE_CHANGE_STG );
		m_iStage = stage;
		GlobalResource.FortMgr.ChgStgLock = false;
	}
}
