using UnityEngine;
using System.Collections.Generic;
using System;
using Bralefen.Common;
using Bralefen.Serialization;

/// <summary>
/// Simulated server that runs the full round cycle for the client through iG_cmdSender, using the
/// same message layouts the client reads in iG07_Join_Recv: it keeps the local balance, checks and
/// takes the bets the client sends, draws a random ball and pays the bets that cover it.
/// </summary>
public class Roulette_LocalSever
{
    private iG_cmdSender m_cmdSender;


    private static Roulette_LocalSever m_Instance = new Roulette_LocalSever();
    public static Roulette_LocalSever Instance {
        get { return m_Instance; }
    }

    /// <summary>
    /// The static field is still null while the static initializer builds the first instance, so
    /// only that shared instance gets a command sender; any later instance created with new keeps
    /// m_cmdSender null.
    /// </summary>
    public Roulette_LocalSever()
    {
        if (m_Instance == null)
        {
            m_cmdSender = iG_cmdSender.Instance;
        }
    }

    public void JoinLocalServer()
    {
        // Fields are written in the exact order Recv_JoinLobbyComplete reads them: result, state,
        // last balls, new ball, hot, cold, round number, roll counts, top winners, recover money,
        // theme setting.
        Command br_cmd = new Command(iG07_Protocol.ROU_G2U_JOIN_LOBBY_COMPLETE);
        br_cmd.WriteInt32(0); // succ
        br_cmd.WriteInt32((int)iG07_Protocol.EM_GAME_STATE.WAIT);
        br_cmd.WriteVector<uint>(new List<uint>()
        {
            1, 23, 7, 3, 26, 35, 8, 7, 19, 19,
            3, 27, 10, 4, 29, 6, 25, 18, 30, 6,
        });
        // -1 is the new ball value sent while in WAIT.
        br_cmd.WriteInt32(-1);
        br_cmd.WriteVector<uint>(new List<uint>()
        {
            7, 459, 6, 420, 30, 400, 22, 360, 9, 340, 23, 340
        });
        br_cmd.WriteVector(new List<uint>()
        {
            16, 100, 20, 140, 32, 160, 12, 180, 33, 180, 34, 180
        });
        // The join message carries the current round number, and the first betting message then
        // pre-increments it, so the client's round moves forward by one at the first betting
        // message.
        br_cmd.WriteUint32(m_uiRoundNo);
        br_cmd.WriteVector<int>(new List<int>()
        {
                        30, 480, 490, 510, 460, 484, 486,
                        330, 324, 316, 492, 212, 296
        });
        br_cmd.WriteVector(new List<uint>()
        {
            3060000, 2520000, 2510000, 93300,45800,37100,
        }); // win list
        // Recover money.
        br_cmd.WriteInt32(0);
        m_setting = new iG07_ThemeSetting();
        m_setting.m_iBetTime = m_iBetTime;
        m_setting.m_iMinGate = 10;
        m_setting.m_iMaxGate = 3000000;
        m_setting.m_iMinBet = 200;
        m_setting.m_iMaxBet = 1000000;
        m_setting.m_iMoneyRatio = 100;
        m_setting.m_vecMinBet = new List<int>() { 50, 50, 50, 50, 50, 50, 50};
        m_setting.m_vecMaxBet = new List<int>() { 10000, 20000, 30000, 40000, 60000, 100000, 200000};
        m_setting.m_iIdleRound = 150;
        br_cmd.WriteObject<iG07_ThemeSetting>(m_setting); // ThemeSetting
        m_cmdSender.SendToClientCommand(br_cmd);

        // Every local session starts with the local balance, which reaches the top bar the way
        // the user client reports money added.
        m_iMoney = DEF_LOCAL_MONEY;
        m_vecBetID = new List<uint>();
        m_vecBetAmount = new List<uint>();
        m_bBetOpen = false;
        Roulette.Roulette_Client.Instance.OnMoneyAdded(m_iMoney, m_iMoney);

        // The round loop starts one second after joining; each step then schedules the next one.
        iG_AfterCall.Instance.call(1f, _Send_GameBetting);
    }

