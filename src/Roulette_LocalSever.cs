using UnityEngine;
using System.Collections.Generic;
using System;
using Bralefen.Common;
using Bralefen.Serialization;

/// <summary>
/// Simulated server that replays a full round cycle to the client through iG_cmdSender, using the
/// same message layouts the client reads in iG07_Join_Recv.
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
        iG07_ThemeSetting setting = new iG07_ThemeSetting();
        setting.m_iBetTime = m_iBetTime;
        setting.m_iMinGate = 10;
        setting.m_iMaxGate = 3000000;
        setting.m_iMinBet = 200;
        setting.m_iMaxBet = 1000000;
        setting.m_iMoneyRatio = 100;
        setting.m_vecMinBet = new List<int>() { 50, 50, 50, 50, 50, 50, 50};
        setting.m_vecMaxBet = new List<int>() { 10000, 20000, 30000, 40000, 60000, 100000, 200000};
        setting.m_iIdleRound = 150;
        br_cmd.WriteObject<iG07_ThemeSetting>(setting); // ThemeSetting
        m_cmdSender.SendToClientCommand(br_cmd);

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

    private int m_iBetTime = 30;
    private bool m_bSendRoolAck = false;
    private uint m_uiRoundNo = 123456789;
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

        _showLog("ROU_G2U_GAME_BETTING");
        m_cmdSender.SendToClientCommand(betting);

        // Cleared per round so drawing can tell whether the client sent a bet during this round.
        m_bSendRoolAck = false;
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
    /// Replies with an empty, successful bet for the current round, whatever the request contained,
    /// and records that an ack was sent.
    /// </summary>
    private Command _Send_BetAck(Command cmd)
    {
        Command bet = new Command(iG07_Protocol.ROU_G2U_ROLL_ACK);
        bet.WriteInt32(0); // total
        bet.WriteVector<uint>(new List<uint>() { });
        bet.WriteVector<uint>(new List<uint>() { });
        bet.WriteInt32(0); // ret 0 succ
        bet.WriteInt32(0); // cur state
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
            m_cmdSender.SendToClientCommand(_Send_BetAck(new Command()));
        }
        Command draw = new Command(iG07_Protocol.ROU_G2U_GAME_DRAWING);
        // Unity's int Random.Range excludes the upper bound: ball 0..36, path 0..5, waste time
        // 1000..3000.
        var n = (uint)UnityEngine.Random.Range(0, 37);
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
        // Total win.
        result.WriteInt32(1000);
        result.WriteVector<string>(new List<string>());
        result.WriteVector<uint>(new List<uint>());
        result.WriteUint32(m_uiRoundNo);
        _showLog("ROU_G2U_GAME_RESULTING");
        m_cmdSender.SendToClientCommand(result);

        // The next round opens 12 seconds after the result, which closes the loop.
        iG_AfterCall.Instance.call(12, _Send_GameBetting);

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
