using UnityEngine;
using System.Collections.Generic;
using Bralefen.Common;
using Dolphin;

/// <summary>
/// The offline Dolphin server: it answers the client through iG_cmdSender in the layouts
/// Dolphin_Join_Recv reads. It keeps the local balance, takes the bet at the spin, draws the 15
/// cells (cell = reel * 3 + row, symbols 1 to 8), pays the 9 lines left to right from its odds
/// table at the settle, and sends the round to the bonus when 3 or more chests (symbol 8) show.
/// The bonus opens chests: a shark (0) costs one of the 2 lives, a star (6) clears the stage and
/// pays the stage's odds, other symbols (1 to 5) pay their odds; all times the line bet. The
/// bonus win is paid when the last life is lost. When a fever group (5 cells, see FEVER_GROUPS)
/// holds one symbol of 1 to 7, a drawn half of such spins go to the fever (the rest are the
/// client's teaser): each fever spin redraws the cells without the fever symbol until one adds
/// none, and the fever pays its cells times the symbol's 3-of-a-kind odds and the line bet.
/// </summary>
public class Dolphin_LocalSever
{
	iG_cmdSender m_cmdSender;

	/// <summary>
	/// Runs during the static field initializer below, while m_Instance is still null, so only that
	/// first instance picks up the command sender.
	/// </summary>
	public Dolphin_LocalSever()
	{
		if (m_Instance == null) { m_cmdSender = iG_cmdSender.Instance; }
	}

	static Dolphin_LocalSever m_Instance = new Dolphin_LocalSever();
	public static Dolphin_LocalSever Instance {
		get { return m_Instance; }
	}

	public const int DEF_LOCAL_MONEY = 10000;
	public const int LINE_NUM = 9;
	public const int SYMBOL_CHEST = 8;
	public const int BONUS_TRIGGER = 3;
	public const int BONUS_LIVES = 2;
	public const int STATUS_NORMAL = 0;
	public const int STATUS_FEVER = 1;
	public const int STATUS_BONUS = 2;

	/// <summary>The cells of the three fever groups, as Dolphin_MainGame checks them.</summary>
	public static readonly int[][] FEVER_GROUPS = {
		new int[] {0,2,4,6,8}, new int[] {3,5,7,9,11}, new int[] {6,8,10,12,14}
	};

	/// <summary>The paylines, one cell per reel (cell = reel * 3 + row).</summary>
	public static readonly int[,] LINE_CELLS = {
		{1,4,7,10,13}, {0,3,6,9,12}, {2,5,8,11,14}, {0,4,8,10,12}, {2,4,6,10,14},
		{0,3,7,9,12}, {2,5,7,11,14}, {1,3,6,9,13}, {1,5,8,11,13}
	};

	/// <summary>Line odds of symbols 1 to 7 for 5, 4 and 3 of a kind, times the line bet.</summary>
	public static readonly int[,] ODDS = {
		{10,5,2}, {20,8,3}, {30,10,4}, {40,15,5}, {60,20,6}, {100,30,10}, {200,50,15}
	};

	public static readonly List<short> LINE_BETS = new List<short>() { 1, 2, 5, 10, 20, 50, 100 };
	/// <summary>Chest odds of symbols 1 to 5, and the stage odds paid by a star.</summary>
	public static readonly List<int> BONUS_SYMBOL_ODDS = new List<int>() { 1, 2, 5, 10, 20 };
	public static readonly List<int> BONUS_LEVEL_ODDS = new List<int>() { 50, 100, 150, 200, 300, 400, 500, 600, 700, 1000 };

	private LocalUserClient m_userClient;
	private int m_iLineBet;
	private int m_iPendingWin;
	private int m_iNextStatus;
	private int m_iBonusWin;
	private int m_iLives;
	private int m_iLevel;
	private int m_iFeverSymbol;
	private List<int> m_face = new List<int>();

	/// <summary>
	/// Gives DolphinClient the local user client holding the balance and sends JOIN_LOBBY_COMPLETE
	/// in the order Recv_JoinLobbyComplete reads it: result, theme, game setting, recover data.
	/// </summary>
	public void JoinLocalServer()
	{
		m_cmdSender.setRecvFunc(Dolphin_Join_Recv.Instance.OnCommand);
		m_userClient = new LocalUserClient(DEF_LOCAL_MONEY);
		DolphinClient.Instance.OnInit(m_userClient, "IG_Dolphin");
		m_iPendingWin = 0;
		m_iNextStatus = STATUS_NORMAL;

		iG01_ThemeSetting theme = new iG01_ThemeSetting();
		theme.m_ratio = 1;
		theme.m_minGate = 10;
		theme.m_maxGate = 0;
		theme.m_vecLineBetRange = new List<short>(LINE_BETS);
		iG01_GameSetting setting = new iG01_GameSetting();
		setting.m_vecBonusSymbolOdds = new List<int>(BONUS_SYMBOL_ODDS);
		setting.m_vecBonusLevelOdds = new List<int>(BONUS_LEVEL_ODDS);
		iG01_RecoverData recover = new iG01_RecoverData();
		recover.m_status = STATUS_NORMAL;
		recover.m_mainReelFace = _drawFace();
		recover.m_curSelectLine = LINE_NUM;

		Command cmd = new Command((uint)Dolphin_Protocol.DOLPHIN_G2U_JOIN_LOBBY_COMPLETE);
		cmd.WriteInt32(0);
		cmd.WriteObject(theme);
		cmd.WriteObject(setting);
		cmd.WriteObject(recover);
		m_cmdSender.SendToClientCommand(cmd);
	}

