/*
 * Runs the first bonus mini-game, in which the player picks one of several map cells and a knife
 * then flies to the picked cell. showTarget starts a coroutine that lights one selection map per
 * second until a press sets m_bIsSelected; the press handler turns the button name into a
 * zero-based index and passes it to m_cbBtnSel. showKnife then tweens the knife to that index's
 * stop position and, on arrival, hands the win flag (m_iGetScore > 0) to the inherited _showScore.
 * Init resets the maps, score labels, knife pose and selection flag, so it must run before each
 * round.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using DG.Tweening;

public class Pirate_BonusScene1Crl : Pirate_BounsSceneBase {

	public GameObject[] m_vecMapBtn;
	public GameObject[] m_vecSelMaps;
	public GameObject m_knife;
	public Vector3 m_v3StartPos;
	public Vector3[] m_vecStopPos;
	public UILabel[] m_vecScore;

	private Vector3 m_v3PosOri = new Vector3();
	private Vector3 m_v3Angle = new Vector3(0.0f, 0.0f, -15.0f);


	void Awake () {
		NUM_TARGET = 5;
		m_iSceneID = 1;
		if(m_vecMapBtn.Length == 0)
		{
			Debug.LogError("請把MapColliderBox下map依序拖進" + name);
		}
		if(m_vecSelMaps.Length == 0)
		{
			Debug.LogError("請把+20 MapSelect下map依序拖進" + name);
		}
		if(m_knife == null)
		{
			Debug.LogError("請把+30 Knife拖進" + name);
		}
		if(m_v3StartPos == Vector3.zero)
		{
			Debug.LogError("請設定刀子的起始位置");
		}
		if(m_vecScore.Length != NUM_TARGET)
		{
			Debug.LogError("請把+90 ScoreLabel下依序拖進" + name);
		}
		for(int i=0;i<NUM_TARGET;i++)
		{
			// Indexes m_vecMapBtn up to NUM_TARGET, so the array needs at least five entries; the
			// length check above only catches an empty array.
			UIEventListener.Get(m_vecMapBtn[i].gameObject).onPress = _onClick;
		}
	}

	void Start () {
		this.enabled = false;
	}

	#region 繼承方法
	/// <summary>
	/// 初始化
	/// </summary>
	public override void Init()
	{
		//遊戲結果移除
		for(int i=0, len=m_vecSelMaps.Length;i<len;i++)
		{
			m_vecSelMaps[i].SetActive(false);
			m_vecScore[i].text = string.Empty;
			m_vecScore[i].gameObject.SetActive(false);
			m_vecScore[i].transform.localScale = Vector3.one;
			m_vecScore[i].color = Color.white;
		}
		// Puts the knife back in its starting pose: tilted to -15 degrees with the "knife" sprite,
		// which _showKnifeComplete changes to upright and "knife_in".
		m_knife.transform.localPosition = m_v3StartPos;
		m_knife.transform.localEulerAngles = m_v3Angle;
		m_knife.transform.GetComponent<UISprite>().spriteName = "knife";
		//清除其他參數
		m_iGetScore = 0;
		m_bIsSelected = false;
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
			// vecScore must hold at least NUM_TARGET (5) values.
			m_vecScore[i].text = "" + vecScore[i];
		}
	}

	//取得按下的方向
	private void _onClick(GameObject btn, bool isPressed)
	{
		// Only the first press counts, and setting the flag also ends the _showTarget loop after
		// its current one-second wait.
		if(isPressed && !m_bIsSelected)
		{
			Pirate_UIMgr.Instance.SndMgr.Play(Pirate_UIMgr.Instance.SndMgr.SE_BTN_CLICK);

			m_bIsSelected = true;

			// Drops the first four characters of the button name and reads the rest as a 1-based
			// number, so a name ending in "3" after those four characters gives index 2.
			int index = (int.Parse(btn.name.Substring(4))) - 1;

			m_vecSelMaps[index].SetActive(true);
			// Clears any other lit map, including the one the cycling coroutine had shown, so only
			// the picked cell stays visible.
			for(int i=0, len=m_vecSelMaps.Length;i<len;i++)
			{
				if(i != index && m_vecSelMaps[i].activeInHierarchy)
				{
					m_vecSelMaps[i].SetActive(false);
				}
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
		StartCoroutine("_showTarget");
	}

	private IEnumerator _showTarget()
	{
		int len = m_vecSelMaps.Length;
		int targetIndex = 0;

		while(!m_bIsSelected)
		{
			// Each pass lights the map at targetIndex and hides the rest; with five maps the light
			// goes 0,1,2,3,4,0 at one-second steps.
			for(int i=0;i<len;i++)
			{
				if(i == targetIndex)
				{
					Pirate_UIMgr.Instance.SndMgr.Play(Pirate_UIMgr.Instance.SndMgr.SE_BTN_SEL);
					m_vecSelMaps[i].SetActive(true);
				}
				else
				{
					if(m_vecSelMaps[i].activeInHierarchy)
					{
						m_vecSelMaps[i].SetActive(false);
					}
				}
			}
			yield return new WaitForSeconds(1.0f);
			targetIndex++;
			if(targetIndex == len)
			{
				targetIndex = 0;
			}
		}

		StopCoroutine("_showTarget");
	}
	#endregion

	#region 設定結果
	//刀子攻擊
	public void showKnife(int selIndex)
	{
		// selIndex must be a valid index into m_vecStopPos; the knife moves at constant speed for
		// 0.35 seconds.
		Tween myTween = m_knife.transform.DOLocalMove(m_vecStopPos[selIndex], 0.35f);
		myTween.SetEase(Ease.Linear);
		myTween.OnComplete(() => _showKnifeComplete(selIndex));
		Pirate_UIMgr.Instance.SndMgr.Play(Pirate_UIMgr.Instance.SndMgr.SE_SCEN_WIN[0]);
	}

	private void _showKnifeComplete(int selIndex)
	{
		m_knife.transform.localEulerAngles = Vector3.zero;
		m_knife.transform.GetComponent<UISprite>().spriteName = "knife_in";

		// Scene 1 passes null for both the game-over objects and the fail positions, so only the
		// score labels are handed over.
		StartCoroutine(_showScore((m_iGetScore > 0), m_vecScore,
			null, selIndex, null));
	}
	#endregion
}
