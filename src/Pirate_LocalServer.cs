/*
 * Answers client requests in process. OnRecvClientCommand dispatches each request to a handler,
 * which updates the round state kept in this class's fields and writes a reply that _send passes
 * back through iG_cmdSender. JoinLocalServer must run first, since it creates the account, theme
 * and settings the handlers read. Rounds follow a fixed cycle: a spin, then a settle that pays the
 * pending win; a BONUS_GAME status leads to start, pick and settle for each stage, and JP_GAME
 * leads to start, three picks and a settle for each level. Wins wait in fields until the matching
 * settle adds them to the balance.
 */
using System.Collections.Generic;
using Bralefen.Common;
using Bralefen.Serialization;

/// <summary>
/// Local stub that feeds packets back to the client through iG_cmdSender instead of the network.
/// It keeps the local balance (on the account it gives Pirate_Client), draws the reels from its
/// strips, blows the bomb on the middle reel into wilds, pays the twenty lines and the scatters
/// from the odds it sends at join, and runs the bonus stages and the jackpot round. Every reply is
/// written in the order Pirate_JoinRecv reads it.
/// </summary>
public class Pirate_LocalServer
{
    #region Variables

    iG_cmdSender m_cmdSender;

    #endregion

    public Pirate_LocalServer()
    {
        // 建立全遊戲開始到結束都會存在的物件
        if (m_Instance == null)
        {
            // This is true only during the static initializer, so the shared instance is the one
            // that captures the sender.
            m_cmdSender = iG_cmdSender.Instance;
        }
    }

    private static Pirate_LocalServer m_Instance = new Pirate_LocalServer();
    public static Pirate_LocalServer Instance
    {
        get
        {
            return m_Instance;
        }
    }

    // Symbols: 0..9 pay on the lines, WILD stands for them, DOUBLE and BONUS pay anywhere, BOMB
    // comes on the middle reel only.
    public const int SYMBOL_WILD = 10;
    public const int SYMBOL_DOUBLE = 11;
    public const int SYMBOL_BOMB = 12;
    public const int SYMBOL_BONUS = 13;
    public const int NUM_REEL = 5;
    public const int NUM_LINE = 20;
    /// <summary>Line index of the scatter wins, past the paylines.</summary>
    public const int LINE_DOUBLE = 20;
    public const int LINE_BONUS = 21;
    public const int DEF_LOCAL_MONEY = 10000;
    const int BOMB_REEL = 2;
    /// <summary>
    /// Number of pick places in a jackpot level, matching the twelve entries of JP_SCORES.
    /// </summary>
    const int JP_SYMBOL_COUNT = 12;

    /// <summary>
    /// The row index is the symbol, and a 0 entry pays nothing, so only symbols 6 to 9 pay on two
    /// of a kind.
    /// </summary>
    static readonly int[,] ODDS = {     // 5, 4, 3, 2 of a kind, for symbols 0..9
        {50,15,5,0}, {50,15,5,0}, {75,20,8,0}, {75,20,8,0}, {100,30,10,0},
        {125,40,12,0}, {150,50,15,2}, {200,75,20,3}, {300,100,25,5}, {500,150,40,10},
    };
    /// <summary>
    /// One strip per reel, read as a ring. Only the middle strip holds the bomb, and it holds it
    /// once, so a face shows at most one bomb.
    /// </summary>
    static readonly int[][] REELS = {
        new int[] {0,5,1,9,2,13,3,6,0,4,7,1,11,2,8,5,3,10,4,0,6,1,2,7,3,13,5,4,8,1},
        new int[] {1,4,0,8,2,10,5,3,13,6,1,0,9,4,11,2,7,3,5,0,10,1,6,2,8,4,3,13,7,0},
        new int[] {2,0,12,5,1,13,3,9,4,0,10,6,2,5,1,7,3,11,4,8,5,9,0,6,13,2,1,10,3,7},
        new int[] {3,1,6,0,13,4,8,2,5,10,1,3,7,0,11,4,9,2,6,1,5,13,0,8,3,4,2,7,5,1},
        new int[] {4,2,7,1,5,13,0,9,3,6,11,2,4,8,1,0,5,3,13,6,2,7,1,4,10,0,8,3,9,5},
    };
    static readonly int[] BONUS_ODDS = { 2, 10, 50 };          // 3, 4, 5 bonus symbols, times the total bet
    static readonly int[] DOUBLE_ODDS = { 1, 5, 20, 100 };     // 2..5 double symbols, times the total bet
    /// <summary>
    /// The pots restart from these values at join and again whenever one is won; the index is the
    /// jackpot level.
    /// </summary>
    static readonly int[] JP_SEED = { 1000, 5000, 20000, 100000 };     // mini, minor, major, grand
    /// <summary>
    /// The level total three picks must reach to move on. At level 0, for example, 100 + 120 + 150
    /// = 370 passes 300.
    /// </summary>
    static readonly int[] JP_TARGET = { 300, 600, 900, 1200 };
    /// <summary>
    /// Shuffled onto the twelve places at each level start; exactly one place scores 0.
    /// </summary>
    static readonly int[] JP_SCORES = { 0, 20, 50, 50, 80, 100, 100, 120, 150, 200, 250, 300 };
    // Stage values, times the line bet; 0 ends the bonus.
    static readonly int[][] BONUS_STAGE_ODDS = {
        new int[] { 5, 10, 15, 20, 30 },
        new int[] { 10, 20, 30, 0, 0 },
        new int[] { 20, 40, 0, 0 },
        new int[] { 30, 30, 30 },
    };
    /// <summary>
    /// Gift types 2 to 5 pay (type - 1) × this × the line bet; type 3 at line bet 2 gives 2 × 50 ×
    /// 2 = 200.
    /// </summary>
    const int BONUS_GIFT_ODDS_BASE = 50;

