using UnityEngine;
using System.Collections.Generic;
using Bralefen.Common;

/// <summary>
/// The offline AmazonStar server: it answers the client through iG_cmdSender in the layouts
/// AmazonStar_Join_Recv reads, and keeps the local balance (the bet is taken at the spin, each win
/// paid at its settle). A spin draws a 3x3 face of the six animals (cell reel * 3 + row) and a mark
/// layer (bonus or free, or none); the 5 lines pay three of a kind at the animal's odds times the
/// line bet, a whole board of one animal pays its hold odds times the total bet instead, two marks
/// or more pay the scatter odds times the total bet, three free marks start 8 free spins and three
/// bonus marks the sun temple. The temple's stages hide star (a prize), sun (a bigger prize and on
/// to the next stage) and leave (the end) under 4, 4 and 2 closed statues; the sun of the last stage
/// leads to the temple's last prize. Cheat keys (AmazonStar_CheatKeyHnd) fix the next result.
/// </summary>
public class AmazonStar_LocalSever
{
	iG_cmdSender m_cmdSender;

	/// <summary>
	/// Runs during the static field initializer below, while m_Instance is still null, so only that
	/// first instance picks up the command sender.
	/// </summary>
	public AmazonStar_LocalSever()
	{
		if (m_Instance == null) { m_cmdSender = iG_cmdSender.Instance; }
	}

	static AmazonStar_LocalSever m_Instance = new AmazonStar_LocalSever();
	public static AmazonStar_LocalSever Instance {
		get { return m_Instance; }
	}

	public const int DEF_LOCAL_MONEY = 10000;
	public const int LINES = AmazonStar_GameManager.LINES;
	public const int ANIMALS = 6;
	public const int FREE_TIMES = 8;
	/// <summary>One cell in MARK_CHANCE carries a mark.</summary>
	public const int MARK_CHANCE = 10;

	/// <summary>The 5 lines, the row of each reel (0 top .. 2 bottom).</summary>
	public static readonly int[][] PAYLINES = new int[][] {
		new int[] {1,1,1}, new int[] {0,0,0}, new int[] {2,2,2}, new int[] {0,1,2}, new int[] {2,1,0},
	};

	static readonly int[] MAIN_ODDS = { 5, 10, 15, 20, 30, 50 };
	static readonly int[] HOLD_ODDS = { 20, 40, 60, 80, 120, 200 };
	static readonly int[] DOUBLE_ODDS = { 2, 4, 8, 16, 32 };
	public const int SCATTER_ODDS = 2;
	/// <summary>The temple's prizes, times the total bet: star, sun, and the last prize.</summary>
	public const int STAR_ODDS = 2;
	public const int SUN_ODDS = 5;
	public const int LAST_PRIZE_ODDS = 20;

	const int STAR = AmazonStar_Protocol.SYMBOL_SUNTEMPLE_1;
	const int SUN = AmazonStar_Protocol.SYMBOL_SUNTEMPLE_2;
	const int LEAVE = AmazonStar_Protocol.SYMBOL_SUNTEMPLE_3;
	const int LAST_PRIZE = AmazonStar_Protocol.SYMBOL_SUNTEMPLE_4;
	const int CLOSED = AmazonStar_Protocol.SYMBOL_SUNTEMPLE_0;

	private int m_iMoney = DEF_LOCAL_MONEY;
	private int m_iLineBet;
	private int m_iState;
	private int m_iUnpaid;
	private int m_iCheat = AmazonStar_CheatKeyHnd.CHEAT_NONE;
	private List<int> m_lastFace = new List<int>();
	private List<int> m_lastSpecial = new List<int>();
	private int m_iFreeTotal;
	private int m_iFreeLeft;
	private int m_iFreeWin;
	private int m_iTempleLevel;
	private int m_iTempleWin;
	private List<int> m_templeHidden = new List<int>();
	private List<int> m_templeButtons = new List<int>();
	private bool m_bTempleFixed;

	public int Money { get { return m_iMoney; } }

