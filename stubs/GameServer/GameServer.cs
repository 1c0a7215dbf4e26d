// Plain stand-in for the maker's login, lobby and game servers, written for this project: one TCP
// listener on 127.0.0.1 speaking the frames of the project's UserClient (int32 length, uint32 type,
// content; strings as an int16 byte count and UTF-8 bytes). Accounts, money, the game list and the
// themes come from GameServerSettings.xml. It has no game logic: game commands are logged only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml;

namespace GameServerStandIn
{
	public class GameServer
	{
		// user to server
		const uint LOGIN = 1;
		const uint FIND_THEMES = 2;
		const uint JOIN_GAME = 3;
		const uint LEAVE_GAME = 4;
		const uint GAME_COMMAND = 5;
		const uint BASE_COMMAND = 6;
		// server to user
		const uint LOGIN_OK = 101;
		const uint ACCESS_DENIED = 102;
		const uint FOUND_THEMES = 103;
		const uint JOINED = 104;
		const uint JOIN_FAILED = 105;
		const uint BASE_COMMAND_NOTIFY = 112;
		// base commands
		const uint HEARTBEAT = 58;
		const uint ENTER_GAME = 204;

		/// <summary>The client's AccessDenyReason values the server refuses with.</summary>
		enum AccessDenyReason : byte
		{
			NONE = 0,
			USER_NAME_NOT_FOUND = 1,
			PASSWORD_INCORRECT = 3,
			USER_NAME_IS_EMPTY = 7
		}

		class Account
		{
			public uint id;
			public string name;
			public string password;
			public int money;
		}

		readonly Dictionary<string, Account> m_accounts = new Dictionary<string, Account>();
		readonly List<string> m_games = new List<string>();
		readonly Dictionary<string, List<string>> m_themes = new Dictionary<string, List<string>>();
		readonly List<TcpClient> m_clients = new List<TcpClient>();
		readonly List<string> m_log = new List<string>();
		readonly object m_lock = new object();
		TcpListener m_listener;

		public GameServer()
			: this(Path.Combine(AppContext.BaseDirectory, "GameServerSettings.xml"))
		{
		}

		public GameServer(string settingsPath)
		{
			XmlDocument settings = new XmlDocument();
			settings.Load(settingsPath);
			XmlElement root = settings.DocumentElement;
			DefaultPort = int.Parse(root.GetAttribute("Port"));
			foreach (XmlElement node in root.SelectNodes("Account"))
			{
				Account account = new Account();
				account.id = uint.Parse(node.GetAttribute("Id"));
				account.name = node.GetAttribute("Name");
				account.password = node.GetAttribute("Password");
				account.money = int.Parse(node.GetAttribute("Money"));
				m_accounts[account.name] = account;
			}
			foreach (XmlElement node in root.SelectNodes("Game"))
			{
				string game = node.GetAttribute("Name");
				m_games.Add(game);
				m_themes[game] = new List<string>();
				foreach (XmlNode theme in node.SelectNodes("Theme"))
				{
					m_themes[game].Add(theme.InnerText);
				}
			}
		}

		/// <summary>The port the settings name (the Login port of the client's config.xml).</summary>
		public int DefaultPort { get; private set; }
		/// <summary>The port listened on; Start(0) takes a free one.</summary>
		public int Port { get; private set; }
		/// <summary>Also write each log line to the console.</summary>
		public bool EchoLog { get; set; }

		/// <summary>What the server saw and did, a line each: logins, heartbeats, joins, commands.</summary>
		public IReadOnlyList<string> Log
		{
			get { lock (m_lock) return m_log.ToArray(); }
		}

		void Write(string line)
		{
			lock (m_lock) m_log.Add(line);
			if (EchoLog)
			{
				Console.WriteLine("GameServer: " + line);
			}
		}

		public void Start(int port)
		{
			m_listener = new TcpListener(IPAddress.Loopback, port);
			m_listener.Start();
			Port = ((IPEndPoint)m_listener.LocalEndpoint).Port;
			Write("listening on 127.0.0.1:" + Port);
			TcpListener listener = m_listener;
			Thread thread = new Thread(() => Accept(listener));
			thread.IsBackground = true;
			thread.Start();
		}

		/// <summary>Stops listening and closes every connection, as a server going down does.</summary>
		public void Stop()
		{
			if (m_listener == null)
			{
				return;
			}
			m_listener.Stop();
			m_listener = null;
			lock (m_lock)
			{
				foreach (TcpClient client in m_clients)
				{
					client.Close();
				}
				m_clients.Clear();
			}
			Write("stopped");
		}

		void Accept(TcpListener listener)
		{
			while (true)
			{
				TcpClient client;
				try
				{
					client = listener.AcceptTcpClient();
				}
				catch (SocketException)
				{
					return; // Stop closed the listener
				}
				catch (ObjectDisposedException)
				{
					return;
				}
				lock (m_lock) m_clients.Add(client);
				Thread thread = new Thread(() => Serve(client));
				thread.IsBackground = true;
				thread.Start();
			}
		}

