using UnityEngine;
using System.Collections.Generic;
using Bralefen.Common;
using NS_FongShen;

/// <summary>
/// Holds a single shared instance and passes client commands to the handler for the code they
/// carry. It plays the FongShen game server in local mode: it keeps the local balance, takes the
/// bet of each spin, draws the reels, pays the lines from the odds table it sends at the join and
/// answers in the layouts FongShen_Join_Recv reads.
/// </summary>
public class FongShen_LocalSever
{
    iG_cmdSender	m_cmdSender;		//<! 指令发送器

	/// <summary>
	/// Runs during the static field initializer below, while m_Instance is still null, so only that
	/// first instance picks up the command sender. Any instance made later with new keeps a null
	/// m_cmdSender.
	/// </summary>
	public	 FongShen_LocalSever	()
	{
		if (m_Instance == null) { m_cmdSender = iG_cmdSender.Instance; }
	}

    static FongShen_LocalSever m_Instance = new FongShen_LocalSever();
	public	 static FongShen_LocalSever Instance {
		get { return m_Instance; }
	}

    /// <summary>The local balance every local session starts with.</summary>
    public const int DEF_LOCAL_MONEY = 10000;
    private const int LINE_NUM = 9;
    private const int SYMBOL_ELEMENT = 9;
    private const int SYMBOL_WILD = 10;
    private const int LISTEN_TRIGGER = 3;  // 盤面五行符號達此數進入聽牌遊戲

    /// <summary>
    /// The paylines as FongShen_ShowResultMgr draws them: one cell per reel, cell = reel * 3 + row.
    /// </summary>
    private static readonly int[,] LINE_CELLS = {
        {1,4,7,10,13}, {0,3,6,9,12}, {2,5,8,11,14}, {0,4,8,10,12}, {2,4,6,10,14},
        {0,3,7,9,12}, {2,5,7,11,14}, {1,3,6,9,13}, {1,5,8,11,13}
    };

    private LocalUserClient m_userClient;
    private iG05_ThemeSetting m_themeSetting;
    private iG05_GameSetting m_gameSetting;
    private int m_iPendingWin;             // 本局已算出、待結算時派彩的金額
    private int m_iTotalBet;
    private int[] m_listenLeft = new int[5];   // 每個捲軸剩餘的聽牌次數
    private int m_iListenReelNO;
    private List<int> m_gods = new List<int>();    // 聽牌中得到、待玩的全相同符號
    private int m_iAllSameSymbol;
    private bool[] m_allSameLocked = new bool[15];
    private int m_iAllSameNextStatus;

    /// <summary>
    /// The god each element's listen strip shows on its entries 9 and 10 (FS_SingleListenSpinCtrl's
    /// table): three of one of them in a listen spin earn an all-same round of that symbol.
    /// </summary>
    private static readonly int[,] LISTEN_GOD = { {1,1}, {2,2}, {3,4}, {5,6}, {7,8} };