    /// <summary>
    /// Only bet requests are answered; every other client command is ignored.
    /// </summary>
    public void OnRecvClientCommand(Command cmd)
    {
        switch (cmd.type)
        {
            case iG07_Protocol.ROU_U2G_ROLL_REQ:
                _showLog("ROU_U2G_ROLL_REQ", false);
                m_cmdSender.SendToClientCommand(_Send_BetAck(cmd));
                break;
        }
    }

    /// <summary>
    /// The local balance; RL_StateBetting checks bets against the same 10000 in local mode.
    /// </summary>
    private const int DEF_LOCAL_MONEY = 10000;
    private static readonly List<int> DEF_RED_NUM = new List<int>() {
        1, 3, 5, 7, 9, 12, 14, 16, 18, 19, 21, 23, 25, 27, 30, 32, 34, 36 };

    private int m_iBetTime = 30;
    private bool m_bSendRoolAck = false;
    private uint m_uiRoundNo = 123456789;
    private iG07_ThemeSetting m_setting;
    private int m_iMoney;
    private bool m_bBetOpen = false;            // bets are taken from betting until the drawing
    private uint m_uiBallNum;
    private List<uint> m_vecBetID = new List<uint>();       // this round's accepted bets
    private List<uint> m_vecBetAmount = new List<uint>();
    /// <summary>
    /// Opens a betting round and schedules stop-betting at bet time plus 2 seconds, which is 32
    /// seconds with the default 30.
    /// </summary>
    private void _Send_GameBetting(object obj=null)
    {
        Command betting = new Command(iG07_Protocol.ROU_G2U_GAME_BETTING);
        betting.WriteVector<uint>(new List<uint>()
        {
                        6, 459, 25, 440, 7, 380, 13, 360, 23, 360, 11, 340
        }); // hot
        betting.WriteVector<uint>(new List<uint>()
        {
            16, 160, 20, 160, 12, 180, 19, 180, 8, 220, 10, 220
        });
        // Pre-increment so every betting message announces a new round; the prepare, bet ack,
        // drawing and result messages that follow reuse this value.
        betting.WriteUint32(++m_uiRoundNo);
        betting.WriteVector<int>(new List<int>()
        {
                        28,    488,    484,    518,    454,    488,    484,
                        334,    302,    336,    456,    212,    332
        });
        betting.WriteVector<uint>(new List<uint>()
        {
              3060000,  2520000,  2510000,    93300,   45800,   37100
        });
        // Hand speed: how hard the ball is thrown this round.
        betting.WriteInt32(UnityEngine.Random.Range(1, 11));

        _showLog("ROU_G2U_GAME_BETTING");
        m_cmdSender.SendToClientCommand(betting);

        // Cleared per round so drawing can tell whether the client sent a bet during this round.
        m_bSendRoolAck = false;
        m_bBetOpen = true;
        m_vecBetID = new List<uint>();
        m_vecBetAmount = new List<uint>();
        iG_AfterCall.Instance.call((float)m_iBetTime + 2, _Send_GameStopBetting);
    }

    private void _Send_GameStopBetting(object obj = null)
    {
        Command prepareDraw = new Command(iG07_Protocol.ROU_G2U_GAME_PREPARE_DRAWING);

        prepareDraw.WriteUint32(m_uiRoundNo);
        _showLog("ROU_G2U_GAME_PREPARE_DRAWING");
        m_cmdSender.SendToClientCommand(prepareDraw);

        iG_AfterCall.Instance.call(1f, _Send_GameDrawing);
    }

    /// <summary>
    /// Checks the bet request (total, ids, amounts, bet state, round) against the round, the
    /// balance and the theme's limits. An accepted bet replaces the round's earlier one and is taken
    /// from the balance; the ack echoes what was taken, or nothing with the failure's result.
    /// </summary>
    private Command _Send_BetAck(Command cmd)
    {
        int total = cmd.ReadInt32();
        List<uint> vecID = cmd.ReadVector<uint>();
        List<uint> vecAmount = cmd.ReadVector<uint>();
        cmd.ReadInt32(); // bet state
        uint roundNo = cmd.ReadUint32();

        // The earlier bet of this round goes back before the new one is checked.
        m_iMoney += _getSum(m_vecBetAmount);
        m_vecBetID = new List<uint>();
        m_vecBetAmount = new List<uint>();

        int ret = _chkBet(total, vecID, vecAmount, roundNo);
        if (ret == iG07_Protocol.BET_RESULT_SUCCESS)
        {
            m_iMoney -= total;
            m_vecBetID = vecID;
            m_vecBetAmount = vecAmount;
        }
        return _makeBetAck(ret);
    }