		void Serve(TcpClient client)
		{
			Account account = null;
			try
			{
				NetworkStream stream = client.GetStream();
				while (true)
				{
					byte[] frame = ReadFrame(stream);
					if (frame == null)
					{
						break;
					}
					BinaryReader reader = new BinaryReader(new MemoryStream(frame));
					uint type = reader.ReadUInt32();
					if (type == LOGIN)
					{
						account = Login(stream, reader);
						if (account == null)
						{
							break;
						}
					}
					else if (account == null)
					{
						Write("command " + type + " before login: closed");
						break;
					}
					else
					{
						Handle(stream, reader, type, account);
					}
				}
			}
			catch (IOException)
			{
				// the link broke or Stop closed it
			}
			catch (ObjectDisposedException)
			{
			}
			lock (m_lock) m_clients.Remove(client);
			client.Close();
			Write("closed " + (account != null ? account.name : "(not logged in)"));
		}

		Account Login(Stream stream, BinaryReader reader)
		{
			string name = ReadString(reader);
			string password = ReadString(reader);
			string gameName = ReadString(reader);
			int gameId = reader.ReadInt32();
			reader.ReadBoolean(); // directly to base: there is one server for all

			Account account;
			m_accounts.TryGetValue(name, out account);
			AccessDenyReason deny = AccessDenyReason.NONE;
			if (name.Length == 0)
			{
				deny = AccessDenyReason.USER_NAME_IS_EMPTY;
			}
			else if (account == null)
			{
				deny = AccessDenyReason.USER_NAME_NOT_FOUND;
			}
			else if (account.password != password)
			{
				deny = AccessDenyReason.PASSWORD_INCORRECT;
			}
			if (deny != AccessDenyReason.NONE)
			{
				MemoryStream denied = new MemoryStream();
				denied.WriteByte((byte)deny);
				Send(stream, ACCESS_DENIED, denied);
				Write("login " + name + " denied " + deny);
				return null;
			}

			MemoryStream ok = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(ok);
			writer.Write(account.id);
			writer.Write(account.money);
			WriteString(writer, string.Join(",", m_games));
			Send(stream, LOGIN_OK, ok);
			Write("login " + name + " ok from " + gameName + " (" + gameId + ")");
			return account;
		}

		void Handle(Stream stream, BinaryReader reader, uint type, Account account)
		{
			MemoryStream reply = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(reply);
			switch (type)
			{
			case FIND_THEMES:
				string game = ReadString(reader);
				List<string> themes;
				if (!m_themes.TryGetValue(game, out themes))
				{
					themes = new List<string>();
				}
				writer.Write((short)themes.Count);
				foreach (string theme in themes)
				{
					WriteString(writer, theme);
				}
				Send(stream, FOUND_THEMES, reply);
				Write("find themes " + game + ": " + string.Join(",", themes));
				break;
			case JOIN_GAME:
				string themeName = ReadString(reader);
				bool known = false;
				foreach (List<string> list in m_themes.Values)
				{
					known |= list.Contains(themeName);
				}
				Send(stream, known ? JOINED : JOIN_FAILED, reply);
				Write("join " + themeName + (known ? " ok" : " failed"));
				break;
			case LEAVE_GAME:
				Write("leave game " + account.name);
				break;
			case GAME_COMMAND:
				Write("game command " + reader.ReadUInt32() + " from " + account.name);
				break;
			case BASE_COMMAND:
				uint inner = reader.ReadUInt32();
				if (inner == HEARTBEAT)
				{
					writer.Write(inner);
					writer.Write(reader.ReadBytes((int)(reader.BaseStream.Length - reader.BaseStream.Position)));
					Send(stream, BASE_COMMAND_NOTIFY, reply);
					Write("heartbeat " + account.name);
				}
				else if (inner == ENTER_GAME)
				{
					Write("enter game " + reader.ReadInt32() + " " + account.name);
				}
				else
				{
					Write("base command " + inner + " from " + account.name);
				}
				break;
			default:
				Write("unknown command " + type + " from " + account.name);
				break;
			}
		}

		static byte[] ReadFrame(Stream stream)
		{
			byte[] header = ReadExactly(stream, 4);
			if (header == null)
			{
				return null;
			}
			int length = BitConverter.ToInt32(header, 0);
			if (length < 4)
			{
				throw new IOException("bad frame length " + length);
			}
			return ReadExactly(stream, length);
		}

		static byte[] ReadExactly(Stream stream, int count)
		{
			byte[] buffer = new byte[count];
			int read = 0;
			while (read < count)
			{
				int n = stream.Read(buffer, read, count - read);
				if (n <= 0)
				{
					return null;
				}
				read += n;
			}
			return buffer;
		}

		static void Send(Stream stream, uint type, MemoryStream content)
		{
			byte[] body = content.ToArray();
			byte[] frame = new byte[8 + body.Length];
			BitConverter.GetBytes(4 + body.Length).CopyTo(frame, 0);
			BitConverter.GetBytes(type).CopyTo(frame, 4);
			body.CopyTo(frame, 8);
			stream.Write(frame, 0, frame.Length);
		}

		static string ReadString(BinaryReader reader)
		{
			short length = reader.ReadInt16();
			if (length < 0)
			{
				throw new IOException("bad string length " + length);
			}
			return Encoding.UTF8.GetString(reader.ReadBytes(length));
		}

		static void WriteString(BinaryWriter writer, string value)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(value);
			writer.Write((short)bytes.Length);
			writer.Write(bytes);
		}
	}
}
