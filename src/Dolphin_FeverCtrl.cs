using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The fever round. Bubbles mark the cells holding the fever symbol; EnterFeverGame asks the
/// server for fever spins, one at a time, showing each face and its bubbles, while the server
/// keeps the status at fever; then it settles. The triggering spin's lines are shown first (the main
/// game leaves them to the fever); the round's win, lines and fever pay, rolls on the win label and
/// on the You Win number, and IsEnding turns true for the main game when that number has rolled.
/// </summary>
public class Dolphin_FeverCtrl : MonoBehaviour {

	public GameObject m_WheelBubble;
	public List<UISprite> m_vecWheelBubble;
	public List<ParticleSystem> m_vecPS;
	public float m_fSpinShowTime = 1.0f;

	private bool m_bEnding = false;
	private int m_iLineWin = 0;
	public bool IsEnding { get { return m_bEnding; } }

	/// <summary>Hides the bubbles and readies the next fever round.</summary>
	public void Clear()
	{
		m_bEnding = false;
		for (int i = 0; i < m_vecWheelBubble.Count; ++i)
			m_vecWheelBubble[i].gameObject.SetActive(false);
		m_WheelBubble.SetActive(false);
	}

	public void EnterFeverGame()
	{
		m_bEnding = false;
		m_iLineWin = Dolphin_GameData.m_totalWin;
		Dolphin_GlobalResource.Instance.SlotBar.SetWinMoneyNow(m_iLineWin);
		Dolphin_GlobalResource.Instance.ShowResultMgr.showLineResult(Dolphin_GameData.m_mainReelFace, Dolphin_GameData.m_winLines, _startFeverSpin);
	}

	void _startFeverSpin()
	{
		for (int i = 0; i < DolphinSpinReelGroupCtrl.CELL_NUM; ++i)
			Dolphin_GlobalResource.Instance.SpinReelCtrl.setReelDarkSymbol(i, false);
		Dolphin_Join_Recv.Instance.dgFeverSpinAck += onRecvFeverSpinAck;
		Dolphin_Join_Recv.Instance.dgFeverSettleAck += onRecvFeverSettleAck;
		Dolphin_Join_Send.Instance.Send_FeverSpinReq();
	}

	void onRecvFeverSpinAck()
	{
		List<int> face = Dolphin_GameData.m_mainReelFace;
		Dolphin_GlobalResource.Instance.SpinReelCtrl.setSymbolReelGroupData(face.ToArray());
		m_WheelBubble.SetActive(true);
		for (int i = 0; i < face.Count && i < m_vecWheelBubble.Count; ++i)
			m_vecWheelBubble[i].gameObject.SetActive(face[i] == Dolphin_GameData.m_feverSymbol);
		StartCoroutine(_nextStep());
	}

	IEnumerator _nextStep()
	{
		yield return new WaitForSeconds(m_fSpinShowTime);
		if (Dolphin_GameData.m_nextStatus == (int)DolphinSpinReelGroupCtrl.emDlpnSpinType.FEVER)
			Dolphin_Join_Send.Instance.Send_FeverSpinReq();
		else
			Dolphin_Join_Send.Instance.Send_FeverSettleReq();
	}

	void onRecvFeverSettleAck()
	{
		Dolphin_Join_Recv.Instance.dgFeverSpinAck -= onRecvFeverSpinAck;
		Dolphin_Join_Recv.Instance.dgFeverSettleAck -= onRecvFeverSettleAck;
		Dolphin_YouWinHnd youWin = Dolphin_GlobalResource.Instance.YouWinHnd;
		youWin.m_numAniWin.SetFinishRollingCB(onWinRolled);
		youWin.showYouWin(m_iLineWin + Dolphin_GameData.m_totalWin);
		Dolphin_GlobalResource.Instance.SlotBar.SetWinMoney(m_iLineWin + Dolphin_GameData.m_totalWin);
	}

	void onWinRolled()
	{
		m_bEnding = true;
	}
}