    LocalUserClient m_user;
    Pirate_ThemeSettings m_theme;
    Pirate_GameSettings m_setting;
    int m_iLineBet;
    /// <summary>
    /// The GAME_STATE value from the last reply. Settle replies echo it, so it decides whether the
    /// client moves on to the bonus, the jackpot or the next spin.
    /// </summary>
    int m_iNextStatus;
    /// <summary>
    /// Win of the last spin, held until _onSpinSettleReq adds it to the balance and zeroes it, so a
    /// second settle pays nothing.
    /// </summary>
    int m_iPendingWin;
    /// <summary>
    /// -1 means no cheat is active. A cheat request sets it, and the next spin clears it.
    /// </summary>
    int m_iCheatKey = -1;
    List<int> m_vecJP = new List<int>();
    // Bonus
    int m_iBonusStage;
    int m_iBonusWin;
    /// <summary>
    /// The latest pick's value plus any gift; the bonus settle pays it and then zeroes it.
    /// </summary>
    int m_iBonusThisWin;
    int m_iSelfLives, m_iEnemyLives;
    // Jackpot
    int m_iJpLevel;
    int m_iJpRemain;
    int m_iJpScore;
    /// <summary>
    /// Total bet of the spin that opened the jackpot; it chooses the pay percentage tier.
    /// </summary>
    int m_iJpTotalBet;
    /// <summary>
    /// -1 while no jackpot has been won this level; otherwise the level index whose pot is paid.
    /// </summary>
    int m_iJpWinType;
    int m_iJpWin;
    List<int> m_vecJpMap = new List<int>();
    /// <summary>
    /// Marks the places picked this level, so picking one again scores 0.
    /// </summary>
    List<bool> m_vecJpOpened = new List<bool>();