    /// <summary>
    /// Sends JOIN_LOBBY_COMPLETE in the order Recv_JoinLobbyComplete reads it (error, theme
    /// setting, game setting, recover data with the first reel faces, JP value) and gives
    /// FongShenClient the local user client that holds the balance.
    /// </summary>
    public void JoinLocalServer()
    {
        // Replies go to FongShen_Join_Recv, whichever game last took the sender's receiver.
        m_cmdSender.setRecvFunc(FongShen_Join_Recv.Instance.OnCommand);
        m_userClient = new LocalUserClient(DEF_LOCAL_MONEY);
        m_iPendingWin = 0;
        m_listenLeft = new int[5];
        m_gods = new List<int>();
        FongShenClient.Instance.OnInit(m_userClient, "IG_FongShen");

        m_themeSetting = new iG05_ThemeSetting();
        m_themeSetting.m_iRatio = 1;
        m_themeSetting.m_iMinLineBet = 1;
        m_themeSetting.m_iMaxLineBet = 100;
        m_themeSetting.m_iMaxBet = m_themeSetting.m_iMaxLineBet * LINE_NUM;
        m_themeSetting.m_iMinGate = 10;
        m_themeSetting.m_iMaxGate = 0;
        m_themeSetting.m_iDoubleMaxBet = 0;
        m_themeSetting.m_vecLineBetRange = new List<int>() { 1, 2, 5, 10, 20, 50, 100 };

        // Odds of symbols 1 (Dog) to 8 (Taigong) for 5, 4 and 3 on a line, times the line bet.
        m_gameSetting = new iG05_GameSetting();
        int[,] odds = { {10,5,2}, {20,8,3}, {30,10,4}, {40,15,5}, {60,20,6}, {80,25,8}, {100,30,10}, {200,50,15} };
        // Listen spins pay three of a kind of symbols 1 to 7 (peach, the three tokens, the three
        // sevens), times the total bet; each element reel has its own list, indexed by symbol - 1.
        int[] listenOdds = { 1, 2, 3, 5, 7, 8, 9 };
        foreach (List<int> list in new List<int>[] { m_gameSetting.m_vecListen1Odds, m_gameSetting.m_vecListen2Odds,
            m_gameSetting.m_vecListen3Odds, m_gameSetting.m_vecListen4Odds, m_gameSetting.m_vecListen5Odds }) {
            list.AddRange(listenOdds);
        }
        // A board all of the round's symbol pays these, times the total bet.
        m_gameSetting.m_vecAllSameSymbolOdds = new List<int>() { 20, 30, 40, 50, 80, 100, 150, 300 };
        for (int i = 0; i < odds.GetLength(0); i++) {
            iG05_GameOdds o = new iG05_GameOdds();
            o.m_iOdds5Symbol = odds[i, 0];
            o.m_iOdds4Symbol = odds[i, 1];
            o.m_iOdds3Symbol = odds[i, 2];
            m_gameSetting.m_vecMainSymbolOdds.Add(o);
        }

        iG05_RecoverData recover = new iG05_RecoverData();
        recover.m_iStatus = FongShen_Protocol.GAME_STU_MAINGAME;
        recover.m_vecMainReelFace = _drawReelFace();

        Command cmd = new Command((uint)FongShen_Protocol.FONGSHEN_G2U_JOIN_LOBBY_COMPLETE);
        cmd.WriteInt32(0);
        cmd.WriteObject<iG05_ThemeSetting>(m_themeSetting);
        cmd.WriteObject<iG05_GameSetting>(m_gameSetting);
        cmd.WriteObject<iG05_RecoverData>(recover);
        cmd.WriteInt32(0); // JP
        m_cmdSender.SendToClientCommand(cmd);
    }

    /// <summary>
    /// Codes are matched on the client-to-game (U2G) constants. The same numbers also mean
    /// game-to-client replies, so the direction of a command, not its number alone, decides its
    /// meaning.
    /// </summary>
    public void OnRecvClientCommand(Bralefen.Common.Command cmd)
    {
        // A code with no case goes to default and is dropped without any reply. The client never
        // sends the double-up requests (the round has no status), and it sends the cheat request
        // straight to FongShenClient, so those are not answered here.
        switch(cmd.type) 
        {
        case (uint)FongShen_Protocol.FONGSHEN_U2G_SPIN_REQ:
            _onSpinReq(cmd);
            break ;
        case (uint)FongShen_Protocol.FONGSHEN_U2G_SPIN_SETTLE_REQ:
            _onSpinSettleReq();
            break ;      
        case (uint)FongShen_Protocol.FONGSHEN_U2G_LISTENGAME_START_REQ:
            _onListenStartReq();
            break ;
        case (uint)FongShen_Protocol.FONGSHEN_U2G_LISTENGAME_SPIN_REQ:
            _onListenSpinReq();
            break ;
        case (uint)FongShen_Protocol.FONGSHEN_U2G_LISTENGAME_SETTLE_REQ:
            _onListenSettleReq();
            break ;
        case (uint)FongShen_Protocol.FONGSHEN_U2G_ALLSAMEGAME_START_REQ:
            _onAllSameStartReq();
            break ;
        case (uint)FongShen_Protocol.FONGSHEN_U2G_ALLSAMEGAME_SPIN_REQ:
            _onAllSameSpinReq();
            break ;
        case (uint)FongShen_Protocol.FONGSHEN_U2G_ALLSAMEGAME_SETTLE_REQ:
            _onAllSameSettleReq();
            break ;
        case (uint)FongShen_Protocol.FONGSHEN_U2G_DBGAME_START_REQ:
            break ;
        case (uint)FongShen_Protocol.FONGSHEN_U2G_DBGAME_SPIN_REQ:
            break ;
        case (uint)FongShen_Protocol.FONGSHEN_U2G_DBGAME_SETTLE_REQ:
            break ;
        case (uint)FongShen_Protocol.FONGSHEN_U2G_DBGAME_LEAVE_REQ:
            break ;
        case (uint)FongShen_Protocol.FONGSHEN_U2G_CHEAT_REQ:
            break ;
        default: break;        
        }
    }

