using UnityEngine;
using Bralefen.Common;
using Bralefen.Lobby;
using Bralefen.Debug;

/// <summary>
/// Holds a single shared instance and passes client commands to the handler for the code they
/// carry.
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

    /// <summary>
    /// Codes are matched on the client-to-game (U2G) constants. The same numbers also mean
    /// game-to-client replies, so the direction of a command, not its number alone, decides its
    /// meaning.
    /// </summary>
    public void OnRecvClientCommand(Bralefen.Common.Command cmd)
    {
        // A code with no case goes to default and is dropped without any reply.
        switch(cmd.type) 
        {
        case (uint)FongShen_Protocol.FONGSHEN_U2G_SPIN_REQ:
            break ;
        case (uint)FongShen_Protocol.FONGSHEN_U2G_SPIN_SETTLE_REQ:
            break ;      
        case (uint)FongShen_Protocol.FONGSHEN_U2G_LISTENGAME_START_REQ:
            break ;
        case (uint)FongShen_Protocol.FONGSHEN_U2G_LISTENGAME_SPIN_REQ:
            break ;
        case (uint)FongShen_Protocol.FONGSHEN_U2G_LISTENGAME_SETTLE_REQ:
            break ;
        case (uint)FongShen_Protocol.FONGSHEN_U2G_ALLSAMEGAME_START_REQ:
            break ;
        case (uint)FongShen_Protocol.FONGSHEN_U2G_ALLSAMEGAME_SPIN_REQ:
            break ;
        case (uint)FongShen_Protocol.FONGSHEN_U2G_ALLSAMEGAME_SETTLE_REQ:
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
}