    private int _chkBet(int total, List<uint> vecID, List<uint> vecAmount, uint roundNo)
    {
        if (!m_bBetOpen || roundNo != m_uiRoundNo || total <= 0 || vecID.Count == 0 ||
            vecID.Count != vecAmount.Count || _getSum(vecAmount) != total)
            return iG07_Protocol.BET_RESULT_NO_BET;
        if (total < m_setting.m_iMinBet)
            return iG07_Protocol.BET_RESULT_NO_BET;
        if (total > m_iMoney)
            return iG07_Protocol.BET_RESULT_NOMONEY;
        if (total > m_setting.m_iMaxBet)
            return iG07_Protocol.BET_RESULT_TOTAL_BET_LIMIT;
        for (int i = 0; i < vecID.Count; i++)
        {
            if (vecID[i] > 156)
                return iG07_Protocol.BET_RESULT_NO_BET;
            int iType = _getTypeIndex((int)vecID[i]);
            if (vecAmount[i] < m_setting.m_vecMinBet[iType] || vecAmount[i] > m_setting.m_vecMaxBet[iType])
                return iG07_Protocol.BET_RESULT_SINGLE_BET_LIMIT;
        }
        return iG07_Protocol.BET_RESULT_SUCCESS;
    }

    private Command _makeBetAck(int ret)
    {
        Command bet = new Command(iG07_Protocol.ROU_G2U_ROLL_ACK);
        bet.WriteInt32(_getSum(m_vecBetAmount)); // total
        bet.WriteVector<uint>(m_vecBetID);
        bet.WriteVector<uint>(m_vecBetAmount);
        bet.WriteInt32(ret);
        bet.WriteInt32((int)iG07_Protocol.EM_GAME_STATE.BETTING); // cur state
        bet.WriteUint32(m_uiRoundNo);
        m_bSendRoolAck = true;
        _showLog("ROU_G2U_ROLL_ACK");
        return bet;
    }

    private void _Send_GameDrawing(object obj = null)
    {
        // If the client never bet this round, an ack is sent anyway before the draw, so the client
        // always gets one bet ack per round.
        if (!m_bSendRoolAck)
        {
            m_cmdSender.SendToClientCommand(_makeBetAck(iG07_Protocol.BET_RESULT_SUCCESS));
        }
        m_bBetOpen = false;
        Command draw = new Command(iG07_Protocol.ROU_G2U_GAME_DRAWING);
        // Unity's int Random.Range excludes the upper bound: ball 0..36, path 0..5, waste time
        // 1000..3000.
        var n = (uint)UnityEngine.Random.Range(0, 37);
        m_uiBallNum = n;
        var path = UnityEngine.Random.Range(0, 6);
        var fps = UnityEngine.Random.Range(1000, 3001);
        draw.WriteUint32(n); // ball no
        draw.WriteInt32(path); // ball path
        draw.WriteInt32(fps); // wastetime
        draw.WriteInt32(100); // frame
        draw.WriteUint32(m_uiRoundNo);
        _showLog("ROU_G2U_GAME_DRAWING");
        m_cmdSender.SendToClientCommand(draw);


        // Drawing gives the client 16 seconds before the result arrives.
        iG_AfterCall.Instance.call( 16, _Send_GameResulting);
    }

