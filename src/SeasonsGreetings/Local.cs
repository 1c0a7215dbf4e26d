using System;
using System.Collections.Generic;
using Bralefen.Common;

namespace SeasonsGreetings
{
	/// <summary>
	/// Builds the replies of the local (no server) mode for SGCmdSender: reels and results are drawn
	/// here, wins are computed from the line bet of the main stage and the odds of the game setting.
	/// </summary>
	internal class Local
	{
		public const int LINE_COUNT = 9;
		public const int REEL_CELLS = 15;
		public const int FEVER_TURNS = 3;
		public const int KITCHEN_TURNS = 3;
		public const int LION_BOARD = 20;

		static int _LineBet()
		{
			return SG_GameApp.instance.mainGameStage.totalBet / LINE_COUNT;
		}

		static CMD_GameSetting _Setting()
		{
			return SG_GameApp.instance.m_cmdJoinLobbyComplete.m_gameSetting;
		}

		static Command _Make(int type, AutoFieldStrSeriable data)
		{
			Command cmd = new Command((uint)type);
			data.Serialize(cmd);
			cmd.ResetContentPosition();
			return cmd;
		}

		// odds of symbol 1..7 for a line of lineLen symbols (3..5), from the game setting
		static int _LineOdds(int symbol, int lineLen)
		{
			CMD_GameSetting s = _Setting();
			List<ushort>[] table = { s.m_odds1Line, s.m_odds2Line, s.m_odds3Line, s.m_odds4Line, s.m_odds5Line, s.m_odds6Line, s.m_odds7Line };
			if (symbol < 1 || symbol > table.Length) {
				return 0;
			}
			List<ushort> odds = table[symbol - 1];
			int idx = lineLen - 3;
			return (odds != null && idx >= 0 && idx < odds.Count) ? odds[idx] : 0;
		}

		// the lines of the face won: the first symbol that is not wild counts from the left
		public static int CalcLines(IList<int> face, int lineBet, List<CMD_LineInfo> lineInfo)
		{
			int total = 0;
			for (int l = 0; l < LINE_COUNT; l++) {
				int[] def = Define.LINE_DEF[l];
				int symbol = -1;
				int len = 0;
				for (int i = 0; i < def.Length; i++) {
					int cell = face[def[i]];
					if (symbol < 0 && cell != Define.SYMBOL_WILD) {
						symbol = cell;
					}
					if (cell != Define.SYMBOL_WILD && cell != symbol) {
						break;
					}
					len++;
				}
				int win = len >= 3 ? _LineOdds(symbol, len) * lineBet : 0;
				if (win > 0) {
					CMD_LineInfo info = new CMD_LineInfo();
					info.m_lineNo = (byte)(l + 1);
					info.m_lineWin = win;
					info.m_lineLen = (byte)len;
					lineInfo.Add(info);
					total += win;
				}
			}
			return total;
		}

		public static Command make_main_spin_ack_cmd(CMD_FreeSpinAck freeTempData, int cheatKey)
		{
			CMD_MainSpinAck ack = new CMD_MainSpinAck();
			int[] face = new int[REEL_CELLS];
			for (int i = 0; i < face.Length; i++) {
				face[i] = Utility.GetRandomSymbolId();
				ack.m_mainReelFace.Add((byte)face[i]);
			}
			ack.m_totalWin = CalcLines(face, _LineBet(), ack.m_lineInfo);
			ack.m_prizeType = ack.m_totalWin > 0 ? Define.PRIZE_WIN : Define.PRIZE_NOWIN;
			int fever = Utility.CheckFeverPattern(new List<int>(face));
			int bonus = Array.FindAll(face, x => x == Define.SYMBOL_BONUS).Length;
			if (fever != 0) {
				ack.m_prizeType = Define.PRIZE_FEVER_GAME;
				ack.m_feverSymbol = (sbyte)(fever % 100);
			} else if (bonus >= 3) {
				ack.m_prizeType = Define.PRIZE_BONUS_XMAS + UnityEngine.Random.Range(0, 3);
			}
			return _Make(Protocol.SG_G2U_MAIN_SPIN_ACK, ack);
		}

		// fever: the cells showing the fever symbol stay, the others are drawn again
		public static Command make_fever_spin_ack_cmd(List<int> lastFace, sbyte feverSymbol)
		{
			CMD_FeverSpinAck ack = new CMD_FeverSpinAck();
			int[] face = new int[lastFace.Count];
			int hits = 0;
			for (int i = 0; i < face.Length; i++) {
				face[i] = lastFace[i] == feverSymbol ? feverSymbol : Utility.GetRandomSymbolId();
				if (face[i] == feverSymbol) {
					hits++;
				}
				ack.m_feverReelFace.Add((sbyte)face[i]);
				ack.m_lastHitNum.Add((byte)(lastFace[i] != feverSymbol && face[i] == feverSymbol ? 1 : 0));
			}
			ack.m_beEnd = hits == face.Length || !ack.m_lastHitNum.Contains(1);
			ack.m_totalWin = CalcLines(face, _LineBet(), ack.m_lineInfo);
			return _Make(Protocol.SG_G2U_FEVER_SPIN_ACK, ack);
		}

