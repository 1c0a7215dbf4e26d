/*
 * Reads one XML configuration file and answers typed lookups against it. The single static
 * instance starts a WWW request for the file as soon as the class is first touched. OnConfigLoaded
 * must be called only after that request reports done: it parses the text into the shared document
 * and then disposes the request. Every getter runs an XPath query against that document and
 * returns a fixed default when the node or attribute is absent, so calls made before parsing
 * succeeds get defaults rather than errors.
 */
using System;
using System.Xml;
using UnityEngine;

namespace lannelio
{
    public class GameConfig_IG
    {
        /// <summary>
        /// Shared document read by every getter; it is created empty in the constructor and filled
        /// only by OnConfigLoaded.
        /// </summary>
        XmlDocument m_xml;
        /// <summary>
        /// Pending request for the config file, started in the constructor and disposed at the end
        /// of OnConfigLoaded, so it cannot be read again after that call.
        /// </summary>
        public WWW xml_file = null;
        /// <summary>
        /// Either 0 or 1, because the upper bound of the integer Random.Range is exclusive. It is
        /// fixed once per instance, so GetAssetbundleIP and GetAssetbundlePort always pick the same
        /// server variant and the IP and port stay paired.
        /// </summary>
        private int iAssetbundleIPRandNum = UnityEngine.Random.Range(0, 2);

        /// <summary>
        /// Private, so the only instance is the static one below.
        /// </summary>
        private GameConfig_IG()
        {
            m_xml = new XmlDocument();
            // With no resolver, LoadXml does not fetch external resources, such as DTDs, that the
            // file's text refers to.
            m_xml.XmlResolver = null;
            string path;
            if (Application.isWebPlayer)
            {
                path = Application.streamingAssetsPath + "/config.xml";
            }
            else if (Application.isEditor)
            {
                path = Application.streamingAssetsPath + "/config.xml";
            }
            else if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                path = Application.streamingAssetsPath + "/config.xml";
            }
            else
            {
                // Standalone builds read the file from the folder above the data folder, beside
                // the executable, rather than from streaming assets.
                path = Application.dataPath + "/../config.xml";
            }
            DebugConsole.Log("Load config.xml!");
            // The web player and Android get the path unchanged, because their streaming-assets
            // path is already in URL form. Every other platform has a plain file path that needs
            // the file scheme for WWW to open it.
            if (!Application.isWebPlayer && Application.platform != RuntimePlatform.Android)
            {
                xml_file = new WWW("file://" + path);
            }
            else
            {
                xml_file = new WWW(path);
            }
        }
        private static readonly GameConfig_IG s_instance = new GameConfig_IG();
        public static GameConfig_IG instance { get { return s_instance; } }

        /// <summary>
        /// If the request is still running, this takes the warning branch and still disposes the
        /// request, so the config is never loaded. Callers must wait for isDone before calling.
        /// </summary>
        public void OnConfigLoaded()
        {
            if (xml_file.isDone && xml_file.error == null)
            {
                try
                {
                    string temp_str = xml_file.text;
                    // Drops everything before the root tag, such as an XML declaration or leading
                    // bytes, so LoadXml starts at the root. For example, text of 10 junk
                    // characters followed by <GameConfig>… keeps only the part from <GameConfig>
                    // on. Text without that tag makes Substring throw; the catch below logs it and
                    // the document stays empty.
                    temp_str = temp_str.Substring(temp_str.IndexOf("<GameConfig>"));

                    m_xml.LoadXml(temp_str);

                    DebugConsole.Log("load config.xml success.");
                }
                catch (Exception ex)
                {
                    DebugConsole.LogError("config.xml parse fail: " + ex.StackTrace);
                }
            }
            else
            {
                DebugConsole.LogWarning("config.xml read error![" + xml_file.error + "]");
            }
            xml_file.Dispose();
        }

        /// <summary>
        /// Returns the same document object as GetXml, so changes made by a caller are visible to
        /// every getter.
        /// </summary>
        public XmlDocument GetData()
        {
            return m_xml;
        }

        /// <summary>
        /// Walks the elements with the given tag in document order and returns the first one whose
        /// named attribute equals the value. It returns null when no element matches.
        /// </summary>
        private XmlNode findByAtt(XmlDocument xml, string tag, string attName, string attvalue)
        {
            XmlNode Node = null;
            XmlNodeList nodeList = xml.GetElementsByTagName(tag);
            if (nodeList != null)
            {
                foreach (XmlNode node in nodeList)
                {
                    if (node.Attributes[attName].Value == attvalue)
                    {
                        Node = node;
                        break;
                    }
                }
            }
            return Node;
        }

