using Bralefen.Common;
using Bralefen.Serialization;

/// <summary>
/// Local stub that feeds packets back to the client through iG_cmdSender instead of the network.
/// </summary>
public class Pirate_LocalServer
{
    #region Variables

    iG_cmdSender m_cmdSender;

    #endregion

    /// <summary>
    /// Only the static instance gets the sender reference.
    /// </summary>
    public Pirate_LocalServer()
    {
        // 建立全遊戲開始到結束都會存在的物件
        if (m_Instance == null)
        {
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

    /// <summary>
    ///  主遊戲請求進入遊戲大廳的LocalServer
    /// </summary>
    public void JoinLocalServer()
    {
        // The simulated join carries only the success code. The client handler reads setting
        // objects right after it, so those reads depend on how Command behaves once the payload
        // runs out.
        Command cmd = new Command(Pirate_Protocol.PIRATE_G2U_JOIN_LOBBY_COMPLETE);
        cmd.WriteInt32(Pirate_Protocol.RESULT_SUCCESSFUL);
        m_cmdSender.SendToClientCommand(cmd);
    }

    public void OnRecvClientCommand(Bralefen.Common.Command cmd)
    {
        switch (cmd.type)
        {
            
        }
    }

    /// <summary>
    /// bRes true tags the line as sent, false as received.
    /// </summary>
    private void _showLog(string msg, bool bRes = true)
    {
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
