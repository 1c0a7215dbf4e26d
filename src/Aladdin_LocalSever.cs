using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Bralefen.Common;

/// <summary>
/// The offline Aladdin server: it answers the client through iG_cmdSender in the layouts
/// Aladdin_Join_Recv reads. It keeps the local balance, draws the 5x3 face from the reel strips it
/// sends at join (reel-major: cell reel * 3 + row), lets the giant turn a few cells wild, pays the
/// 20 lines left to right from the symbol odds it sends (symbol 10 is wild on the lines and
/// scatter anywhere), and runs the free game: 10 spins on a drawn free symbol, which expands to
/// whole reels for an extra (mystery) win, and 3 scatters give 10 spins more.
/// </summary>
public class Aladdin_LocalSever
{
	iG_cmdSender m_cmdSender;

	/// <summary>
	/// Runs during the static field initializer below, while m_Instance is still null, so only that
	/// first instance picks up the command sender.
	/// </summary>
	public Aladdin_LocalSever()
	{
		if (m_Instance == null) { m_cmdSender = iG_cmdSender.Instance; }
	}

	static Aladdin_LocalSever m_Instance = new Aladdin_LocalSever();
	public static Aladdin_LocalSever Instance {
		get { return m_Instance; }
	}

	public const int DEF_LOCAL_MONEY = 10000;
	public const int LINES = 20;
	public const int WILD = 10;
	public const int FREE_TIMES = 10;
	/// <summary>One spin in WILD_CHANCE has the giant turn 1 to 3 cells wild.</summary>
	public const int WILD_CHANCE = 8;

	/// <summary>The 20 paylines, the row of each reel (0 top .. 2 bottom).</summary>
	public static readonly int[][] PAYLINES = new int[][] {
		new int[] {1,1,1,1,1}, new int[] {0,0,0,0,0}, new int[] {2,2,2,2,2},
		new int[] {0,1,2,1,0}, new int[] {2,1,0,1,2}, new int[] {0,0,1,2,2},
		new int[] {2,2,1,0,0}, new int[] {1,0,1,2,1}, new int[] {1,2,1,0,1},
		new int[] {1,0,0,0,1}, new int[] {1,2,2,2,1}, new int[] {0,1,0,1,0},
		new int[] {2,1,2,1,2}, new int[] {1,1,0,1,1}, new int[] {1,1,2,1,1},
		new int[] {0,1,1,1,0}, new int[] {2,1,1,1,2}, new int[] {0,2,0,2,0},
		new int[] {2,0,2,0,2}, new int[] {0,2,2,2,0},
	};

	/// <summary>Line odds of symbols 1..9 for 5, 4, 3, 2 of a kind; symbol 10 is the scatter, paid
	/// on the total bet.</summary>
	static readonly int[,] ODDS = new int[,] {
		{100, 25, 5, 0}, {100, 25, 5, 0}, {125, 30, 10, 0}, {125, 30, 10, 0}, {150, 40, 10, 0},
		{250, 75, 15, 0}, {250, 75, 15, 0}, {400, 100, 20, 2}, {1000, 200, 25, 2}, {100, 20, 5, 0},
	};

	static readonly byte[][] REELS = new byte[][] {
		new byte[] {1,5,9,2,6,3,10,4,7,1,8,2,5,3,6,4,1,9,2,7,3,5,8,4,6,2,1,3},
		new byte[] {2,6,1,8,3,10,5,4,7,2,9,1,6,3,5,4,2,8,1,7,3,6,4,5,10,2,1,3},
		new byte[] {3,7,2,5,1,10,4,9,6,3,8,2,5,1,7,4,3,6,2,9,1,5,4,8,3,2,6,1},
		new byte[] {4,8,3,6,2,9,1,10,5,4,7,3,6,2,8,1,4,5,3,9,2,6,1,7,4,3,5,2},
		new byte[] {5,9,4,7,3,1,10,2,6,5,8,4,7,3,9,2,5,6,1,8,4,3,7,2,6,1,4,3},
	};

	private int m_iMoney = DEF_LOCAL_MONEY;
	private int m_iLineBet;
	private int m_iLines = LINES;
	private int m_iNextStatus;
	private int m_iSpinWin;
	private int m_iFreeTimes;
	private int m_iFreeSymbol;
	private int m_iFreeTotalWin;