    private void _Send_GameResulting(object obj = null)
    {
        Command result = new Command(iG07_Protocol.ROU_G2U_GAME_RESULTING);
        // Total win: every bet covering the ball pays 36 / (numbers covered) times its amount,
        // its own stake included (a straight 35 to 1, an even-money bet 1 to 1).
        iG07_RecvResulting res = new iG07_RecvResulting();
        for (int i = 0; i < m_vecBetID.Count; i++)
        {
            int id = (int)m_vecBetID[i];
            if (_isCovered(id, (int)m_uiBallNum))
                res.m_iTotalWin += (uint)(m_vecBetAmount[i] * 36 / _getCoverNum(id));
        }
        res.m_uiRoundNO = m_uiRoundNo;
        m_iMoney += (int)res.m_iTotalWin;
        m_vecBetID = new List<uint>();
        m_vecBetAmount = new List<uint>();
        result.WriteObject<iG07_RecvResulting>(res);
        _showLog("ROU_G2U_GAME_RESULTING");
        m_cmdSender.SendToClientCommand(result);

        // The next round opens 12 seconds after the result, which closes the loop.
        iG_AfterCall.Instance.call(12, _Send_GameBetting);

    }


    private int _getSum(List<uint> vec)
    {
        int sum = 0;
        for (int i = 0; i < vec.Count; i++)
            sum += (int)vec[i];
        return sum;
    }

    /// <summary>
    /// The limit index of a bet spot, as the table's min/max lists hold them: straight, split,
    /// street/trio, corner, line, column/dozen, even-money.
    /// </summary>
    private int _getTypeIndex(int id)
    {
        if (id <= 36) return 0;
        if (id <= 96) return 1;
        if (id <= 110) return 2;
        if (id <= 133) return 3;
        if (id <= 144) return 4;
        if (id <= 150) return 5;
        return 6;
    }

    private int _getCoverNum(int id)
    {
        int num = 0;
        for (int n = 0; n <= 36; n++)
            if (_isCovered(id, n)) num++;
        return num;
    }

    /// <summary>
    /// Whether bet spot id covers number n, by the table's layout: 0-36 straights, 37-96 splits,
    /// 97-110 streets and trios, 111-133 corners, 134-144 lines, 145-147 columns, 148-150 dozens,
    /// 151/152 low/high, 153/154 odd/even, 155/156 red/black.
    /// </summary>
    private bool _isCovered(int id, int n)
    {
        if (id <= 36) return n == id;
        if (id <= 39) return n == 0 || n == id - 36;
        if (id <= 72) return n == id - 39 || n == id - 36;
        if (id <= 96) { int b = _getPairBase(id - 72); return n == b || n == b + 1; }
        if (id <= 108) { int s = (id - 96) * 3 - 2; return n >= s && n <= s + 2; }
        if (id == 109) return n <= 2;
        if (id == 110) return n == 0 || n == 2 || n == 3;
        if (id <= 132) { int b = _getPairBase(id - 110); return n == b || n == b + 1 || n == b + 3 || n == b + 4; }
        if (id == 133) return n <= 3;
        if (id <= 144) { int s = (id - 133) * 3 - 2; return n >= s && n <= s + 5; }
        if (n == 0) return false;
        switch (id)
        {
            case 145: return n % 3 == 1;
            case 146: return n % 3 == 2;
            case 147: return n % 3 == 0;
            case 148: return n <= 12;
            case 149: return n >= 13 && n <= 24;
            case 150: return n >= 25;
            case 151: return n <= 18;
            case 152: return n >= 19;
            case 153: return n % 2 == 1;
            case 154: return n % 2 == 0;
            case 155: return DEF_RED_NUM.Contains(n);
            case 156: return !DEF_RED_NUM.Contains(n);
        }
        return false;
    }

    // The k-th vertical pair (k from 1) starts at 1, 2, 4, 5, 7, 8 ...
    private int _getPairBase(int k)
    {
        return (k % 2 == 0) ? (k / 2) * 3 - 1 : (k / 2) * 3 + 1;
    }

    /// <summary>
    /// bRes true logs an outgoing message, false an incoming one.
    /// </summary>
    void _showLog(string msg, bool bRes = true)
    {
        if (bRes)
        {
            DebugConsole.Log("◇ send " + msg, DebugConsole.MessageType.WARNING);
            Debug.LogWarning("◇ send " + msg);
        }
        else
        {
            DebugConsole.Log("◆ recv " + msg, DebugConsole.MessageType.WARNING);
            Debug.LogWarning("◆ recv " + msg);
        }

    }

}
