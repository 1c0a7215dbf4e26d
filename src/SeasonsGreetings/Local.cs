using System;
using System.Collections.Generic;
using Bralefen.Common;

namespace SeasonsGreetings
{
	/// <summary>
	/// The rules of the local (no server) mode, for SGCmdSender, which keeps their state: the theme
	/// and the odds tables the join reply gives the client, the faces and bonus results drawn here,
	/// and the wins computed from the bet of the spin request with these same tables. A line pays
	/// its odds times the line bet; a fever of all 15 cells and the bonus items pay theirs times the
	/// total bet (9 lines).
	/// </summary>
	internal class Local
	{
		public const int LINE_COUNT = 9;
		public const int REEL_CELLS = 15;
		public const int KITCHEN_DISKS = 5;
		/// <summary>The last of the lion's 24 squares, where the sweet stands.</summary>
		public const int LION_END = 23;
		public const int DEF_LOCAL_MONEY = 10000;
		public const int MIN_GATE = 10;
		public const int MAX_GATE = 1000000;
		public const int DOUBLE_MAX_GATE = 100000;

		/// <summary>The line bets the bar offers.</summary>
		public static readonly ushort[] BET_LEVEL = { 1, 2, 5, 10, 20, 50 };
		/// <summary>Odds of the line symbols 1 (lion) to 7 (lamp) for 3, 4 and 5 in a row.</summary>
		public static readonly ushort[][] LINE_ODDS = {
			new ushort[] { 10, 50, 200 }, new ushort[] { 8, 40, 150 }, new ushort[] { 6, 30, 100 }, new ushort[] { 5, 20, 80 },
			new ushort[] { 4, 15, 60 }, new ushort[] { 3, 10, 40 }, new ushort[] { 2, 8, 30 }
		};
		static readonly ushort[] DOUBLE_ODDS = { 2 };
		/// <summary>A fever that holds all 15 cells: the odds of its symbol 1 to 7.</summary>
		public static readonly ushort[] ALL_SAME_ODDS = { 100, 80, 60, 50, 40, 30, 20 };
		/// <summary>Xmas items 1 (ring) to 7 (socks), also times the extra odds of the round.</summary>
		public static readonly ushort[] XMAS_ODDS = { 50, 30, 20, 10, 8, 5, 3 };
		/// <summary>Kitchen foods 1 (chicken) to 6 (the bad chicken, which ends the round), and how often each comes out of the oven.</summary>
		public static readonly ushort[] KITCHEN_ODDS = { 20, 10, 5, 3, 2, 0 };
		static readonly int[] KITCHEN_WEIGHT = { 5, 10, 15, 20, 20, 30 };
		/// <summary>Lion items 1 to 5, also times the multiple (2 after an x2 item).</summary>
		public static readonly ushort[] LION_ODDS = { 1, 2, 3, 5, 8 };
		/// <summary>What the lion's squares 0 to 22 hold, by weight: items 1 to 5, the taichi transfer, x2, the question and the surprise.</summary>
		static readonly int[] LION_ITEMS = { 1, 2, 3, 4, 5, Define.BONUS2_TRANS_MOVE, Define.BONUS2_ODDS_X2, Define.BONUS2_QUESTION, Define.BONUS2_SUPRIZE };
		static readonly int[] LION_WEIGHT = { 6, 5, 4, 3, 2, 2, 1, 2, 2 };
		/// <summary>What a question square turns out to be; the surprise gives money, this many times the total bet and the multiple.</summary>
		static readonly int[] LION_QUESTION = { 1, 2, 3, 4, 5, Define.BONUS2_GIVE_MONEY, Define.BONUS2_ODDS_X2 };
		const int LION_SURPRISE_ODDS = 10;
		/// <summary>How often each reel symbol 1 to 8 (8 the bonus) is drawn on a cell.</summary>
		static readonly int[] CELL_WEIGHT = { 6, 8, 10, 12, 14, 16, 18, 3 };