    /// <summary>
    ///  主遊戲請求進入遊戲大廳的LocalServer
    /// </summary>
    public void JoinLocalServer()
    {
        // Every local session starts with the local balance on a local account.
        m_user = new LocalUserClient(DEF_LOCAL_MONEY);
        Pirate.Pirate_Client.Instance.m_userClient = m_user;
        m_iNextStatus = 0;
        m_iPendingWin = 0;
        m_iCheatKey = -1;
        // Copies the seeds so that raising the pots never changes JP_SEED.
        m_vecJP = new List<int>(JP_SEED);

        m_theme = new Pirate_ThemeSettings();
        m_theme.m_iRatio = 1;
        m_theme.m_iMaxBet = 1000;
        m_theme.m_iMinLineBet = 1;
        m_theme.m_iMaxLineBet = 50;
        m_theme.m_iMaxGate = 0;
        m_theme.m_iMinGate = 20;
        m_theme.m_iDoubleMaxBet = 0;
        m_theme.m_vecLineBetRange = new List<short> { 1, 2, 5, 10, 20, 50 };
        // Tiers run from the highest bet down. _onJpSpinReq takes the first tier the bet reaches,
        // and _onSpinReq uses the last tier as the lowest bet that can open a jackpot.
        m_theme.m_pjpLevel = new List<S4R_PJPLevel> {
            new S4R_PJPLevel { m_iBet = 100, m_iPercent = 100 },
            new S4R_PJPLevel { m_iBet = 50, m_iPercent = 50 },
        };
        m_setting = new Pirate_GameSettings();
        for (int i = 0; i < ODDS.GetLength(0); i++)
        {
            // Row i of ODDS becomes the odds of symbol i, so the list index is the symbol
            // ComputeWinLines looks up.
            m_setting.m_vecMainSymbolOdds.Add(new Pirate_GameOdds { m_iOdds5Symbol = ODDS[i, 0], m_iOdds4Symbol = ODDS[i, 1], m_iOdds3Symbol = ODDS[i, 2], m_iOdds2Symbol = ODDS[i, 3] });
        }
        m_setting.m_vecBonusSymbolOdds = new List<int>(BONUS_ODDS);
        m_setting.m_vecDoubleSymbolOdds = new List<int>(DOUBLE_ODDS);
        Pirate_ReelInfo reelInfo = new Pirate_ReelInfo();
        for (int r = 0; r < NUM_REEL; r++)
        {
            Pirate_ReelData strip = new Pirate_ReelData();
            foreach (int s in REELS[r]) strip.Reel.Add((sbyte)s);
            reelInfo.m_vecMainGameReel.Add(strip);
            // The main and free lists share the same strip objects.
            reelInfo.m_vecFreeGameReel.Add(strip);
        }
        Pirate_RecoverData recover = new Pirate_RecoverData();
        recover.m_vecFirstReelFace = _drawFace();
        // The recovered main face is a plain copy of the first face, with no bomb blown.
        recover.m_vecMainReelFace = new List<int>(recover.m_vecFirstReelFace);

        Command cmd = new Command(Pirate_Protocol.PIRATE_G2U_JOIN_LOBBY_COMPLETE);
        cmd.WriteInt32(Pirate_Protocol.RESULT_SUCCESSFUL);
        cmd.WriteObject(m_theme);
        cmd.WriteObject(m_setting);
        cmd.WriteObject(recover);
        cmd.WriteVector(m_vecJP);
        cmd.WriteObject(reelInfo);
        m_cmdSender.SendToClientCommand(cmd);
    }

    public void OnRecvClientCommand(Bralefen.Common.Command cmd)
    {
        // Unknown request types get no reply. Requests with data have their fields read here,
        // before the handler runs.
        switch (cmd.type)
        {
            case Pirate_Protocol.PIRATE_U2G_SPIN_REQ:
                _showLog("PIRATE_U2G_SPIN_REQ", false);
                _onSpinReq(cmd);
                break;
            case Pirate_Protocol.PIRATE_U2G_SPIN_SETTLE_REQ:
                _showLog("PIRATE_U2G_SPIN_SETTLE_REQ", false);
                _onSpinSettleReq();
                break;
            case Pirate_Protocol.PIRATE_U2G_BONUSGAME_START_REQ:
                _showLog("PIRATE_U2G_BONUSGAME_START_REQ", false);
                _onBonusStartReq();
                break;
            case Pirate_Protocol.PIRATE_U2G_BONUSGAME_SPIN_REQ:
                _showLog("PIRATE_U2G_BONUSGAME_SPIN_REQ", false);
                _onBonusSpinReq(cmd.ReadInt32());
                break;
            case Pirate_Protocol.PIRATE_U2G_BONUSGAME_SETTLE_REQ:
                _showLog("PIRATE_U2G_BONUSGAME_SETTLE_REQ", false);
                _onBonusSettleReq();
                break;
            case Pirate_Protocol.PIRATE_U2G_JPGAME_START_REQ:
                _showLog("PIRATE_U2G_JPGAME_START_REQ", false);
                _onJpStartReq();
                break;
            case Pirate_Protocol.PIRATE_U2G_JPGAME_SPIN_REQ:
                _showLog("PIRATE_U2G_JPGAME_SPIN_REQ", false);
                _onJpSpinReq(cmd.ReadInt32());
                break;
            case Pirate_Protocol.PIRATE_U2G_JPGAME_SETTLE_REQ:
                _showLog("PIRATE_U2G_JPGAME_SETTLE_REQ", false);
                _onJpSettleReq();
                break;
            case Pirate_Protocol.PIRATE_U2G_CHEAT_REQ:
                _showLog("PIRATE_U2G_CHEAT_REQ", false);
                // The key is kept for the next spin only, and the reply carries just the result
                // code.
                m_iCheatKey = cmd.ReadInt32();
                Command ack = new Command(Pirate_Protocol.PIRATE_G2U_CHEAT_ACK);
                ack.WriteInt32(Pirate_Protocol.RESULT_SUCCESSFUL);
                _send(ack, "PIRATE_G2U_CHEAT_ACK");
                break;
        }
    }

    //---------------------------------------------------------------------
    // Base game

