/*
 * Builds the client's outgoing commands. Each command is tagged with its message type, has its
 * fields written in the order the receiver reads them, is logged with a timestamp to DebugConsole
 * and goes out through iG_cmdSender. init must run before any send, since it registers the network
 * client's send function and the local server's command handler with iG_cmdSender.
 */
using igaming;
using Bralefen.Common;
using lannelio;
using Bralefen.Serialization;

public class AnimalBand3D_Join_Send
{
    /// <summary>
    /// Labels indexed by cheat key minus one, so key 1 gives the first entry of these nine.
    /// </summary>
    readonly string[] ARR_SZ_CHEAT_KEY = {
	"一般獎",	// 0x01 = DEF_CHEAT_NORMAL
	"顏色獎",	// 0x02 = DEF_CHEAT_HIGH_COLOR
	"動物獎",	// 0x03 = DEF_CHEAT_MATCH_ANIMAL
	"送燈獎",	// 0x04 = DEF_CHEAT_FIVE_TREASURE
	"倍數獎",	// 0x05 = DEF_CHEAT_OVER
	"bonus",	// 0x06 = DEF_CHEAT_BONUS
	"過5關的bonus",		// 0x07 = DEF_CHEAT_GO_5 
	"送燈獎12個",	// 0x08 = DEF_CHEAT_TREASURE
	"Poker出all win", // 0x09 = DEF_CHEAT_POKER_ALLWIN
    };

    #region SINGLETON
    // 缺點：競態
    private static AnimalBand3D_Join_Send m_Instance = new AnimalBand3D_Join_Send();

    public static AnimalBand3D_Join_Send Instance
    {
        get { return m_Instance; }
    }
    #endregion

    #region ---- 進入遊戲等基本設定 ----
    public void init()
    {
        // Registers both the network client's send function and the local server's command handler
        // with iG_cmdSender.
        iG_cmdSender.Instance.setSendFunc(
            AnimalBand.AnimalBandClient.Instance.SendCommand, AnimalBand3D_LocalSever.Instance.OnRecvClientCommand);
    }

    public void Send_Join_Room()
    {
        UnityEngine.Debug.Log("███ Send_Join_Room !!");
        Command cmd = new Command((byte)CEnumType.MT.ANIMAL_U2G_JOIN_ROOM_REQ);
        // The join request carries the client version counter, parsed as an integer.
        cmd.WriteInt32(int.Parse(Version.COUNTER));
        sendCommand(cmd, "Send_Join_Room");
    }
    #endregion ---- 進入遊戲等基本設定 ----

    /// <summary>
    /// Every send writes the timestamped message to DebugConsole before passing the command to
    /// iG_cmdSender.
    /// </summary>
    void sendCommand(Command cmd, string msg, DebugConsole.MessageType msgType = DebugConsole.MessageType.OUTPUT)
    {
        DebugConsole.Log(System.DateTime.Now + " " + msg, msgType);
        iG_cmdSender.Instance.SendToServerCommand(cmd);
    }

    #region ---- 關於押注 ----
    public void Send_Bet(iG08_BetInfo betInfo, int iTotalBet, sbyte cBetState)
    {
        UnityEngine.Debug.Log("███ Send_Bet !!");
        Command cmd = new Command((byte)CEnumType.MT.ANIMAL_U2G_BET_REQ);
        // Writes the stored round number, then the bet info, the total and the bet state, in that
        // order.
        cmd.WriteUint32(AnimalBand3D_GameData.m_uiRoundNo);
        cmd.WriteObject(betInfo);
        cmd.WriteInt32(iTotalBet);
        cmd.WriteInt8(cBetState);
        // The log labels state 0 as a normal bet and any other value as the final bet.
        sendCommand(cmd, "--- Send_Bet 傳送押注數 ---" +
            "\n押注情形 = " + betInfo.toString() +
            "\n總押注 = " + iTotalBet +
            "\n時機 = " + (cBetState == 0 ? "一般押注" : "最終押注"));
    }
    #endregion ---- 關於押注 ----

    #region ---- 報獎and結算 ----
    public void Send_Drawing_Ack()
    {
        UnityEngine.Debug.Log("███ Send_Drawing_Ack !!");
        Command cmd = new Command((byte)CEnumType.MT.ANIMAL_U2G_GAME_DRAWING_ACK);
        // The ack carries the stored round number so the server can match it to its current round.
        cmd.WriteUint32(AnimalBand3D_GameData.m_uiRoundNo);
        sendCommand(cmd, "--- ANIMAL_U2G_GAME_DRAWING_ACK 報獎流程顯示完畢 ---");
    }

    public void Send_Client_Log(string sz)
    {
        Command cmd = new Command((byte)CEnumType.MT.ANIMAL_U2G_CLIENT_LOG);
        // The text is written as a wide UTF-8 string and logged as a warning.
        cmd.WriteString(sz, StringType.WIDE_UTF8);
        sendCommand(cmd, "--- ANIMAL_U2G_CLIENT_LOG --- " + sz, DebugConsole.MessageType.WARNING);
    }

    public void Send_Resulting_Ack()
    {
        UnityEngine.Debug.Log("███ Send_Resulting_Ack !!");
        Command cmd = new Command((byte)CEnumType.MT.ANIMAL_U2G_GAME_RESULTING_ACK);
        cmd.WriteUint32(AnimalBand3D_GameData.m_uiRoundNo);
        sendCommand(cmd, "--- ANIMAL_U2G_GAME_RESULTING_ACK 傳送結算流程顯示完畢 ---");
    }
    #endregion ---- 報獎and結算 ----

    public void Send_Cheat(sbyte cheatKey)
    {
        UnityEngine.Debug.Log("ANIMAL_U2G_CHEAT_REQ ---- cheatKey = " + cheatKey);
        Command cmd = new Command((byte)CEnumType.MT.ANIMAL_U2G_CHEAT_REQ);
        cmd.WriteInt8(cheatKey);
        // A key of -1 logs as no cheat key; keys 1 to 9 select their label from the table.
        string szCheatKey = (cheatKey == -1) ? "無cheatkey" : ARR_SZ_CHEAT_KEY[cheatKey - 1];
        sendCommand(cmd, "--- ANIMAL_U2G_CHEAT_REQ --- ♥ " + szCheatKey + " ♥", DebugConsole.MessageType.WARNING);
    }
}
