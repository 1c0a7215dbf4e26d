using UnityEngine;
using System.Collections.Generic;
using Bralefen.Common;
using Obvodex;

/// <summary>
/// The offline Obvodex server: it answers the client through iG_cmdSender in the layouts
/// Obvodex_Join_Recv reads. It keeps the local balance, takes the total bet at the roll and pays
/// the round's win at the settle; it draws the 5x3 face (row-major, cell = row * 5 + reel) from
/// the reel strips it sends at the join, lets the dinosaur turn a few cells wild, and pays the 15
/// lines left to right from the odds table it sends (a run that holds a wild pays double, as the
/// x2 marks show), 3 or more free-game symbols anywhere on the total bet, and the jackpot board on
/// a line of five wilds when the total bet reaches the board's tiers (half from 75, all from 150).
/// 3 free-game symbols give 15 free spins, again inside the free game.
/// </summary>
public class Obvodex_LocalSever
{
	iG_cmdSender m_cmdSender;

	/// <summary>
	/// Runs during the static field initializer below, while m_Instance is still null, so only that
	/// first instance picks up the command sender.
	/// </summary>
	public Obvodex_LocalSever()
	{
		if (m_Instance == null) { m_cmdSender = iG_cmdSender.Instance; }
	}

	static Obvodex_LocalSever m_Instance = new Obvodex_LocalSever();
	public static Obvodex_LocalSever Instance {
		get { return m_Instance; }
	}

	public const int DEF_LOCAL_MONEY = 10000;
	public const int LINE_NUM = 15;
	public const sbyte WILD = 1;
	public const sbyte SCATTER = 13;
	public const int FREE_TIMES = 15;
	public const int FREE_MULTIPLIER = 1;
	public const int JP_SEED = 50000;
	/// <summary>Total bets from which the jackpot pays half, and all, of its board.</summary>
	public const int JP_HALF_BET = 75;
	public const int JP_FULL_BET = 150;
	/// <summary>One spin in DINOSAUR_CHANCE has the dinosaur turn 2 to 4 cells wild.</summary>
	public const int DINOSAUR_CHANCE = 8;

	/// <summary>The cell of each pay line on each reel (the client's Box table).</summary>
	public static readonly int[,] LINES = new int[15, 5] {{5, 6, 7, 8, 9}, {0, 1, 2, 3, 4},
		{10, 11, 12, 13, 14}, {0, 6, 12, 8, 4}, {10, 6, 2, 8, 14}, {5, 1, 2, 3, 9},
		{5, 11, 12, 13, 9}, {0, 1, 7, 13, 14}, {10, 11, 7, 3, 4}, {5, 11, 7, 3, 9},
		{5, 1, 7, 13, 9}, {0, 6, 7, 8, 4}, {10, 6, 7, 8, 14}, {0, 6, 2, 8, 4},
		{10, 6, 12, 8, 14}};

	/// <summary>Odds of symbols 1 (wild) to 13 (free game) for 2, 3, 4, 5 of a kind: times the line
	/// bet on a line, times the total bet for the free-game symbol anywhere. Symbols 2 to 6 are
	/// those Obvodex_WinPrize voices at these multiples.</summary>
	static readonly int[,] ODDS = new int[,] {
		{0, 50, 250, 1000}, {2, 25, 125, 750}, {2, 25, 125, 750}, {0, 20, 100, 500}, {0, 15, 75, 250},
		{0, 15, 75, 250}, {0, 10, 40, 150}, {0, 10, 40, 150}, {0, 5, 25, 100}, {0, 5, 25, 100},
		{0, 5, 20, 100}, {0, 5, 20, 100}, {0, 2, 10, 50},
	};

