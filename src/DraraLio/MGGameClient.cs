/*
 * Bridges the platform's game-session client to this game through a single static instance. OnInit
 * stores the user client, and the next OnUpdate asks once for the game's themes. Join then creates
 * the session client, and OnJoined or OnJoinFailed report the result. The first command received
 * afterwards fires delegateJoinOK, and every command goes on to MGCmdSender. Leave and OnLeft tear
 * the session down and clear the same flags and references, so OnInit must run again before
 * another join.
 */
using Bralefen.Common;
using Bralefen.Types;
using Bralefen.User;
using lannelio;

namespace DraraLio
{
  internal class MGGameClient : IGameClientCallbacks
  {
    public delegate void dgExitThemeCB ();

    public delegate void dgMoneyChange (int money);

    public delegate void dgMoneyAdd (int money, int addMoney);

    public delegate void delegateDef ();

    private static MGGameClient m_Instance = new MGGameClient ();
    /// <summary>
    /// Static, so it is shared rather than per instance. Join sets it, and OnJoinFailed, Leave and
    /// OnLeft clear it; after that, SendCommand drops commands.
    /// </summary>
    private static IGameClient m_gameClient = null; // 连接服务器
    public dgExitThemeCB m_dgExitThemeCB;
    public IUserClient m_userClient;

    // true if the response message is from server, otherwise false (only server response after join game will set to true)
    public static bool m_bRecvServerPacket = false;

    public delegateDef delegateJoinOK;

    private bool m_bJoined; // if true, the user joined or not
    private bool m_bJoining;
    private bool m_bInited;
    private bool m_bLeaveGameBySelf; // if true, the user leave game by themes else by server
    private bool m_bSendFindThemes;
    private string m_sGameName = "IG_MagicPlus";

    public dgMoneyChange dgOnMoneyChange;
    public dgMoneyAdd dgOnMoneyAdded;
    public dgMoneyAdd dgOnLiveMoneyAdded;

    public static MGGameClient Instance
    {
      get { return m_Instance; }
    }

    public IGameClient GetInterface ()
    {
      return m_gameClient;
    }

    public static bool isBetting = false;
    public static bool isStopBetting = false;
    public static bool isUpdateBetStatus = false;
    public static bool isDrawing = false;
    public static bool isResulting = false;
    public static bool isRollAck = false;
    public static bool isLeft1 = false;
    public static bool isJoinRoomAck = false;

    /// <summary>
    /// Clears every session flag and reference before storing the new user client, so each call
    /// starts a fresh cycle. m_bInited is set last, which lets OnUpdate send the theme search on
    /// its next call.
    /// </summary>
    public void OnInit (IUserClient userClient, string sGameName)
    {
      m_bSendFindThemes = false;
      m_bInited = false;
      m_userClient = null;
      m_gameClient = null;
      m_bJoined = false;
      m_bJoining = false;
      m_bLeaveGameBySelf = false;
      m_bRecvServerPacket = false;

      m_userClient = userClient;
      m_sGameName = sGameName;
      m_bInited = true;
    }

    public void OnJoined ()
    {
      m_bJoining = false;
      m_bJoined = true;

      MGGameLog.Log ("joined game success!");
    }

    /// <summary>
    /// Clears the init flag and references, so OnUpdate sends nothing until OnInit runs again.
    /// </summary>
    public void OnJoinFailed ()
    {
      m_bJoining = false;
      m_bSendFindThemes = false;
      m_bInited = false;
      m_userClient = null;
      m_gameClient = null;
      m_bRecvServerPacket = false;
      MGGameLog.Warning ("joined game false!");
    }