	public void JoinLocalServer()
	{
		m_iMoney = DEF_LOCAL_MONEY;
		m_iState = AmazonStar_GameManager.GAME_STATE_MAIN;
		m_iUnpaid = 0;
		m_iCheat = AmazonStar_CheatKeyHnd.CHEAT_NONE;
		AmazonStar.AmazonStarClient.Instance.OnMoneyChanged(m_iMoney);

		iG16_ThemeSetting theme = new iG16_ThemeSetting();
		theme.m_iRatio = 1;
		theme.m_iMinBet = 1 * LINES;
		theme.m_iMaxBet = 20 * LINES;
		theme.m_iMaxGate = 1000000;
		theme.m_iDoubleMaxBet = 1000;
		theme.m_vecLineBetRange = new List<ushort>() { 1, 2, 5, 10, 20 };
		theme.m_iIdleTime = 300;
		iG16_GameSetting setting = new iG16_GameSetting();
		setting.m_vecMainSymbolOdds.AddRange(MAIN_ODDS);
		setting.m_vecDoubleGameOdds.AddRange(DOUBLE_ODDS);
		setting.m_vecHoldGameOdds.AddRange(HOLD_ODDS);
		setting.m_iScatterOdds = SCATTER_ODDS;
		iG16_RecoverData recover = new iG16_RecoverData();
		recover.m_iGameState = m_iState;
		recover.m_vecLastMainSymbols = _drawFace();
		recover.m_vecSpecialSymbols = _noMarks();

		// Written in the order Recv_JoinLobbyComplete reads: result, theme, game setting, recover.
		Command cmd = new Command(AmazonStar_Protocol.AS_G2U_JOIN_LOBBY_COMPLETE);
		cmd.WriteInt32(AmazonStar_Protocol.RESULT_SUCCESSFUL);
		cmd.WriteObject(theme);
		cmd.WriteObject(setting);
		cmd.WriteObject(recover);
		m_cmdSender.SendToClientCommand(cmd);
	}

	/// <summary>
	/// Codes are matched on the client-to-game (U2G) constants; a request out of its game state
	/// gets RESULT_STATE_ERROR, a code with no case gets no reply.
	/// </summary>
	public void OnRecvClientCommand(Command cmd)
	{
		switch (cmd.type)
		{
		case (uint)AmazonStar_Protocol.AS_U2G_SPIN_REQ: _Spin(cmd.ReadInt32()); break;
		case (uint)AmazonStar_Protocol.AS_U2G_SPIN_SETTLE_REQ: _Settle(AmazonStar_Protocol.AS_G2U_SPIN_SETTLE_ACK); break;
		case (uint)AmazonStar_Protocol.AS_U2G_FREE_REQ: _FreeSpin(); break;
		case (uint)AmazonStar_Protocol.AS_U2G_FREE_SETTLE_REQ: _Settle(AmazonStar_Protocol.AS_G2U_FREE_SETTLE_ACK); break;
		case (uint)AmazonStar_Protocol.AS_U2G_SUN_TEMPLE_REQ: _SunTemple(cmd.ReadInt32()); break;
		case (uint)AmazonStar_Protocol.AS_U2G_SUN_TEMPLE_SETTLE_REQ: _Settle(AmazonStar_Protocol.AS_G2U_SUNTEMPLE_SETTLE_ACK); break;
		case (uint)AmazonStar_Protocol.AS_U2G_CHEAT_REQ: m_iCheat = cmd.ReadInt32(); break;
		default: break;
		}
	}