    /// <summary>
    /// Reads line bet and lines as Send_SpinReq writes them. A bet outside the theme's line bet
    /// range or over the balance gets CHARGE_FAILED (error, lines, bet, balance); otherwise the bet
    /// is taken and SPIN_ACK (error, PKG_SpinAck) carries the faces and the paying lines.
    /// </summary>
    private void _onSpinReq(Command cmd)
    {
        int lineBet = cmd.ReadInt32();
        int lines = cmd.ReadInt32();
        int totalBet = lineBet * lines;
        if (m_userClient == null || lines != LINE_NUM || !m_themeSetting.m_vecLineBetRange.Contains(lineBet) ||
            totalBet > m_userClient.money)
        {
            Command fail = new Command((uint)FongShen_Protocol.FONGSHEN_G2U_CHARGE_FAILED);
            fail.WriteInt32(1);
            fail.WriteInt32(lines);
            fail.WriteInt32(totalBet);
            fail.WriteInt32(m_userClient == null ? 0 : m_userClient.money);
            m_cmdSender.SendToClientCommand(fail);
            return;
        }
        m_userClient.SetMoney(m_userClient.money - totalBet, FongShenClient.Instance);
        m_iTotalBet = totalBet;

        iG05_PKG_SpinAck ack = new iG05_PKG_SpinAck();
        ack.m_iNextStatus = FongShen_Protocol.GAME_STU_MAINGAME;
        ack.m_vecMainReelFace = _drawReelFace();
        ack.m_vecWinLines = _calcWinLines(ack.m_vecMainReelFace, lineBet);
        foreach (iG05_WinLine line in ack.m_vecWinLines) {
            ack.m_iThisWin += line.m_iLineWinValue;
        }
        ack.m_iTotalWin = ack.m_iThisWin;
        m_iPendingWin = ack.m_iThisWin;
        // Three or more element symbols on the board open the listen round: one listen per
        // element symbol, played reel by reel.
        int elements = 0;
        for (int reel = 0; reel < 5; reel++) {
            m_listenLeft[reel] = ack.m_vecMainReelFace.GetRange(reel * 3, 3).FindAll(f => f == SYMBOL_ELEMENT).Count;
            elements += m_listenLeft[reel];
        }
        if (elements >= LISTEN_TRIGGER) {
            ack.m_iNextStatus = FongShen_Protocol.GAME_STU_LISTENGAME;
            ack.m_iListenNum = new List<int>(m_listenLeft);
        } else {
            m_listenLeft = new int[5];
        }

        Command reply = new Command((uint)FongShen_Protocol.FONGSHEN_G2U_SPIN_ACK);
        reply.WriteInt32(0);
        reply.WriteObject<iG05_PKG_SpinAck>(ack);
        m_cmdSender.SendToClientCommand(reply);
    }

    /// <summary>Pays the spin's win and answers SPIN_SETTLE_ACK (error, PKG_SpinSettleAck).</summary>
    private void _onSpinSettleReq()
    {
        if (m_iPendingWin > 0) {
            m_userClient.SetMoney(m_userClient.money + m_iPendingWin, FongShenClient.Instance);
            m_iPendingWin = 0;
        }
        iG05_PKG_SpinSettleAck ack = new iG05_PKG_SpinSettleAck();
        ack.m_iNextStatus = _listenNextStatus();
        Command reply = new Command((uint)FongShen_Protocol.FONGSHEN_G2U_SPIN_SETTLE_ACK);
        reply.WriteInt32(0);
        reply.WriteObject<iG05_PKG_SpinSettleAck>(ack);
        m_cmdSender.SendToClientCommand(reply);
    }

