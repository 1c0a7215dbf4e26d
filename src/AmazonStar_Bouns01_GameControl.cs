using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The sun temple's first stage: four statues hiding two stars (a prize), the sun (a bigger prize
/// and on to the next stage) and the way out. A pick opens the picked statue on the symbol the
/// server drew and shows its win; after a star the other statues can be picked, after the sun the
/// stage plays its change effect and loads the next level, and the way out closes the bonus.
/// </summary>
public class AmazonStar_Bouns01_GameControl : AmazonStar_Bouns_GameControlTemplate {

	/// <summary>The statues' buttons, each with its sprite and that sprite's AmazonStar_UISpriteAnimation below it.</summary>
	public UIButton[] m_statues;
	/// <summary>The stage change after the sun: shown while its tween plays.</summary>
	public UITweener m_changeEffect;
	public AudioClip m_bgm;

	/// <summary>This stage's index in the bonus manager's stage list.</summary>
	protected int LevelIndex
	{
		get { return System.Array.IndexOf(m_bounsManager.m_bounsLvControl, this); }
	}

	/// <summary>Shows the stage with its statues closed (or as the server keeps them) and unlocked.</summary>
	public override void LevelBegin(bool needWaitTransform)
	{
		gameObject.SetActive(true);
		m_changeEffect.gameObject.SetActive(false);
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
			int id = i;
			UIEventListener.Get(m_statues[i].gameObject).onClick = go => OnSymbolClick(id);
			_playSymbol(i, m_listOfResultNow[i], null);
		}
		UnLockAllBtn();
	}

	public override void LockAllBtn()
	{
		for (int i = 0; i < m_statues.Length; i++)
		{
			m_statues[i].isEnabled = false;
		}
	}

	public override void UnLockAllBtn()
	{
		for (int i = 0; i < m_statues.Length; i++)
		{
			m_statues[i].isEnabled = true;
		}
	}

	public override void OnSymbolClick(int ID)
	{
		base.OnSymbolClick(ID);
		m_bounsManager.OnSymbolClick(LevelIndex, ID);
	}

	/// <summary>
	/// Opens the picked statue and shows this pick's win; then the round ends, the stage changes
	/// (after the sun), or the other statues can be picked.
	/// </summary>
	public override void ShowEffect(bool nextStage, bool isGameOver, int winInThisSelect)
	{
		_playSymbol(mIndexOfSelect, AmazonStar_GameData.m_SunTemple.m_iSymbol, () =>
		{
			UILabel label = m_bounsManager.m_gObjLabelOfThisWin.GetComponent<UILabel>();
			label.text = winInThisSelect.ToString("N0");
			label.alpha = 1f;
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

	public override void GoNextStage()
	{
		StartCoroutine(_changeStage());
	}

	/// <summary>Plays the change effect, then the next level takes the stage's place.</summary>
	IEnumerator _changeStage()
	{
		m_changeEffect.gameObject.SetActive(true);
		m_changeEffect.ResetToBeginning();
		m_changeEffect.PlayForward();
		yield return new WaitForSeconds(m_changeEffect.duration);
		LoadNextLevel();
		gameObject.SetActive(false);
	}

	/// <summary>The second stage follows the first.</summary>
	protected virtual void LoadNextLevel()
	{
		m_bounsManager.LoadBounsLevel(LevelIndex + 1, true);
		if (m_bounsManager.boGame_Lv2_LoadDoneCB != null)
		{
			m_bounsManager.boGame_Lv2_LoadDoneCB();
		}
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

	/// <summary>
	/// Shows a statue on a sun-temple symbol: closed, opened (its clip's last frame), or, with done,
	/// its opening clip played through.
	/// </summary>
	void _playSymbol(int index, int symbol, AmazonStar_UISpriteAnimation.cbFunc done)
	{
		bool closed = symbol == AmazonStar_Protocol.SYMBOL_SUNTEMPLE_0;
		AmazonStar_AnimeInfo anime = AmazonStar_Define.BounsGame_SymbolAnime[closed ? 0 : symbol - 30];
		AmazonStar_UISpriteAnimation tool = m_statues[index].GetComponentInChildren<AmazonStar_UISpriteAnimation>();
		tool.Pause();
		tool.ChangePlayInfo(false, 0, m_bounsManager.m_GameManager.GlobalResource.m_atlasOfBounsGame[anime.m_indexOfAtlasOfAnime],
		                    anime.m_strOfAnimePrefix, anime.m_intOfMinOfAnimeFrame, anime.m_intOfMaxOfAnimeFrame, anime.m_spFrame,
		                    (closed || done != null) ? 0 : anime.m_intOfMaxOfAnimeFrame, anime.m_intOfSkipFeameOfAnime, null, done);
		if (done != null)
		{
			tool.JustPlay();
		}
	}
}