	static readonly sbyte[][] REELS = new sbyte[][] {
		new sbyte[] {7,2,11,5,9,13,8,3,12,6,10,1,7,4,11,9,2,12,8,5,10,3,13,6,9,11,4,12,7,10},
		new sbyte[] {8,3,12,6,10,1,7,2,11,9,13,5,8,4,12,10,3,7,11,6,9,2,12,8,5,1,10,4,11,13},
		new sbyte[] {9,4,7,13,11,2,12,6,8,1,10,3,9,5,7,12,4,11,8,2,13,6,10,9,3,12,5,1,7,11},
		new sbyte[] {10,5,8,2,12,13,9,6,11,3,7,1,10,4,8,12,5,9,2,11,6,13,7,3,10,8,4,12,1,9},
		new sbyte[] {11,6,9,3,7,2,10,13,12,4,8,5,11,1,9,7,6,10,12,2,8,3,13,11,4,9,5,7,10,12},
	};

	private LocalUserClient m_userClient;
	private int m_iJPBoard = JP_SEED;
	private int m_iTotalBet;
	private int m_iPendingWin;
	private int m_iMainLineWin;
	private int m_iMainJPWin;
	private int m_iMainTotalWin;
	private int m_iFreeRemain;
	private int m_iFreeTotalWin;

	/// <summary>
	/// Sends JOIN_LOBBY_COMPLETE in the order Recv_JoinLobbyComplete reads it (seq, theme setting,
	/// game setting, recover data, jackpot board) and gives ObvodexClient the local user client
	/// that holds the balance.
	/// </summary>
	public void JoinLocalServer()
	{
		// Replies go to Obvodex_Join_Recv, whichever game last took the sender's receiver.
		m_cmdSender.setRecvFunc(Obvodex_Join_Recv.Instance.OnCommand);
		m_userClient = new LocalUserClient(DEF_LOCAL_MONEY);
		ObvodexClient.Instance.OnInit(m_userClient, "IG_Obvodex");
		m_iPendingWin = 0;
		m_iFreeRemain = 0;

		iG11_ThemeSetting theme = new iG11_ThemeSetting();
		theme.m_Ratio = 1;
		theme.m_minLineBet = 1;
		theme.m_maxLineBet = 100;
		theme.m_maxBet = 100 * LINE_NUM;
		iG11_PJPLevel half = new iG11_PJPLevel();
		half.m_bet = JP_HALF_BET;
		half.m_percent = 50;
		iG11_PJPLevel full = new iG11_PJPLevel();
		full.m_bet = JP_FULL_BET;
		full.m_percent = 100;
		theme.m_pjpLevel.Add(half);
		theme.m_pjpLevel.Add(full);

		iG11_GameSetting setting = new iG11_GameSetting();
		setting.m_freeGameTimes = FREE_TIMES;
		setting.m_freeGameMultiplier = FREE_MULTIPLIER;
		for (int s = 0; s < ODDS.GetLength(0); s++)
		{
			iG11_GameOdds odds = new iG11_GameOdds();
			odds.m_odds2Line = ODDS[s, 0];
			odds.m_odds3Line = ODDS[s, 1];
			odds.m_odds4Line = ODDS[s, 2];
			odds.m_odds5Line = ODDS[s, 3];
			setting.m_mainGameOddsTable.Add(odds);
			setting.m_freeGameOddsTable.Add(odds);
		}
		foreach (iG11_ReelBet reels in new iG11_ReelBet[] { setting.m_mainReelBet, setting.m_freeReelBet })
		{
			reels.m_reel1.AddRange(REELS[0]);
			reels.m_reel2.AddRange(REELS[1]);
			reels.m_reel3.AddRange(REELS[2]);
			reels.m_reel4.AddRange(REELS[3]);
			reels.m_reel5.AddRange(REELS[4]);
		}
		foreach (ushort level in new ushort[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 20, 50, 100 })
		{
			setting.m_betLevel.Add(level);
		}

		iG11_RecoverData recover = new iG11_RecoverData();
		recover.m_mainReelFace = DrawFace();
		recover.m_curSelectLine = LINE_NUM;

		Command cmd = new Command(Obvodex_Protocol.OBVODEX_G2U_JOIN_LOBBY_COMPLETE);
		cmd.WriteInt32(0);
		cmd.WriteObject(theme);
		cmd.WriteObject(setting);
		cmd.WriteObject(recover);
		cmd.WriteInt32(m_iJPBoard);
		m_cmdSender.SendToClientCommand(cmd);
	}

