/*
 * Picks one of three fixed web environments (development, testing, production), downloads an IP
 * list XML for it, and exposes the resulting server endpoints and URL builders through the
 * WebConfig singleton. LoadFile chooses the environment from a hard-coded host string, an optional
 * local WebEnvironment.xml, or an explicit argument. It then starts a WWW download of iplist.xml
 * from that environment's content domain. Completion is only observed through the loaded property:
 * each read runs TimeoutProcess, which parses the finished response into the XmlEnvironmentSetting
 * of every matching WebEnvironmentCell, or falls back to defaultXmlFile on timeout or error. The
 * endpoint getters read the current cell, and domainName and the URL builders throw until loaded
 * reports true.
 */
namespace Bralefen.User
{
	using System;
	using System.Collections.Generic;
	using System.Xml;
	using System.IO;
	using System.Diagnostics.CodeAnalysis;

	using Ishtar;
	using Ishtar.Chrono;
	using UnityEngine;
	using System.Net;

	/// <summary>
	/// 載入XmlEnvironmentSetting的工作會在WebConfig.LoadFile呼叫
	/// </summary>
	internal class XmlEnvironmentSetting
	{
		private XmlNode m_xmlNode;
		public XmlEnvironmentSetting()
		{
			this.loginIosTestIP = IPAddress.Parse("0.0.0.0");
			this.login = new IPEndPoint(0, 0);
			this.verify = new IPEndPoint(0, 0);
			this.verify2 = new IPEndPoint(0, 0);
			this.webService = new IPEndPoint(0, 0);
		}

		public IPAddress loginIosTestIP
		{
			get;
			set;
		}

		public IPEndPoint login
		{
			get;
			set;
		}

		public IPEndPoint verify
		{
			get;
			set;
		}

		public IPEndPoint verify2
		{
			get;
			set;
		}

		public IPEndPoint webService
		{
			get;
			set;
		}

		/// <summary>
		/// Reads one environment element such as testing, whose Login, Verify, Verify2 and
		/// WebService children may each hold IP and Port. IPAddress.Parse and Int32.Parse throw on
		/// malformed text, and the exception reaches the caller, whose catch falls back to
		/// defaultXmlFile.
		/// </summary>
		public void LoadByNodeXml(XmlNode xml)
		{
			this.m_xmlNode = xml;

			var loginIosIPNode = xml.SelectSingleNode("//Login//IOSTestIP");

			if (loginIosIPNode != null)
			{
				var addressText = loginIosIPNode.InnerText;
				this.loginIosTestIP = IPAddress.Parse(addressText);
			}

			var loginNode = xml.SelectSingleNode("Login");
			// FillToIPEndPoint writes into the existing object instead of replacing it, so
			// endpoint references already handed out by WebConfig's getters see the new values.
			FillToIPEndPoint(this.login, loginNode);

			var verifyNode = xml.SelectSingleNode("Verify");
			FillToIPEndPoint(this.verify, verifyNode);

			var verify2Node = xml.SelectSingleNode("Verify2");
			FillToIPEndPoint(this.verify2, verify2Node);

			var webServiceNode = xml.SelectSingleNode("WebService");
			FillToIPEndPoint(this.webService, webServiceNode);
		}

		/// <summary>
		/// A null node, or a missing IP or Port child, leaves that part of the endpoint unchanged.
		/// A port outside 0 to 65535 makes the IPEndPoint setter throw.
		/// </summary>
		private void FillToIPEndPoint(IPEndPoint ipEndPoint, XmlNode xmlNode)
		{
			if (xmlNode != null)
			{
				var ipNode = xmlNode.SelectSingleNode("IP");

				if (ipNode != null)
				{
					var addressText = ipNode.InnerText;
					ipEndPoint.Address = IPAddress.Parse(addressText);
				}

				var portNode = xmlNode.SelectSingleNode("Port");

				if (portNode != null)
				{
					string protText = portNode.InnerText;
					ipEndPoint.Port = Int32.Parse(protText);
				}
			}
		}
	}

