/*
 * Runs the second bonus mini-game, in which the player picks one of five forts to fire on a ship.
 * showTarget enables the fort buttons and cycles an arrow and highlight over them each second
 * until a press reports a zero-based index through m_cbBtnSel. shoot then plays the fort
 * animation, muzzle fire and either the broken, smoking ship or a water splash, and finally passes
 * the win flag, game-over markers and fail positions to the inherited _showScore. setScoreList
 * fills m_vecFailPos, which only Init empties, so each round should call Init before setScoreList.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using DG.Tweening;

public class Pirate_BonusScene2Crl : Pirate_BounsSceneBase {

	private const string NAME_SHIP_NROMAL = "ship_nor";
	private const string NAME_SHIP_BROKEN = "ship_broken";

	public UISprite m_ship;
	public GameObject m_shipFire;
	public iG_UISpriteAnimation m_shipSmoke;
	public iG_UISpriteAnimation[] m_vecWater;
	public iG_UISpriteAnimation[] m_vecFortFire;
	public iG_UISpriteAnimation[] m_vecFort;
	public GameObject[] m_vecArrow;
	public GameObject[] m_vecGameOver;
	public UILabel[] m_vecScore;

	/// <summary>
	/// Indexes of targets whose listed score is zero or less; for example, scores {10, 0, 5, -1, 3}
	/// give [1, 3].
	/// </summary>
	private List<int> m_vecFailPos;

	void Awake () {
		NUM_TARGET = 5;
		m_iSceneID = 2;
		if(m_ship == null)
		{
			Debug.LogError("請把200 Scene2/Effect/+10 Ship拖進來" + name);
		}
		if(m_shipFire == null)
		{
			Debug.LogError("請把200 Scene2/+10 Ship/+20 ShipFire拖進來" + name);
		}
		if(m_shipSmoke == null)
		{
			Debug.LogError("請把200 Scene2/Effect/+30 ShipSmoke拖進來" + name);
		}
		if(m_vecWater.Length != NUM_TARGET)
		{
			Debug.LogError("請把+40 Water下依序拖進" + name);
		}
		if(m_vecFortFire.Length != NUM_TARGET)
		{
			Debug.LogError("請把+50 FortFire下依序拖進" + name);
		}
		if(m_vecFort.Length != NUM_TARGET)
		{
			Debug.LogError("請把+60 Fort下依序拖進" + name);
		}
		if(m_vecArrow.Length != NUM_TARGET)
		{
			Debug.LogError("請把+70 Arrow下依序拖進" + name);
		}
		if(m_vecGameOver.Length != NUM_TARGET)
		{
			Debug.LogError("請把+80 GameOver下依序拖進" + name);
		}
		if(m_vecScore.Length != NUM_TARGET)
		{
			Debug.LogError("請把+90 ScoreLabel下依序拖進" + name);
		}
		for(int i=0;i<NUM_TARGET;i++)
		{
			UIEventListener.Get(m_vecFort[i].gameObject).onPress = _onClick;
		}

		// Created here, not in Init, because Init only clears it and would fail on a null list.
		m_vecFailPos = new List<int>();
	}

	void Start () {
		this.enabled = false;
	}

	#region 繼承方法
	//初始化
	public override void Init()
	{
		//遊戲結果移除
		for(int i=0;i<NUM_TARGET;i++)
		{
			_setAnim(m_vecWater[i], false, false, 0, 0, string.Empty);
			_setAnim(m_vecFortFire[i], false, false, 0, 0, string.Empty);
			_setAnim(m_vecFort[i], true, false, 0, 0, string.Empty);
			// Fort buttons stay disabled after a reset until _showArrows turns them on.
			m_vecFort[i].gameObject.GetComponent<UIButton>().enabled = false;
			m_vecArrow[i].SetActive(false);
			m_vecGameOver[i].SetActive(false);
			m_vecGameOver[i].transform.localScale = Vector3.one;
			m_vecGameOver[i].GetComponent<UISprite>().color = Color.white;
			m_vecScore[i].gameObject.SetActive(false);
			m_vecScore[i].transform.localScale = Vector3.one;
			m_vecScore[i].color = Color.white;
		}
		_setAnim(m_shipSmoke, false, false, 0, 0, string.Empty);
		//清除其他參數
		m_iGetScore = 0;
		m_bIsSelected = false;
		m_vecFailPos.Clear();
		// Undoes the broken ship and fire that a winning shot leaves behind.
		m_ship.spriteName = NAME_SHIP_NROMAL;
		m_shipFire.SetActive(false);
	}

	public override void Clear()
	{
		Init();
	}
	#endregion

	#region 取得遊戲結果及回應方法
	/// <summary>
	/// 取得遊戲結果
	/// </summary>
	/// <param name="score">取得分數</param>
	public virtual void setScore(int score)
	{
		m_iGetScore = score;
	}

	public virtual void setScoreList(List<int> vecScore)
	{
		for(int i=0;i<NUM_TARGET;i++)
		{
			if(vecScore[i] <= 0)
			{
				// Adds without checking for duplicates, so a second call in the same round repeats
				// the indexes.
				m_vecFailPos.Add(i);
			}
			m_vecScore[i].text = "" + vecScore[i];
		}
	}

	//取得按下的方向
	public void _onClick(GameObject btn, bool isPressed)
	{
		if(isPressed && !m_bIsSelected)
		{
			Pirate_UIMgr.Instance.SndMgr.Play(Pirate_UIMgr.Instance.SndMgr.SE_BTN_CLICK);

			m_bIsSelected = true;
			// Reads the fort number after the first five characters of its name and converts it to
			// a zero-based index.
			int index = (int.Parse(btn.name.Substring(5))) - 1;

			// Turns off every arrow and fort button and resets each fort sprite, so no second fort
			// can be pressed while the shot plays.
			for(int i=0;i<NUM_TARGET;i++)
			{
				m_vecArrow[i].SetActive(false);
				m_vecFort[i].gameObject.GetComponent<UIButton>().enabled = false;
				_setSpriteName(m_vecFort[i].gameObject, 0);
			}
			if(m_cbBtnSel != null)
			{
				m_cbBtnSel(index);
			}
		}


	}
	#endregion

	#region 顯示箭頭
	/// <summary>
	/// 顯示目標
	/// </summary>
	public void showTarget()
	{
		StartCoroutine("_showArrows");
	}

	private IEnumerator _showArrows()
	{
		for(int i=0;i<NUM_TARGET;i++)
		{
			// Enables the forts only while the arrows cycle, which ties clicks to the selection
			// phase.
			m_vecFort[i].gameObject.GetComponent<UIButton>().enabled = true;
		}
		int arrowIndex = 0;

		// The flag is checked only after each one-second wait, so a press ends the cycle at the
		// next step.
		while(!m_bIsSelected)
		{
			for(int i=0;i<NUM_TARGET;i++)
			{
				if(i == arrowIndex)
				{
					Pirate_UIMgr.Instance.SndMgr.Play(Pirate_UIMgr.Instance.SndMgr.SE_BTN_SEL);
					Debug.LogWarning("_showArrows: index = " + arrowIndex);
					m_vecArrow[i].SetActive(true);
					_setSpriteName(m_vecFort[i].gameObject, 1);
				}
				else
				{
					m_vecArrow[i].SetActive(false);
					_setSpriteName(m_vecFort[i].gameObject, 0);
				}
			}
			yield return new WaitForSeconds(1.0f);
			arrowIndex++;
			if(arrowIndex == NUM_TARGET)
			{
				arrowIndex = 0;
			}
		}

		StopCoroutine("_showArrows");
	}
	#endregion

	#region 設定結果
	//開炮
	public void shoot(int selIndex)
	{
		// Starting the coroutine by name allows the one selIndex argument to be passed.
		StartCoroutine("_onShoot", selIndex);
	}

	/// <summary>
	/// 顯示幾個元件
	/// </summary>
	private IEnumerator _onShoot(int selIndex)
	{
		// Timeline: 0.5 s, then shot sound and fort animation; 0.5 s more, then fort fire; 1 s
		// later the outcome; and 0.5 s after that the score, for 2.5 s in all on either branch.
		yield return new WaitForSeconds(0.5f);
		Pirate_UIMgr.Instance.SndMgr.Play(Pirate_UIMgr.Instance.SndMgr.SE_FORT_SHOOT);
		_setAnim(m_vecFort[selIndex], true, true, 2, 3, string.Empty);
		// When the fort animation finishes, every fort sprite goes back to index 0.
		m_vecFort[selIndex].callWhenFinished = _onFortShootFinish;
		yield return new WaitForSeconds(0.5f);
		_setAnim(m_vecFortFire[selIndex], true, true);
		yield return new WaitForSeconds(1.0f);

		bool isWin = false;
		// The result is read two seconds after shoot starts, so setScore must have been called by
		// then for the correct branch to play.
		if(m_iGetScore > 0)
		{
			Pirate_UIMgr.Instance.SndMgr.Play(Pirate_UIMgr.Instance.SndMgr.SE_SCEN_WIN[1]);
			isWin = true;
			m_ship.spriteName = NAME_SHIP_BROKEN;
			_setAnim(m_shipSmoke, true, true);
			yield return new WaitForSeconds(0.5f);
			m_shipFire.SetActive(true);
		}
		else
		{
			Pirate_UIMgr.Instance.SndMgr.Play(Pirate_UIMgr.Instance.SndMgr.SE_SCEN_LOSE[1]);
			_setAnim(m_vecWater[selIndex], true, true);
			yield return new WaitForSeconds(0.5f);
		}

		StopCoroutine("_onShoot");
		// Unlike scene 1, this passes the game-over markers and the failed indexes collected by
		// setScoreList.
		StartCoroutine(_showScore(isWin, m_vecScore, m_vecGameOver,
			selIndex, m_vecFailPos));
	}

	private void _onFortShootFinish()
	{
		for(int i=0;i<NUM_TARGET;i++)
		{
			_setSpriteName(m_vecFort[i].gameObject, 0);
		}
	}
	#endregion
}
