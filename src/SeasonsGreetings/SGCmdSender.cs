/*
 * Sends game commands and routes replies, with a built-in local server used when no network client
 * exists. When networked, outgoing commands go to SGGameClient. Otherwise OnRecvClientCmdByLocal
 * answers each request from Local's builders and queues the reply through a timed callback, so
 * both paths end at the one callback set by SetOnCommandCb. Local play keeps round state between
 * requests: the line bet from the main spin, turn counters, the bonus total, and a pending win
 * that each settle adds to the local account and then clears. JoinLocalServer must run before
 * local spins and settles, since they use the account it creates.
 */
using System.Collections.Generic;
using System;
using Bralefen.Common;

namespace SeasonsGreetings
{
	internal class SGCmdSender
	{
		static private SGCmdSender m_instance;
		private int m_feverTurns;
		private int m_delayTime = 100;
		private int m_bonus1ExtraOdds;
		private int m_bonus3AckTurns;
		private bool m_bInitialize;
		private List<int> m_doubleUpCardNum = null;
		private List<int> m_doubleDownCardNum = null;
		private CMD_FreeSpinAck m_freeTempData = null;
		private List<int> m_bonusXmasItemList = null;
		private List<uint> m_bonusLionItemPos = null;
		private List<CMD_BonusLionSpinAck> m_moveStepsCmd = null;
		private int m_cheatKey;
		private Action<Command> m_recvCb;
		// local mode's account, the line bet of the round, its bonus total so far, the win the next
		// settle pays and the kitchen's plate
		private LocalUserClient m_userClient;
		private int m_lineBet;
		private int m_bonusWin;
		private int m_pendingWin;
		private List<int> m_kitchenPlate = null;

		/// <summary>
		/// Sets the starting values: cheat key 1000, which each main spin restores after use; extra
		/// odds 2 until the first Xmas odds request draws new ones; and 7 free spins remaining in
		/// the temporary free-spin data.
		/// </summary>
		public SGCmdSender()
		{
			m_doubleUpCardNum = new List<int>();
			m_doubleDownCardNum = new List<int>();
			m_freeTempData = new CMD_FreeSpinAck();
			m_bonusLionItemPos = new List<uint>();
			m_moveStepsCmd = new List<CMD_BonusLionSpinAck>();
			m_bonusXmasItemList = new List<int>();
			m_kitchenPlate = new List<int>();
			m_cheatKey = 0x03E8; //1000
			m_freeTempData.m_remainderFreeCounts = 7;
			m_bonus1ExtraOdds = 2;
			m_bInitialize = true;
		}

		static public SGCmdSender instance
		{
			get {
				if (m_instance == null) {
					m_instance = new SGCmdSender();
				}
				return m_instance;
			}
		}

		public void SendCommand(Command cmd)
		{
			// no network: the local replies stand in for the server
			if (!ClientNetwork.IsInstanceExist()) {
				OnRecvClientCmdByLocal(cmd);
				return;
			}
			SGGameClient.Instance.SendCommand(cmd);
		}

		/// <summary>
		/// Wraps an optional payload into a Command of the given id. If serializing throws, the
		/// error is logged and nothing is sent.
		/// </summary>
		public void SendCommand(byte protocol, AutoFieldStrSeriable data = null)
		{
			Command cmd = new Command(protocol);
			if (data != null) {
				try {
					data.Serialize(cmd);
				} catch (Exception ex) {
					SGGameLog.Error("Exception! msg: " + ex.Message);
					return;
				}
			}
			SendCommand(cmd);
		}

		/// <summary>
		/// Network replies arrive here from SGGameClient.OnCommand, and only the single callback
		/// last set by SetOnCommandCb receives them.
		/// </summary>
		public void OnRecvNetCommand(Command cmd)
		{
			SGGameLog.Log(string.Format("recv cmd:{0}", cmd.type));
			if (m_recvCb != null) {
				m_recvCb(cmd);
			}
		}

		public void SetOnCommandCb(Action<Command> cb)
		{
			m_recvCb = cb;
		}

		/// <summary>
		/// Local mode's join (LoginStage.Start): the game client gets the local account holding the
		/// balance, as ClientNetwork.RegistGameClient hands over the user's, and is joined; the join
		/// reply follows.
		/// </summary>
		public void JoinLocalServer()
		{
			m_userClient = new LocalUserClient(Local.DEF_LOCAL_MONEY);
			m_pendingWin = 0;
			SGGameClient.Instance.OnInit(m_userClient, "IG_SeasonsGreetings");
			SGGameClient.Instance.OnJoined();
			SendToClientCommand(Local.make_join_lobby_complete_cmd());
		}