	/// <summary>
	/// Mutable set of values handed to the WebEnvironmentCell constructor; WebConfig's constructor
	/// fills one per environment.
	/// </summary>
	internal class WebEnvironmentCellDesc
	{
		public WebEnvironmentCellDesc()
		{
			this.type = WebEnvironmentProductionType.UNKNOWN;
			this.contentDomain = String.Empty;
			this.domainName = String.Empty;
			this.description = String.Empty;
			this.forbidString = String.Empty;
		}

		public WebEnvironmentProductionType type
		{
			get;
			set;
		}

		public string contentDomain
		{
			get;
			set;
		}

		public string domainName
		{
			get;
			set;
		}

		public string description
		{
			get;
			set;
		}

		public string forbidString
		{
			get;
			set;
		}

	}

	/// <summary>
	/// Its values can only be set from inside the class; after construction only the contents of
	/// xmlSetting change, when LoadXmlToStructure fills them.
	/// </summary>
	internal class WebEnvironmentCell
	{
		/// <summary>
		/// Blank cell with UNKNOWN type, empty strings and a null xmlSetting. WebConfig uses it
		/// before any environment is chosen and when SetCurrentWebEnvironment finds no match. Its
		/// empty contentDomain makes WebConfig.contentDomain throw.
		/// </summary>
		public WebEnvironmentCell()
		{
			this.type = WebEnvironmentProductionType.UNKNOWN;
			this.contentDomain = String.Empty;
			this.domainName = String.Empty;
			this.description = String.Empty;
			this.forbidString = String.Empty;
		}
		public WebEnvironmentCell(WebEnvironmentCellDesc desc)
		{
			this.type = desc.type;
			this.contentDomain = desc.contentDomain;
			this.domainName = desc.domainName;
			this.description = desc.description;
			this.forbidString = desc.forbidString;
			this.xmlSetting = new XmlEnvironmentSetting();
		}

		public XmlEnvironmentSetting xmlSetting { get; private set; }

		public WebEnvironmentProductionType type { get; private set; }
		public string contentDomain { get; private set; }
		public string domainName { get; private set; }
		public string description { get; private set; }
		public string forbidString { get; private set; }
	}

	/// <summary>
	/// 網站設定檔。
	/// </summary>
	public sealed class WebConfig
	{
		/// <summary>
		/// Field initializers run before this body, so m_webEnvironmentCells already has its three
		/// slots. Each cell is stored at its enum value cast to int, so all three values must fall
		/// in 0 to 2. The description is also the element name matched in iplist.xml and
		/// WebEnvironment.xml. The forbidString is the prefix BuildFacebookAppUrl puts before a
		/// game name.
		/// </summary>
		private WebConfig()
		{
			WebEnvironmentCellDesc desc = new WebEnvironmentCellDesc();
			desc.type = WebEnvironmentProductionType.DEVELOPMENT;
			desc.contentDomain = "192.168.44.32:15002";
			desc.description = ENVIRONMENT_DEVELOPMENT;
			desc.domainName = DOMAIN_DEVELOPMENT;
			desc.forbidString = "d_";
			this.m_webEnvironmentCells[(int)WebEnvironmentProductionType.DEVELOPMENT] = new WebEnvironmentCell(desc);

			desc = new WebEnvironmentCellDesc();
			desc.type = WebEnvironmentProductionType.TESTING;
			desc.contentDomain = "content.test-site.example";
			desc.description = ENVIRONMENT_TESTING;
			desc.domainName = DOMAIN_TESTING;
			desc.forbidString = "t_";
			this.m_webEnvironmentCells[(int)WebEnvironmentProductionType.TESTING] = new WebEnvironmentCell(desc);

			desc = new WebEnvironmentCellDesc();
			desc.type = WebEnvironmentProductionType.PRODUCTION;
			desc.contentDomain = "content.prod-site.example";
			desc.description = ENVIRONMENT_PRODUCTION;
			desc.domainName = DOMAIN_PRODUCTION;
			desc.forbidString = "_";
			this.m_webEnvironmentCells[(int)WebEnvironmentProductionType.PRODUCTION] = new WebEnvironmentCell(desc);
		}
		private static readonly WebConfig s_instance = new WebConfig();
		public static WebConfig instance
		{
			get
			{
				return s_instance;
			}
		}
		/// <summary>
		/// FB 的 URL。
		/// </summary>
		private const string FB_URL = @"http://apps.facebook.com/sampleapp";