	public void JoinLocalServer()
	{
		m_iMoney = DEF_LOCAL_MONEY;
		m_iNextStatus = 0;
		m_iFreeTimes = 0;
		Aladdin.Aladdin_Client.Instance.OnMoneyChanged(m_iMoney);

		iG12_ThemeSetting theme = new iG12_ThemeSetting();
		theme.m_ratio = 1;
		theme.m_minLineBet = 1;
		theme.m_maxLineBet = 50;
		theme.m_maxBet = 50 * LINES;
		theme.m_vecLineBetRange = new List<int>() { 1, 2, 5, 10, 20, 50 };
		iG12_GameSetting setting = new iG12_GameSetting();
		for (int s = 0; s < ODDS.GetLength(0); s++)
		{
			iG12_GameOdds odds = new iG12_GameOdds();
			odds.m_odds5Symbol = ODDS[s, 0];
			odds.m_odds4Symbol = ODDS[s, 1];
			odds.m_odds3Symbol = ODDS[s, 2];
			odds.m_odds2Symbol = ODDS[s, 3];
			setting.m_vecMainSymbolOdds.Add(odds);
		}
		iG12_RecoverData recover = new iG12_RecoverData();
		recover.m_mainReelFace = _drawFace();
		recover.m_specialReelFace = new List<int>(recover.m_mainReelFace);
		recover.m_curSelectLine = LINES;
		iG12_ReelInfo reelInfo = new iG12_ReelInfo();
		for (int r = 0; r < REELS.Length; r++)
		{
			iG12_ReelData main = new iG12_ReelData();
			main.m_reelData.AddRange(REELS[r]);
			reelInfo.m_vecMainGameReel.Add(main);
			iG12_ReelData free = new iG12_ReelData();
			free.m_reelData.AddRange(REELS[r]);
			reelInfo.m_vecFreeGameReel.Add(free);
		}

		// Written in the order Recv_JoinLobbyComplete reads: result, theme, game setting, recover
		// data, jackpot value, reel info.
		Command cmd = new Command(Aladdin_Protocol.ALADDIN_G2U_JOIN_LOBBY_COMPLETE);
		cmd.WriteInt32(0);
		cmd.WriteObject(theme);
		cmd.WriteObject(setting);
		cmd.WriteObject(recover);
		cmd.WriteInt32(0);
		cmd.WriteObject(reelInfo);
		m_cmdSender.SendToClientCommand(cmd);
	}

	/// <summary>
	/// Codes are matched on the client-to-game (U2G) constants; a code with no case gets no reply.
	/// </summary>
	public void OnRecvClientCommand(Command cmd)
	{
		switch (cmd.type)
		{
		case (uint)Aladdin_Protocol.ALADDIN_U2G_SPIN_REQ:
			_showLog("ALADDIN_U2G_SPIN_REQ", false);
			_Spin(cmd);
			break;
		case (uint)Aladdin_Protocol.ALADDIN_U2G_SETTLE_REQ:
			_showLog("ALADDIN_U2G_SETTLE_REQ", false);
			_Settle(Aladdin_Protocol.ALADDIN_G2U_SPIN_SETTLE_ACK, m_iSpinWin);
			break;
		case (uint)Aladdin_Protocol.ALADDIN_U2G_FREEGAME_START_REQ:
			_showLog("ALADDIN_U2G_FREEGAME_START_REQ", false);
			_FreeGameStart();
			break;
		case (uint)Aladdin_Protocol.ALADDIN_U2G_FREEGAME_SPIN_REQ:
			_showLog("ALADDIN_U2G_FREEGAME_SPIN_REQ", false);
			_FreeGameSpin();
			break;
		case (uint)Aladdin_Protocol.ALADDIN_U2G_FREEGAME_SETTLE_REQ:
			_showLog("ALADDIN_U2G_FREEGAME_SETTLE_REQ", false);
			_Settle(Aladdin_Protocol.ALADDIN_G2U_FREEGAME_SETTLE_ACK, m_iSpinWin);
			break;
		default: break;
		}
	}