	/// <summary>
	/// Codes are matched on the client-to-game (U2G) constants; a code with no case (the cheat and
	/// alive commands, which the client sends straight to ObvodexClient) gets no reply.
	/// </summary>
	public void OnRecvClientCommand(Command cmd)
	{
		switch (cmd.type)
		{
		case (uint)Obvodex_Protocol.OBVODEX_U2G_ROLL_REQ:
			_Roll(cmd);
			break;
		case (uint)Obvodex_Protocol.OBVODEX_U2G_SETTLE_REQ:
			_Settle();
			break;
		case (uint)Obvodex_Protocol.OBVODEX_U2G_FREEGAME_ROLL_REQ:
			_FreeGameRoll();
			break;
		case (uint)Obvodex_Protocol.OBVODEX_U2G_FREEGAME_RESULT_REQ:
			_FreeGameResult();
			break;
		default: break;
		}
	}

	/// <summary>
	/// Takes the total bet; a bet the balance does not cover (or a roll during a free game) gets
	/// the charge-failed reply (seq, error, bet, balance, balance) and no spin.
	/// </summary>
	private void _Roll(Command req)
	{
		int totalBet = req.ReadInt32();
		int lines = req.ReadInt32();
		int money = m_userClient.money;
		if (totalBet <= 0 || lines <= 0 || lines > LINE_NUM || totalBet > money || m_iFreeRemain > 0)
		{
			Command fail = new Command(Obvodex_Protocol.OBVODEX_G2U_CHARGE_FAILED);
			fail.WriteInt32(0);
			fail.WriteInt32(1);
			fail.WriteInt32(totalBet);
			fail.WriteInt32(money);
			fail.WriteDouble(money);
			m_cmdSender.SendToClientCommand(fail);
			return;
		}
		m_iTotalBet = totalBet;
		m_userClient.SetMoney(money - totalBet, ObvodexClient.Instance);
		m_iJPBoard += totalBet / 100;

		iG11_WinInfo info = Spin(totalBet / lines, lines, totalBet, 1);
		int jpWin = 0;
		if (FiveWildsOnALine(info) && totalBet >= JP_HALF_BET)
		{
			jpWin = (totalBet >= JP_FULL_BET) ? m_iJPBoard : m_iJPBoard / 2;
		}
		int lineWin = SumWin(info);
		m_iMainLineWin = lineWin;
		m_iMainJPWin = jpWin;
		m_iMainTotalWin = lineWin + jpWin;
		m_iPendingWin = m_iMainTotalWin;
		int freeTimes = (CountScatter(info) >= 3) ? FREE_TIMES : 0;
		m_iFreeRemain = freeTimes;
		m_iFreeTotalWin = 0;
		// winType: 0 nothing, 1 a win, 2 free game, 3 jackpot.
		int winType = (jpWin > 0) ? 3 : (freeTimes > 0) ? 2 : (lineWin > 0) ? 1 : 0;
		// A jackpot shows the amount won as the board; the next roll shows the new board.
		int board = m_iJPBoard;
		if (jpWin > 0)
		{
			board = jpWin;
			m_iJPBoard = JP_SEED + (m_iJPBoard - jpWin);
		}

		// Written in the order Recv_RollAck reads.
		Command cmd = new Command(Obvodex_Protocol.OBVODEX_G2U_ROLL_ACK);
		cmd.WriteInt32(0);
		cmd.WriteInt32(winType);
		cmd.WriteInt32(m_iMainTotalWin);
		cmd.WriteInt32(freeTimes);
		cmd.WriteObject(info);
		cmd.WriteInt32(board);
		cmd.WriteInt32(jpWin);
		m_cmdSender.SendToClientCommand(cmd);
	}