	/// <summary>
	/// Takes line bet times the lines; a bet out of the theme's limits, a negative one or one the
	/// balance can't cover is refused with its code and takes nothing.
	/// </summary>
	private void _Spin(int lineBet)
	{
		int bet = lineBet * LINES;
		int error = AmazonStar_Protocol.RESULT_SUCCESSFUL;
		if (m_iState != AmazonStar_GameManager.GAME_STATE_MAIN || m_iUnpaid != 0) error = AmazonStar_Protocol.RESULT_STATE_ERROR;
		else if (lineBet < 0) error = AmazonStar_Protocol.SPIN_FAILED_MINUS_BET;
		else if (bet < 1 * LINES) error = AmazonStar_Protocol.SPIN_FAILED_LESS_MINBET;
		else if (bet > 20 * LINES) error = AmazonStar_Protocol.SPIN_FAILED_OVER_MAXBET;
		else if (bet > m_iMoney) error = AmazonStar_Protocol.CHARGE_FAILED_INSUFFICIENT_CREDIT;
		Command cmd = new Command(AmazonStar_Protocol.AS_G2U_SPIN_ACK);
		cmd.WriteInt32(error);
		if (error != AmazonStar_Protocol.RESULT_SUCCESSFUL)
		{
			m_cmdSender.SendToClientCommand(cmd);
			return;
		}
		m_iLineBet = lineBet;
		m_iMoney -= bet;
		AmazonStar.AmazonStarClient.Instance.OnMoneyChanged(m_iMoney);

		List<int> face = _drawFace();
		List<int> marks = _drawMarks();
		_applyCheat(face, marks);
		m_bTempleFixed = m_iCheat == AmazonStar_CheatKeyHnd.CHEAT_BONUS_ALL_PASS;
		m_iCheat = AmazonStar_CheatKeyHnd.CHEAT_NONE;

		iG16_MainGameSpin spin = new iG16_MainGameSpin();
		spin.m_vecMainSymbols = face;
		spin.m_vecSpecialSymbols = marks;
		spin.m_iHoldSymbol = HoldSymbol(face);
		spin.m_vecWinLines = (spin.m_iHoldSymbol == AmazonStar_Protocol.SYMBOL_NONE) ? EvalLines(face, lineBet) : new List<iG16_WinLine>();
		int marksCount = CountMarks(marks, AmazonStar_Protocol.SPECIALSYMBOL_BONUS) + CountMarks(marks, AmazonStar_Protocol.SPECIALSYMBOL_FREE);
		spin.m_iScatterOdds = (marksCount >= 2) ? SCATTER_ODDS : 0;
		spin.m_iWin = SumLines(spin.m_vecWinLines) + spin.m_iScatterOdds * bet
			+ ((spin.m_iHoldSymbol == AmazonStar_Protocol.SYMBOL_NONE) ? 0 : HOLD_ODDS[spin.m_iHoldSymbol] * bet);
		if (CountMarks(marks, AmazonStar_Protocol.SPECIALSYMBOL_FREE) >= 3)
		{
			m_iState = AmazonStar_GameManager.GAME_STATE_FREE;
			spin.m_iBonusTotalTimes = FREE_TIMES;
			m_iFreeTotal = m_iFreeLeft = FREE_TIMES;
			m_iFreeWin = 0;
		}
		else if (CountMarks(marks, AmazonStar_Protocol.SPECIALSYMBOL_BONUS) >= 3)
		{
			m_iState = AmazonStar_GameManager.GAME_STATE_SUNTEMPLE;
			m_iTempleWin = 0;
			_templeLevel(0);
		}
		spin.m_iNextGameState = m_iState;
		m_iUnpaid = spin.m_iWin;
		m_lastFace = face;
		m_lastSpecial = marks;

		cmd.WriteObject(spin);
		m_cmdSender.SendToClientCommand(cmd);
	}

	/// <summary>Pays what the last result won; the settle acks carry the result code only.</summary>
	private void _Settle(uint ack)
	{
		m_iMoney += m_iUnpaid;
		m_iUnpaid = 0;
		AmazonStar.AmazonStarClient.Instance.OnMoneyChanged(m_iMoney);
		Command cmd = new Command(ack);
		cmd.WriteInt32(AmazonStar_Protocol.RESULT_SUCCESSFUL);
		m_cmdSender.SendToClientCommand(cmd);
	}

