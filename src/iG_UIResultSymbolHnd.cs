/*
 * Displays one result symbol, either as a static sprite or as a sprite animation chosen from a
 * configured list of symbol infos. show finds the info by ID and activates the object. It either
 * starts the animation with onSymbolAniEnd as the finish handler or sets the sprite directly.
 * unShow stops and hides it.
 */
using UnityEngine;
using System.Collections.Generic;


public class iG_UIResultSymbolHnd : MonoBehaviour
{
	[System.Serializable]
	public class resultSymbolInfo
	{
		public int		ID;

		public string	SpriteName = string.Empty;

		public string	AnimNamePreFix = string.Empty;

		public bool		isAnimation;
	}

	public delegate void	cbFunc();

	public List<resultSymbolInfo>		m_vecResSymbolInfo;


	private iG_UISpriteAnimation		m_ani;

	private string						m_szNowName;

	private cbFunc						m_callback;

	void Awake()
	{
		if( m_vecResSymbolInfo.Count == 0){
			Debug.LogError("請先設定好所有的SymbolInfo到陣列中");
		}

		m_ani = gameObject.GetComponent<iG_UISpriteAnimation>();
	}

	void Start ()
	{
		this.enabled = false;
	}

	public void unShow()
	{
		m_ani.enabled = false;
		m_ani.ResetToBeginning( false);

		gameObject.SetActive( false);
	}

	public void show( int symbolID , bool playAnim = false , bool bLoop = false , cbFunc callback = null)
	{
		// Awake has not run if the object was never active, so the animation component is fetched
		// here as well.
		if( m_ani == null){
			m_ani = gameObject.GetComponent<iG_UISpriteAnimation>();
		}

		m_callback = callback;

		m_ani.enabled = false;

		resultSymbolInfo		rsh = null;

		if( symbolID >= 0 && symbolID < m_vecResSymbolInfo.Count){
			rsh = m_vecResSymbolInfo[symbolID];
		}

		// The fast path assumes the list index equals the ID; otherwise the list is searched. An
		// unknown ID logs an error and returns without showing anything.
		if( rsh == null || rsh.ID != symbolID){
			int		count = m_vecResSymbolInfo.Count;

			int		targetIndex = -1;

			for( int i = 0 ; i < count ; ++i){
				if( m_vecResSymbolInfo[i].ID == symbolID){
					targetIndex = i;
					break;
				}
			}

			if( targetIndex != -1){
				rsh = m_vecResSymbolInfo[targetIndex];
			}
			else{
				DebugConsole.LogError("指定的symbolID不在設定的資訊當中，請檢查resultSymbolHnd中的ID設定是否正確！");
				return;
			}
		}

		if( playAnim && rsh.isAnimation){
			m_szNowName = rsh.SpriteName;

			m_ani.namePrefix = rsh.AnimNamePreFix;

			m_ani.ResetToBeginning( false);

			m_ani.loop = bLoop;

			m_ani.callWhenFinished = onSymbolAniEnd;

			m_ani.enabled = true;
		}
		else{
			m_ani.ChangeSprite( rsh.SpriteName);
		}

		gameObject.SetActive( true);
	}

	private void onSymbolAniEnd()
	{
		// When the animation ends, the symbol is left on its static sprite before the caller's
		// callback runs.
		m_ani.ChangeSprite( m_szNowName);

		if( m_callback != null){
			m_callback();
		}
	}
}
