using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The fever round. Bubbles mark the cells holding the fever symbol; EnterFeverGame asks the
/// server for fever spins, one at a time, showing each face and its bubbles, while the server
/// keeps the status at fever; then it settles, and IsEnding turns true for the main game.
/// </summary>
public class Dolphin_FeverCtrl : MonoBehaviour {

	public GameObject m_WheelBubble;
	public List<UISprite> m_vecWheelBubble;
	public List<ParticleSystem> m_vecPS;
	public float m_fSpinShowTime = 1.0f;

	private bool m_bEnding = false;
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
		m_bEnding = true;
	}
}