		static Command _Make(int type, AutoFieldStrSeriable data)
		{
			Command cmd = new Command((uint)type);
			data.Serialize(cmd);
			cmd.ResetContentPosition();
			return cmd;
		}

		// an index of the weights, drawn in proportion to them
		static int _Draw(int[] weight)
		{
			int total = 0;
			foreach (int w in weight) {
				total += w;
			}
			int r = UnityEngine.Random.Range(0, total);
			int i = 0;
			while (r >= weight[i]) {
				r -= weight[i++];
			}
			return i;
		}

		static int[] _DrawFace(int notAllow)
		{
			int[] face = new int[REEL_CELLS];
			for (int i = 0; i < face.Length; i++) {
				do {
					face[i] = _Draw(CELL_WEIGHT) + 1;
				} while (face[i] == notAllow);
			}
			return face;
		}

		static List<ushort> _List(ushort[] odds)
		{
			return new List<ushort>(odds);
		}

		/// <summary>
		/// SG_G2U_JOIN_LOBBY_COMPLETE, the class LoginStage reads it into: the theme (ratio, bet
		/// levels, gates; this server runs no jackpot, so the prize level lists and the board values
		/// stay empty), the odds tables and a main game to recover on a drawn face.
		/// </summary>
		public static Command make_join_lobby_complete_cmd()
		{
			CMD_JoinLobbyComplete ack = new CMD_JoinLobbyComplete();
			ack.m_themeInfo.m_ratio = 1;
			ack.m_themeInfo.m_betLevel = _List(BET_LEVEL);
			ack.m_themeInfo.m_maxGate = MAX_GATE;
			ack.m_themeInfo.m_minGate = MIN_GATE;
			ack.m_themeInfo.m_doubleMaxGate = DOUBLE_MAX_GATE;
			CMD_GameSetting s = ack.m_gameSetting;
			List<ushort>[] lines = { s.m_odds1Line, s.m_odds2Line, s.m_odds3Line, s.m_odds4Line, s.m_odds5Line, s.m_odds6Line, s.m_odds7Line };
			for (int i = 0; i < lines.Length; i++) {
				lines[i].AddRange(LINE_ODDS[i]);
			}
			s.m_doubleOdds = _List(DOUBLE_ODDS);
			s.m_allSamePrizeOdds = _List(ALL_SAME_ODDS);
			s.m_bonusXmasOdds = _List(XMAS_ODDS);
			s.m_bonusKitchenOdds = _List(KITCHEN_ODDS);
			s.m_bonusLionOdds = _List(LION_ODDS);
			ack.m_recoverData.m_recoverState = Define.RECOVER_MAIN_GAME;
			foreach (int symbol in _DrawFace(0)) {
				ack.m_recoverData.m_mainReelFace.Add((byte)symbol);
			}
			return _Make(Protocol.SG_G2U_JOIN_LOBBY_COMPLETE, ack);
		}