    void _onSpinReq(Command req)
    {
        int iLineBet = req.ReadInt32();
        int iLines = req.ReadInt32();
        int iTotalBet = iLineBet * iLines;
        int iResult = Pirate_Protocol.RESULT_SUCCESSFUL;
        // Checks run in order and the first failure wins: a line count other than 20, then a line
        // bet under the minimum, then a line bet or total over its maximum, then a total beyond
        // the balance. With ratio 1, line bet 60 fails as OVER_MAXBET, while 50 × 20 = 1000 passes
        // if the balance covers it.
        if (iLines != NUM_LINE)
            iResult = (int)Pirate_Protocol.SPIN_FAILED.INVALID_BET_LINE_COUNTS;
        else if (iLineBet < m_theme.m_iMinLineBet * m_theme.m_iRatio)
            iResult = (int)Pirate_Protocol.SPIN_FAILED.MINUS_BET;
        else if (iLineBet > m_theme.m_iMaxLineBet * m_theme.m_iRatio || iTotalBet > m_theme.m_iMaxBet * m_theme.m_iRatio)
            iResult = (int)Pirate_Protocol.SPIN_FAILED.OVER_MAXBET;
        else if (iTotalBet > m_user.money)
            iResult = (int)Pirate_Protocol.SPIN_FAILED.UNKNOWN;

        Command cmd = new Command(Pirate_Protocol.PIRATE_G2U_SPIN_ACK);
        cmd.WriteInt32(iResult);
        // A failed spin replies with the result code alone, which is all Recv_SpinAck reads before
        // it stops; the balance, pots and state stay as they were.
        if (iResult != Pirate_Protocol.RESULT_SUCCESSFUL)
        {
            _send(cmd, "PIRATE_G2U_SPIN_ACK failed " + iResult);
            return;
        }

        // The bet is taken now, and the win waits for the settle. The pot contribution divides
        // first: a total of 1000 adds 10, 20, 30 and 40 to the four pots, while any total under
        // 100 adds nothing.
        m_user.SetMoney(m_user.money - iTotalBet, null);
        m_iLineBet = iLineBet;
        // A part of each bet feeds the jackpots.
        for (int i = 0; i < m_vecJP.Count; i++) m_vecJP[i] += iTotalBet / 100 * (i + 1);

        List<int> first, final;
        List<Pirate_WinLine> lines;
        int iWin, iBonus;
        int tries = 0;
        // Draws until the cheat key is met, giving up after 1000 draws and keeping the last one;
        // without a key the first draw stands.
        do
        {
            first = _drawFace();
            final = BlowBomb(first);
            lines = ComputeWinLines(final, m_setting, iLineBet, out iWin, out iBonus);
            tries++;
        } while (tries < 1000 && !_cheatMet(iWin, iBonus));
        // The key is cleared even when no draw met it, so a cheat covers a single spin.
        m_iCheatKey = -1;

        m_iNextStatus = (int)Pirate_Protocol.GAME_STATE.MAIN_GAME;
        // Three or more bonus symbols always lead to the bonus. Otherwise a total bet of at least
        // the lowest tier (50 here) opens the jackpot on a 1-in-100 roll, since Range(0, 100)
        // gives 0 to 99.
        if (iBonus >= 3)
            m_iNextStatus = (int)Pirate_Protocol.GAME_STATE.BONUS_GAME;
        else if (iTotalBet >= m_theme.m_pjpLevel[m_theme.m_pjpLevel.Count - 1].m_iBet && UnityEngine.Random.Range(0, 100) == 0)
            m_iNextStatus = (int)Pirate_Protocol.GAME_STATE.JP_GAME;
        m_iPendingWin = iWin;
        if (m_iNextStatus == (int)Pirate_Protocol.GAME_STATE.JP_GAME)
        {
            m_iJpTotalBet = iTotalBet;
            // Set to -1 so that the first jackpot start raises it to level 0.
            m_iJpLevel = -1;
        }

        cmd.WriteInt32(m_iNextStatus);
        cmd.WriteInt32(iWin);
        cmd.WriteVector(first);
        cmd.WriteVector(final);
        cmd.WriteVector(lines);
        _send(cmd, "PIRATE_G2U_SPIN_ACK win " + iWin);

        // Sent after every successful spin so the client's pot display follows the contributions
        // just added.
        Command jp = new Command(Pirate_Protocol.PIRATE_G2U_BROADCAST_JP_ACK);
        jp.WriteVector(m_vecJP);
        _send(jp, "PIRATE_G2U_BROADCAST_JP_ACK");
    }