		// pays the win of what the settle closes (a spin, a fever, a bonus turn) and answers it
		private Command _Settle(int type)
		{
			// Example: money 1000 and a pending win of 250 give 1250. The pending win is then
			// zeroed, so a repeated settle pays nothing more; the reply is only the settle ack id,
			// with no payload.
			m_userClient.SetMoney(m_userClient.money + m_pendingWin, SGGameClient.Instance);
			m_pendingWin = 0;
			return new Command((uint)type);
		}

		// fake net : client enter data to send back
		public void SendToClientCommand(Command cmd)
		{
			SGGameLog.Log(string.Format("send local cmd: {0}", cmd.type));
			// The lambda captures cmd, so the reply is delivered later through the timed callback
			// with m_delayTime instead of inside the sending call.
			Call.instance.AddTimeUpdate((ICallItem item) => { _delaySendToClientCommand(cmd); }, 1, m_delayTime);
		}

		// fake net : client enter data to send back
		private void _delaySendToClientCommand(Command cmd)
		{
			if (m_recvCb != null) {
				m_recvCb(cmd);
			}
		}

		private void OnRecvClientCmdByLocal(Command cmd)
		{
			// Rewinds the content so that Unserialize below reads the payload from its start after
			// Serialize wrote it.
			cmd.ResetContentPosition();
			SGGameLog.Log(string.Format("recv local cmd:{0}", cmd.type));
			switch (cmd.type) {
				case Protocol.SG_U2G_MAIN_SPIN_REQ:
					// A main spin starts a new round, so the fever and kitchen turn counters and
					// the bonus total go back to zero before the reply sets the pending win.
					m_feverTurns = 0;
					m_bonus3AckTurns = 0;
					m_bonusWin = 0;
					CMD_MainSpinReq mainSpinReq = new CMD_MainSpinReq();
					mainSpinReq.Unserialize(cmd);
					m_lineBet = mainSpinReq.m_lineBet;
					SendToClientCommand(Local.make_main_spin_ack_cmd(mainSpinReq, m_userClient, m_cheatKey, out m_pendingWin));
					// Restoring the key after the spin makes a cheat request affect one main spin
					// only.
					m_cheatKey = 0x03E8; //1000
					break;
				case Protocol.SG_U2G_MAIN_SETTLE_REQ:
					SendToClientCommand(_Settle(Protocol.SG_G2U_MAIN_SETTLE_ACK));
					break;
				case Protocol.SG_U2G_FEVER_SPIN_REQ:
					m_feverTurns++;
					sbyte feverSymbol = SG_GameApp.instance.m_cmdMainSpinAck.m_feverSymbol;
					Command feverSpinAckCmd;
					// The first fever spin starts from the main reel face, and each later one
					// continues from the last fever reel face; both are converted to int lists.
					if (m_feverTurns == 1) {
						feverSpinAckCmd = Local.make_fever_spin_ack_cmd(Utility.ConvertToList<int>(SG_GameApp.instance.m_cmdMainSpinAck.m_mainReelFace.ToArray()), feverSymbol, m_lineBet, out m_pendingWin);
					} else {
						feverSpinAckCmd = Local.make_fever_spin_ack_cmd(Utility.ConvertToList<int>(SG_GameApp.instance.m_cmdFeverSpinAck.m_feverReelFace.ToArray()), feverSymbol, m_lineBet, out m_pendingWin);
					}
					SendToClientCommand(feverSpinAckCmd);
					break;
				case Protocol.SG_U2G_FEVER_SETTLE_REQ:
					SendToClientCommand(_Settle(Protocol.SG_G2U_FEVER_SETTLE_ACK));
					break;
				case Protocol.SG_U2G_BONUS_KITCHEN_SPIN_REQ:
					CMD_BonusKitchenSpinReq kitchenSpinReq = new CMD_BonusKitchenSpinReq();
					kitchenSpinReq.Unserialize(cmd);
					Command bonus3SpinAckCmd = Local.make_bonus_kitchen_spin_ack_cmd(m_bonus3AckTurns, kitchenSpinReq.m_selectIndex, m_kitchenPlate, m_lineBet * Local.LINE_COUNT, ref m_bonusWin, out m_pendingWin);
					SendToClientCommand(bonus3SpinAckCmd);
					// Incremented after the reply is built, so the first kitchen request is turn
					// 0. m_bonusWin is passed by ref and accumulates across turns.
					m_bonus3AckTurns++;
					break;
				case Protocol.SG_U2G_BONUS_KITCHEN_SETTLE_REQ:
					SendToClientCommand(_Settle(Protocol.SG_G2U_BONUS_KITCHEN_SETTLE_ACK));
					break;
				case Protocol.SG_U2G_BONUS_XMAS_ODDS_REQ:
					// Example: a draw of 0.5 gives (int)(0.5 × 3) + 1 = 2. The value is kept for
					// the Xmas spins that follow.
					m_bonus1ExtraOdds = (int)(Rnd.Next() * 3) + 1;
					Command bonus1OddsAckCmd = Local.make_bonus_max_odds_ack_cmd(m_bonusXmasItemList, m_bonus1ExtraOdds);
					SendToClientCommand(bonus1OddsAckCmd);
					break;
				case Protocol.SG_U2G_BONUS_XMAS_TIMES_REQ:
					Command bonus1TimesAckCmd = Local.make_bonus_xmas_times_ack_cmd();
					SendToClientCommand(bonus1TimesAckCmd);
					break;
				case Protocol.SG_U2G_BONUS_XMAS_SPIN_REQ:
					// While the list is still empty, the panel list from the join reply's recovery
					// data fills it before an index is drawn.
					if (m_bonusXmasItemList.Count == 0) {
						m_bonusXmasItemList.AddRange(SG_GameApp.instance.m_cmdJoinLobbyComplete.m_recoverData.m_recoverBonusXmas.m_bonusXmasPanelList);
					}
					int hitItemIndex = (int)(Rnd.Next() * m_bonusXmasItemList.Count);
					Command bonus1SpinAckCmd = Local.make_bonus_xmas_spin_ack_cmd(m_bonus1ExtraOdds, m_bonusXmasItemList, hitItemIndex, m_lineBet * Local.LINE_COUNT, ref m_bonusWin, out m_pendingWin);
					SendToClientCommand(bonus1SpinAckCmd);
					break;
				case Protocol.SG_U2G_BONUS_XMAS_SETTLE_REQ:
					SendToClientCommand(_Settle(Protocol.SG_G2U_BONUS_XMAS_SETTLE_ACK));
					break;
				case Protocol.SG_U2G_BONUS_LION_START_INFO_REQ:
					Command bonus2StartInfoAckCmd = Local.make_bonus_lion_start_ack_cmd(m_bonusLionItemPos, m_moveStepsCmd, m_lineBet * Local.LINE_COUNT);
					SendToClientCommand(bonus2StartInfoAckCmd);
					break;
				case Protocol.SG_U2G_BONUS_LION_SPIN_REQ:
					// With no queued lion moves, the start builder refills the queue and its reply
					// is dropped. The loop then runs six times, for removeCount 6 down to 1,
					// dropping six entries.
					if (m_moveStepsCmd.Count <= 0) {
						Local.make_bonus_lion_start_ack_cmd(m_bonusLionItemPos, m_moveStepsCmd, m_lineBet * Local.LINE_COUNT); // reset data
						const int left = 7;
						int removeCount = left - 1;
						while (removeCount-- > 0) {
							m_moveStepsCmd.RemoveAt(0);
						}
					}
					// The first queued move's item win is what the next lion settle pays.
					m_pendingWin = m_moveStepsCmd[0].m_itemWin;
					Command bonus2SpinAckCmd = Local.make_bonus_lion_spin_ack_cmd(m_moveStepsCmd);
					SendToClientCommand(bonus2SpinAckCmd);
					break;
				case Protocol.SG_U2G_BONUS_LION_SETTLE_REQ:
					SendToClientCommand(_Settle(Protocol.SG_G2U_BONUS_LION_SETTLE_ACK));
					break;
				case Protocol.SG_U2G_DEBUG_CHEAT_REQ:
					CMD_DebugCheatReq cmdDebugCheatReq = new CMD_DebugCheatReq();
					cmdDebugCheatReq.Unserialize(cmd);
					// The cheat type is only stored and no reply is sent. Requests with no case in
					// this switch, such as the double and free ones, get no local reply either.
					m_cheatKey = cmdDebugCheatReq.m_cheatType;
					break;
			}
		}
	}
}