        public string GetLoginServerIP()
        {
            if (m_xml == null)
            {
                return string.Empty;
            }

            // The predicate picks the Server element whose Name attribute is Login, so other
            // Server entries in the file are ignored.
            XmlNode node = m_xml.SelectSingleNode("/GameConfig/Server[@Name='Login']");
            if (node == null)
            {
                return string.Empty;
            }

            XmlNode nodeIP = node.SelectSingleNode("IP");
            if (nodeIP == null)
            {
                return string.Empty;
            }
          
            return nodeIP.InnerText;
        }

        public string GetLoginServerPort()
        {
            if (m_xml == null)
            {
                return string.Empty;
            }

            XmlNode node = m_xml.SelectSingleNode("/GameConfig/Server[@Name='Login']");
            if (node == null)
            {
                return string.Empty;
            }

            // Port is returned as raw text and is not parsed, so callers must convert it and
            // handle an empty result.
            XmlNode nodePort = node.SelectSingleNode("Port");
            if (nodePort == null)
            {
                return string.Empty;
            }

            return nodePort.InnerText;
        }

        public string GetIGHelpURL()
        {
            if (m_xml == null)
            {
                return string.Empty;
            }

            XmlNode node = m_xml.SelectSingleNode("/GameConfig/LinkURL");
            if (node == null)
            {
                return string.Empty;
            }

            XmlNode nodeIP = node.SelectSingleNode("IGHelp");
            if (nodeIP == null)
            {
                return string.Empty;
            }

            string szURL = nodeIP.InnerText;
            // Swaps the IGHelp/ path segment for the name GameSetting supplies. For example,
            // a/IGHelp/b with the name X becomes a/X/b. If the configured URL has no such segment,
            // it is returned unchanged.
            szURL = szURL.Replace("IGHelp/", GameSetting.instance.GetIGHelpName() + "/");

            return szURL;
        }

        public string GetIGLogURL()
        {
            if (m_xml == null)
            {
                return string.Empty;
            }

            XmlNode node = m_xml.SelectSingleNode("/GameConfig/LinkURL");
            if (node == null)
            {
                return string.Empty;
            }

            XmlNode nodeIP = node.SelectSingleNode("IGLog");
            if (nodeIP == null)
            {
                return string.Empty;
            }

            string szURL = nodeIP.InnerText;
            // Same substitution as the help URL, using the IGLog/ segment and the log name from
            // GameSetting.
            szURL = szURL.Replace("IGLog/", GameSetting.instance.GetIGLogName() + "/");

            return szURL;
        }

        /// <summary>
        /// The default here is "0" rather than empty, so callers comparing against "1" read a
        /// missing entry as off.
        /// </summary>
        public string GetIsTrace()
        {
            if (m_xml == null)
            {
                return "0";
            }

            XmlNode node = m_xml.SelectSingleNode("/GameConfig/isTrace");
            if (node == null)
            {
                return "0";
            }

            return node.InnerText;
        }

        public string GetDebugValue()
        {
            if (m_xml == null)
            {
                return "0";
            }

            XmlNode node = m_xml.SelectSingleNode("/GameConfig/Debug");
            if (node == null)
            {
                return "0";
            }

            // All four Debug getters read attributes of the same Debug element. Only this one
            // defaults to "0"; the others default to an empty string.
            if (node.Attributes["value"] == null)
            {
                return "0";
            }

            return node.Attributes["value"].Value;
        }

        public string GetDebugUserName()
        {
            if (m_xml == null)
            {
                return string.Empty;
            }

            XmlNode node = m_xml.SelectSingleNode("/GameConfig/Debug");
            if (node == null)
            {
                return string.Empty;
            }

            if (node.Attributes["username"] == null)
            {
                return string.Empty;
            }

            return node.Attributes["username"].Value;
        }

        public string GetDebugPassWord()
        {
            if (m_xml == null)
            {
                return string.Empty;
            }

            XmlNode node = m_xml.SelectSingleNode("/GameConfig/Debug");
            if (node == null)
            {
                return string.Empty;
            }

            if (node.Attributes["password"] == null)
            {
                return string.Empty;
            }

            return node.Attributes["password"].Value;
        }

        public string GetDebugIsLogin()
        {
            if (m_xml == null)
            {
                return string.Empty;
            }

            XmlNode node = m_xml.SelectSingleNode("/GameConfig/Debug");
            if (node == null)
            {
                return string.Empty;
            }

            if (node.Attributes["isLogin"] == null)
            {
                return string.Empty;
            }

            return node.Attributes["isLogin"].Value;
        }

        /// <summary>
        /// The trace log address sits at a fixed path with no server variant, unlike the
        /// assetbundle address.
        /// </summary>
        public string GetTraceLogIP()
        {
            string strIP = string.Empty;

            if (m_xml != null)
            {
                XmlNode nodeIP = m_xml.SelectSingleNode("/GameConfig/TraceLog/IP");

                if (nodeIP != null)
                {
                    strIP = nodeIP.InnerText;
                }
            }
            return strIP;
        }