		/// <summary>
		/// 產品線的 domain 名稱。
		/// </summary>
		private const string DOMAIN_PRODUCTION = @"prod-site.example";

		/// <summary>
		/// 測試線的 domain 名稱。
		/// </summary>
		private const string DOMAIN_TESTING = @"test-site.example";

		/// <summary>
		/// 開發線的 domain 名稱。
		/// </summary>
		private const string DOMAIN_DEVELOPMENT = @"dev-site.example";

		/// <summary>
		/// 適用於遊戲的子domain。
		/// </summary>
		public const string SUBDOMAIN_EX = "ex";

		/// <summary>
		/// 適用於 freeplay 的 domain。
		/// </summary>
		public const string SUBDOMAIN_FREEPLAY_GAME = "freeplay.game";

		/// <summary>
		/// 網站子domain。
		/// </summary>
		private const string SUBDOMAIN_WWW = "www";

		/// <summary>
		/// 正式環境。
		/// </summary>
		private const string ENVIRONMENT_PRODUCTION = "production";

		/// <summary>
		/// 測試環境。
		/// </summary>
		private const string ENVIRONMENT_TESTING = "testing";

		/// <summary>
		/// 開發環境。
		/// </summary>
		private const string ENVIRONMENT_DEVELOPMENT = "development";

		/// <summary>
		/// Indexed by the environment type cast to int, and also searched linearly by type or
		/// description.
		/// </summary>
		private WebEnvironmentCell[] m_webEnvironmentCells = new WebEnvironmentCell[3];
		/// <summary>
		/// Stays a blank cell until LoadFile picks an environment; the endpoint getters dereference
		/// its xmlSetting, which is null until then.
		/// </summary>
		private WebEnvironmentCell m_currentEnvironment = new WebEnvironmentCell();

		/// <summary>
		/// 統一的IP設定檔相對路徑。
		/// </summary>
		private const string CONTENT_DOMAIN_COMMON_PATH = @"/Common/Config/";

		private const string IP_LIST_FILE_NAME = @"iplist.xml";
		private const string GAME_LIST_FILE_NAME = @"gamelist.xml";
		private const string CUSTOM_WEBENVIRONMENT_FILE_NAME = @"WebEnvironment.xml";

		/// <summary>
		/// Not assigned before LoadFile, so it starts at the enum's default value; both LoadFile
		/// overloads proceed only when it equals NOT_LOAD_YET.
		/// </summary>
		private WebConfigDownloadStatus m_status;
		
		[SuppressMessageAttribute("StyleCop.CSharp.NamingRules", "SA1305:FieldNamesMustNotUseHungarianNotation", Justification = "iOS 不是匈牙利命名")]
		private bool m_iOSTestEnvironment = false;

		/// <summary>
		/// 作為預設值的XmlDocument，如果取得最新的設定檔失敗，使用此預設的XmlDocument。
		/// </summary>
		private XmlDocument m_defaultXmlFile;

		/// <summary>
		/// 遊戲網址設定檔（web端設定檔）。
		/// </summary>
		private XmlDocument m_xmlFile;

		/// <summary>
		/// WWW request for iplist.xml; TimeoutProcess sets it to null once the timer fires.
		/// </summary>
		private WWW m_configLoader;

		/// <summary>
		/// Set when a terminal status is reached (LOADED, LOADED_BY_DEFAULT, TIMEOUT or FAILED) and
		/// never cleared; after that TimeoutProcess does nothing.
		/// </summary>
		private bool m_isLoaded;

		/// <summary>
		/// Armed by LoadFile with 10000 and polled through ToBool in TimeoutProcess, which treats
		/// true as the download having run out of time.
		/// </summary>
		private TimedBool m_loaderTimer = new TimedBool();

		/// <summary>
		/// Gets the web environment type.
		/// </summary>
		public WebEnvironmentProductionType webEnvironmentType
		{
			get
			{
				return this.m_currentEnvironment.type;
			}
		}