	/// <summary>The round's win is paid at its settle.</summary>
	private void _Settle()
	{
		int win = m_iPendingWin;
		m_iPendingWin = 0;
		m_userClient.SetMoney(m_userClient.money + win, ObvodexClient.Instance);
		Command cmd = new Command(Obvodex_Protocol.OBVODEX_G2U_SETTLE_ACK);
		cmd.WriteInt32(0);
		cmd.WriteInt32(m_iMainLineWin);
		cmd.WriteInt32(0);
		cmd.WriteInt32(0);
		cmd.WriteInt32(m_iMainLineWin + m_iMainJPWin);
		m_cmdSender.SendToClientCommand(cmd);
	}

	/// <summary>
	/// One free spin on the triggering bet, its wins times the free-game multiplier; 3 free-game
	/// symbols add 15 spins. A roll with no free spin left gets no reply.
	/// </summary>
	private void _FreeGameRoll()
	{
		if (m_iFreeRemain <= 0)
		{
			return;
		}
		m_iFreeRemain--;
		iG11_WinInfo info = Spin(m_iTotalBet / LINE_NUM, LINE_NUM, m_iTotalBet, FREE_MULTIPLIER);
		int win = SumWin(info);
		int bonus = (CountScatter(info) >= 3) ? FREE_TIMES : 0;
		m_iFreeRemain += bonus;
		m_iPendingWin = win;
		m_iFreeTotalWin += win;

		// Written in the order Recv_FreeGameRollAck reads.
		Command cmd = new Command(Obvodex_Protocol.OBVODEX_G2U_FREEGAME_ROLL_ACK);
		cmd.WriteInt32(0);
		cmd.WriteInt32(bonus > 0 ? 2 : (win > 0 ? 1 : 0));
		cmd.WriteInt32(bonus);
		cmd.WriteInt32(win);
		cmd.WriteInt32(m_iFreeTotalWin);
		cmd.WriteObject(info);
		cmd.WriteInt32(m_iFreeRemain);
		m_cmdSender.SendToClientCommand(cmd);
	}

	/// <summary>Pays the free spin's win; the reply holds the free game's and the triggering main
	/// game's totals.</summary>
	private void _FreeGameResult()
	{
		int win = m_iPendingWin;
		m_iPendingWin = 0;
		m_userClient.SetMoney(m_userClient.money + win, ObvodexClient.Instance);
		Command cmd = new Command(Obvodex_Protocol.OBVODEX_G2U_FREEGAME_RESULT_ACK);
		cmd.WriteInt32(0);
		cmd.WriteInt32(m_iFreeTotalWin);
		cmd.WriteInt32(m_iMainTotalWin);
		m_cmdSender.SendToClientCommand(cmd);
	}

	/// <summary>
	/// Draws a face, lets the dinosaur strike (the first script holds the cells it turns wild) and
	/// pays the final face.
	/// </summary>
	private iG11_WinInfo Spin(int lineBet, int lines, int totalBet, int multiplier)
	{
		List<sbyte> pre = DrawFace();
		List<sbyte> final = new List<sbyte>(pre);
		iG11_WinInfo info = new iG11_WinInfo();
		for (int i = 0; i < 15; i++)
		{
			info.m_iFirstScript.m_cWildIs.Add(0);
			info.m_iSecondScript.m_cWildIs.Add(0);
		}
		if (Random.Range(0, DINOSAUR_CHANCE) == 0)
		{
			int n = Random.Range(2, 5);
			for (int k = 0; k < n; k++)
			{
				int cell = Random.Range(0, 15);
				if (final[cell] != SCATTER && final[cell] != WILD)
				{
					final[cell] = WILD;
					info.m_iFirstScript.m_cWildIs[cell] = 1;
				}
			}
			info.m_iFirstScript.m_iScriptNo = 1;
			info.m_iFirstScript.m_iScriptWildNum = n;
		}
		info.m_iSymPreWild = pre;
		info.m_iSymFinalWild = final;
		Evaluate(info, lineBet, lines, totalBet, multiplier);
		return info;
	}

