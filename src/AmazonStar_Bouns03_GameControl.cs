using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The sun temple's third stage: two statues, one of which holds the sun (on to the temple's last
/// prize) and the other the way out. A pick opens the picked statue on the symbol the server drew;
/// after the sun the last prize is opened by itself (the server's level 3 pick, answered with level
/// 4 through AfterGetLevel5FromServer), and the end of the round closes the bonus.
/// </summary>
public class AmazonStar_Bouns03_GameControl : AmazonStar_Bouns_GameControlTemplate {

	public AmazonStar_Bouns03_StatueControl[] m_statues;
	public AudioClip m_bgm;

	/// <summary>This stage's index in the bonus manager's stage list.</summary>
	int LevelIndex
	{
		get { return System.Array.IndexOf(m_bounsManager.m_bounsLvControl, this); }
	}

	/// <summary>Shows the stage with its statues closed (or as the server keeps them) and unlocked.</summary>
	public override void LevelBegin(bool needWaitTransform)
	{
		gameObject.SetActive(true);
		if (m_listOfResultNow == null || m_listOfResultNow.Count != m_statues.Length)
		{
			List<int> closed = new List<int>();
			for (int i = 0; i < m_statues.Length; i++)
			{
				closed.Add(AmazonStar_Protocol.SYMBOL_SUNTEMPLE_0);
			}
			m_listOfResultNow = closed;
		}
		for (int i = 0; i < m_statues.Length; i++)
		{
			AmazonStar_Bouns03_StatueControl statue = m_statues[i];
			int id = i;
			statue.m_ID = id;
			statue.m_bouns03_GameControl = this;
			if (statue.m_spriteAnimeTool == null)
			{
				statue.m_spriteAnimeTool = statue.GetComponent<AmazonStar_UISpriteAnimation>();
			}
			UIEventListener.Get(statue.m_Button.gameObject).onClick = go => OnSymbolClick(id);
			int symbol = m_listOfResultNow[i];
			int clip = (symbol == AmazonStar_Protocol.SYMBOL_SUNTEMPLE_0) ? 0 : symbol - 30;
			statue.PlaySymbolAnime(false, AmazonStar_Define.BounsGame_SymbolAnime[clip], false, false);
		}
		UnLockAllBtn();
	}

	public override void LockAllBtn()
	{
		for (int i = 0; i < m_statues.Length; i++)
		{
			m_statues[i].m_Button.isEnabled = false;
		}
	}

	public override void UnLockAllBtn()
	{
		for (int i = 0; i < m_statues.Length; i++)
		{
			m_statues[i].m_Button.isEnabled = true;
		}
	}

	public override void OnSymbolClick(int ID)
	{
		base.OnSymbolClick(ID);
		m_bounsManager.OnSymbolClick(LevelIndex, ID);
	}

	/// <summary>
	/// Opens the picked statue and shows this pick's win; then the round ends, the last prize is
	/// picked (after the sun), or the other statues can be picked.
	/// </summary>
	public override void ShowEffect(bool nextStage, bool isGameOver, int winInThisSelect)
	{
		_openSelected(winInThisSelect, () =>
		{
			if (isGameOver)
			{
				EndStage();
			}
			else if (nextStage)
			{
				GoNextStage();
			}
			else
			{
				m_listOfResultNow = m_listOfResultNext;
				UnLockAllBtn();
			}
		});
	}

	/// <summary>The temple's last prize: the server's pick on level 3, opened on the same statue.</summary>
	public void AfterGetLevel5FromServer(int win)
	{
		_openSelected(win, EndStage);
	}

	/// <summary>The sun leads on to the last prize, which the stage asks for by itself.</summary>
	public override void GoNextStage()
	{
		m_bounsManager.isSelectSettle = false;
		AmazonStar_Join_Send.Instance.Send_SunTempleSelect(mIndexOfSelect);
	}

	public override void EndStage()
	{
		m_bounsManager.EndBouns();
	}

	public override void ResetStage()
	{
		base.ResetStage();
		m_listOfResultNow = null;
		m_listOfResultNext = null;
		mIndexOfSelect = -1;
		gameObject.SetActive(false);
	}

	public override void PlayBGM()
	{
		if (isCanPlaySound)
		{
			m_bounsManager.m_GameManager.GlobalResource.SoundManager.Play(m_bgm, true);
		}
	}

	void _openSelected(int win, AmazonStar_Bouns_SymbolControlTemplate.bounsSCcallBack done)
	{
		int index = System.Math.Min(System.Math.Max(mIndexOfSelect, 0), m_statues.Length - 1);
		int symbol = AmazonStar_GameData.m_SunTemple.m_iSymbol;
		AmazonStar_Bouns03_StatueControl statue = m_statues[index];
		statue.bounsSCAnimeDone = () =>
		{
			statue.bounsSCAnimeDone = null;
			UILabel label = m_bounsManager.m_gObjLabelOfThisWin.GetComponent<UILabel>();
			label.text = win.ToString("N0");
			label.alpha = 1f;
			done();
		};
		statue.PlaySymbolAnime(false, AmazonStar_Define.BounsGame_SymbolAnime[System.Math.Min(System.Math.Max(symbol - 30, 0), AmazonStar_Define.BounsGame_SymbolAnime.Length - 1)], true);
	}
}