	/// <summary>
	/// Takes line bet times lines; a balance short of it gets the charge-failed reply (error,
	/// lines, bet, balance) and no spin.
	/// </summary>
	private void _Spin(Command req)
	{
		int lineBet = req.ReadInt32();
		int lines = req.ReadInt32();
		int bet = lineBet * lines;
		if (lineBet <= 0 || lines <= 0 || bet > m_iMoney)
		{
			Command fail = new Command(Aladdin_Protocol.ALADDIN_G2U_CHARGE_FAILED);
			fail.WriteInt32(1);
			fail.WriteInt32(lines);
			fail.WriteInt32(bet);
			fail.WriteInt32(m_iMoney);
			m_cmdSender.SendToClientCommand(fail);
			return;
		}
		m_iLineBet = lineBet;
		m_iLines = lines;
		m_iMoney -= bet;
		Aladdin.Aladdin_Client.Instance.OnMoneyChanged(m_iMoney);

		List<int> before = _drawFace();
		List<int> face = new List<int>(before);
		if (Random.Range(0, WILD_CHANCE) == 0)
		{
			int n = Random.Range(1, 4);
			for (int k = 0; k < n; k++)
			{
				face[Random.Range(0, face.Count)] = WILD;
			}
		}
		List<iG12_WinLine> lines20 = EvalLines(face, m_iLineBet, m_iLines, 0);
		int scatterWin = ScatterWin(face, bet);
		m_iSpinWin = SumLines(lines20) + scatterWin;
		m_iNextStatus = (CountSymbol(face, WILD) >= 3) ? 1 : 0;

		// Written in the order Recv_SpinAck reads.
		Command cmd = new Command(Aladdin_Protocol.ALADDIN_G2U_SPIN_ACK);
		cmd.WriteInt32(0);
		cmd.WriteInt32(m_iNextStatus);
		cmd.WriteInt32(0);
		cmd.WriteInt32(m_iSpinWin);
		cmd.WriteInt8(0);
		cmd.WriteInt32(scatterWin);
		cmd.WriteVector(face);
		cmd.WriteVector(lines20);
		cmd.WriteVector(before);
		m_cmdSender.SendToClientCommand(cmd);
	}

	/// <summary>The round's win is paid at its settle.</summary>
	private void _Settle(uint type, int win)
	{
		m_iMoney += win;
		m_iSpinWin = 0;
		Aladdin.Aladdin_Client.Instance.OnMoneyChanged(m_iMoney);
		Command cmd = new Command(type);
		cmd.WriteInt32(0);
		cmd.WriteInt32(m_iNextStatus);
		m_cmdSender.SendToClientCommand(cmd);
	}

	private void _FreeGameStart()
	{
		m_iFreeTimes = FREE_TIMES;
		m_iFreeSymbol = Random.Range(1, 10);
		m_iFreeTotalWin = 0;
		m_iNextStatus = 1;
		Command cmd = new Command(Aladdin_Protocol.ALADDIN_G2U_FREEGAME_START_ACK);
		cmd.WriteInt32(0);
		cmd.WriteInt32(m_iNextStatus);
		cmd.WriteInt32(m_iFreeTimes);
		cmd.WriteInt32(m_iFreeSymbol);
		m_cmdSender.SendToClientCommand(cmd);
	}

	/// <summary>
	/// One free spin on the triggering bet: the line wins of the face, then the free symbol
	/// expanded to every reel it shows on, whose lines pay the mystery win; 3 scatters or more pay
	/// and add 10 spins.
	/// </summary>
	private void _FreeGameSpin()
	{
		int bet = m_iLineBet * m_iLines;
		if (m_iFreeTimes > 0) { m_iFreeTimes--; }
		List<int> face = _drawFace();
		List<iG12_WinLine> lines1 = EvalLines(face, m_iLineBet, m_iLines, 0);
		List<int> face2 = new List<int>(face);
		for (int r = 0; r < 5; r++)
		{
			if (face[r * 3] == m_iFreeSymbol || face[r * 3 + 1] == m_iFreeSymbol || face[r * 3 + 2] == m_iFreeSymbol)
			{
				face2[r * 3] = face2[r * 3 + 1] = face2[r * 3 + 2] = m_iFreeSymbol;
			}
		}
		List<iG12_WinLine> lines2 = (face2.SequenceEqual(face)) ? new List<iG12_WinLine>() : EvalLines(face2, m_iLineBet, m_iLines, m_iFreeSymbol);
		int mysteryWin = SumLines(lines2);
		int roundWin = SumLines(lines1) + mysteryWin;
		int scatterWin = ScatterWin(face, bet);
		sbyte freeWinFree = 0;
		if (CountSymbol(face, WILD) >= 3)
		{
			m_iFreeTimes += FREE_TIMES;
			freeWinFree = 1;
		}
		m_iSpinWin = roundWin + scatterWin;
		m_iFreeTotalWin += m_iSpinWin;
		m_iNextStatus = (m_iFreeTimes > 0) ? 1 : 0;

		// Written in the order Recv_FreeGameSpinAck reads.
		Command cmd = new Command(Aladdin_Protocol.ALADDIN_G2U_FREEGAME_SPIN_ACK);
		cmd.WriteInt32(0);
		cmd.WriteInt32(m_iNextStatus);
		cmd.WriteInt32(m_iFreeTimes);
		cmd.WriteInt32(m_iFreeSymbol);
		cmd.WriteInt32(roundWin);
		cmd.WriteInt32(mysteryWin);
		cmd.WriteInt32(m_iFreeTotalWin);
		cmd.WriteInt32(scatterWin);
		cmd.WriteInt8(freeWinFree);
		cmd.WriteVector(face);
		cmd.WriteVector(face2);
		cmd.WriteVector(lines1);
		cmd.WriteVector(lines2);
		m_cmdSender.SendToClientCommand(cmd);
	}