	/// <summary>One free spin on the triggering line bet: lines and hold as in the main game, no marks.</summary>
	private void _FreeSpin()
	{
		Command cmd = new Command(AmazonStar_Protocol.AS_G2U_FREE_ACK);
		if (m_iState != AmazonStar_GameManager.GAME_STATE_FREE || m_iFreeLeft <= 0 || m_iUnpaid != 0)
		{
			cmd.WriteInt32(AmazonStar_Protocol.FREE_FAILED_UNKNOWN);
			m_cmdSender.SendToClientCommand(cmd);
			return;
		}
		List<int> face = _drawFace();
		_applyCheat(face, _noMarks());
		m_iCheat = AmazonStar_CheatKeyHnd.CHEAT_NONE;
		m_iFreeLeft--;
		iG16_FreeGame free = new iG16_FreeGame();
		free.m_vecMainSymbols = face;
		free.m_iHoldSymbol = HoldSymbol(face);
		free.m_vecWinLines = (free.m_iHoldSymbol == AmazonStar_Protocol.SYMBOL_NONE) ? EvalLines(face, m_iLineBet) : new List<iG16_WinLine>();
		free.m_iThisWin = SumLines(free.m_vecWinLines)
			+ ((free.m_iHoldSymbol == AmazonStar_Protocol.SYMBOL_NONE) ? 0 : HOLD_ODDS[free.m_iHoldSymbol] * m_iLineBet * LINES);
		m_iFreeWin += free.m_iThisWin;
		free.m_iTotalWin = m_iFreeWin;
		free.m_iTotalTimes = m_iFreeTotal;
		free.m_iRemainingTimes = m_iFreeLeft;
		if (m_iFreeLeft == 0) m_iState = AmazonStar_GameManager.GAME_STATE_MAIN;
		free.m_iNextGameState = m_iState;
		m_iUnpaid = free.m_iThisWin;
		m_lastFace = face;

		cmd.WriteInt32(AmazonStar_Protocol.RESULT_SUCCESSFUL);
		cmd.WriteObject(free);
		m_cmdSender.SendToClientCommand(cmd);
	}

	/// <summary>
	/// Opens a closed statue of the stage: star pays and stays, sun pays and goes on, leave ends
	/// the temple. Level 3 (after the last stage's sun) opens the last prize and ends the temple.
	/// </summary>
	private void _SunTemple(int select)
	{
		Command cmd = new Command(AmazonStar_Protocol.AS_G2U_SUNTEMPLE_ACK);
		bool last = m_iTempleLevel == 3;
		if (m_iState != AmazonStar_GameManager.GAME_STATE_SUNTEMPLE || m_iUnpaid != 0
			|| (!last && (select < 0 || select >= m_templeButtons.Count || m_templeButtons[select] != CLOSED)))
		{
			cmd.WriteInt32(AmazonStar_Protocol.SUNTEMPLE_FAILED_UNKNOWN);
			m_cmdSender.SendToClientCommand(cmd);
			return;
		}
		int bet = m_iLineBet * LINES;
		iG16_SunTemple temple = new iG16_SunTemple();
		int symbol = last ? LAST_PRIZE : m_templeHidden[select];
		int win = 0;
		if (symbol == STAR) win = STAR_ODDS * bet;
		else if (symbol == SUN) win = SUN_ODDS * bet;
		else if (symbol == LAST_PRIZE) win = LAST_PRIZE_ODDS * bet;
		if (!last) m_templeButtons[select] = symbol;
		temple.m_iSymbol = symbol;
		temple.m_vecSunTempleButton = new List<int>(m_templeButtons);
		if (symbol == SUN)
		{
			_templeLevel(m_iTempleLevel + 1);
			if (m_iTempleLevel <= 2) temple.m_vecSunTempleButton = new List<int>(m_templeButtons);
		}
		else if (symbol == LEAVE || symbol == LAST_PRIZE)
		{
			if (last) m_iTempleLevel = 4;
			m_iState = AmazonStar_GameManager.GAME_STATE_MAIN;
		}
		m_iTempleWin += win;
		temple.m_iThisWin = win;
		temple.m_iTotalWin = m_iTempleWin;
		temple.m_iSunTempleLevel = m_iTempleLevel;
		temple.m_iNextGameState = m_iState;
		m_iUnpaid = win;

		cmd.WriteInt32(AmazonStar_Protocol.RESULT_SUCCESSFUL);
		cmd.WriteObject(temple);
		m_cmdSender.SendToClientCommand(cmd);
	}

	/// <summary>Hides the stage's prizes under closed statues: star, sun, leave, star (4) or sun, leave (2).</summary>
	private void _templeLevel(int level)
	{
		m_iTempleLevel = level;
		m_templeButtons = new List<int>();
		m_templeHidden = new List<int>();
		if (level > 2)
		{
			return;
		}
		List<int> prizes = (level < 2) ? new List<int>() { STAR, SUN, LEAVE, STAR } : new List<int>() { SUN, LEAVE };
		while (prizes.Count > 0)
		{
			int k = m_bTempleFixed ? 0 : Random.Range(0, prizes.Count);
			m_templeHidden.Add(prizes[k]);
			prizes.RemoveAt(k);
			m_templeButtons.Add(CLOSED);
		}
	}