    bool _cheatMet(int iWin, int iBonus)
    {
        switch (m_iCheatKey)
        {
            // Each key requires an outcome: no win and no bonus; a bonus (two keys share this); or
            // a win of at least ten times the total bet, which is 200 at line bet 1.
            case Pirate_CheatKeyHnd.CHEATKEY_NOWIN: return iWin == 0 && iBonus < 3;
            case Pirate_CheatKeyHnd.CHEATKEY_FEATURE:
            case Pirate_CheatKeyHnd.CHEATKEY_BONUSX3: return iBonus >= 3;
            case Pirate_CheatKeyHnd.CHEATKEY_ODDS10UP: return iWin >= 10 * m_iLineBet * NUM_LINE;
            default: return true;
        }
    }

    void _onSpinSettleReq()
    {
        // Pays the pending win and zeroes it; the status set by the spin is kept and echoed in the
        // reply.
        m_user.SetMoney(m_user.money + m_iPendingWin, null);
        m_iPendingWin = 0;
        if (m_iNextStatus == (int)Pirate_Protocol.GAME_STATE.BONUS_GAME)
        {
            // A new bonus starts at stage 0, which the first start request raises to 1, with three
            // lives on each side for stage 4.
            m_iBonusStage = 0;
            m_iBonusWin = 0;
            m_iBonusThisWin = 0;
            m_iSelfLives = 3;
            m_iEnemyLives = 3;
        }
        Command cmd = new Command(Pirate_Protocol.PIRATE_G2U_SPIN_SETTLE_ACK);
        cmd.WriteInt32(Pirate_Protocol.RESULT_SUCCESSFUL);
        cmd.WriteInt32(m_iNextStatus);
        _send(cmd, "PIRATE_G2U_SPIN_SETTLE_ACK");
    }

    /// <summary>Fifteen symbols row by row: each reel stops at a random place of its strip.</summary>
    List<int> _drawFace()
    {
        // Cells are row*5+reel. If reel 0 stops at 29, rows 0 to 2 get strip[29], strip[0] and
        // strip[1], wrapping around the strip.
        int[] face = new int[NUM_REEL * 3];
        for (int r = 0; r < NUM_REEL; r++)
        {
            int[] strip = REELS[r];
            int stop = UnityEngine.Random.Range(0, strip.Length);
            for (int row = 0; row < 3; row++)
                face[row * NUM_REEL + r] = strip[(stop + row) % strip.Length];
        }
        return new List<int>(face);
    }

    /// <summary>
    /// The bomb on the middle reel turns itself and the cells round it (not the bonus symbols)
    /// into wilds.
    /// </summary>
    public static List<int> BlowBomb(List<int> first)
    {
        List<int> final = new List<int>(first);
        // IndexOf finds the first bomb, and a face holds at most one.
        int at = first.IndexOf(SYMBOL_BOMB);
        if (at < 0) return final;
        // A bomb at cell 7 is row 1, reel 2, so rows 0 to 2 of reels 1 to 3 become wilds, except
        // bonus symbols. A bomb in row 0 skips the row above, which does not exist.
        int row = at / NUM_REEL, reel = at % NUM_REEL;
        for (int r = row - 1; r <= row + 1; r++)
            for (int c = reel - 1; c <= reel + 1; c++)
                if (r >= 0 && r < 3 && c >= 0 && c < NUM_REEL && final[r * NUM_REEL + c] != SYMBOL_BONUS)
                    final[r * NUM_REEL + c] = SYMBOL_WILD;
        return final;
    }

