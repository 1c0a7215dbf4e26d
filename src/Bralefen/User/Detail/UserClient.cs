/*
 * Speaks the login server's framed protocol over one TCP link. Connect starts a background thread
 * that connects, sends the login and then reads frames, turning each into a Command and queuing a
 * closure for it. MainProcess, called on the main thread, runs those closures, so received data
 * changes state and reaches the callbacks there. Send frames a command and writes it under
 * m_sendLock, the same lock CloseLink takes to drop the socket and stream. Game and base commands
 * travel wrapped inside GAME_COMMAND and BASE_COMMAND, and their notifies are unwrapped the same
 * way.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace Bralefen.User.Detail
{
	using Bralefen.Common;
	using Bralefen.Serialization;
	using Bralefen.Types;

	/// <summary>
	/// 使用者客戶端: one TCP link to the login server. Each frame on the link is an int32 length
	/// followed by a Command: its uint32 type and its content. A reader thread queues what arrives;
	/// MainProcess hands it to the callbacks on the main thread, once a frame.
	/// </summary>
	public class UserClient : IUserClient
	{
		// user to server
		public const uint LOGIN = 1;
		public const uint FIND_THEMES = 2;
		public const uint JOIN_GAME = 3;
		public const uint LEAVE_GAME = 4;
		public const uint GAME_COMMAND = 5;
		public const uint BASE_COMMAND = 6;
		// server to user
		public const uint LOGIN_OK = 101;
		public const uint ACCESS_DENIED = 102;
		public const uint FOUND_THEMES = 103;
		public const uint JOINED = 104;
		public const uint JOIN_FAILED = 105;
		public const uint LEFT_GAME = 106;
		public const uint GAME_COMMAND_NOTIFY = 107;
		public const uint MONEY_CHANGED = 108;
		public const uint MONEY_ADDED = 109;
		public const uint LIVE_MONEY_ADDED = 110;
		public const uint KICKED = 111;
		public const uint BASE_COMMAND_NOTIFY = 112;

		/// <summary>
		/// How long Run waits for the TCP connect before it treats the connect as failed.
		/// </summary>
		const int CONNECT_TIMEOUT_MS = 5000;

		IUserClientCallbacks m_callbacks;
		GameClient m_gameClient = null;
		string m_sGameName = string.Empty;
		int m_iGameId = 0;

		TcpClient m_tcp = null;
		NetworkStream m_stream = null;
		readonly object m_sendLock = new object();
		/// <summary>
		/// Closures from the reader thread and from Disconnect, run in order by MainProcess; the
		/// queue itself is the lock.
		/// </summary>
		readonly Queue<Action> m_received = new Queue<Action>();
		bool m_bLoggedIn = false;
		/// <summary>
		/// Starts true, so Disconnect before any Connect returns at once and IsDisconnected reports
		/// true.
		/// </summary>
		bool m_bDisconnected = true;
		ConnectParameters m_parameters = null;

		public UserClient(IUserClientCallbacks callbacks)
		{
			m_callbacks = callbacks;
			if (Serializer.stringEncoding == SerializationStringEncoding.NONE)
			{
				Serializer.stringEncoding = SerializationStringEncoding.BIG5;
			}
			userName = string.Empty;
			accountId = AccountId.INVALID;
			GameList = string.Empty;
		}

		public bool DirectlyConnectToBase { get; set; }
		public AccessDenyReason accessDenyReason { get; private set; }
		public UserDisconnectReason disconnectReason { get; private set; }
		public string userName { get; private set; }
		public AccountId accountId { get; private set; }
		public int money { get; private set; }
		public string GameList { get; private set; }

		public void SetGameNameAndID(string gameName, int gameId)
		{
			m_sGameName = gameName;
			m_iGameId = gameId;
		}

		/// <summary>
		/// Connects and logs in on a thread of its own; the outcome comes back through MainProcess
		/// as OnConnected, OnAccessDenied or OnConnectFailed.
		/// </summary>
		public void Connect(ConnectParameters parameters)
		{
			m_parameters = parameters;
			m_bDisconnected = false;
			m_bLoggedIn = false;
			accessDenyReason = AccessDenyReason.NONE;
			disconnectReason = UserDisconnectReason.NONE;
			userName = parameters.userName;

			Thread thread = new Thread(Run);
			thread.IsBackground = true;
			thread.Start();
		}

		void Run()
		{
			TcpClient tcp = new TcpClient();
			try
			{
				// Wait returns false on timeout; throwing sends that case down the same failure
				// path as a refused or faulted connect.
				if (!tcp.ConnectAsync(m_parameters.address, m_parameters.port).Wait(CONNECT_TIMEOUT_MS))
				{
					throw new IOException("connect timed out");
				}
			}
			catch (Exception)
			{
				tcp.Close();
				// Posted rather than called, so OnConnectFailed and the flag change happen on the
				// main thread inside MainProcess.
				Post(delegate
				{
					m_bDisconnected = true;
					m_callbacks.OnConnectFailed(new ReconnectParameters(m_parameters));
				});
				return;
			}

			// Set both fields under the send lock so Send and CloseLink never see one without the
			// other.
			lock (m_sendLock)
			{
				m_tcp = tcp;
				m_stream = tcp.GetStream();
			}
			// Login content: user name, password, game name (all WIDE_UTF8), game id as int32,
			// then the DirectlyConnectToBase flag.
			Command login = new Command(LOGIN);
			login.WriteString(m_parameters.userName, StringType.WIDE_UTF8);
			login.WriteString(m_parameters.password, StringType.WIDE_UTF8);
			login.WriteString(m_sGameName, StringType.WIDE_UTF8);
			login.WriteInt32(m_iGameId);
			login.WriteBoolean(DirectlyConnectToBase);
			Send(login);

			// A local copy, because CloseLink may null m_stream; closing the socket then makes
			// reads on this copy fail or return 0.
			NetworkStream stream = m_stream;
			try
			{
				while (true)
				{
					byte[] header = ReadExactly(stream, 4);
					if (header == null)
					{
						break;
					}
					// The length counts type plus content: a header of 12 reads 12 bytes, a 4-byte
					// type and 8 bytes of content.
					byte[] frame = ReadExactly(stream, BitConverter.ToInt32(header, 0));
					if (frame == null)
					{
						break;
					}
					Command command = ToCommand(frame);
					// command is declared inside the loop, so each closure dispatches its own
					// frame.
					Post(delegate { Dispatch(command); });
				}
			}
			catch (Exception)
			{
			}
			// End of stream, a read error or a frame ToCommand cannot split all end here.
			Post(OnLinkClosed);
		}

		static byte[] ReadExactly(Stream stream, int count)
		{
			byte[] buffer = new byte[count];
			int read = 0;
			while (read < count)
			{
				// Read may return fewer bytes than asked, so it loops; 0 means the peer closed and
				// the partial data is discarded.
				int n = stream.Read(buffer, read, count - read);
				if (n <= 0)
				{
					return null;
				}
				read += n;
			}
			return buffer;
		}

		static Command ToCommand(byte[] frame)
		{
			byte[] content = new byte[frame.Length - 4];
			Array.Copy(frame, 4, content, 0, content.Length);
			return new Command(BitConverter.ToUInt32(frame, 0), content);
		}

		/// <summary>
		/// A command carried inside another: its type, then its content to the end.
		/// </summary>
		static Command Unwrap(Command outer)
		{
			// The inner type is the first uint32 of the outer content.
			uint type = outer.ReadUint32();
			// content returns the whole buffer whatever the position, so the first 4 bytes are
			// skipped by hand.
			byte[] all = outer.content;
			byte[] content = new byte[all.Length - 4];
			Array.Copy(all, 4, content, 0, content.Length);
			return new Command(type, content);
		}

		static Command Wrap(uint outerType, Command inner)
		{
			Command outer = new Command(outerType);
			outer.WriteUint32(inner.type);
			byte[] content = inner.content;
			// Byte by byte, so the outer content is the inner type followed by the inner content,
			// the layout Unwrap expects.
			for (int i = 0; i < content.Length; i++)
			{
				outer.WriteUint8(content[i]);
			}
			return outer;
		}

		void Post(Action action)
		{
			lock (m_received)
			{
				m_received.Enqueue(action);
			}
		}

		internal void Send(Command command)
		{
			byte[] content = command.content;
			// Length field, type, content: 6 bytes of content give a 14-byte frame whose length
			// field is 10.
			byte[] frame = new byte[8 + content.Length];
			BitConverter.GetBytes(4 + content.Length).CopyTo(frame, 0);
			BitConverter.GetBytes(command.type).CopyTo(frame, 4);
			content.CopyTo(frame, 8);
			lock (m_sendLock)
			{
				// Null before the connect completes and after CloseLink; the command is then not
				// written at all.
				if (m_stream == null)
				{
					return;
				}
				try
				{
					m_stream.Write(frame, 0, frame.Length);
				}
				catch (IOException)
				{
					// The reader thread sees the broken link and reports the disconnect.
				}
			}
		}

		void Dispatch(Command command)
		{
			switch (command.type)
			{
			case LOGIN_OK:
				// LOGIN_OK content: account id (uint32), balance (int32), game list text
				// (WIDE_UTF8).
				accountId = new AccountId(command.ReadUint32());
				money = command.ReadInt32();
				GameList = command.ReadString(StringType.WIDE_UTF8);
				m_bLoggedIn = true;
				m_callbacks.OnConnected();
				break;
			case ACCESS_DENIED:
				accessDenyReason = (AccessDenyReason)command.ReadUint8();
				// Closing the link ends the reader thread, which posts OnLinkClosed;
				// accessDenyReason is already set, so that does not report a disconnect as well.
				CloseLink();
				m_callbacks.OnAccessDenied();
				break;
			case FOUND_THEMES:
				List<ThemeInfo> themes = new List<ThemeInfo>();
				// An int16 count, then that many strings; a count of 0 or below gives an empty
				// list.
				short count = command.ReadInt16();
				for (int i = 0; i < count; i++)
				{
					themes.Add(new ThemeInfo(command.ReadString(StringType.WIDE_UTF8)));
				}
				m_callbacks.OnFoundThemes(themes);
				break;
			case JOINED:
				m_callbacks.OnJoined();
				break;
			case JOIN_FAILED:
				m_callbacks.OnJoinFailed();
				break;
			case LEFT_GAME:
				// Stored on the game client before the callback runs, so leaveReason is current
				// when it is read there.
				LeaveGameReason reason = (LeaveGameReason)command.ReadUint8();
				if (m_gameClient != null)
				{
					m_gameClient.leaveReason = reason;
				}
				m_callbacks.OnLeaveGame(reason);
				break;
			case GAME_COMMAND_NOTIFY:
				m_callbacks.OnCommand(Unwrap(command));
				break;
			case MONEY_CHANGED:
				money = command.ReadInt32();
				m_callbacks.OnMoneyChanged(money);
				break;
			case MONEY_ADDED:
				money = command.ReadInt32();
				// Arguments are evaluated left to right: the new balance was read first, then the
				// amount added.
				m_callbacks.OnMoneyAdded(money, command.ReadInt32());
				break;
			case LIVE_MONEY_ADDED:
				money = command.ReadInt32();
				m_callbacks.OnLiveMoneyAdded(money, command.ReadInt32());
				break;
			case KICKED:
				// Only records the reason; OnDisconnected can read it once the link ends.
				disconnectReason = (UserDisconnectReason)command.ReadUint8();
				break;
			case BASE_COMMAND_NOTIFY:
				// Only the inner type is passed on; the args are always empty.
				m_callbacks.OnOtherCmd(Unwrap(command).type, string.Empty);
				break;
			}
		}

		void CloseLink()
		{
			lock (m_sendLock)
			{
				if (m_tcp != null)
				{
					m_tcp.Close();
				}
				m_tcp = null;
				m_stream = null;
			}
		}

		/// <summary>
		/// The link ended. A refused login has already been reported; anything else is a
		/// disconnect.
		/// </summary>
		void OnLinkClosed()
		{
			// If Disconnect already ran, it posted its own OnDisconnected, so a second report is
			// skipped.
			bool bWasDisconnected = m_bDisconnected;
			CloseLink();
			m_bDisconnected = true;
			m_bLoggedIn = false;
			if (!bWasDisconnected && accessDenyReason == AccessDenyReason.NONE)
			{
				m_callbacks.OnDisconnected();
			}
		}

		public void Disconnect()
		{
			if (m_bDisconnected)
			{
				return;
			}
			// Flags are set before closing, so the OnLinkClosed the reader thread posts afterwards
			// stays silent.
			m_bDisconnected = true;
			m_bLoggedIn = false;
			CloseLink();
			Post(m_callbacks.OnDisconnected);
		}

		public bool IsConnected()
		{
			return m_bLoggedIn && !m_bDisconnected;
		}

		public bool IsDisconnected()
		{
			return m_bDisconnected;
		}

		public void MainProcess()
		{
			while (true)
			{
				Action action;
				// The lock is held only to dequeue, so an action that posts more, such as a
				// callback calling Disconnect, has them run in this same call.
				lock (m_received)
				{
					if (m_received.Count == 0)
					{
						return;
					}
					action = m_received.Dequeue();
				}
				action();
			}
		}

		public void SendCommandToBase(Command command)
		{
			Send(Wrap(BASE_COMMAND, command));
		}

		public void FindThemes(string gameName)
		{
			Command command = new Command(FIND_THEMES);
			command.WriteString(gameName, StringType.WIDE_UTF8);
			Send(command);
		}

		/// <summary>
		/// What the game client's link reports goes to this client's callbacks (ClientNetwork),
		/// which hand it on to the game client they registered.
		/// </summary>
		public IGameClient CreateGameClient(IGameClientCallbacks callbacks)
		{
			// The callbacks argument is not kept; a new call replaces m_gameClient, so LEFT_GAME
			// updates only the latest game client.
			m_gameClient = new GameClient(this);
			return m_gameClient;
		}

		internal void SendGameCommand(Command command)
		{
			Send(Wrap(GAME_COMMAND, command));
		}
	}
}