	/// <summary>Cheats fix the face: one animal everywhere, a line, or the marks.</summary>
	private void _applyCheat(List<int> face, List<int> marks)
	{
		int cheat = m_iCheat;
		if (cheat >= AmazonStar_CheatKeyHnd.CHEAT_ALL_KIND_FROG && cheat <= AmazonStar_CheatKeyHnd.CHEAT_ALL_KIND_EAGLE)
		{
			for (int i = 0; i < face.Count; i++) face[i] = cheat - AmazonStar_CheatKeyHnd.CHEAT_ALL_KIND_FROG;
		}
		else if (cheat == AmazonStar_CheatKeyHnd.CHEAT_NORMAL)
		{
			face[1] = face[7] = face[4];
		}
		int mark = AmazonStar_Protocol.SPECIALSYMBOL_None, count = 0;
		if (cheat == AmazonStar_CheatKeyHnd.CHEAT_FREEGAME) { mark = AmazonStar_Protocol.SPECIALSYMBOL_FREE; count = 3; }
		else if (cheat == AmazonStar_CheatKeyHnd.CHEAT_BONUS_NORMAL || cheat == AmazonStar_CheatKeyHnd.CHEAT_BONUS_ALL_PASS) { mark = AmazonStar_Protocol.SPECIALSYMBOL_BONUS; count = 3; }
		else if (cheat == AmazonStar_CheatKeyHnd.CHEAT_SCATER) { mark = AmazonStar_Protocol.SPECIALSYMBOL_BONUS; count = 2; }
		if (count > 0)
		{
			for (int i = 0; i < marks.Count; i++) marks[i] = (i % 3 == 0 && i / 3 < count) ? mark : AmazonStar_Protocol.SPECIALSYMBOL_None;
		}
	}

	private List<int> _drawFace()
	{
		List<int> face = new List<int>();
		for (int i = 0; i < 9; i++) face.Add(Random.Range(0, ANIMALS));
		return face;
	}

	private List<int> _drawMarks()
	{
		List<int> marks = new List<int>();
		for (int i = 0; i < 9; i++)
		{
			bool marked = Random.Range(0, MARK_CHANCE) == 0;
			marks.Add(marked ? Random.Range(AmazonStar_Protocol.SPECIALSYMBOL_BONUS, AmazonStar_Protocol.SPECIALSYMBOL_FREE + 1) : AmazonStar_Protocol.SPECIALSYMBOL_None);
		}
		return marks;
	}

	private static List<int> _noMarks()
	{
		List<int> marks = new List<int>();
		for (int i = 0; i < 9; i++) marks.Add(AmazonStar_Protocol.SPECIALSYMBOL_None);
		return marks;
	}

	/// <summary>The animal of a whole board of one animal, or SYMBOL_NONE.</summary>
	public static int HoldSymbol(List<int> face)
	{
		for (int i = 1; i < face.Count; i++)
		{
			if (face[i] != face[0]) return AmazonStar_Protocol.SYMBOL_NONE;
		}
		return face[0];
	}

	/// <summary>Three of a kind on a line pays the animal's odds times the line bet.</summary>
	public static List<iG16_WinLine> EvalLines(List<int> face, int lineBet)
	{
		List<iG16_WinLine> result = new List<iG16_WinLine>();
		for (int l = 0; l < PAYLINES.Length; l++)
		{
			int[] rows = PAYLINES[l];
			int s = face[rows[0]];
			if (face[3 + rows[1]] != s || face[6 + rows[2]] != s) continue;
			iG16_WinLine line = new iG16_WinLine();
			line.m_lineIndex = l;
			line.m_lineWin = MAIN_ODDS[s] * lineBet;
			result.Add(line);
		}
		return result;
	}

	static int CountMarks(List<int> marks, int mark)
	{
		int n = 0;
		for (int i = 0; i < marks.Count; i++) { if (marks[i] == mark) n++; }
		return n;
	}

	static int SumLines(List<iG16_WinLine> lines)
	{
		int sum = 0;
		for (int i = 0; i < lines.Count; i++) { sum += lines[i].m_lineWin; }
		return sum;
	}
}
