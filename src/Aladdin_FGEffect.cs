/*
 * Plays one free-game sprite effect by index and records when it ends; GetIsFinish stays true
 * after any played effect finishes until _init rewinds them all.
 */
using UnityEngine;
public class Aladdin_FGEffect : MonoBehaviour 
{
	
	public iG_UISpriteAnimation[] FreeGameEffect;
	bool m_bFinish;
	void Start () 
	{
	
	}
	
	public void Play(int i)
	{
		FreeGameEffect[i].gameObject.SetActive(true);
		FreeGameEffect[i].callWhenFinished = _finish;
	}
	public void _init()
	{
		for(int i = 0;i<FreeGameEffect.Length;i++)
		{
			FreeGameEffect[i].ResetToBeginning(false);
			FreeGameEffect[i].enabled = true;
		}
		m_bFinish = false;
	}
	
	void _finish()
	{
		m_bFinish = true;
	}
	
	public bool GetIsFinish()
	{
		return m_bFinish;
	}
}