    public void OnLeft ()
    {
      MGGameLog.Log ("GameClient call OnLeft");

      // A self-initiated Leave has already run the exit callback and cleared the state.
      if (m_bLeaveGameBySelf) {
        isLeft1 = true;
        return;
      }
      m_bJoined = false;
      // The reason must be read here, before m_gameClient is cleared below.
      LeaveGameReason reason = m_gameClient.leaveReason;
      isLeft1 = true;
      if (null != m_dgExitThemeCB) {
        m_dgExitThemeCB ();
      }
      m_bSendFindThemes = false;
      m_bInited = false;
      m_userClient = null;
      m_gameClient = null;
      m_bRecvServerPacket = false;
      // A master kick shows its own message. Any other server-side leave disables reconnect and
      // shows the shutdown message. Both messages return to game selection through
      // OnReturnSelectGame.
      if (!m_bLeaveGameBySelf) {
        if (reason == LeaveGameReason.MASTER_KICK) {
          TopViewModel.Instance ().ShowMessageUI (TopViewModel.MessageUI_Priority.Critical,
                                                  TopViewModel.MessageUI_BtnType.OnlyConfirm,
                                                  GameErrorCode.instance.GetMsg (GameErrorCode.DISCONNECTED_MASTER_KICKED) +
                                                  "\n(" + GameErrorCode.DISCONNECTED_MASTER_KICKED + ")",
                                                  OnReturnSelectGame,
                                                  null);
        } else {
          ClientNetwork.Instance.m_bEnableReconnect = false;
          TopViewModel.Instance ().ShowMessageUI (TopViewModel.MessageUI_Priority.Critical,
                                                  TopViewModel.MessageUI_BtnType.OnlyConfirm, 
                                                  GameErrorCode.instance.GetMsg (
                                                    GameErrorCode.LEAVEGAME_GAME_SERVER_SHUTDOWN) +
                                                  "\n(LEAVEGAME_GAME_SERVER_SHUTDOWN)",
                                                  OnReturnSelectGame, null);
        }
      }
    }

    public void OnReturnSelectGame ()
    {
      // Turns reconnect back on, undoing the disable in OnLeft, before control goes to game
      // selection.
      ClientNetwork.Instance.m_bEnableReconnect = true;
      ClientNetwork.Instance.OnReturnSelectGame ();
    }

    public void SetLoadingBarReady ()
    {
      LoadingBar.SetGameReady ();
    }

    public void GetNetData (Command command)
    {
    }

    /// <summary>
    /// Requires OnInit to have stored a user client. m_bJoining blocks a second join until OnJoined
    /// or OnJoinFailed clears it.
    /// </summary>
    public void Join (string themeName)
    {
      if (m_bJoining) {
        return;
      }
      MGGameLog.Log ("JoinGame: " + themeName);

      m_bJoining = true;
      m_gameClient = m_userClient.CreateGameClient (this);

      ReleaseVersion releaseVersion = new ReleaseVersion (CountryId.KOREA, ReleaseVersion.PhaseType.RELEASE, 8);
      m_gameClient.Join (themeName, releaseVersion);
    }

    public void Leave ()
    {
      if (!m_bJoined) {
        return;
      }
      // The self-leave flag is set before m_gameClient.Leave(), so an OnLeft that follows takes
      // its early return. That keeps it from showing an error or running the exit callback a
      // second time.
      m_bLeaveGameBySelf = true;
      m_bJoined = false;
      m_gameClient.Leave ();
      if (null != m_dgExitThemeCB) {
        m_dgExitThemeCB ();
      }
      MGGameLog.Log ("GameClient Leave");
      m_bSendFindThemes = false;
      m_bInited = false;
      m_userClient = null;
      m_gameClient = null;
      m_bRecvServerPacket = false;
    }

    public void SendCommand (Command command)
    {
      if (null != m_gameClient) {
        m_gameClient.SendCommand (command);
      }
    }

    public void OnUpdate ()
    {
      //如果init操作已完成，并且还没有发送过Find Themes请求，则发送请求
      if (true == m_bInited && false == m_bSendFindThemes) {
        m_bSendFindThemes = true;
        m_userClient.FindThemes (m_sGameName);
      }
    }

    public void OnMoneyChanged (int money)
    {
      if (null != dgOnMoneyChange) {
        dgOnMoneyChange (money);
      }
    }

    public void OnMoneyAdded (int money, int addMoney)
    {
      if (null != dgOnMoneyAdded) {
        dgOnMoneyAdded (money, addMoney);
      }
    }

    public void OnLiveMoneyAdded (int money, int addMoney)
    {
      if (null != dgOnLiveMoneyAdded) {
        dgOnLiveMoneyAdded (money, addMoney);
      }
    }

    public string GetGameName ()
    {
      return m_sGameName;
    }

    public void OnReconnectNotify ()
    {
    }

    public void OnCommand (Command command)
    {
      // Only the first command after OnInit fires delegateJoinOK. OnJoinFailed, Leave and OnLeft
      // clear this flag, so the next session fires it again.
      if (false == m_bRecvServerPacket) {
        m_bRecvServerPacket = true;
        if (null != delegateJoinOK) {
          delegateJoinOK ();
        }
      }
      MGCmdSender.instance.OnRecvNetCommand (command);
    }
  }
}