		// odds of symbol 1..7 for a line of lineLen symbols (3..5)
		static int _LineOdds(int symbol, int lineLen)
		{
			if (symbol < 1 || symbol > LINE_ODDS.Length || lineLen < 3) {
				return 0;
			}
			return LINE_ODDS[symbol - 1][lineLen - 3];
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
				int win = _LineOdds(symbol, len) * lineBet;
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

		// a face drawn as the cheat key asks: a fever line of its symbol (the panel's Lamp 7 to
		// Lion 13 are symbols 7 to 1) or three bonus symbols (Bonus1 to Bonus3); the caller draws
		// again until the face gives what the key names
		static int[] _CheatFace(int cheatKey)
		{
			if (cheatKey >= Define.CHEAT_FEVER_LAMP && cheatKey <= Define.CHEAT_FEVER_LION) {
				int symbol = Define.CHEAT_FEVER_LION + 1 - cheatKey;
				int[] face = _DrawFace(symbol);
				foreach (int cell in Define.FEVER_PATTERN[UnityEngine.Random.Range(0, Define.FEVER_PATTERN.Length)]) {
					face[cell] = symbol;
				}
				return face;
			}
			if (cheatKey >= Define.CHEAT_BONUS_XMAS && cheatKey <= Define.CHEAT_BONUS_KITCHEN) {
				int[] face = _DrawFace(Define.SYMBOL_BONUS);
				for (int n = 0; n < 3; ) {
					int cell = UnityEngine.Random.Range(0, REEL_CELLS);
					if (face[cell] != Define.SYMBOL_BONUS) {
						face[cell] = Define.SYMBOL_BONUS;
						n++;
					}
				}
				return face;
			}
			return _DrawFace(0);
		}

		static bool _CheatDone(int cheatKey, int win, int fever, int bonus)
		{
			if (cheatKey == Define.CHEAT_MAIN_SLOT_WIN) {
				return win > 0 && fever == 0 && bonus < 3;
			}
			if (cheatKey >= Define.CHEAT_FEVER_LAMP && cheatKey <= Define.CHEAT_FEVER_LION) {
				return fever % 100 == Define.CHEAT_FEVER_LION + 1 - cheatKey;
			}
			if (cheatKey >= Define.CHEAT_BONUS_XMAS && cheatKey <= Define.CHEAT_BONUS_KITCHEN) {
				return fever == 0;
			}
			return true;
		}

		/// <summary>
		/// Takes the bet of the request (9 lines of one of the bet levels, covered by the balance;
		/// else the charge result says why, nothing is taken and the face's cells are left unset),
		/// draws the face (or the one the cheat key asks for) and pays its lines. A fever line (5 of
		/// a symbol on a fever pattern) opens the fever, which pays instead; three bonus symbols
		/// open a bonus (the one the key names, or one drawn). win is what the settle pays.
		/// </summary>
		public static Command make_main_spin_ack_cmd(CMD_MainSpinReq req, LocalUserClient user, int cheatKey, out int win)
		{
			CMD_MainSpinAck ack = new CMD_MainSpinAck();
			win = 0;
			int totalBet = req.m_lineBet * LINE_COUNT;
			if (req.m_selectLine != LINE_COUNT || Array.IndexOf(BET_LEVEL, req.m_lineBet) < 0) {
				ack.m_chargeResult = Define.CODE_BASE_SERVER_CHARGE_FAILED;
			} else if (totalBet > user.money) {
				ack.m_chargeResult = Define.CODE_MONEY_NOT_ENOUGH_BET;
			}
			if (ack.m_chargeResult != Define.CODE_SUCCESS) {
				ack.m_mainReelFace.AddRange(new byte[REEL_CELLS]);
				return _Make(Protocol.SG_G2U_MAIN_SPIN_ACK, ack);
			}
			user.SetMoney(user.money - totalBet, SGGameClient.Instance);

			int[] face;
			int fever, bonus;
			do {
				face = _CheatFace(cheatKey);
				ack.m_lineInfo.Clear();
				ack.m_totalWin = CalcLines(face, req.m_lineBet, ack.m_lineInfo);
				fever = Utility.CheckFeverPattern(new List<int>(face));
				bonus = Array.FindAll(face, x => x == Define.SYMBOL_BONUS).Length;
			} while (!_CheatDone(cheatKey, ack.m_totalWin, fever, bonus));
			foreach (int symbol in face) {
				ack.m_mainReelFace.Add((byte)symbol);
			}
			ack.m_prizeType = ack.m_totalWin > 0 ? Define.PRIZE_WIN : Define.PRIZE_NOWIN;
			if (fever != 0) {
				ack.m_prizeType = Define.PRIZE_FEVER_GAME;
				ack.m_feverSymbol = (sbyte)(fever % 100);
				ack.m_totalWin = 0;
				ack.m_lineInfo.Clear();
			} else if (bonus >= 3) {
				bool named = cheatKey >= Define.CHEAT_BONUS_XMAS && cheatKey <= Define.CHEAT_BONUS_KITCHEN;
				ack.m_prizeType = Define.PRIZE_BONUS_XMAS + (named ? cheatKey - Define.CHEAT_BONUS_XMAS : UnityEngine.Random.Range(0, 3));
			}
			win = ack.m_totalWin;
			return _Make(Protocol.SG_G2U_MAIN_SPIN_ACK, ack);
		}

		/// <summary>
		/// Fever: the cells showing the fever symbol stay, the others are drawn again. It ends when
		/// no cell turned to the symbol or all 15 hold it; the last face pays its lines, or all 15
		/// the all-same odds of the symbol. win is what the settle pays (at the end).
		/// </summary>
		public static Command make_fever_spin_ack_cmd(List<int> lastFace, sbyte feverSymbol, int lineBet, out int win)
		{
			CMD_FeverSpinAck ack = new CMD_FeverSpinAck();
			int[] face = new int[lastFace.Count];
			int hits = 0;
			for (int i = 0; i < face.Length; i++) {
				face[i] = lastFace[i] == feverSymbol ? feverSymbol : _Draw(CELL_WEIGHT) + 1;
				if (face[i] == feverSymbol) {
					hits++;
				}
				ack.m_feverReelFace.Add((sbyte)face[i]);
				ack.m_lastHitNum.Add((byte)(lastFace[i] != feverSymbol && face[i] == feverSymbol ? 1 : 0));
			}
			ack.m_beEnd = hits == face.Length || !ack.m_lastHitNum.Contains(1);
			win = 0;
			if (ack.m_beEnd) {
				ack.m_totalWin = hits == face.Length ? ALL_SAME_ODDS[feverSymbol - 1] * lineBet * LINE_COUNT : CalcLines(face, lineBet, ack.m_lineInfo);
				win = ack.m_totalWin;
			}
			return _Make(Protocol.SG_G2U_FEVER_SPIN_ACK, ack);
		}

		/// <summary>
		/// Kitchen: the picked disk of the plate (a new plate of 5 covered disks every 5 turns) gets
		/// a food out of the oven; the bad chicken ends the round. win is what the settle pays.
		/// </summary>
		public static Command make_bonus_kitchen_spin_ack_cmd(int turn, int selectIndex, List<int> plate, int totalBet, ref int bonusWin, out int win)
		{
			CMD_BonusKitchenSpinAck ack = new CMD_BonusKitchenSpinAck();
			if (turn % KITCHEN_DISKS == 0) {
				plate.Clear();
				plate.AddRange(new int[KITCHEN_DISKS]);
			}
			ack.m_resultItem = _Draw(KITCHEN_WEIGHT) + 1;
			plate[selectIndex] = ack.m_resultItem;
			ack.m_resultItemList.AddRange(plate);
			ack.m_beEnd = ack.m_resultItem == Define.BONUS3_BAD_CHIKEN;
			ack.m_itemWin = KITCHEN_ODDS[ack.m_resultItem - 1] * totalBet;
			bonusWin += ack.m_itemWin;
			ack.m_totalWin = bonusWin;
			win = ack.m_itemWin;
			return _Make(Protocol.SG_G2U_BONUS_KITCHEN_SPIN_ACK, ack);
		}

		// the xmas panel: the items 1 to 7 in a random order
		public static Command make_bonus_max_odds_ack_cmd(List<int> itemList, int extraOdds)
		{
			CMD_BonusXmasOddsAck ack = new CMD_BonusXmasOddsAck();
			itemList.Clear();
			for (int id = Define.BONUS1_RING; id <= Define.BONUS1_SOCKS; id++) {
				itemList.Insert(UnityEngine.Random.Range(0, itemList.Count + 1), id);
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

		/// <summary>
		/// Xmas: the wheel stops on the slot of hitItemIndex. An item pays its odds and leaves the
		/// exit (8) in its slot, which the panel of the reply shows; the exit ends the round. win
		/// is what the settle pays.
		/// </summary>
		public static Command make_bonus_xmas_spin_ack_cmd(int extraOdds, List<int> itemList, int hitItemIndex, int totalBet, ref int bonusWin, out int win)
		{
			CMD_BonusXmasSpinAck ack = new CMD_BonusXmasSpinAck();
			ack.m_hitItemIndex = hitItemIndex;
			ack.m_item = itemList[hitItemIndex];
			ack.m_itemWin = ack.m_item != Define.BONUS1_EXIT ? XMAS_ODDS[ack.m_item - 1] * extraOdds * totalBet : 0;
			itemList[hitItemIndex] = Define.BONUS1_EXIT;
			bonusWin += ack.m_itemWin;
			ack.m_totalWin = bonusWin;
			ack.m_bonusXmasPanelList.AddRange(itemList);
			win = ack.m_itemWin;
			return _Make(Protocol.SG_G2U_BONUS_XMAS_SPIN_ACK, ack);
		}

		/// <summary>
		/// Lion: draws the board of 24 squares (the sweet on the last) and plays the whole round into
		/// moveSteps, a throw of 1 to 6 a turn from square 0 until the lion reaches the sweet. A
		/// square's item is taken when the lion lands on it: items 1 to 5 pay, the transfer carries
		/// the lion 2 to 5 squares on (and it takes the item there), x2 doubles the odds from then
		/// on, the surprise gives money, a question turns out one of LION_QUESTION, and the sweet
		/// pays every item 1 to 5 left on the board. The item list of a turn is the board after it.
		/// </summary>
		public static Command make_bonus_lion_start_ack_cmd(List<uint> itemPos, List<CMD_BonusLionSpinAck> moveSteps, int totalBet)
		{
			CMD_BonusLionStartInfoAck ack = new CMD_BonusLionStartInfoAck();
			itemPos.Clear();
			for (int i = 0; i < LION_END; i++) {
				itemPos.Add((uint)LION_ITEMS[_Draw(LION_WEIGHT)]);
			}
			itemPos.Add(Define.BONUS2_YELLOW_DISK);
			int[] board = Utility.ConvertArrayType<int>(itemPos.ToArray());
			moveSteps.Clear();
			int pos = 0;
			int multiple = 1;
			int total = 0;
			while (pos < LION_END) {
				CMD_BonusLionSpinAck step = new CMD_BonusLionSpinAck();
				step.m_moveSteps = (byte)UnityEngine.Random.Range(1, 7);
				pos = Math.Min(pos + step.m_moveSteps, LION_END);
				int item = board[pos];
				if (item == Define.BONUS2_TRANS_MOVE) {
					board[pos] = Define.BONUS2_ITEM_NONE;
					step.m_beTransfer = true;
					pos = Math.Min(pos + UnityEngine.Random.Range(2, 6), LION_END);
					item = board[pos] == Define.BONUS2_TRANS_MOVE ? Define.BONUS2_ITEM_NONE : board[pos];
				}
				board[pos] = Define.BONUS2_ITEM_NONE;
				if (item == Define.BONUS2_QUESTION) {
					item = LION_QUESTION[UnityEngine.Random.Range(0, LION_QUESTION.Length)];
				} else if (item == Define.BONUS2_SUPRIZE) {
					item = Define.BONUS2_GIVE_MONEY;
				}
				if (item == Define.BONUS2_ODDS_X2) {
					multiple = 2;
				} else if (item == Define.BONUS2_GIVE_MONEY) {
					step.m_itemWin = LION_SURPRISE_ODDS * multiple * totalBet;
				} else if (item == Define.BONUS2_YELLOW_DISK) {
					foreach (int left in board) {
						if (left >= 1 && left <= LION_ODDS.Length) {
							step.m_itemWin += LION_ODDS[left - 1] * multiple * totalBet;
						}
					}
				} else if (item >= 1 && item <= LION_ODDS.Length) {
					step.m_itemWin = LION_ODDS[item - 1] * multiple * totalBet;
				}
				step.m_finalPosition = (byte)pos;
				step.m_getItem = item;
				total += step.m_itemWin;
				step.m_totalWin = total;
				step.m_itemList.AddRange(board);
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