		public static Command make_bonus_kitchen_spin_ack_cmd(int turn)
		{
			CMD_BonusKitchenSpinAck ack = new CMD_BonusKitchenSpinAck();
			List<ushort> odds = _Setting().m_bonusKitchenOdds;
			for (int i = 0; i < odds.Count; i++) {
				ack.m_resultItemList.Add(UnityEngine.Random.Range(0, odds.Count));
			}
			ack.m_resultItem = odds.Count > 0 ? UnityEngine.Random.Range(0, odds.Count) : 0;
			ack.m_itemWin = odds.Count > 0 ? odds[ack.m_resultItem] * _LineBet() * LINE_COUNT : 0;
			ack.m_beEnd = turn + 1 >= KITCHEN_TURNS;
			ack.m_totalWin = ack.m_itemWin;
			return _Make(Protocol.SG_G2U_BONUS_KITCHEN_SPIN_ACK, ack);
		}

		// the xmas panel: one item per odds entry, in a random order
		public static Command make_bonus_max_odds_ack_cmd(List<int> itemList, int extraOdds)
		{
			CMD_BonusXmasOddsAck ack = new CMD_BonusXmasOddsAck();
			itemList.Clear();
			int count = _Setting().m_bonusXmasOdds.Count;
			for (int i = 0; i < count; i++) {
				itemList.Insert(UnityEngine.Random.Range(0, itemList.Count + 1), i);
			}
			ack.m_extraOdds = extraOdds;
			ack.m_bonusXmasPanelList.AddRange(itemList);
			return _Make(Protocol.SG_G2U_BONUS_XMAS_ODDS_ACK, ack);
		}

		public static Command make_bonus_xmas_times_ack_cmd()
		{
			CMD_BonusXmasTimeAck ack = new CMD_BonusXmasTimeAck();
			ack.m_spinTimes = UnityEngine.Random.Range(1, 4);
			return _Make(Protocol.SG_G2U_BONUS_XMAS_TIMES_ACK, ack);
		}

		public static Command make_bonus_xmas_spin_ack_cmd(int extraOdds, List<int> itemList, int hitItemIndex)
		{
			CMD_BonusXmasSpinAck ack = new CMD_BonusXmasSpinAck();
			List<ushort> odds = _Setting().m_bonusXmasOdds;
			ack.m_hitItemIndex = hitItemIndex;
			ack.m_item = itemList[hitItemIndex];
			ack.m_itemWin = ack.m_item >= 0 && ack.m_item < odds.Count ? odds[ack.m_item] * extraOdds * _LineBet() * LINE_COUNT : 0;
			ack.m_totalWin = ack.m_itemWin;
			ack.m_bonusXmasPanelList.AddRange(itemList);
			return _Make(Protocol.SG_G2U_BONUS_XMAS_SPIN_ACK, ack);
		}

		// draws the lion board and queues the moves of the whole round into moveSteps
		public static Command make_bonus_lion_start_ack_cmd(List<uint> itemPos, List<CMD_BonusLionSpinAck> moveSteps)
		{
			CMD_BonusLionStartInfoAck ack = new CMD_BonusLionStartInfoAck();
			List<ushort> odds = _Setting().m_bonusLionOdds;
			itemPos.Clear();
			for (int i = 0; i < LION_BOARD; i++) {
				itemPos.Add((uint)(odds.Count > 0 ? UnityEngine.Random.Range(0, odds.Count) : 0));
			}
			moveSteps.Clear();
			int pos = 0;
			int total = 0;
			for (int t = 0; t < 7; t++) {
				CMD_BonusLionSpinAck step = new CMD_BonusLionSpinAck();
				step.m_moveSteps = (byte)UnityEngine.Random.Range(1, 7);
				pos = (pos + step.m_moveSteps) % LION_BOARD;
				step.m_finalPosition = (byte)pos;
				step.m_getItem = (int)itemPos[pos];
				step.m_itemWin = odds.Count > 0 ? odds[step.m_getItem] * _LineBet() * LINE_COUNT : 0;
				total += step.m_itemWin;
				step.m_totalWin = total;
				foreach (uint p in itemPos) {
					step.m_itemList.Add((int)p);
				}
				moveSteps.Add(step);
			}
			ack.m_itemPositions.AddRange(itemPos);
			return _Make(Protocol.SG_G2U_BONUS_LION_START_INFO_ACK, ack);
		}

		public static Command make_bonus_lion_spin_ack_cmd(List<CMD_BonusLionSpinAck> moveSteps)
		{
			CMD_BonusLionSpinAck ack = moveSteps[0];
			moveSteps.RemoveAt(0);
			return _Make(Protocol.SG_G2U_BONUS_LION_SPIN_ACK, ack);
		}
	}
}