		/// <summary>
		/// 設為 true 時，取得 Login IP 的值會是 iOS 測試用的 IP。
		/// </summary>
		public bool iOSTestEnvironment
		{
			get
			{
				return this.m_iOSTestEnvironment;
			}

			set
			{
				this.m_iOSTestEnvironment = value;
			}
		}

		/// <summary>
		/// Records how the current environment was chosen. Only the domain check and the custom XML
		/// load set it, so it stays null when LoadFile is given an explicit type.
		/// </summary>
		private string m_webEnvironmentBasis;
		public string webEnvironmentDescription
		{
			get
			{
				// For example, after the domain check picks development this gives "development,
				// (by domain)".
				return string.Format("{0}, ({1})", this.m_currentEnvironment.description, this.m_webEnvironmentBasis);
			}
		}

		/// <summary>
		/// The host tested is the fixed literal below. Tests run in order and the first hit wins:
		/// the three site domains by substring, then a 192.168 prefix, then localhost, then
		/// devhost.example. For the literal shown, the first three tests miss and Split gives
		/// devhost and example, so the 192 test misses too and the last test returns DEVELOPMENT.
		/// Anything unmatched is logged and treated as PRODUCTION; this method never returns
		/// UNKNOWN.
		/// </summary>
		private WebEnvironmentProductionType ConfirmDominBelongsToWebEnvironmentType()
		{
			String strServerAddress = "devhost.example";
			this.m_webEnvironmentBasis = "by domain";
			if (strServerAddress.IndexOf(DOMAIN_PRODUCTION) != -1)
			{
				return WebEnvironmentProductionType.PRODUCTION;
			}

			if (strServerAddress.IndexOf(DOMAIN_TESTING) != -1)
			{
				return WebEnvironmentProductionType.TESTING;
			}

			if (strServerAddress.IndexOf(DOMAIN_DEVELOPMENT) != -1)
			{
				return WebEnvironmentProductionType.DEVELOPMENT;
			}

			string[] ip = strServerAddress.Split('.');

			if (ip[0] == "192" && ip[1] == "168")
			{
				return WebEnvironmentProductionType.DEVELOPMENT;
			}

			if (strServerAddress.IndexOf("localhost") != -1)
			{
				return WebEnvironmentProductionType.DEVELOPMENT;
			}

			if (strServerAddress.IndexOf("devhost.example") != -1)
			{
				return WebEnvironmentProductionType.DEVELOPMENT;
			}

			Tracer.WriteWarn("Unknown domain : " + strServerAddress);
			this.m_webEnvironmentBasis = "by domain but unknown";
			return WebEnvironmentProductionType.PRODUCTION;
		}

		/// <summary>
		/// 設定檔下載狀態。
		/// </summary>
		public WebConfigDownloadStatus status
		{
			get
			{
				return this.m_status;
			}
		}

		/// <summary>
		/// Starts loading and returns at once on any later call. WebEnvironment.xml can override
		/// the domain result only when that result is not PRODUCTION, so a production host never
		/// reads the local file. Status becomes LOADING only after the request starts; if
		/// contentDomain throws inside LoadConfigFile, status stays NOT_LOAD_YET.
		/// </summary>
		public void LoadFile()
		{
			if (this.m_status != WebConfigDownloadStatus.NOT_LOAD_YET)
			{
				return;
			}

			WebEnvironmentProductionType typeByDomain = ConfirmDominBelongsToWebEnvironmentType();
			if (typeByDomain != WebEnvironmentProductionType.PRODUCTION)
			{
				WebEnvironmentProductionType typeByCustomXml = LoadCustomWebEnvironmentXmlFile();
				if (typeByCustomXml != WebEnvironmentProductionType.UNKNOWN)
				{
					typeByDomain = typeByCustomXml;
				}
			}

			if (typeByDomain == WebEnvironmentProductionType.UNKNOWN)
			{
				typeByDomain = WebEnvironmentProductionType.PRODUCTION;
			}

			SetCurrentWebEnvironment(typeByDomain);

			this.LoadConfigFile();
			// The timer starts when the request is issued; TimeoutProcess checks it on each read
			// of loaded.
			this.m_loaderTimer.Start(10000);
			this.m_status = WebConfigDownloadStatus.LOADING;
		}