	/// <summary>
	/// Fills the wins of info's final face: each of the first iLines lines pays its run from reel 1
	/// of the line's symbol (its first symbol that is not wild; wilds stand for it), double when
	/// the run holds a wild but is not all wilds; free-game symbols anywhere pay their odds times
	/// the total bet from 3 on. All wins are times multiplier.
	/// </summary>
	public static void Evaluate(iG11_WinInfo info, int lineBet, int iLines, int totalBet, int multiplier)
	{
		List<sbyte> face = info.m_iSymFinalWild;
		info.m_cSymWinIs = new List<sbyte>(new sbyte[15]);
		info.m_cFreeScattorIs = new List<sbyte>(new sbyte[15]);
		info.m_sLineInfo = new List<iG11_LineInfo>();
		info.m_iWildNum = 0;
		for (int i = 0; i < 15; i++)
		{
			if (face[i] == WILD) info.m_iWildNum++;
		}
		for (int l = 0; l < LINE_NUM; l++)
		{
			iG11_LineInfo line = new iG11_LineInfo();
			for (int r = 0; r < 5; r++) line.m_cLSymWinIs.Add(0);
			info.m_sLineInfo.Add(line);
			if (l >= iLines) continue;

			sbyte symbol = WILD;
			for (int r = 0; r < 5; r++)
			{
				if (face[LINES[l, r]] != WILD) { symbol = face[LINES[l, r]]; break; }
			}
			if (symbol == SCATTER) continue;
			int count = 0, wilds = 0;
			while (count < 5 && (face[LINES[l, count]] == symbol || face[LINES[l, count]] == WILD))
			{
				if (face[LINES[l, count]] == WILD) wilds++;
				count++;
			}
			int odds = (count >= 2) ? ODDS[symbol - 1, count - 2] : 0;
			if (odds <= 0) continue;
			line.m_iLWinIs = odds * lineBet * multiplier * ((wilds > 0 && wilds < count) ? 2 : 1);
			for (int r = 0; r < count; r++)
			{
				line.m_cLSymWinIs[r] = 1;
				info.m_cSymWinIs[LINES[l, r]] = 1;
			}
		}
		int scatters = 0;
		for (int i = 0; i < 15; i++)
		{
			if (face[i] == SCATTER)
			{
				scatters++;
				info.m_cFreeScattorIs[i] = 1;
			}
		}
		info.m_iFreeScattorOdds = (scatters >= 3) ? ODDS[SCATTER - 1, System.Math.Min(scatters, 5) - 2] * totalBet * multiplier : 0;
		if (info.m_iFreeScattorOdds > 0)
		{
			for (int i = 0; i < 15; i++)
			{
				if (face[i] == SCATTER) info.m_cSymWinIs[i] = 1;
			}
		}
	}

	/// <summary>The lines' wins and the free-game symbols' win.</summary>
	public static int SumWin(iG11_WinInfo info)
	{
		int sum = info.m_iFreeScattorOdds;
		for (int i = 0; i < info.m_sLineInfo.Count; i++) { sum += info.m_sLineInfo[i].m_iLWinIs; }
		return sum;
	}

	static int CountScatter(iG11_WinInfo info)
	{
		int n = 0;
		for (int i = 0; i < info.m_cFreeScattorIs.Count; i++)
		{
			if (info.m_cFreeScattorIs[i] != 0) n++;
		}
		return n;
	}

	static bool FiveWildsOnALine(iG11_WinInfo info)
	{
		for (int l = 0; l < LINE_NUM; l++)
		{
			bool all = true;
			for (int r = 0; r < 5 && all; r++)
			{
				all = info.m_iSymFinalWild[LINES[l, r]] == WILD;
			}
			if (all) return true;
		}
		return false;
	}

	/// <summary>Each reel stops at a random place of its strip and shows three symbols on it, top to bottom.</summary>
	static List<sbyte> DrawFace()
	{
		sbyte[] face = new sbyte[15];
		for (int r = 0; r < 5; r++)
		{
			int stop = Random.Range(0, REELS[r].Length);
			for (int row = 0; row < 3; row++)
			{
				face[row * 5 + r] = REELS[r][(stop + row) % REELS[r].Length];
			}
		}
		return new List<sbyte>(face);
	}
}
