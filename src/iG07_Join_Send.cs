/*
 * Builds the client's requests: Send_Bet packs a bet and Send_Client_Log a text report, and both
 * pass through sendCommand, which writes a console line and then hands the command to
 * iG_cmdSender.Instance.SendToServerCommand. init sets up the encoding and routing; iG07_Join_Recv
 * calls it after each successful join.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Bralefen.Common;
using Bralefen.Serialization;
using Roulette;

public class iG07_Join_Send {
    private static iG07_Join_Send m_Instance = new iG07_Join_Send();
    public static iG07_Join_Send Instance {
        get { return m_Instance; }
    }

    public void init()
    {
        // BIG5 is set only when no encoding was chosen yet, so one set elsewhere is kept.
        if (Serializer.stringEncoding == Bralefen.Serialization.SerializationStringEncoding.NONE)
            Serializer.stringEncoding = Bralefen.Serialization.SerializationStringEncoding.BIG5;
        // Gives iG_cmdSender the client's send method and the local server's receive method.
        iG_cmdSender.Instance.setSendFunc(Roulette_Client.Instance.SendCommand, Roulette_LocalSever.Instance.OnRecvClientCommand);
    }

    public void Send_Bet( //押注
        int iTotalBet,
        List<uint> vecBetID,
        List<uint> vecBetAmount,
        int iBetState = 1)
    {
        Command cmd = new Command(iG07_Protocol.ROU_U2G_ROLL_REQ);
        cmd.WriteInt32(iTotalBet);
        cmd.WriteVector<uint>(vecBetID);
        cmd.WriteVector<uint>(vecBetAmount);
        cmd.WriteInt32(iBetState);
        // Field order matches Roulette_LocalSever._Send_BetAck: total, ids, amounts, bet state,
        // round; the round is the one from the last betting message.
        cmd.WriteUint32(RL_GameData.m_uiRoundNo);

        string id = string.Empty;
        string amount = string.Empty;
        for (int i = 0, imax = vecBetID.Count; i < imax; i++)
        {
            id += vecBetID[i] + (i == imax - 1 ? string.Empty : ", ");
            amount += vecBetAmount[i] + (i == imax - 1 ? string.Empty : ", ");
        }

        sendCommand(cmd, "--- Send_Bet 傳送押注數 ---" +
            "\n總押注 = " + iTotalBet +
            "\n下注ID = " + id +
            "\n下注量 = " + amount +
            "\n時機 = " + (iBetState == 0 ? "一般押注" : "最終押注") +
            "\n局號 = " + RL_GameData.m_uiRoundNo);
    }

    public void Send_Client_Log(string sz)
    {
        Command cmd = new Command(iG07_Protocol.ROU_U2G_CLIENT_MSG);
        cmd.WriteString(sz, StringType.WIDE_UTF8);
        sendCommand(cmd, "--- ROU_U2G_CLIENT_MSG --- " + sz, DebugConsole.MessageType.WARNING);
    }

    private void sendCommand(Command cmd, string msg, DebugConsole.MessageType msgType = DebugConsole.MessageType.OUTPUT)
    {
        DebugConsole.Log(DateTime.Now + " " + msg, msgType);
        iG_cmdSender.Instance.SendToServerCommand(cmd);
    }
}