	/// <summary>
	/// Codes are matched on the client-to-game (U2G) constants; a code with no case gets no reply
	/// (the cheat request goes straight to DolphinClient, not here).
	/// </summary>
	public void OnRecvClientCommand(Command cmd)
	{
		switch (cmd.type)
		{
		case (uint)Dolphin_Protocol.DOLPHIN_U2G_SPIN_REQ:			_onSpinReq(cmd);	break;
		case (uint)Dolphin_Protocol.DOLPHIN_U2G_SETTLE_REQ:			_onSettleReq(Dolphin_Protocol.DOLPHIN_G2U_SPIN_SETTLE_ACK);	break;
		case (uint)Dolphin_Protocol.DOLPHIN_U2G_FEVER_SPIN_REQ:		_onFeverSpinReq();	break;
		case (uint)Dolphin_Protocol.DOLPHIN_U2G_FEVER_SETTLE_REQ:	_onSettleReq(Dolphin_Protocol.DOLPHIN_G2U_FEVER_SETTLE_ACK);	break;
		case (uint)Dolphin_Protocol.DOLPHIN_U2G_BONUS_SPIN_REQ:		_onBonusSpinReq();	break;
		case (uint)Dolphin_Protocol.DOLPHIN_U2G_BONUS_SETTLE_REQ:	_onBonusSettleReq();break;
		}
	}

	/// <summary>
	/// Checks the line bet and the balance (else CHARGE_FAILED: error, lines, bet, balance), takes
	/// the bet and answers SPIN_ACK: result, next status, fever symbol, total win, face, win lines.
	/// </summary>
	void _onSpinReq(Command req)
	{
		int lineBet = req.ReadInt32();
		int lines = req.ReadInt32();
		int totalBet = lineBet * lines;
		if (m_userClient == null || lines != LINE_NUM || !LINE_BETS.Contains((short)lineBet) || totalBet > m_userClient.money)
		{
			Command fail = new Command((uint)Dolphin_Protocol.DOLPHIN_G2U_CHARGE_FAILED);
			fail.WriteInt32(1);
			fail.WriteInt32(lines);
			fail.WriteInt32(lineBet);
			fail.WriteInt32(m_userClient == null ? 0 : m_userClient.money);
			m_cmdSender.SendToClientCommand(fail);
			return;
		}
		m_iLineBet = lineBet;
		m_userClient.SetMoney(m_userClient.money - totalBet, DolphinClient.Instance);

		List<int> face = _drawFace();
		List<iG01_WinLine> winLines = CalcLines(face, lineBet);
		m_iPendingWin = 0;
		foreach (iG01_WinLine wl in winLines)
			m_iPendingWin += wl.m_lineWin;
		int chests = face.FindAll(s => s == SYMBOL_CHEST).Count;
		m_iNextStatus = chests >= BONUS_TRIGGER ? STATUS_BONUS : STATUS_NORMAL;
		m_iFeverSymbol = 0;
		foreach (int[] group in FEVER_GROUPS)
		{
			int sym = face[group[0]];
			if (sym <= ODDS.GetLength(0) && System.Array.TrueForAll(group, c => face[c] == sym))
			{
				if (Random.Range(0, 2) == 1)
				{
					m_iFeverSymbol = sym;
					m_iNextStatus = STATUS_FEVER;
				}
				break;
			}
		}
		m_face = face;
		if (m_iNextStatus == STATUS_BONUS)
		{
			m_iBonusWin = 0;
			m_iLives = BONUS_LIVES;
			m_iLevel = 0;
		}

		Command cmd = new Command((uint)Dolphin_Protocol.DOLPHIN_G2U_SPIN_ACK);
		cmd.WriteInt32(0);
		cmd.WriteInt32(m_iNextStatus);
		cmd.WriteInt32(m_iFeverSymbol);
		cmd.WriteInt32(m_iPendingWin);
		cmd.WriteVector(face);
		cmd.WriteVector(winLines);
		m_cmdSender.SendToClientCommand(cmd);
	}