		/// <summary>
		/// Same as the parameterless LoadFile, but trusts the given type and skips both the domain
		/// check and WebEnvironment.xml. Passing a type with no cell, such as UNKNOWN, leaves the
		/// blank cell current, and LoadConfigFile then throws from contentDomain.
		/// </summary>
		public void LoadFile(WebEnvironmentProductionType settingWebEnvironmentType)
		{
			if (this.m_status != WebConfigDownloadStatus.NOT_LOAD_YET)
			{
				return;
			}
			SetCurrentWebEnvironment(settingWebEnvironmentType);
			this.LoadConfigFile();
			this.m_loaderTimer.Start(10000);
			this.m_status = WebConfigDownloadStatus.LOADING;
		}

		/// <summary>
		/// Linear search by type. On a miss the current cell becomes a fresh blank cell instead of
		/// keeping the previous one.
		/// </summary>
		private void SetCurrentWebEnvironment(WebEnvironmentProductionType type)
		{
			for (int i = 0; i < this.m_webEnvironmentCells.Length; i++)
			{
				WebEnvironmentCell currentCell = this.m_webEnvironmentCells[i];
				if (currentCell.type == type)
				{
					this.m_currentEnvironment = currentCell;
					return;
				}
			}

			this.m_currentEnvironment = new WebEnvironmentCell();
		}

		/// <summary>
		/// 等待直到設定檔讀取完成。
		/// </summary>
		public bool waitLoadSucess
		{
			// Spins on loaded with no sleep or yield, so it blocks the calling thread until
			// TimeoutProcess reaches a terminal status. It returns true even when that status is
			// TIMEOUT or FAILED, so read status afterwards.
			get
			{
				while (!this.loaded)
				{
				}

				return true;
			}
		}

		/// <summary>
		/// 遊戲config檔讀取是否完成。
		/// </summary>
		public bool loaded
		{
			// Reading this property is what advances loading: each read runs TimeoutProcess, which
			// handles the timer and any finished download. Code that never reads loaded, directly
			// or through domainName or the URL builders, never has the downloaded config applied.
			get
			{
				this.TimeoutProcess();
				return this.m_isLoaded;
			}
		}

		/// <summary>
		/// 載入對應遊戲設定檔。
		/// </summary>
		private void LoadConfigFile()
		{
			// Built from the current cell's contentDomain plus /Common/Config/iplist.xml over
			// plain http; contentDomain throws for a blank cell.
			string url = @"http://" + this.contentDomain + CONTENT_DOMAIN_COMMON_PATH + IP_LIST_FILE_NAME;
			this.m_configLoader = new WWW(url);
		}

		/// <summary>
		/// 超時處理。
		/// </summary>
		private void TimeoutProcess()
		{
			// Each call makes two checks, with the timeout check first. On timeout the request is
			// dropped and defaultXmlFile is tried: success gives LOADED_BY_DEFAULT, otherwise
			// TIMEOUT. Because m_configLoader is then null, the completion check below is skipped
			// in the same call. A finished request is parsed, and any exception from XML parsing
			// or from IP and port parsing falls back to defaultXmlFile, else FAILED.
			if (!this.m_isLoaded)
			{
				if (this.m_status == WebConfigDownloadStatus.LOADING && this.m_loaderTimer.ToBool())
				{
					if (this.m_configLoader != null)
					{
						try
						{
							this.m_configLoader = null;
							bool ret = this.LoadIpListXmlByDefaultXml();
							if (ret)
							{
								this.m_status = WebConfigDownloadStatus.LOADED_BY_DEFAULT;
								this.m_isLoaded = true;
								return;
							}
						}
						catch (Exception e)
						{
							Tracer.WriteError("Close m_configLoader has error!" + e.Message);
						}
					}

					this.m_status = WebConfigDownloadStatus.TIMEOUT;
					this.m_isLoaded = true;
				}

				if (this.m_configLoader != null && this.m_configLoader.isDone)
				{
					try
					{
						this.m_xmlFile = new XmlDocument();

						string allStr = this.m_configLoader.text;
						StringReader sr_str = new StringReader(allStr);
						// Read() discards the first character of the downloaded text before the
						// XmlReader sees it, so the served document needs one character ahead of
						// its markup. If it starts with '<', Load throws and the catch below falls
						// back.
						sr_str.Read();
						XmlReader tr = XmlReader.Create(sr_str);

						this.m_xmlFile.Load(tr);

						// Fills all three cells from this document, not only the current one.
						this.LoadXmlToStructure(this.m_xmlFile);
						this.m_status = WebConfigDownloadStatus.LOADED;
						this.m_isLoaded = true;
					}
					catch (Exception e)
					{
						this.m_xmlFile = null;
						Tracer.WriteError(e.Message.ToString());
						bool ret = this.LoadIpListXmlByDefaultXml();
						if (ret)
						{
							this.m_status = WebConfigDownloadStatus.LOADED_BY_DEFAULT;
							this.m_isLoaded = true;
							return;
						}

						this.m_status = WebConfigDownloadStatus.FAILED;
						this.m_isLoaded = true;
					}
				}
			}
		}