        public string GetTraceLogPort()
        {
            string strPort = string.Empty;

            if (m_xml != null)
            {
                XmlNode nodePort = m_xml.SelectSingleNode("/GameConfig/TraceLog/Port");

                if (nodePort != null)
                {
                    strPort = nodePort.InnerText;
                }
            }

            return strPort;
        }

        public string GetAssetbundleIP()
        {
            string strIP = string.Empty;

            string strNameIP = "/GameConfig/Assetbundle/IP";
            string strName = strNameIP;
            // With a random number of 1, the query becomes /GameConfig/Assetbundle/IP1. With 0,
            // the plain IP node is used.
            if (iAssetbundleIPRandNum > 0)
            {
                strName += iAssetbundleIPRandNum.ToString();
            }

            if (m_xml != null)
            {
                XmlNode nodeIP = m_xml.SelectSingleNode(strName);

                if (nodeIP != null)
                {
                    strIP = nodeIP.InnerText;
                }
                else
                {
                    // Falls back to the plain IP node when the numbered variant is missing, so a
                    // file with a single server still works.
                    nodeIP = m_xml.SelectSingleNode(strNameIP);//去原设置防止错误
                    if (nodeIP != null)
                    {
                        strIP = nodeIP.InnerText;
                    }
                }
            }
            return strIP;
        }

        public string GetAssetbundlePort()
        {
            string strPort = string.Empty;
            string strNamePort = "/GameConfig/Assetbundle/Port";
            string strName = strNamePort;
            if (iAssetbundleIPRandNum > 0)
            {
                strName += iAssetbundleIPRandNum.ToString();
            }

            if (m_xml != null)
            {
                XmlNode nodePort = m_xml.SelectSingleNode(strName);

                if (nodePort != null)
                {
                    strPort = nodePort.InnerText;
                }
                else
                {
                    // Same fallback as for the IP, so a missing Port1 resolves to the plain Port
                    // node.
                    nodePort = m_xml.SelectSingleNode(strNamePort);//去原设置防止错误
                    if (nodePort != null)
                    {
                        strPort = nodePort.InnerText;
                    }
                }
            }

            return strPort;
        }

        public bool IsUseAssetbundle()
        {
            bool bUse = false;

            if (m_xml != null)
            {
                XmlNode nodeIP = m_xml.SelectSingleNode("/GameConfig/Assetbundle/IsUse");

                // Only the exact text "1" turns asset bundles on. Text such as "true" or " 1" with
                // a space leaves them off.
                if (null != nodeIP && nodeIP.InnerText == "1")
                {
                    bUse = true;
                }
            }

            return bUse;
        }

        public string GetAssetbundleFolder()
        {
            // Used as the folder name when the file has no Folder node.
            string strFolder = "IGLobbyMobile";

            if (m_xml != null)
            {
                XmlNode nodePort = m_xml.SelectSingleNode("/GameConfig/Assetbundle/Folder");
                if (nodePort != null)
                {
                    strFolder = nodePort.InnerText;
                }
            }

            return strFolder;
        }

        public int GetLobbyTopBarLogoPosX()
        {
            int logoPosX = 0;

            if (m_xml != null)
            {
                XmlNode nodePort = m_xml.SelectSingleNode("/GameConfig/LobbyTopBarLogoPosX");

                if (nodePort != null)
                {
                    // The node text must be a plain integer; otherwise Int32.Parse throws. An
                    // absent node gives 0.
                    logoPosX = Int32.Parse(nodePort.InnerText);
                }
            }

            return logoPosX;
        }

        //得到游戏代理名称
        public string GetAgentName()
        {
            // Returned when the file has no AgentName node.
            string szAgentName = "LanroTia";

            if (m_xml != null)
            {
                XmlNode nodePort = m_xml.SelectSingleNode("/GameConfig/AgentName");
                if (nodePort != null)
                {
                    szAgentName = nodePort.InnerText;
                }
            }
            return szAgentName;
        }

        public bool IsSupportMultiTheme()
        {
            bool bUse = false;

            if (m_xml != null)
            {
                XmlNode nodeIP = m_xml.SelectSingleNode("/GameConfig/SupportMultiTheme");

                // Same exact-"1" rule as IsUseAssetbundle.
                if (null != nodeIP && nodeIP.InnerText == "1")
                {
                    bUse = true;
                }
            }

            return bUse;
        }

        public int GetSpecialLoginFlag()
        {
            int logoPosX = 0;

            if (m_xml != null)
            {
                XmlNode nodePort = m_xml.SelectSingleNode("/GameConfig/SpecialLoginFlag");

                if (nodePort != null)
                {
                    // Parsed the same way as the logo position, so non-numeric text throws and an
                    // absent node gives 0. The local variable name is carried over from that
                    // method.
                    logoPosX = Int32.Parse(nodePort.InnerText);
                }
            }

            return logoPosX;
        }