    /// <summary>
    /// Pays each payline from the left: the first line symbol (wilds stand for it; wilds alone pay
    /// as symbol 9) and how many reels it runs, at the odds times the line bet; then the doubles
    /// and the bonus symbols anywhere, times the total bet. iBonus is the number of bonus symbols.
    /// </summary>
    public static List<Pirate_WinLine> ComputeWinLines(List<int> face, Pirate_GameSettings setting, int iLineBet, out int iTotalWin, out int iBonus)
    {
        List<Pirate_WinLine> lines = new List<Pirate_WinLine>();
        iTotalWin = 0;
        for (int l = 0; l < NUM_LINE; l++)
        {
            int target = -1, count = 0;
            // Walks the line from reel 0. Wilds always count, the first line symbol below 10 sets
            // the target, and any other symbol (a different line symbol, a double or a bonus) ends
            // the run.
            for (int r = 0; r < NUM_REEL; r++)
            {
                // LINE_ROWS gives the row that line l crosses on reel r.
                int s = face[Pirate_PaylineCrl.LINE_ROWS[l, r] * NUM_REEL + r];
                if (s == SYMBOL_WILD) count++;
                else if (target == -1 && s < SYMBOL_WILD) { target = s; count++; }
                else if (s == target) count++;
                else break;
            }
            // A run with no line symbol pays from the last odds row. For example, two wilds
            // followed by a double pay symbol 9's two-of-a-kind, 10 times the line bet.
            if (target == -1) target = setting.m_vecMainSymbolOdds.Count - 1;
            Pirate_GameOdds odds = setting.m_vecMainSymbolOdds[target];
            // Runs shorter than two pay 0 and are skipped. For example, 3, W, 3, 5 gives target 3
            // and count 3, so the odds are 8 and line bet 2 wins 16.
            int o = count == 5 ? odds.m_iOdds5Symbol : count == 4 ? odds.m_iOdds4Symbol : count == 3 ? odds.m_iOdds3Symbol : count == 2 ? odds.m_iOdds2Symbol : 0;
            if (o <= 0) continue;
            Pirate_WinLine line = new Pirate_WinLine();
            line.m_iLineIndex = l;
            line.m_iWinSymbol = target;
            line.m_iLineWinValue = o * iLineBet;
            // Five flags, one per reel; the first count reels are marked.
            for (int r = 0; r < NUM_REEL; r++) line.m_vecSymbolWin.Add((byte)(r < count ? 1 : 0));
            lines.Add(line);
            iTotalWin += line.m_iLineWinValue;
        }
        int iDouble = face.FindAll(s => s == SYMBOL_DOUBLE).Count;
        iBonus = face.FindAll(s => s == SYMBOL_BONUS).Count;
        // Scatter wins are paid on the total bet. Three doubles at line bet 2 pay DOUBLE_ODDS[1] ×
        // 2 × 20 = 200; counts above five use the five-symbol odds.
        if (iDouble >= 2)
            iTotalWin += _scatter(lines, face, SYMBOL_DOUBLE, LINE_DOUBLE, setting.m_vecDoubleSymbolOdds[System.Math.Min(iDouble, 5) - 2] * iLineBet * NUM_LINE);
        // Three bonus symbols at line bet 2 pay 2 × 2 × 20 = 80; three or more also send the round
        // to the bonus.
        if (iBonus >= 3)
            iTotalWin += _scatter(lines, face, SYMBOL_BONUS, LINE_BONUS, setting.m_vecBonusSymbolOdds[System.Math.Min(iBonus, 5) - 3] * iLineBet * NUM_LINE);
        return lines;
    }

    static int _scatter(List<Pirate_WinLine> lines, List<int> face, int symbol, int index, int win)
    {
        Pirate_WinLine line = new Pirate_WinLine();
        line.m_iLineIndex = index;
        line.m_iWinSymbol = symbol;
        line.m_iLineWinValue = win;
        // Scatter entries carry fifteen flags, one per face cell, instead of five per reel.
        foreach (int s in face) line.m_vecSymbolWin.Add((byte)(s == symbol ? 1 : 0));
        lines.Add(line);
        return win;
    }

    //---------------------------------------------------------------------
    // Bonus: stage 1 always pays, stages 2 and 3 end on an empty pick, stage 4 is a fight of three
    // lives each, won turns pay, and beating the enemy brings a gift.

    void _onBonusStartReq()
    {
        // Capped at 4, so a start request after stage 4 stays on the fight stage.
        if (m_iBonusStage < 4) m_iBonusStage++;
        Command cmd = new Command(Pirate_Protocol.PIRATE_G2U_BONUSGAME_START_ACK);
        cmd.WriteInt32(Pirate_Protocol.RESULT_SUCCESSFUL);
        cmd.WriteInt32((int)Pirate_Protocol.GAME_STATE.BONUS_GAME);
        _send(cmd, "PIRATE_G2U_BONUSGAME_START_ACK stage " + m_iBonusStage);
    }