		/// <summary>
		/// 從作為預設值的XmlDocument，嘗試更新設定資訊。
		/// </summary>
		/// <returns>是否成功。</returns>
		private bool LoadIpListXmlByDefaultXml()
		{
			// If no defaultXmlFile was set before this point, there is nothing to fall back to,
			// and the caller ends in TIMEOUT or FAILED.
			if (this.m_defaultXmlFile == null)
			{
				return false;
			}

			try
			{
				// m_xmlFile shares the default document instead of copying it.
				this.m_xmlFile = this.m_defaultXmlFile;
				this.LoadXmlToStructure(this.m_xmlFile);
				return true;
			}
			catch (Exception e)
			{
				// Settings written into cells before the exception keep their new values; only
				// m_xmlFile is reset.
				this.m_xmlFile = null;
				Tracer.WriteError(e.ToString());
				return false;
			}
		}

		private void LoadXmlToStructure(XmlDocument xmlFile)
		{
			// 遊戲config檔設定。
			XmlNodeList root = xmlFile.SelectNodes("/DalverexGameConfig");

			foreach (XmlNode n in root)
			{
				foreach (XmlNode nEnvironment in n.ChildNodes)
				{
					for (int i = 0; i < this.m_webEnvironmentCells.Length; i++)
					{
						WebEnvironmentCell currentCell = this.m_webEnvironmentCells[i];
						if (currentCell.description == nEnvironment.Name)
						{
							currentCell.xmlSetting.LoadByNodeXml(nEnvironment);
						}
					}					
				}
			}
		}

		/// <summary>
		/// Reads WebEnvironment.xml by relative file name; setting XmlResolver to null stops the
		/// document from resolving external resources. The text of /WebEnvironment/type is matched
		/// against cell descriptions, so "testing" yields TESTING. A missing file, malformed XML or
		/// a missing type node throws, is logged and yields UNKNOWN, as does an unmatched type.
		/// </summary>
		private WebEnvironmentProductionType LoadCustomWebEnvironmentXmlFile()
		{
			try
			{
				XmlDocument WebEnvironmentFile = new XmlDocument();
				WebEnvironmentFile.XmlResolver = null;
				WebEnvironmentFile.Load(CUSTOM_WEBENVIRONMENT_FILE_NAME);
				// Set as soon as the file loads, before the type is matched.
				this.m_webEnvironmentBasis = "by custom xml";
				string type = WebEnvironmentFile.SelectSingleNode("/WebEnvironment/type").InnerText;
				for (int i = 0; i < this.m_webEnvironmentCells.Length; i++)
				{
					WebEnvironmentCell currentCell = this.m_webEnvironmentCells[i];
					if (currentCell.description == type)
					{
						return currentCell.type;
					}
				}
			}
			catch (Exception e)
			{
				Tracer.WriteError(e.Message);
			}

			return WebEnvironmentProductionType.UNKNOWN;
		}

		/// <summary>
		/// 取得目前環境對應的內容 domain。
		/// </summary>
		private string contentDomain
		{
			get
			{
				// Only the blank cell has an empty contentDomain; every cell built in the
				// constructor has a non-empty one.
				if (this.m_currentEnvironment.contentDomain.Length == 0)
				{
					throw new Exception("invalid environment type: " + this.m_currentEnvironment.type);
				}

				return this.m_currentEnvironment.contentDomain;
			}
		}