        public string GetAgreementSpec()
        {
            // Default text shown when the file has no AgreementSpec node. It already contains real
            // line breaks, so no replacement is applied to it.
            string szAgreementSpec = "CPU: 1.2GHz Minimum\n" +
                                    "    RAM: 2.0G Minimum \n" +
                                    "    Android: 4.0 Minimum";

            if (m_xml != null)
            {
                XmlNode nodePort = m_xml.SelectSingleNode("/GameConfig/AgreementSpec");
                if (nodePort != null)
                {
                    szAgreementSpec = nodePort.InnerText;

                    string szNextLine = string.Empty + '\n';//换行
                    // XML text can hold a backslash followed by n as two literal characters; this
                    // turns each such pair into a real line break. For example, A\nB becomes two
                    // lines, A and B.
                    szAgreementSpec = szAgreementSpec.Replace("\\n", szNextLine);
                }
            }

            return szAgreementSpec;
        }

        public XmlDocument GetXml()
        {
            return m_xml;
        }

        public string GetChangePWURL()
        {
            string strURL = string.Empty;
            if (m_xml != null)
            {
                // Only the URL is read here; the host that goes with it comes from a separate
                // node, read by GetChangePWHost.
                XmlNode node = m_xml.SelectSingleNode("/GameConfig/ChangePW/AsmxURL");
                if (node != null)
                {
                    strURL = node.InnerText;
                }
            }
            return strURL;
        }

        public string GetChangePWHost()
        {
            string strHost = string.Empty;

            if (m_xml != null)
            {
                XmlNode nodeIP = m_xml.SelectSingleNode("/GameConfig/ChangePW/Host");
                if (nodeIP != null)
                {
                    strHost = nodeIP.InnerText;
                }
            }
            return strHost;
        }

        public string GetIGGameLogURL()
        {
            string strURL = string.Empty;
            if (m_xml != null)
            {
                // Unlike the help and log URLs, this one is returned as written, with no segment
                // substitution.
                XmlNode node = m_xml.SelectSingleNode("/GameConfig/LinkURL/IGGameLog");
                if (node != null)
                {
                    strURL = node.InnerText;
                }
            }
            return strURL;
        }

        public string GetIGTransLogURL()
        {
            string strURL = string.Empty;
            if (m_xml != null)
            {
                XmlNode node = m_xml.SelectSingleNode("/GameConfig/LinkURL/IGTransLog");
                if (node != null)
                {
                    strURL = node.InnerText;
                }
            }
            return strURL;
        }
 
        /// <summary>
        /// Like the other SetButton getters, this returns the node's text, or an empty string when
        /// the node is absent.
        /// </summary>
        public string GetPassword()
        {
            string strURL = string.Empty;
            if (m_xml != null)
            {
                XmlNode node = m_xml.SelectSingleNode("/GameConfig/SetButton/Password");
                if (node != null)
                {
                    strURL = node.InnerText;
                }
            }
            return strURL;
        }

        public string GetCustomerService()
        {
            string strURL = string.Empty;
            if (m_xml != null)
            {
                XmlNode node = m_xml.SelectSingleNode("/GameConfig/SetButton/CustomerService");
                if (node != null)
                {
                    strURL = node.InnerText;
                }
            }
            return strURL;
        }

        public string GetSocial()
        {
            string strURL = string.Empty;
            if (m_xml != null)
            {
                XmlNode node = m_xml.SelectSingleNode("/GameConfig/SetButton/Social");
                if (node != null)
                {
                    strURL = node.InnerText;
                }
            }
            return strURL;
        }

        public string GetScoreWeb()
        {
            string strURL = string.Empty;
            if (m_xml != null)
            {
                XmlNode node = m_xml.SelectSingleNode("/GameConfig/SetButton/ScoreWeb");
                if (node != null)
                {
                    strURL = node.InnerText;
                }
            }
            return strURL;
        }

        public string GetTopViewBroadCast()
        {
            string strURL = string.Empty;
            if (m_xml != null)
            {
                XmlNode node = m_xml.SelectSingleNode("/GameConfig/SetButton/TopViewBroadCast");
                if (node != null)
                {
                    strURL = node.InnerText;
                }
            }
            return strURL;
        }

        /// <summary>
        /// Last of the SetButton lookups; it follows the same empty-string default as the others.
        /// </summary>
        public string GetMemoryView()
        {
            string strURL = string.Empty;
            if (m_xml != null)
            {
                XmlNode node = m_xml.SelectSingleNode("/GameConfig/SetButton/MemoryView");
                if (node != null)
                {
                    strURL = node.InnerText;
                }
            }
            return strURL;
        }
    }
}