    private int _listenNextStatus()
    {
        foreach (int left in m_listenLeft) {
            if (left > 0) {
                return FongShen_Protocol.GAME_STU_LISTENGAME;
            }
        }
        return FongShen_Protocol.GAME_STU_MAINGAME;
    }

    /// <summary>
    /// LISTENGAME_START_ACK (error, PKG_ListenStartAck): the first reel with listens left, and how
    /// many are left on it after this one.
    /// </summary>
    private void _onListenStartReq()
    {
        m_iListenReelNO = System.Array.FindIndex(m_listenLeft, left => left > 0);
        if (m_iListenReelNO < 0) {
            return;
        }
        m_listenLeft[m_iListenReelNO]--;
        iG05_PKG_ListenStartAck ack = new iG05_PKG_ListenStartAck();
        ack.m_iNextStatus = FongShen_Protocol.GAME_STU_LISTENGAME;
        ack.m_iListenReelNO = m_iListenReelNO;
        ack.m_iRemainingListenNum = m_listenLeft[m_iListenReelNO];
        ack.m_iListenNum = new List<int>(m_listenLeft);
        for (int reel = 0; reel < 5; reel++) {
            ack.m_vecReelAllSameInfo.Add(new iG05_ReelAllSameIcon());
        }
        Command reply = new Command((uint)FongShen_Protocol.FONGSHEN_G2U_LISTENGAME_START_ACK);
        reply.WriteInt32(0);
        reply.WriteObject<iG05_PKG_ListenStartAck>(ack);
        m_cmdSender.SendToClientCommand(reply);
    }

    /// <summary>
    /// LISTENGAME_SPIN_ACK (error, PKG_ListenSpinAck): three symbols (1 to 10 of the element's
    /// listen strip, shown as drawn, without conversion), paid when all three are the same symbol of 1 to 7. The win
    /// is paid at once, as the client adds it to the credit when the spin stops.
    /// </summary>
    private void _onListenSpinReq()
    {
        iG05_PKG_ListenSpinAck ack = new iG05_PKG_ListenSpinAck();
        ack.m_iNextStatus = FongShen_Protocol.GAME_STU_LISTENGAME;
        // Each of the three stops on the first one's symbol half the time, else anywhere on the strip.
        for (int i = 0; i < 3; i++) {
            ack.m_vecListenReelBefore.Add(i > 0 && Random.Range(0, 2) == 0 ? ack.m_vecListenReelBefore[0] : Random.Range(1, 11));
        }
        ack.m_vecListenReelFace = new List<int>(ack.m_vecListenReelBefore);
        int symbol = ack.m_vecListenReelFace[0];
        ack.m_iOddsIndex = -1;
        if (symbol <= 7 && ack.m_vecListenReelFace.TrueForAll(f => f == symbol)) {
            List<int>[] odds = { m_gameSetting.m_vecListen1Odds, m_gameSetting.m_vecListen2Odds,
                m_gameSetting.m_vecListen3Odds, m_gameSetting.m_vecListen4Odds, m_gameSetting.m_vecListen5Odds };
            ack.m_iOddsIndex = symbol - 1;
            ack.m_iThisWin = m_iTotalBet * odds[m_iListenReelNO][symbol - 1];
            m_userClient.SetMoney(m_userClient.money + ack.m_iThisWin, FongShenClient.Instance);
        } else if (symbol >= 9 && ack.m_vecListenReelFace.TrueForAll(f => f == symbol)) {
            ack.m_iAllSameReelNO = m_iListenReelNO;
            ack.m_iAllSameSymbol = LISTEN_GOD[m_iListenReelNO, symbol - 9];
            ack.m_iAllSameIndex = ack.m_iAllSameSymbol - 1;
            m_gods.Add(ack.m_iAllSameSymbol);
        }
        Command reply = new Command((uint)FongShen_Protocol.FONGSHEN_G2U_LISTENGAME_SPIN_ACK);
        reply.WriteInt32(0);
        reply.WriteObject<iG05_PKG_ListenSpinAck>(ack);
        m_cmdSender.SendToClientCommand(reply);
    }