    void _onBonusSpinReq(int iSel)
    {
        int lineBet = iG_RatioCtrl.centToCredit(m_iLineBet, m_theme.m_iRatio);
        // The stage values become one per pick place: five, five, four and three places for stages
        // 1 to 4.
        List<int> odds = new List<int>(BONUS_STAGE_ODDS[m_iBonusStage - 1]);
        // The values are dealt to the places at random.
        for (int i = odds.Count - 1; i > 0; i--)
        {
            // Fisher–Yates shuffle: each place swaps with a random place at or before it.
            int j = UnityEngine.Random.Range(0, i + 1);
            int t = odds[i]; odds[i] = odds[j]; odds[j] = t;
        }
        if (m_iBonusStage == 4)
            odds[UnityEngine.Random.Range(0, odds.Count)] = 0;
        List<int> credits = odds.ConvertAll(o => o * lineBet);
        // An out-of-range pick is clamped: 9 at stage 3 (four places) becomes 3, and a negative
        // pick becomes 0.
        iSel = System.Math.Max(0, System.Math.Min(iSel, credits.Count - 1));
        m_iBonusThisWin = credits[iSel];

        int giftType = (int)Pirate_Protocol.BONUS_GIFT_WIN_TYPE.NONE, giftId = (int)Pirate_Protocol.BONUS_GIFT_ITEM.NONE, giftWin = 0;
        if (m_iBonusStage == 4)
        {
            // A paying pick costs the enemy a life, and an empty pick costs the player one; each
            // side starts with three.
            if (m_iBonusThisWin > 0) m_iEnemyLives--; else m_iSelfLives--;
            if (m_iEnemyLives == 0)
            {
                giftType = UnityEngine.Random.Range(0, 6);
                giftId = UnityEngine.Random.Range(0, 3);
                int before = m_iBonusWin + m_iBonusThisWin;
                // The before value includes this pick. With before at 150, type 0 adds 300 for a
                // total of 450 (three times), and type 1 adds 450 for four times; types 2 to 5 pay
                // a fixed multiple of the line bet.
                giftWin = giftType == 0 ? before * 2 : giftType == 1 ? before * 3 : (giftType - 1) * BONUS_GIFT_ODDS_BASE * lineBet;
            }
        }
        // The gift is added to this pick's win so the settle pays it; the reply sends the pick
        // value alone and the gift as a separate field.
        m_iBonusThisWin += giftWin;
        m_iBonusWin += m_iBonusThisWin;

        Command cmd = new Command(Pirate_Protocol.PIRATE_G2U_BONUSGAME_SPIN_ACK);
        cmd.WriteInt32(Pirate_Protocol.RESULT_SUCCESSFUL);
        cmd.WriteInt32((int)Pirate_Protocol.GAME_STATE.BONUS_GAME);
        cmd.WriteInt32(m_iBonusThisWin - giftWin);
        cmd.WriteInt32(m_iBonusWin);
        cmd.WriteInt32(iSel);
        cmd.WriteInt32(m_iBonusStage);
        cmd.WriteInt32(m_iSelfLives);
        cmd.WriteInt32(m_iEnemyLives);
        cmd.WriteVector(credits);
        cmd.WriteInt32(giftType);
        cmd.WriteInt32(giftId);
        cmd.WriteInt32(giftWin);
        _send(cmd, "PIRATE_G2U_BONUSGAME_SPIN_ACK");
    }

    void _onBonusSettleReq()
    {
        // Only the latest pick's value and gift are paid, so each pick needs its own settle before
        // the next pick overwrites them.
        m_user.SetMoney(m_user.money + iG_RatioCtrl.creditToCent(m_iBonusThisWin, m_theme.m_iRatio), null);
        // Stage 1 always goes on. Stages 2 and 3 go on only after a paying pick, and stage 4 goes
        // on until one side has no lives left.
        bool goOn = m_iBonusStage == 1
            || (m_iBonusStage < 4 && m_iBonusThisWin > 0)
            || (m_iBonusStage == 4 && m_iSelfLives > 0 && m_iEnemyLives > 0);
        m_iBonusThisWin = 0;
        m_iNextStatus = goOn ? (int)Pirate_Protocol.GAME_STATE.BONUS_GAME : (int)Pirate_Protocol.GAME_STATE.MAIN_GAME;
        Command cmd = new Command(Pirate_Protocol.PIRATE_G2U_BONUSGAME_SETTLE_ACK);
        cmd.WriteInt32(Pirate_Protocol.RESULT_SUCCESSFUL);
        cmd.WriteInt32(m_iNextStatus);
        _send(cmd, "PIRATE_G2U_BONUSGAME_SETTLE_ACK");
    }

    //---------------------------------------------------------------------
    // Jackpot: three picks a level; reaching the level's target opens the next level, else the
    // jackpot of the level reached is won, scaled by the bet's tier.

    void _onJpStartReq()
    {
        // A round starts at level 0; a start after a level's last pick opens the next level.
        m_iJpLevel = System.Math.Min(m_iJpLevel + 1, JP_TARGET.Length - 1);
        m_iNextStatus = (int)Pirate_Protocol.GAME_STATE.JP_GAME;
        m_iJpRemain = 3;
        m_iJpScore = 0;
        m_iJpWin = 0;
        m_iJpWinType = -1;
        // The twelve JP_SCORES values are shuffled onto the places, and every place is reset to
        // unopened.
        m_vecJpMap = new List<int>(JP_SCORES);
        for (int i = m_vecJpMap.Count - 1; i > 0; i--)
        {
            int j = UnityEngine.Random.Range(0, i + 1);
            int t = m_vecJpMap[i]; m_vecJpMap[i] = m_vecJpMap[j]; m_vecJpMap[j] = t;
        }
        m_vecJpOpened = new List<bool>(new bool[JP_SYMBOL_COUNT]);

        Command cmd = new Command(Pirate_Protocol.PIRATE_G2U_JPGAME_START_ACK);
        cmd.WriteInt32(Pirate_Protocol.RESULT_SUCCESSFUL);
        cmd.WriteInt32(m_iNextStatus);
        cmd.WriteInt32(m_iJpRemain);
        // Sends the target of the new level, followed by the pots and the level.
        cmd.WriteInt32(JP_TARGET[m_iJpLevel]);
        cmd.WriteVector(m_vecJP);
        cmd.WriteInt32(m_iJpLevel);
        _send(cmd, "PIRATE_G2U_JPGAME_START_ACK level " + m_iJpLevel);
    }

