/*
 * Builds AmazonStar client request commands and sends them through iG_cmdSender using a single
 * shared instance. init hands iG_cmdSender the client's send function and the local server's
 * receive handler, which the sends below go through. Each Send_ method creates a command with its
 * protocol code, writes any Int32 argument and passes it to sendCommand. sendCommand logs a
 * timestamped line to DebugConsole and then sends the command.
 */
using UnityEngine;
using System;
// =================================================================================
// AMAZON GAME START 
public class AmazonStar_Join_Send
{
	/// <summary>
	/// These labels are used only for the cheat log line; entry 0 is for the no-cheat key, and the
	/// rest line up with cheat keys starting at 2.
	/// </summary>
	readonly string[] AMAZON_STAR_CHEAT_KEY = new string[] {
		"無cheatkey",
		"一般連線獎",
		"全盤 青蛙",
		"全盤 猴子",
		"全盤 鱷魚",
		"全盤 豹",
		"全盤 蛇",
		"全盤 老鷹",
		"Free Game",
		"Bonus Game 自然配牌",
		"Bonus Game固定獎項位置 (第二關:星,太陽,離開,星。第三關:太陽,離開)",
		"Scatter獎(無Free Game,Bonus Game)"
	};

    /// <summary>
    /// Created when the class is first used; Instance always returns this object.
    /// </summary>
    private static AmazonStar_Join_Send m_Instance = new AmazonStar_Join_Send();

    public AmazonStar_Join_Send()
    {
    }

    public static AmazonStar_Join_Send Instance
    {
        get
        {
            return m_Instance;
        }
    }

    public void init()
    {
        iG_cmdSender.Instance.setSendFunc(AmazonStar.AmazonStarClient.Instance.SendCommand, AmazonStar_LocalSever.Instance.OnRecvClientCommand);
    }

    // Main Game Spin Request
    public void Send_MainGame_Spin(int lineBet)
    {
        Debug.Log("█ Send_MainGame_Spin !!");
        Bralefen.Common.Command cmd = new Bralefen.Common.Command(AmazonStar_Protocol.AS_U2G_SPIN_REQ);
        // The line bet is the only payload of a spin request.
        cmd.WriteInt32(lineBet);
        sendCommand(cmd, "Send_MainGame_Spin");
    }

    // Main Game Spin Settle (贏錢)
    public void Send_MainGame_Spin_Settle()
    {
        Debug.Log("█-█ Send_MainGame_Spin_Settle !!");
        // Settle requests carry no payload, so the protocol code alone identifies them.
        Bralefen.Common.Command cmd = new Bralefen.Common.Command(AmazonStar_Protocol.AS_U2G_SPIN_SETTLE_REQ);
        sendCommand(cmd, "Send_MainGame_Spin_Settle");
    }

    // Free Game Spin
    public void Send_FreeGame_Spin()
    {
        Debug.Log("██ Send_FreeGame_Spin !!");
        Bralefen.Common.Command cmd = new Bralefen.Common.Command(AmazonStar_Protocol.AS_U2G_FREE_REQ);
        sendCommand(cmd, "Send_FreeGame_Spin");
    }

    // Free Game Spin Settle (贏錢)
    public void Send_FreeGame_Spin_Settle()
    {
        Debug.Log("██-█ Send_FreeGame_Spin_Settle !!");
        Bralefen.Common.Command cmd = new Bralefen.Common.Command(AmazonStar_Protocol.AS_U2G_FREE_SETTLE_REQ);
        sendCommand(cmd, "Send_FreeGame_Spin_Settle");
    }

    // Sun Temple Select
    public void Send_SunTempleSelect(int selectID)
    {
        Debug.Log("███ Send_SunTempleSelect !!");
        Bralefen.Common.Command cmd = new Bralefen.Common.Command(AmazonStar_Protocol.AS_U2G_SUN_TEMPLE_REQ);
        // The chosen button id is the request's only value.
        cmd.WriteInt32(selectID);
        sendCommand(cmd, "Send_SunTempleSelect");
    }

    // Sun Temple Select Settle (贏錢)
    public void Send_SunTempleSelect_Settle()
    {
        Debug.Log("███-█ Send_SunTempleSelect_Settle !!");
        Bralefen.Common.Command cmd = new Bralefen.Common.Command(AmazonStar_Protocol.AS_U2G_SUN_TEMPLE_SETTLE_REQ);
        sendCommand(cmd, "Send_SunTempleSelect_Settle");
    }

    public void Send_PlayerLeaveRoom()
    {
        Debug.Log("████-█ Send_PlayerLeaveRoom !!");
        Bralefen.Common.Command cmd = new Bralefen.Common.Command(AmazonStar_Protocol.AS_U2G_PLAYER_LEAVE_ROOM);
        sendCommand(cmd, "Send_PlayerLeaveRoom");
    }

    private void sendCommand(Bralefen.Common.Command cmd, string msg, DebugConsole.MessageType msgType = DebugConsole.MessageType.OUTPUT)
    {
        // Prefixes the message with the local time; cheat requests replace the default OUTPUT type
        // with WARNING.
        DebugConsole.Log(DateTime.Now + " " + msg, msgType);
        iG_cmdSender.Instance.SendToServerCommand(cmd);
    }

    public void Send_Cheat(sbyte cheatKey)
    {
        Debug.Log("AMAZON_U2G_CHEAT_REQ ---- cheatKey = " + cheatKey);
        Bralefen.Common.Command cmd = new Bralefen.Common.Command(AmazonStar_Protocol.AS_U2G_CHEAT_REQ);
        // The sbyte key is widened to a full Int32 for the command; the label lookup below only
        // affects the log.
        cmd.WriteInt32(cheatKey);
        // Maps -1 to entry 0 and any other key to index key - 2, so key 2 also gives entry 0 and
        // key 13 gives the last entry. Keys 0, 1, above 13 or below -1 throw
        // IndexOutOfRangeException here, after the command is built and before anything is sent.
        string amazon_start_cheat_key_string = (cheatKey == -1) ? AMAZON_STAR_CHEAT_KEY[0] : AMAZON_STAR_CHEAT_KEY[cheatKey - 2];
        sendCommand(cmd, "--- AMAZON_U2G_CHEAT_REQ --- ♥ " + amazon_start_cheat_key_string + " ♥", DebugConsole.MessageType.WARNING);
    }

    
}
// AMAZON GAME END 
// =================================================================================