    /// <summary>
    /// LISTENGAME_SETTLE_ACK (error, PKG_ListenSettleAck): when no listen is left, on to the
    /// all-same rounds earned, else back to the main game.
    /// </summary>
    private void _onListenSettleReq()
    {
        iG05_PKG_ListenSettleAck ack = new iG05_PKG_ListenSettleAck();
        ack.m_iNextStatus = _listenNextStatus();
        if (ack.m_iNextStatus == FongShen_Protocol.GAME_STU_MAINGAME && m_gods.Count > 0) {
            ack.m_iNextStatus = FongShen_Protocol.GAME_STU_ALLSAMEGAME;
        }
        Command reply = new Command((uint)FongShen_Protocol.FONGSHEN_G2U_LISTENGAME_SETTLE_ACK);
        reply.WriteInt32(0);
        reply.WriteObject<iG05_PKG_ListenSettleAck>(ack);
        m_cmdSender.SendToClientCommand(reply);
    }

    /// <summary>
    /// ALLSAMEGAME_START_ACK (error, PKG_AllSameStartAck): the next earned symbol; every cell is
    /// free to spin again.
    /// </summary>
    private void _onAllSameStartReq()
    {
        if (m_gods.Count == 0) {
            return;
        }
        m_iAllSameSymbol = m_gods[0];
        m_gods.RemoveAt(0);
        m_allSameLocked = new bool[15];
        iG05_PKG_AllSameStartAck ack = new iG05_PKG_AllSameStartAck();
        ack.m_iNextStatus = FongShen_Protocol.GAME_STU_ALLSAMEGAME;
        ack.m_iAllSameReelNO = m_iListenReelNO;
        ack.m_iAllSameSymbol = m_iAllSameSymbol;
        ack.m_iAllSameIndex = m_iAllSameSymbol - 1;
        for (int reel = 0; reel < 5; reel++) {
            ack.m_vecReelAllSameInfo.Add(new iG05_ReelAllSameIcon());
        }
        Command reply = new Command((uint)FongShen_Protocol.FONGSHEN_G2U_ALLSAMEGAME_START_ACK);
        reply.WriteInt32(0);
        reply.WriteObject<iG05_PKG_AllSameStartAck>(ack);
        m_cmdSender.SendToClientCommand(reply);
    }

    /// <summary>
    /// ALLSAMEGAME_SPIN_ACK (error, PKG_AllSameSpinAck): the free cells spin again (symbols 1 to 8,
    /// the round's symbol one time in four) and those landing on the symbol stay. The round ends
    /// when a spin holds no new cell or all 15 hold it: a full board pays the all-same odds, else
    /// the board's lines pay as in the main game; the win is paid at once.
    /// </summary>
    private void _onAllSameSpinReq()
    {
        iG05_PKG_AllSameSpinAck ack = new iG05_PKG_AllSameSpinAck();
        int newLocks = 0, locked = 0;
        for (int i = 0; i < 15; i++) {
            if (!m_allSameLocked[i] && Random.Range(0, 4) == 0) {
                m_allSameLocked[i] = true;
                newLocks++;
            }
            int face = Random.Range(1, 9);
            while (!m_allSameLocked[i] && face == m_iAllSameSymbol) {
                face = Random.Range(1, 9);
            }
            ack.m_vecMainReelFace.Add(m_allSameLocked[i] ? m_iAllSameSymbol : face);
            locked += m_allSameLocked[i] ? 1 : 0;
        }
        bool end = newLocks == 0 || locked == 15;
        ack.m_cIsEnd = (byte)(end ? 1 : 0);
        ack.m_cIsAllSame = (byte)(locked == 15 ? 1 : 0);
        if (locked == 15) {
            ack.m_iThisWin = m_iTotalBet * m_gameSetting.m_vecAllSameSymbolOdds[m_iAllSameSymbol - 1];
        } else if (end) {
            ack.m_vecWinLines = _calcWinLines(ack.m_vecMainReelFace, m_iTotalBet / LINE_NUM);
            foreach (iG05_WinLine line in ack.m_vecWinLines) {
                ack.m_iThisWin += line.m_iLineWinValue;
            }
        }
        if (ack.m_iThisWin > 0) {
            m_userClient.SetMoney(m_userClient.money + ack.m_iThisWin, FongShenClient.Instance);
        }
        ack.m_iNextStatus = !end || m_gods.Count > 0 ? FongShen_Protocol.GAME_STU_ALLSAMEGAME : FongShen_Protocol.GAME_STU_MAINGAME;
        m_iAllSameNextStatus = ack.m_iNextStatus;
        Command reply = new Command((uint)FongShen_Protocol.FONGSHEN_G2U_ALLSAMEGAME_SPIN_ACK);
        reply.WriteInt32(0);
        reply.WriteObject<iG05_PKG_AllSameSpinAck>(ack);
        m_cmdSender.SendToClientCommand(reply);
    }