		/// <summary>
		/// 取得目前環境對應的 domain 名稱。
		/// </summary>
		public string domainName
		{
			// Reads loaded first, so calling it also advances a pending download. It throws only
			// until a terminal status is reached, TIMEOUT and FAILED included. An empty domain
			// falls back to DOMAIN_PRODUCTION.
			get
			{
				if (!this.loaded)
				{
					throw new Exception("Please load config file before use GetDomainName() method.");
				}

				if (this.m_currentEnvironment.domainName.Length == 0)
				{
					return DOMAIN_PRODUCTION;
				}

				return this.m_currentEnvironment.domainName;
			}
		}

		/// <summary>
		/// 組合網站網址。
		/// </summary>
		/// <param name="path">網址路徑。</param>
		/// <param name="subdomain">子 domain，若要走 www ，此變數可為 null。</param>
		/// <param name="parameters">傳給遊戲的參數名稱與值。</param>
		/// <returns>遊戲網址。</returns>
		public string BuildTorvaRenUrl(string path, string subdomain, Dictionary<string, string> parameters)
		{
			if (!this.loaded)
			{
				throw new Exception("Please load config file before use BuildTorvaRenUrl() method.");
			}

			if (string.IsNullOrEmpty(path))
			{
				throw new Exception("BuildTorvaRenUrl(): path parameter incorrect!Your input is : " + path);
			}

			if (subdomain == null)
			{
				subdomain = SUBDOMAIN_WWW;
			}

			string domain = this.domainName;

			string paramText = this.ParseParamToString(parameters);

			return string.Format("http://{0}.{1}/{2}{3}", subdomain, domain, path, paramText);
		}

		/// <summary>
		/// 組合網站網址。
		/// </summary>
		/// <param name="path">網址路徑。</param>
		/// <param name="lc">Lc</param>
		/// <param name="subdomain">子 domain，若要走 www ，此變數可為 null。</param>
		/// <param name="parameters">傳給遊戲的參數名稱與值。</param>
		/// <returns>遊戲網址。</returns>
		public string BuildTorvaRenUrlWithLc(string path, string lc, string subdomain, Dictionary<string, string> parameters)
		{
			// Adds lc and re to the caller's own dictionary, so the caller sees them afterwards,
			// and a second call with the same dictionary throws on the lc check. Keys are compared
			// lower-cased, so LC or Re are rejected too. The result targets common/al.aspx with re
			// carrying the path. Every "http:" in the URL, including any inside parameter values,
			// becomes "https:".
			if (!this.loaded)
			{
				throw new Exception("Please load config file before use BuildTorvaRenUrlWithLc() method.");
			}

			if (string.IsNullOrEmpty(path))
			{
				throw new Exception("BuildTorvaRenUrlWithLc(): path parameter incorrect! Your input is : " + path);
			}

			if (string.IsNullOrEmpty(lc))
			{
				throw new Exception("BuildTorvaRenUrlWithLc(): LC parameter incorrect! Tour input is : " + lc);
			}

			if (parameters == null)
			{
				parameters = new Dictionary<string, string>();
			}
			else
			{
				string[] keys = new string[parameters.Keys.Count];
				parameters.Keys.CopyTo(keys, 0);

				for (int index = 0; index < keys.Length; index++)
				{
					string name = keys[index].ToLower();

					if (name == "lc")
					{
						throw new Exception("BuildTorvaRenUrlWithLc(): Parameter can;t contain lc param.");
					}

					if (name == "re")
					{
						throw new Exception("BuildTorvaRenUrlWithLc(): Parameter can't contain re param.");
					}
				}
			}

			parameters["lc"] = lc;
			parameters["re"] = path;

			string url = this.BuildTorvaRenUrl("common/al.aspx", subdomain, parameters);

			// Change protocol to https:// since we want to login by https://
			return url.Replace("http:", "https:");
		}

