/*
 * Runs the third bonus mini-game, in which the player picks one of four targets and a man on a
 * rope swings toward it. showTarget cycles an arrow and target marker each second until _onClick
 * records a zero-based index and reports it through m_cbBtnSel. swing chooses the win or lose
 * figure from m_iGetScore, plays a three-step wind-up, then tweens the rope anchor, landing at a
 * fixed pose for each index on a win or falling short on a loss. When the tween ends,
 * _swingComplete hides the rope, shows the landed figure and calls the inherited _showScore. The
 * rope start pose is captured in Awake and restored by Init, and m_vecFailPos follows the same
 * Init-then-setScoreList rule as scene 2.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using DG.Tweening;

public class Pirate_BonusScene3Crl : Pirate_BounsSceneBase {

	public iG_UISpriteAnimation m_man_win;
	public iG_UISpriteAnimation m_man_lose;
	public GameObject m_ropeAnchor;
	public GameObject[] m_vecTarget;
	public GameObject[] m_vecWinMan;
	public GameObject[] m_vecLoseMan;
	public GameObject[] m_vecArrow;
	public GameObject[] m_vecGameOver;
	public UILabel[] m_vecScore;

	/// <summary>
	/// Editor-placed rope pose, recorded once so Init can undo the moves and rotations made during
	/// a swing.
	/// </summary>
	private Vector3 m_v3RopeStartPos;
	private Vector3 m_v3RopeStartAngle;
	/// <summary>
	/// Indexes of targets whose score is zero or less, filled by setScoreList and emptied by Init.
	/// </summary>
	private List<int> m_vecFailPos;

	void Awake () {
		NUM_TARGET = 4;
		m_iSceneID = 3;
		if(m_man_win == null)
		{
			Debug.LogError("請把300 Scene3/RopeAnchor/ManAnchor/+30 Man_win拖進" + name);
		}
		if(m_man_lose == null)
		{
			Debug.LogError("請把300 Scene3/RopeAnchor/ManAnchor/+30 Man_lose拖進" + name);
		}
		if(m_ropeAnchor == null)
		{
			Debug.LogError("請把300 Scene3/RopeAnchor拖進" + name);
		}
		if(m_vecTarget.Length != NUM_TARGET)
		{
			Debug.LogError("請把+10 Target/Btn下Target依序拖進" + name);
		}
		if(m_vecWinMan.Length != NUM_TARGET)
		{
			Debug.LogError("請把+ 40 WinMan下依序拖進" + name);
		}
		if(m_vecLoseMan.Length != NUM_TARGET)
		{
			Debug.LogError("請把+ 40 LoseMan下依序拖進" + name);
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
		// Reads m_ropeAnchor right after the null check only logs an error, so a missing anchor
		// throws here.
		m_v3RopeStartPos = m_ropeAnchor.transform.localPosition;
		m_v3RopeStartAngle = m_ropeAnchor.transform.localEulerAngles;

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
			m_vecTarget[i].SetActive(false);
			m_vecWinMan[i].SetActive(false);
			m_vecLoseMan[i].SetActive(false);
			m_vecArrow[i].SetActive(false);
			m_vecGameOver[i].SetActive(false);
			m_vecGameOver[i].transform.localScale = Vector3.one;
			m_vecGameOver[i].GetComponent<UISprite>().color = Color.white;
			m_vecScore[i].gameObject.SetActive(false);
			m_vecScore[i].transform.localScale = Vector3.one;
			m_vecScore[i].color = Color.white;
		}
		//清除其他參數
		m_iGetScore = 0;
		m_bIsSelected = false;
		m_vecFailPos.Clear();
		m_ropeAnchor.transform.localPosition = m_v3RopeStartPos;
		m_ropeAnchor.transform.localEulerAngles = m_v3RopeStartAngle;
		// _swingComplete hides the rope, so each reset must show it again.
		m_ropeAnchor.SetActive(true);

		//設定手的角度
		m_man_win.transform.parent.transform.localEulerAngles = Vector3.zero;
		_setAnim(m_man_win, true, false, 0, 0, string.Empty);
		_setAnim(m_man_lose, true, false, 0, 0, string.Empty);
		_setSpriteName(m_man_win.gameObject, 0);
		_setSpriteName(m_man_lose.gameObject, 0);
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
				m_vecFailPos.Add(i);
			}
			m_vecScore[i].text = "" + vecScore[i];
		}
	}

	//取得按下的方向
	public void _onClick(GameObject btn)
	{
		// Unlike the other scenes, this handler takes no press flag, and the first call to run
		// locks in the selection.
		if(!m_bIsSelected)
		{
			Pirate_UIMgr.Instance.SndMgr.Play(Pirate_UIMgr.Instance.SndMgr.SE_BTN_CLICK);

			m_bIsSelected = true;
			// Reads the target number after the first seven characters of the button name and
			// converts it to a zero-based index.
			int index = (int.Parse(btn.name.Substring(7))) - 1;

			// Leaves only the chosen target marker visible and hides every arrow.
			for(int i=0;i<NUM_TARGET;i++)
			{
				m_vecArrow[i].SetActive(false);
				if(i == index)
				{
					m_vecTarget[i].SetActive(true);
				}
				else
				{
					m_vecTarget[i].SetActive(false);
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
		StartCoroutine("_showArrows");
	}

	private IEnumerator _showArrows()
	{
		int arrowIndex = 0;

		while(!m_bIsSelected)
		{
			for(int i=0;i<NUM_TARGET;i++)
			{
				if(i == arrowIndex)
				{
					Pirate_UIMgr.Instance.SndMgr.Play(Pirate_UIMgr.Instance.SndMgr.SE_BTN_SEL);
					m_vecArrow[i].SetActive(true);
					m_vecTarget[i].SetActive(true);
				}
				else
				{
					m_vecArrow[i].SetActive(false);
					m_vecTarget[i].SetActive(false);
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
	//晃動
	public void swing(int selIndex)
	{
		StartCoroutine("_onSwing", selIndex);
	}

	private IEnumerator _onSwing(int selIndex)
	{
		bool isWin = false;
		iG_UISpriteAnimation goMan;
		// Only the figure for the current result stays active; the other is deactivated for the
		// rest of the round.
		if(m_iGetScore > 0)
		{
			Pirate_UIMgr.Instance.SndMgr.Play(Pirate_UIMgr.Instance.SndMgr.SE_SCEN_WIN[2]);
			isWin = true;
			goMan = m_man_win;
			m_man_lose.gameObject.SetActive(false);
		}
		else
		{
			Pirate_UIMgr.Instance.SndMgr.Play(Pirate_UIMgr.Instance.SndMgr.SE_SCEN_LOSE[2]);
			goMan = m_man_lose;
			m_man_win.gameObject.SetActive(false);
		}

		//第一張往前扣
		m_ropeAnchor.transform.localPosition = new Vector3(m_v3RopeStartPos.x, m_v3RopeStartPos.y - 10, m_v3RopeStartPos.z);
		_setSpriteName(goMan.gameObject, 1);
		yield return new WaitForSeconds(0.3f);
		//第二張往上跳
		m_ropeAnchor.transform.localPosition = new Vector3(m_v3RopeStartPos.x, m_v3RopeStartPos.y + 10, m_v3RopeStartPos.z);
		_setSpriteName(goMan.gameObject, 2);
		yield return new WaitForSeconds(0.1f);
		//第三張完成(上一個點)
		m_ropeAnchor.transform.localPosition = new Vector3(m_v3RopeStartPos.x, m_v3RopeStartPos.y + 50, m_v3RopeStartPos.z);
		_setSpriteName(goMan.gameObject, 3);
		yield return new WaitForSeconds(0.1f);

		if(isWin)
		{
			float newX = 0.0f;
			float newY = 0.0f;
			float angle = 0.0f;
			float manAngle = 0.0f;
			// Each target index has a fixed end position and rope angle; for example, index 2 ends
			// at (-128, 520) at 75 degrees. Any other index leaves every value at zero.
			if(selIndex == 0)
			{
				newX = -234f; 
				newY = 675f;
				angle = 53f;
				manAngle = 311f;
			}
			if(selIndex == 1)
			{
				newX = -150f;
				newY = 635f;
				angle = 60f;
				manAngle = 305f;
			}
			if(selIndex == 2)
			{
				newX = -128f;
				newY = 520f;
				angle = 75f;
				manAngle = 290f;
			}
			if(selIndex == 3)
			{
				newX = -90f; 
				newY = 400f;
				angle = 90f;
				manAngle = 279f;
			}

			Sequence mySequence = DOTween.Sequence();
			// First stage (0.25 s): the rope rotates to 20 degrees while the figure's parent
			// rotates to 350 degrees at the same time.
			mySequence.Append(m_ropeAnchor.transform.DOLocalRotate(new Vector3(0, 0, 20.0f), 0.25f).SetEase(Ease.InQuad))
				.Insert(0, goMan.transform.parent.transform.DOLocalRotate(new Vector3(0, 0, 350.0f), 0.25f));

			// Second stage: the rope rotates to the target angle over 0.55 s, and the move
			// inserted at 0.25 s runs alongside it, so with the 0.25 s pause the whole sequence
			// takes 1.05 s.
			mySequence.Append(m_ropeAnchor.transform.DOLocalRotate(new Vector3(0, 0, angle), 0.55f).SetEase(Ease.OutQuad))
				.Insert(0.25f, m_ropeAnchor.transform.DOLocalMove(new Vector3(newX, newY, 0), 0.55f));
			mySequence.AppendInterval(0.25f);
			mySequence.OnComplete(() => _swingComplete(selIndex));
			mySequence.Play();

			// Brings the figure's parent back to zero world rotation over 0.75 s, separately from
			// the sequence, so it finishes before the sequence's pause ends.
			Tween manTween = goMan.transform.parent.transform.DORotate(new Vector3(0.0f, 0.0f, 0.0f), 0.75f);
			manTween.SetEase(Ease.Linear);

			_setAnim(goMan, true, true, 3, 9, string.Empty);
		}
		else
		{
			// On a loss the rope only swings to 33 degrees over 0.5 s and then ends the swing.
			Tween myTween = m_ropeAnchor.transform.DOLocalRotate(new Vector3(0, 0, 33.0f), 0.5f);
			myTween.SetEase(Ease.InQuad);
			myTween.OnComplete(() => _swingComplete(selIndex));
			Tween manTween = goMan.transform.parent.transform.DOLocalRotate(new Vector3(0.0f, 0.0f, 350.0f), 0.5f);
			manTween.SetEase(Ease.InQuad);

			_setAnim(goMan, true, true, 3, 6, string.Empty);
		}
	}

	private void _swingComplete(int selIndex)
	{
		//處理繩子
		m_ropeAnchor.SetActive(false);
		//判斷廚師
		bool isWin = false;
		// The result is read again from m_iGetScore instead of being passed in, so changing the
		// score between the swing and its completion changes what appears here.
		if(m_iGetScore > 0)
		{
			isWin = true;
			_setSpriteName(m_man_win.gameObject, 10);
			m_vecWinMan[selIndex].SetActive(true);
		}
		else
		{
			_setSpriteName(m_man_lose.gameObject, 7);
			m_vecLoseMan[selIndex].SetActive(true);
		}

		// Hands the score labels, game-over markers and failed indexes to the inherited result
		// display.
		StartCoroutine(_showScore(isWin, m_vecScore, m_vecGameOver,
			selIndex, m_vecFailPos));
	}
	#endregion
}