    void _onJpSpinReq(int iSel)
    {
        // Places are clamped to 0..11. A place already opened scores 0 but still uses up a pick.
        iSel = System.Math.Max(0, System.Math.Min(iSel, JP_SYMBOL_COUNT - 1));
        int score = m_vecJpOpened[iSel] ? 0 : m_vecJpMap[iSel];
        m_vecJpOpened[iSel] = true;
        m_iJpScore += score;
        m_iJpRemain--;
        // After the third pick, a total under the target, or any total on the last level, wins the
        // current level's pot. Reaching the target below level 3 wins nothing and leaves the
        // status at JP_GAME for the next start. At level 0, picks of 20 + 50 + 80 = 150 fall under
        // 300 and win the level-0 pot.
        if (m_iJpRemain == 0 && (m_iJpScore < JP_TARGET[m_iJpLevel] || m_iJpLevel == JP_TARGET.Length - 1))
        {
            m_iJpWinType = m_iJpLevel;
            int percent = 0;
            // Takes the first tier whose bet the total bet reaches; percent stays 0 if none does.
            // A total bet of 60 skips the 100 tier and gets 50%, so a pot of 1200 pays 600.
            foreach (S4R_PJPLevel lv in m_theme.m_pjpLevel)
            {
                if (m_iJpTotalBet >= lv.m_iBet) { percent = lv.m_iPercent; break; }
            }
            m_iJpWin = m_vecJP[m_iJpWinType] * percent / 100;
        }
        // Unopened places show their scores once the level's picks are used up.
        List<int> map = new List<int>();
        for (int i = 0; i < JP_SYMBOL_COUNT; i++) map.Add(m_vecJpOpened[i] || m_iJpRemain == 0 ? m_vecJpMap[i] : 0);

        Command cmd = new Command(Pirate_Protocol.PIRATE_G2U_JPGAME_SPIN_ACK);
        cmd.WriteInt32(Pirate_Protocol.RESULT_SUCCESSFUL);
        cmd.WriteInt32(m_iNextStatus);
        cmd.WriteInt32(m_iJpRemain);
        cmd.WriteInt32(score);
        cmd.WriteInt32(m_iJpScore);
        cmd.WriteInt32(m_iJpLevel);
        cmd.WriteVector(map);
        cmd.WriteInt32(m_iJpWinType);
        cmd.WriteInt32(m_iJpWin);
        cmd.WriteVector(m_vecJP);
        _send(cmd, "PIRATE_G2U_JPGAME_SPIN_ACK");
    }

    void _onJpSettleReq()
    {
        // Only a won jackpot pays, resets that pot to its seed and returns to the main game;
        // otherwise the status stays JP_GAME.
        if (m_iJpWinType >= 0)
        {
            m_user.SetMoney(m_user.money + iG_RatioCtrl.creditToCent(m_iJpWin, m_theme.m_iRatio), null);
            m_vecJP[m_iJpWinType] = JP_SEED[m_iJpWinType];
            m_iJpWinType = -1;
            m_iNextStatus = (int)Pirate_Protocol.GAME_STATE.MAIN_GAME;
        }
        Command cmd = new Command(Pirate_Protocol.PIRATE_G2U_JPGAME_SETTLE_ACK);
        cmd.WriteInt32(Pirate_Protocol.RESULT_SUCCESSFUL);
        cmd.WriteInt32(m_iNextStatus);
        _send(cmd, "PIRATE_G2U_JPGAME_SETTLE_ACK");
    }

    //---------------------------------------------------------------------
    void _send(Command cmd, string msg)
    {
        _showLog(msg);
        m_cmdSender.SendToClientCommand(cmd);
    }

    private void _showLog(string msg, bool bRes = true)
    {
        // True marks an outgoing reply, and false marks a received request.
        if (bRes)
        {
            UnityEngine.Debug.LogWarning("◇ send " + msg);
        }
        else
        {
            UnityEngine.Debug.LogWarning("◆ recv " + msg);
        }
    }
}