		/// <summary>
		/// 組合 FB 網址。
		/// </summary>
		/// <param name="gameName">遊戲名稱，會顯示在最後一個 / 的後面。</param>
		/// <param name="parameters">傳給遊戲的參數名稱與值。</param>
		/// <returns>遊戲網址。</returns>
		public string BuildFacebookAppUrl(string gameName, Dictionary<string, string> parameters)
		{
			// Appends forbidString, the game name and a slash to FB_URL, then the query. In
			// TESTING with the game name poker, the appended text is t_poker/ followed by the
			// query. A null or empty game name adds only the query.
			if (!this.loaded)
			{
				throw new Exception("Please load config file before use BuildFacebookAppUrl() method.");
			}

			string throwString = string.Empty;

			if (!string.IsNullOrEmpty(gameName))
			{
				throwString = this.m_currentEnvironment.forbidString + gameName + "/";
			}

			return FB_URL + throwString + this.ParseParamToString(parameters);
		}

		/// <summary>
		/// Null gives an empty string. Otherwise pairs are joined as name=value with &amp; in the
		/// dictionary's enumeration order, without URL escaping, and the trailing &amp; is cut. An
		/// empty dictionary gives "?", which the Substring then removes, returning an empty string.
		/// </summary>
		private string ParseParamToString(Dictionary<string, string> parameters)
		{
			string ret = string.Empty;
			//// 以 "?" 開頭。
			////字串參數格式如： parameter1=value1&parameter2=value2&______
			////所以運用key作為參數名稱，value作為參數值
			if (parameters != null)
			{
				ret = "?";

				string[] keys = new string[parameters.Keys.Count];
				parameters.Keys.CopyTo(keys, 0);

				for (uint index = 0; index < keys.Length; ++index)
				{
					string name = keys[index];
					ret = ret + name + "=" + parameters[name] + "&";
				}

				// 刪除最後一個 ＆。
				ret = ret.Substring(0, ret.Length - 1);
			}

			return ret;
		}

		public IPEndPoint loginIpEndpoint
		{
			get
			{
				if (this.m_iOSTestEnvironment)
				{
					var port = this.m_currentEnvironment.xmlSetting.login.Port;
					return new IPEndPoint(this.m_currentEnvironment.xmlSetting.loginIosTestIP, port);
				}
				return this.m_currentEnvironment.xmlSetting.login;
			}
		}

		public IPEndPoint firstVerifyIpEndpoint
		{
			get
			{
				return this.m_currentEnvironment.xmlSetting.verify;
			}
		}

		public IPEndPoint secondVerifyIpEndpoint
		{
			get
			{
				return this.m_currentEnvironment.xmlSetting.verify2;
			}
		}

		public IPEndPoint webServiceIpEndpoint
		{
			get
			{
				return this.m_currentEnvironment.xmlSetting.webService;
			}
		}

		public IPAddress iOSTestLoginIP
		{
			get
			{
				return this.m_currentEnvironment.xmlSetting.loginIosTestIP;
			}
		}

		/// <summary>
		/// Same host and folder as the iplist.xml download, but for gamelist.xml; throws while the
		/// blank cell is current.
		/// </summary>
		public string gameListConfigUrl
		{
			get
			{
				return @"http://" + this.contentDomain + CONTENT_DOMAIN_COMMON_PATH + GAME_LIST_FILE_NAME;
			}
		}

		/// <summary>
		/// 只可以在輸入網址下載失敗的時候使用。
		/// 作為預設值的XmlDocument，如果取得最新的設定檔失敗，使用此預設的XmlDocument。
		/// </summary>
		public XmlDocument defaultXmlFile
		{
			// Copies the XML text into a document owned here, so later edits to value have no
			// effect, and a later set replaces the content. It must be set before the download
			// times out or fails, or there is no fallback. Null is logged and ignored, keeping any
			// earlier default.
			set
			{
				if (value == null)
				{
					Tracer.WriteWarn("請設定非null的defaultXmlFile");
					return;
				}

				if (this.m_defaultXmlFile == null)
				{
					this.m_defaultXmlFile = new XmlDocument();
					this.m_defaultXmlFile.XmlResolver = null;
				}

				this.m_defaultXmlFile.LoadXml(value.InnerXml);
			}
		}
	}
}
