/*
 * Serves the web side's server list from a loopback TCP listener used as the HTTP proxy, points
 * Host.HttpProxy at it, and checks which environment's endpoints a fresh WebConfig ends up with.
 * LoopbackProxy records the request target of each connection and either answers with a fixed body
 * or holds the connection unanswered, so one test sees a served load and the other the fallback to
 * defaultXmlFile after about ten seconds. IpList numbers ports consecutively across development,
 * testing and production, four each, so the ports read back show which block was used.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using Bralefen.User;
using UnityStandIn;
using Xunit;

public class WebConfigTests
{
	// A proxy on the loopback that the device's requests go through: it notes each URL asked for
	// and answers with the body, or, with no body, never answers.
	sealed class LoopbackProxy : IDisposable
	{
		/// <summary>
		/// Port 0 lets the system pick a free port, read back through Uri.
		/// </summary>
		readonly TcpListener m_listener = new TcpListener(IPAddress.Loopback, 0);
		readonly List<TcpClient> m_held = new List<TcpClient>();
		readonly byte[] m_body;
		public readonly List<string> Urls = new List<string>();

		public LoopbackProxy(byte[] body)
		{
			m_body = body;
			m_listener.Start();
			// The accept loop runs in the background; the constructor returns at once.
			Task.Run(Serve);
		}

		public Uri Uri { get { return new Uri("http://127.0.0.1:" + ((IPEndPoint)m_listener.LocalEndpoint).Port + "/"); } }

		async Task Serve()
		{
			while (true)
			{
				TcpClient client;
				// Stop in Dispose makes the pending accept throw, which ends the loop.
				try { client = await m_listener.AcceptTcpClientAsync(); }
				catch (Exception e) when (e is ObjectDisposedException || e is SocketException) { return; }
				NetworkStream stream = client.GetStream();
				StreamReader reader = new StreamReader(stream, Encoding.ASCII);
				string line = reader.ReadLine();
				// Through a proxy the request line carries the absolute URL, so the tests compare
				// full URLs.
				lock (Urls) Urls.Add(line.Split(' ')[1]);
				// Skips the headers up to the blank line.
				while (!string.IsNullOrEmpty(reader.ReadLine())) { }
				if (m_body == null)
				{
					// Kept open and never answered; Dispose closes it.
					lock (m_held) m_held.Add(client);
					continue;
				}
				// Content-Length and Connection: close let the client read exactly the body and
				// see the connection end.
				byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/xml\r\nContent-Length: " + m_body.Length + "\r\nConnection: close\r\n\r\n");
				stream.Write(head, 0, head.Length);
				stream.Write(m_body, 0, m_body.Length);
				client.Close();
			}
		}

		public void Dispose()
		{
			m_listener.Stop();
			lock (m_held) foreach (TcpClient c in m_held) c.Close();
		}
	}

	// The web side's iplist.xml: the servers of each environment, all on this machine here.
	static string IpList(int port)
	{
		// port++ runs on across environments: from 7001, development gets 7001 to 7004, testing
		// 7005 to 7008, production 7009 to 7012.
		StringBuilder sb = new StringBuilder("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<DalverexGameConfig>\n");
		foreach (string env in new[] { "development", "testing", "production" })
		{
			sb.Append("<" + env + ">");
			foreach (string node in new[] { "Login", "Verify", "Verify2", "WebService" })
				sb.Append("<" + node + "><IP>127.0.0.1</IP><Port>" + port++ + "</Port></" + node + ">");
			sb.Append("</" + env + ">\n");
		}
		return sb.Append("</DalverexGameConfig>\n").ToString();
	}

	static int[] Ports(WebConfig config)
	{
		// Every endpoint must be on the loopback; the ports come back in order login, first
		// verify, second verify, web service.
		Assert.All(new[] { config.loginIpEndpoint, config.firstVerifyIpEndpoint, config.secondVerifyIpEndpoint, config.webServiceIpEndpoint },
			ep => Assert.Equal(IPAddress.Loopback, ep.Address));
		return new[] { config.loginIpEndpoint.Port, config.firstVerifyIpEndpoint.Port, config.secondVerifyIpEndpoint.Port, config.webServiceIpEndpoint.Port };
	}

	// WebConfig.instance loads once a run; each test takes a new one, as a new run would.
	static WebConfig NewConfig()
	{
		// Passing true lets Activator use a non-public parameterless constructor.
		return (WebConfig)Activator.CreateInstance(typeof(WebConfig), true);
	}

	[Fact]
	public void LoadsTheServedIpListAndGivesTheChosenEnvironmentsServers()
	{
		Host.Reset();
		// The web server sends the file with its UTF-8 byte-order mark.
		using (LoopbackProxy proxy = new LoopbackProxy(Encoding.UTF8.GetPreamble().Concat(Encoding.UTF8.GetBytes(IpList(7001))).ToArray()))
		{
			Host.HttpProxy = proxy.Uri;
			WebConfig config = NewConfig();
			config.LoadFile(WebEnvironmentProductionType.TESTING);
			// LoadFile returns while loading; waitLoadSucess then blocks until the load ends and
			// reports success.
			Assert.Equal(WebConfigDownloadStatus.LOADING, config.status);
			Assert.True(config.waitLoadSucess);
			Assert.Equal(WebConfigDownloadStatus.LOADED, config.status);

			Assert.Equal(new[] { "http://content.test-site.example/Common/Config/iplist.xml" }, proxy.Urls);
			Assert.Equal(WebEnvironmentProductionType.TESTING, config.webEnvironmentType);
			// TESTING picks the second block, 7005 to 7008.
			Assert.Equal(new[] { 7005, 7006, 7007, 7008 }, Ports(config));
			Assert.Equal("test-site.example", config.domainName);
		}
	}

	[Fact]
	public void WithNoAnswerTheDefaultIsUsedAfterTenSeconds()
	{
		Host.Reset();
		// A fresh temporary directory holds the WebEnvironment.xml that LoadFile reads from the
		// current directory.
		string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "webconfig-" + Guid.NewGuid())).FullName;
		// The environment chosen by the WebEnvironment.xml beside the program.
		File.WriteAllText(Path.Combine(dir, "WebEnvironment.xml"), "<WebEnvironment><type>production</type></WebEnvironment>");
		string cwd = Directory.GetCurrentDirectory();
		using (LoopbackProxy proxy = new LoopbackProxy(null))
		{
			Host.HttpProxy = proxy.Uri;
			WebConfig config = NewConfig();
			XmlDocument fallback = new XmlDocument();
			fallback.LoadXml(IpList(9001));
			// From 9001 the production block is 9009 to 9012.
			config.defaultXmlFile = fallback;
			Directory.SetCurrentDirectory(dir);
			// The current directory is restored in finally, whether or not LoadFile throws.
			try { config.LoadFile(); }
			finally { Directory.SetCurrentDirectory(cwd); }
			Assert.Equal(WebEnvironmentProductionType.PRODUCTION, config.webEnvironmentType);

			Stopwatch watch = Stopwatch.StartNew();
			// The proxy never answers, so nothing is loaded yet.
			Assert.False(config.loaded);
			Assert.True(config.waitLoadSucess);
			// waitLoadSucess returns true only once the default has been applied, between 9.5 and
			// 15 seconds in.
			Assert.InRange(watch.ElapsedMilliseconds, 9500, 15000);
			Assert.Equal(WebConfigDownloadStatus.LOADED_BY_DEFAULT, config.status);
			Assert.Equal(new[] { 9009, 9010, 9011, 9012 }, Ports(config));
			// The request was still made, to the production address.
			Assert.Equal(new[] { "http://content.prod-site.example/Common/Config/iplist.xml" }, proxy.Urls);
		}
		Directory.Delete(dir, true);
	}
}
