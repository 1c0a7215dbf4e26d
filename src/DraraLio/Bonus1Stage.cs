using System;
using System.Collections;
using Bralefen.Common;
using UnityEngine;

namespace DraraLio
{
	/// <summary>
	/// Bonus 1, the magician's balloons: after the start button the player picks a balloon each turn
	/// (after ten seconds the first one left is picked), the magician bursts it, and it shows the
	/// gift it held, which flies to its odds, until a balloon holds nothing. The round's win goes
	/// back to the main game.
	/// </summary>
	public class Bonus1Stage : MonoBehaviour, BaseStage
	{
		public GameObject m_srcPanel;
		[SerializeField] private B1OddsTableCtl m_oddsTable;
		[SerializeField] private B1MagicanCtl m_magican;
		[SerializeField] private B1BalloonCtl[] m_balloons;

		private bool m_beStartBtnClick;
		private bool m_beRecvStartAck;
		private bool m_beRecvSpinAck;
		private bool m_beUserClick;
		private int m_userSelectIndex;
		private bool[] m_beBoomed;

		public B1OddsTableCtl oddsTable
		{
			get { return m_oddsTable; }
		}

		public void StartStage()
		{
			m_srcPanel.SetActive(true);
			psJob.AddJob(_Run(), true);
		}

		private IEnumerator _Run()
		{
			Call.instance.AddTimeUpdate((ICallItem it) => { SoundPlayer.Play(Sound.instance.SD_34Bonus_01, true); }, 1, 600);
			MG_GameApp.instance.btnBarCtl.SetCallback(_OnSpinBtnClick, MG_GameApp.instance.mainGameStage.OnTakeBtnClick,
				_OnStartBtnClick, _OnInfoBtnClick, _OnHomeBtnClick, _OnAddBtnClick, _OnSubBtnClick, OnAutoModeChange);
			MG_GameApp.instance.btnBarCtl.SetState(BtnBarCtl.STATE_BONUS1_CLICL_TO_START);

			// The balloons take their resting place in their Start, on the frame after the panel shows.
			yield return 0;
			m_magican.ReadyState();
			m_oddsTable.ReadyState();
			m_beBoomed = new bool[m_balloons.Length];
			for (int i = 0; i < m_balloons.Length; ++i)
			{
				m_balloons[i].SetBtnClickCb(i, _OnBalloonClick);
				m_balloons[i].SetBtnEnable(false);
				m_balloons[i].PlayReady();
			}

			m_beStartBtnClick = false;
			while (!m_beStartBtnClick)
				yield return 0;
			MG_GameApp.instance.btnBarCtl.SetState(BtnBarCtl.STATE_BONUS1_PLAY_MODE);

			m_beRecvStartAck = false;
			MGCmdSender.instance.SendCommand((byte)MGProtocol.BONUS1_START_REQUEST, null);
			while (!m_beRecvStartAck)
				yield return 0;

			bool beStop = false;
			while (!beStop)
			{
				m_beUserClick = false;
				for (int i = 0; i < m_balloons.Length; ++i)
					m_balloons[i].SetBtnEnable(!m_beBoomed[i]);

				// Ten seconds to pick; then the first balloon left is picked.
				float countDownTime = 10.0f;
				while (!m_beUserClick)
				{
					if (countDownTime > 0)
					{
						countDownTime -= Time.deltaTime;
						if (countDownTime <= 0)
							_OnBalloonClick(Array.IndexOf(m_beBoomed, false));
					}
					yield return 0;
				}

				B1BalloonCtl balloon = m_balloons[m_userSelectIndex];
				m_beRecvSpinAck = false;
				MGCmdSender.instance.SendCommand((byte)MGProtocol.BONUS1_SPIN_REQUEST, null);
				SoundPlayer.Play(Sound.instance.SD_46Start_01);
				bool beReadyBoomFinish = false;
				balloon.PlayReadyBoom(2, () => { beReadyBoomFinish = true; });
				while (!m_beRecvSpinAck || !beReadyBoomFinish)
					yield return 0;

				// The magician's show bursts the balloon on its frame; the gift, or nothing, shows then.
				Cmd_Bonus1SpinAck ack = MG_GameApp.instance.m_cmdBonus1SpinAck;
				bool beBoomFinish = false;
				yield return m_magican.PlayShowTime(() => { psJob.AddJob(_Boom(balloon, ack, () => { beBoomFinish = true; }), true); });
				while (!beBoomFinish)
					yield return 0;
				m_beBoomed[m_userSelectIndex] = true;

				if (ack.m_beStop)
				{
					yield return m_magican.PlaySad();
					beStop = true;
				}
				else
				{
					// Each gift pays its odds times the total bet, as its number showed.
					MG_GameApp.instance.btnBarCtl.AddSlotBarWinMoney(MG_GameApp.instance.m_cmdOddsListAck.m_bonus1Odds[(int)ack.m_type] * MG_GameApp.instance.mainGameStage.totalBet);
					m_magican.ReadyState();
				}
			}

			yield return new waitTime(1000);
			// The round's win is the last spin reply's, which counts the main spin's win too.
			yield return MG_GameApp.instance.mainGameStage.OtherGameBlackFadeInAndBackToMainGame(MG_GameApp.instance.m_cmdBonus1SpinAck.m_win, () =>
			{
				m_srcPanel.SetActive(false);
			}, true);
		}

		private IEnumerator _Boom(B1BalloonCtl balloon, Cmd_Bonus1SpinAck ack, Action finishCb)
		{
			if (ack.m_beStop)
				yield return balloon.PlayBoomAndGetNothing();
			else
				yield return balloon.PlayBoomAndShowGift((int)ack.m_type);
			finishCb();
		}

		private void _OnBalloonClick(int index)
		{
			// Only the first pick of a turn counts.
			if (m_beUserClick)
				return;

			m_userSelectIndex = index;
			m_beUserClick = true;
			foreach (var balloon in m_balloons)
				balloon.SetBtnEnable(false);
		}

		public void EndStage()
		{
		}

		public void UpdateStage()
		{
		}

		public void OnCommand(Command cmd)
		{
			switch (cmd.type)
			{
				case (byte)MGProtocol.BONUS1_START_RESPONSE:
					MG_GameApp.instance.m_cmdBonus1StartAck.Unserialize(cmd);
					Utility.Log("recv bonus1 start ack");
					m_beRecvStartAck = true;
					break;
				case (byte)MGProtocol.BONUS1_SPIN_RESPONSE:
					Cmd_Bonus1SpinAck ack = new Cmd_Bonus1SpinAck();
					ack.Unserialize(cmd);
					MG_GameApp.instance.m_cmdBonus1SpinAck = ack;
					Utility.Log("recv bonus1 spin ack", ack);
					m_beRecvSpinAck = true;
					break;
				case (byte)MGProtocol.BROADCAST_JP:
					MG_GameApp.instance.mainGameStage.OnRecvBroadcastJP(cmd);
					break;
			}
		}

		private void _OnSpinBtnClick(int totalBet) { }

		private void _OnStartBtnClick()
		{
			m_beStartBtnClick = true;
		}

		private void _OnInfoBtnClick() { }
		private void _OnHomeBtnClick() { }
		private void _OnAddBtnClick() { }
		private void _OnSubBtnClick() { }
		private void OnAutoModeChange(bool beAuto) { }
	}
}
