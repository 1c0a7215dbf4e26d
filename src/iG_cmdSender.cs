/*
 * Routes commands either to a server send delegate or, in local mode, to a local handler. Local
 * mode is chosen when the singleton is built and no ClientNetwork instance exists.
 * SendToClientCommand hands a command to the receive delegate 0.1 seconds later through
 * iG_AfterCall. The command's content position is reset before each local handoff.
 */
using UnityEngine;

using Bralefen.Common;

/// <summary>
/// 負責控制command的SERVER或是Local測試模式.
/// </summary>
public class iG_cmdSender {
	//-----
	private static iG_cmdSender m_Instance = new iG_cmdSender();
	public static iG_cmdSender Instance {
		get {
			return m_Instance;
		}
	}
	//-----
	private bool m_bUseLocal;
	private cbFunc m_recvFunc;
	private cbFunc m_connectSendFunc;
	private cbFunc m_localSendFunc;

	
	public bool isLocalMode {
		get {
			return m_bUseLocal ;
		}
	}
	public delegate void cbFunc(Command cmd);

 
	public iG_cmdSender() {
		// m_Instance is null only while the static initializer builds the singleton, so only that
		// instance checks ClientNetwork; others keep local mode off.
		if (m_Instance == null) {
			m_bUseLocal = !ClientNetwork.IsInstanceExist();
		}
	}

	public void setSendFunc(cbFunc connectFunc, cbFunc localFunc=null) {
		m_connectSendFunc = connectFunc;
		m_localSendFunc = localFunc;
	}
	public void setSendConnectFunc(cbFunc connectFunc) {
		m_connectSendFunc = connectFunc;
	}
	public void setSendLocalFunc(cbFunc localFunc) {
		m_localSendFunc = localFunc;
	}
	public void setRecvFunc(cbFunc recvFunc) {
		m_recvFunc = recvFunc;
	}
	public void SendToServerCommand(Command cmd) {
		// In local mode, a command with no local handler is dropped without a log.
		if (m_bUseLocal) {
			if (m_localSendFunc != null) {
				cmd.ResetContentPosition();
				sendToFakeServer(cmd);
			}
		} else {
			if (m_connectSendFunc != null) {
				m_connectSendFunc(cmd);
			} else {
				DebugConsole.LogError( "iG_cmdSender：請先設定送出封包的Function!");
			}
		}
	}
	public void SendToClientCommand(Command cmd) {
		if (m_recvFunc != null) {
			// The command is passed as data, so it is not replaced and comes back to
			// sendFakeDataToClient.
			iG_AfterCall.Instance.call(0.1f, sendFakeDataToClient, cmd);
		}
	}
	/// <summary>
	/// Clears all delegates and switches local mode off, and the mode is not checked again
	/// afterwards.
	/// </summary>
	public void Release () {
		m_bUseLocal = false;
		
		m_recvFunc = null;
		m_connectSendFunc = null;
		m_localSendFunc = null;
	}
	
	private void sendToFakeServer(Command cmd) {
		m_localSendFunc(cmd);
	}
	
	private void sendFakeDataToClient(object data) {
		Command cmd = data as Command;
		cmd.ResetContentPosition();
		m_recvFunc(cmd);
	}

}
