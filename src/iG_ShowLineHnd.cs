/*
 * Shows or hides payline objects by index, where the order of m_vecGoLine defines the index.
 * ShowLine skips null entries, and clear deactivates every active line.
 */
using UnityEngine;
using System.Collections.Generic;

public class iG_ShowLineHnd : MonoBehaviour
{
	public List<GameObject>		m_vecGoLine;

	// Use this for initialization
	void Awake()
	{
		if( m_vecGoLine.Count == 0)
		{
			Debug.LogError("請將line照順序拖曳到List中!");
		}
	}

	void Start ()
	{
		this.enabled = false;
	}

	public void ShowLine( int index , bool bShow = true)
	{
		if( m_vecGoLine[index] != null)
		{
			// Passing false for bShow hides one line without affecting the others.
			m_vecGoLine[index].SetActive( bShow);	
		}
	}

	public void clear()
	{
		int		count = m_vecGoLine.Count;
		
		for( int i = 0 ; i < count ; ++i){
			if( m_vecGoLine[i].activeInHierarchy){
				m_vecGoLine[i].SetActive( false);	
			}
		}
	}
}