    /// <summary>ALLSAMEGAME_SETTLE_ACK (error, PKG_AllSameSettleAck): the status the last spin gave.</summary>
    private void _onAllSameSettleReq()
    {
        iG05_PKG_AllSameSettleAck ack = new iG05_PKG_AllSameSettleAck();
        ack.m_iNextStatus = m_iAllSameNextStatus;
        Command reply = new Command((uint)FongShen_Protocol.FONGSHEN_G2U_ALLSAMEGAME_SETTLE_ACK);
        reply.WriteInt32(0);
        reply.WriteObject<iG05_PKG_AllSameSettleAck>(ack);
        m_cmdSender.SendToClientCommand(reply);
    }

    /// <summary>
    /// 15 faces, cell = reel * 3 + row: symbols 1 to 8, Wild (10) about one in ten and the reel's
    /// element symbol (9) about one in twelve.
    /// </summary>
    private List<int> _drawReelFace()
    {
        List<int> faces = new List<int>();
        for (int i = 0; i < 15; i++) {
            int r = Random.Range(0, 60);
            faces.Add(r < 6 ? SYMBOL_WILD : r < 11 ? SYMBOL_ELEMENT : Random.Range(1, 9));
        }
        return faces;
    }

    /// <summary>
    /// A line pays when its first 3, 4 or 5 cells from the left show the same symbol of 1 to 8, Wild
    /// standing in for any of them; a line of 5 Wilds pays as symbol 8. The element symbol pays no
    /// line. m_vecSymbolWin flags the paying cells.
    /// </summary>
    private List<iG05_WinLine> _calcWinLines(List<int> faces, int lineBet)
    {
        List<iG05_WinLine> result = new List<iG05_WinLine>();
        for (int line = 0; line < LINE_NUM; line++) {
            int symbol = 8;
            for (int reel = 0; reel < 5; reel++) {
                if (faces[LINE_CELLS[line, reel]] != SYMBOL_WILD) {
                    symbol = faces[LINE_CELLS[line, reel]];
                    break;
                }
            }
            int count = 0;
            while (count < 5 && (faces[LINE_CELLS[line, count]] == symbol || faces[LINE_CELLS[line, count]] == SYMBOL_WILD)) {
                count++;
            }
            if (count < 3 || symbol == SYMBOL_ELEMENT) {
                continue;
            }
            iG05_GameOdds odds = m_gameSetting.m_vecMainSymbolOdds[symbol - 1];
            iG05_WinLine win = new iG05_WinLine();
            win.m_iLineIndex = line;
            win.m_iLineWinValue = lineBet * (count == 5 ? odds.m_iOdds5Symbol : count == 4 ? odds.m_iOdds4Symbol : odds.m_iOdds3Symbol);
            for (int reel = 0; reel < 5; reel++) {
                win.m_vecSymbolWin.Add((byte)(reel < count ? 1 : 0));
            }
            result.Add(win);
        }
        return result;
    }
}
