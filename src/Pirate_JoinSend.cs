/*
 * Builds each client request as a Command and hands it to iG_cmdSender, which carries it to the
 * game server or to Pirate_LocalServer. init must run before the first request so that both send
 * routes are set; Pirate_JoinRecv calls it once the join reply has been read. Requests that carry
 * data write it in the order the local server reads it.
 */
using Bralefen.Common;
using System;

public class Pirate_JoinSend
{
    #region Variables
    #endregion

    public Pirate_JoinSend()
    {
    }
    
    private static Pirate_JoinSend m_Instance = new Pirate_JoinSend();
    public static Pirate_JoinSend Instance
    {
        get
        {
            return m_Instance;
        }
    }

    /// <summary>
    ///  Join初始化
    /// </summary>
    public void init()
    {
        // 設定送出指令的方式: 連線伺服器 或 本地伺服器
        iG_cmdSender.Instance.setSendFunc(Pirate.Pirate_Client.Instance.SendCommand, Pirate_LocalServer.Instance.OnRecvClientCommand);
    }

    /// <summary>
    ///  主遊戲發送轉輪資訊
    /// </summary>
    public void Send_SpinReq(int iBet, int iLines = 20)    // 押注 與 目前押注押幾線
    {
        // The per-line bet is written first, then the line count. The local server multiplies them
        // into the total bet and refuses any line count other than 20.
        Command cmd = new Command(Pirate_Protocol.PIRATE_U2G_SPIN_REQ);
        cmd.WriteInt32(iBet);
        cmd.WriteInt32(iLines);

        sendCommand(cmd, "--- Send_SpinReq 傳送SpinReq --- 押注 = " + iBet);
    }

    /// <summary>
    ///  主遊戲發送結算封包 -- 遊戲結束 \ 切換Game
    /// </summary>
    public void Send_SpinSettleReq()
    {
        Command cmd = new Command(Pirate_Protocol.PIRATE_U2G_SPIN_SETTLE_REQ);

        sendCommand(cmd, "--- Send_SpinSettleReq ---");
    }

    /// <summary>
    ///  Bonus Game請求
    /// </summary>
    public void Send_BonusStartReq()
    {
        Command cmd = new Command(Pirate_Protocol.PIRATE_U2G_BONUSGAME_START_REQ);

        sendCommand(cmd, "--- Send_BonusStartReq ---");
    }

    /// <summary>
    ///  Bonus Spin請求 (選牌) -- 有可能是倒數
    /// </summary>
    public void Send_BonusSpinReq(int iSelectLocation)
    {
        Command cmd = new Command(Pirate_Protocol.PIRATE_U2G_BONUSGAME_SPIN_REQ);
        // The local server clamps an out-of-range place into 0 up to the last place of the current
        // stage.
        cmd.WriteInt32(iSelectLocation);

        sendCommand(cmd, "--- Send_BonusSpinReq --- 選擇位子 = " + iSelectLocation);
    }

    /// <summary>
    ///  Bonus 結算
    /// </summary>
    public void Send_BonusSettleReq()
    {
        Command cmd = new Command(Pirate_Protocol.PIRATE_U2G_BONUSGAME_SETTLE_REQ);

        sendCommand(cmd, "--- Send_BonusSettleReq ---");
    }

    /// <summary>
    ///  Jp Game請求
    /// </summary>
    public void Send_JpStartReq()
    {
        Command cmd = new Command(Pirate_Protocol.PIRATE_U2G_JPGAME_START_REQ);

        sendCommand(cmd, "--- Send_JpStartReq ---");
    }

    /// <summary>
    ///  Jp Game 選牌
    /// </summary>
    public void Send_JpSpinReq(int iSelectLocation)
    {
        Command cmd = new Command(Pirate_Protocol.PIRATE_U2G_JPGAME_SPIN_REQ);
        // Places run from 0 to 11 on the local server; picking an already opened place scores 0
        // but still uses up a pick.
        cmd.WriteInt32(iSelectLocation);

        sendCommand(cmd, "--- Send_JpSpinReq --- 選擇位子 = " + iSelectLocation);
    }

    /// <summary>
    ///  Jp Game 結算
    /// </summary>
    public void Send_JpSettleReq()
    {
        Command cmd = new Command(Pirate_Protocol.PIRATE_U2G_JPGAME_SETTLE_REQ);

        sendCommand(cmd, "--- Send_JpSettleReq ---");
    }

    /// <summary>
    ///  寄發作弊封包
    /// </summary>
    public void Send_CheatReq(int cheatKey)
    {        
        Command cmd = new Command(Pirate_Protocol.PIRATE_U2G_CHEAT_REQ);
        // The local server keeps this key for the next spin only, redrawing up to 1000 times until
        // the result fits the key.
        cmd.WriteInt32(cheatKey);

        sendCommand(cmd, "<><><> Send_CheatReq <><><> CheatKey = " + cheatKey);
    }

    //---------------------------------------------------------------------
    private void sendCommand(Command cmd, string msg, DebugConsole.MessageType msgType = DebugConsole.MessageType.OUTPUT)
    {
        DebugConsole.Log(System.DateTime.Now + " " + msg, msgType);
        iG_cmdSender.Instance.SendToServerCommand(cmd);
    }
}