	/// <summary>Pays the spin's (or the fever's) win and answers result, next status.</summary>
	void _onSettleReq(int ack)
	{
		if (m_iPendingWin > 0)
			m_userClient.SetMoney(m_userClient.money + m_iPendingWin, DolphinClient.Instance);
		m_iPendingWin = 0;
		Command cmd = new Command((uint)ack);
		cmd.WriteInt32(0);
		cmd.WriteInt32(m_iNextStatus);
		m_cmdSender.SendToClientCommand(cmd);
	}

	/// <summary>
	/// Redraws the cells without the fever symbol; the fever goes on while a spin adds one. Answers
	/// FEVER_SPIN_ACK: result, next status, fever win, face.
	/// </summary>
	void _onFeverSpinReq()
	{
		int before = m_face.FindAll(s => s == m_iFeverSymbol).Count;
		for (int i = 0; i < m_face.Count; ++i)
		{
			if (m_face[i] != m_iFeverSymbol)
				m_face[i] = Random.Range(1, 9);
		}
		int cells = m_face.FindAll(s => s == m_iFeverSymbol).Count;
		m_iNextStatus = cells > before && cells < m_face.Count ? STATUS_FEVER : STATUS_NORMAL;
		m_iPendingWin = cells * ODDS[m_iFeverSymbol - 1, 2] * m_iLineBet;

		Command cmd = new Command((uint)Dolphin_Protocol.DOLPHIN_G2U_FEVER_SPIN_ACK);
		cmd.WriteInt32(0);
		cmd.WriteInt32(m_iNextStatus);
		cmd.WriteInt32(m_iPendingWin);
		cmd.WriteVector(m_face);
		m_cmdSender.SendToClientCommand(cmd);
	}

	/// <summary>
	/// Opens a chest: answers BONUS_SPIN_ACK with result, next status, symbol, odds, bonus total
	/// win, lives left and stage level.
	/// </summary>
	void _onBonusSpinReq()
	{
		int symbol = Random.Range(0, 7);
		int odds = 0;
		if (symbol == 0)
		{
			--m_iLives;
			if (m_iLives <= 0)
				m_iNextStatus = STATUS_NORMAL;
		}
		else if (symbol == 6)
		{
			odds = BONUS_LEVEL_ODDS[m_iLevel];
			if (m_iLevel < BONUS_LEVEL_ODDS.Count - 1)
				++m_iLevel;
		}
		else
			odds = BONUS_SYMBOL_ODDS[symbol - 1];
		m_iBonusWin += odds * m_iLineBet;

		Command cmd = new Command((uint)Dolphin_Protocol.DOLPHIN_G2U_BONUS_SPIN_ACK);
		cmd.WriteInt32(0);
		cmd.WriteInt32(m_iNextStatus);
		cmd.WriteInt32(symbol);
		cmd.WriteInt32(odds);
		cmd.WriteInt32(m_iBonusWin);
		cmd.WriteInt32(m_iLives);
		cmd.WriteInt32(m_iLevel);
		m_cmdSender.SendToClientCommand(cmd);
	}

	/// <summary>Pays the bonus win once the bonus is over; answers result, next status.</summary>
	void _onBonusSettleReq()
	{
		if (m_iNextStatus == STATUS_NORMAL && m_iBonusWin > 0)
		{
			m_userClient.SetMoney(m_userClient.money + m_iBonusWin, DolphinClient.Instance);
			m_iBonusWin = 0;
		}
		Command cmd = new Command((uint)Dolphin_Protocol.DOLPHIN_G2U_BONUS_SETTLE_ACK);
		cmd.WriteInt32(0);
		cmd.WriteInt32(m_iNextStatus);
		m_cmdSender.SendToClientCommand(cmd);
	}

	List<int> _drawFace()
	{
		List<int> face = new List<int>();
		for (int i = 0; i < 15; ++i)
			face.Add(Random.Range(1, 9));
		return face;
	}

	/// <summary>
	/// Pays each line whose first 3, 4 or 5 cells (from the left) hold one symbol of 1 to 7; the
	/// chest pays on no line. One flag per reel marks the winning cells.
	/// </summary>
	public static List<iG01_WinLine> CalcLines(List<int> face, int lineBet)
	{
		List<iG01_WinLine> lines = new List<iG01_WinLine>();
		for (int l = 0; l < LINE_CELLS.GetLength(0); ++l)
		{
			int sym = face[LINE_CELLS[l, 0]];
			if (sym < 1 || sym > ODDS.GetLength(0))
				continue;
			int n = 1;
			while (n < 5 && face[LINE_CELLS[l, n]] == sym)
				++n;
			if (n < 3)
				continue;
			iG01_WinLine wl = new iG01_WinLine();
			wl.m_lineIndex = l;
			wl.m_lineWin = ODDS[sym - 1, 5 - n] * lineBet;
			for (int r = 0; r < 5; ++r)
				wl.m_isSymbolWin.Add((sbyte)(r < n ? 1 : 0));
			lines.Add(wl);
		}
		return lines;
	}
}