	private List<int> _drawFace()
	{
		List<int> face = new List<int>();
		for (int r = 0; r < REELS.Length; r++)
		{
			int stop = Random.Range(0, REELS[r].Length);
			for (int row = 0; row < 3; row++)
			{
				face.Add(REELS[r][(stop + row) % REELS[r].Length]);
			}
		}
		return face;
	}

	/// <summary>
	/// Pays the first iLines paylines left to right: the line's symbol is its first symbol that is
	/// not wild, and wilds stand for it. A line of wilds only pays nothing (the scatter pays them).
	/// onlySymbol, when not 0, pays only lines of that symbol. m_isSymbolWin holds per reel the
	/// winning cell as row * 5 + reel, or -1.
	/// </summary>
	public static List<iG12_WinLine> EvalLines(List<int> face, int lineBet, int iLines, int onlySymbol)
	{
		List<iG12_WinLine> result = new List<iG12_WinLine>();
		for (int l = 0; l < iLines && l < PAYLINES.Length; l++)
		{
			int[] rows = PAYLINES[l];
			int symbol = 0;
			for (int r = 0; r < 5 && symbol == 0; r++)
			{
				int s = face[r * 3 + rows[r]];
				if (s != WILD) { symbol = s; }
			}
			if (symbol == 0 || (onlySymbol != 0 && symbol != onlySymbol))
			{
				continue;
			}
			int count = 0;
			while (count < 5 && (face[count * 3 + rows[count]] == symbol || face[count * 3 + rows[count]] == WILD))
			{
				count++;
			}
			int odds = (count >= 2) ? ODDS[symbol - 1, 5 - count] : 0;
			if (odds <= 0)
			{
				continue;
			}
			iG12_WinLine line = new iG12_WinLine();
			line.m_lineIndex = l;
			line.m_lineWin = odds * lineBet;
			for (int r = 0; r < 5; r++)
			{
				line.m_isSymbolWin.Add((sbyte)(r < count ? rows[r] * 5 + r : -1));
			}
			result.Add(line);
		}
		return result;
	}

	/// <summary>Scatters anywhere pay their odds times the total bet.</summary>
	public static int ScatterWin(List<int> face, int totalBet)
	{
		int count = System.Math.Min(CountSymbol(face, WILD), 5);
		return (count >= 2) ? ODDS[WILD - 1, 5 - count] * totalBet : 0;
	}

	static int CountSymbol(List<int> face, int symbol)
	{
		int n = 0;
		for (int i = 0; i < face.Count; i++)
		{
			if (face[i] == symbol) { n++; }
		}
		return n;
	}

	static int SumLines(List<iG12_WinLine> lines)
	{
		int sum = 0;
		for (int i = 0; i < lines.Count; i++) { sum += lines[i].m_lineWin; }
		return sum;
	}

	/// <summary>
	/// bRes true tags the line as sent, false as received.
	/// </summary>
	private void _showLog(string msg, bool bRes = true)
	{
		if (bRes)
		{
			Debug.LogWarning("◇ send " + msg);
		}
		else
		{
			Debug.LogWarning("◆ recv " + msg);
		}
	}
}
