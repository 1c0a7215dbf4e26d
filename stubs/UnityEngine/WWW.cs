// Plain stand-in for the Unity engine (WWW, WWWForm: real file:// and http:// reads), written for this project.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient s_http = new HttpClient(new HttpClientHandler { Proxy = new HostProxy(), UseProxy = true }) { Timeout = TimeSpan.FromSeconds(15) };
		static readonly List<Task> s_inFlight = new List<Task>();
		readonly string m_url;
		volatile bool m_done;
		byte[] m_bytes = new byte[0];
		string m_error;
		AssetBundle m_bundle;

		public WWW(string url) : this(url, null, (IDictionary)null) { }
		public WWW(string url, WWWForm form) : this(url, form?.data, form?.headers) { }
		public WWW(string url, byte[] postData) : this(url, postData, (IDictionary)null) { }
		public WWW(string url, byte[] postData, Hashtable headers) : this(url, postData, (IDictionary)headers) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers) : this(url, postData, (IDictionary)headers) { }

		WWW(string url, byte[] postData, IDictionary headers)
		{
			m_url = url;
			string u = url ?? "";
			if (u.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) ReadFile(u.Substring(7));
			else if (u.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || u.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
			{
				Task t = Task.Run(() => Fetch(u, postData, headers));
				lock (s_inFlight) s_inFlight.Add(t);
			}
			else { m_error = "Unsupported URL: " + u; m_done = true; }
		}

		void ReadFile(string path)
		{
			try
			{
				path = Uri.UnescapeDataString(path);
				if (path.Length > 2 && path[0] == '/' && path[2] == ':') path = path.Substring(1);
				m_bytes = File.ReadAllBytes(path);
			}
			catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException)
			{
				m_error = "Couldn't open file " + path;
			}
			m_done = true;
		}

		async Task Fetch(string url, byte[] postData, IDictionary headers)
		{
			try
			{
				var req = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, url);
				if (postData != null) req.Content = new ByteArrayContent(postData);
				if (headers != null)
					foreach (DictionaryEntry h in headers)
					{
						string k = Convert.ToString(h.Key), v = Convert.ToString(h.Value);
						if (k.Equals("Content-Length", StringComparison.OrdinalIgnoreCase)) continue;
						if (k.Equals("Host", StringComparison.OrdinalIgnoreCase)) { req.Headers.Host = v; continue; }
						if (k.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
						{
							if (req.Content == null) req.Content = new ByteArrayContent(new byte[0]);
							req.Content.Headers.Remove(k);
							req.Content.Headers.TryAddWithoutValidation(k, v);
						}
						else req.Headers.TryAddWithoutValidation(k, v);
					}
				using (HttpResponseMessage resp = await s_http.SendAsync(req))
				{
					m_bytes = await resp.Content.ReadAsByteArrayAsync();
					if (!resp.IsSuccessStatusCode) m_error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
				}
			}
			catch (Exception e) { m_error = e.Message; }
			finally { m_done = true; }
		}

		// The frame driver waits here at the start of each frame, so a request is done by the frame after it was made.
		internal static void WaitInFlight()
		{
			Task[] tasks;
			lock (s_inFlight) { tasks = s_inFlight.ToArray(); s_inFlight.Clear(); }
			if (tasks.Length > 0) Task.WaitAll(tasks);
		}

		public string url { get { return m_url; } }
		public bool isDone { get { return m_done; } }
		/// <summary>
		/// Jumps from 0 to 1 here; Unity reports the fraction received so far.
		/// </summary>
		public float progress { get { return m_done ? 1f : 0f; } }
		public string error { get { return m_done ? m_error : null; } }
		public byte[] bytes { get { return m_done ? m_bytes : new byte[0]; } }
		public int bytesDownloaded { get { return bytes.Length; } }
		// As Unity 4 reads it: UTF-8, a byte-order mark kept as the character U+FEFF (WebConfig skips it).
		public string text { get { return m_done ? Encoding.UTF8.GetString(m_bytes) : ""; } }
		public AssetBundle assetBundle { get { return m_bundle ?? (m_bundle = m_done && m_error == null ? new AssetBundle { name = Path.GetFileNameWithoutExtension(m_url ?? "") } : null); } }
		/// <summary>
		/// Does nothing here, so a fetch in flight runs on; Unity's Dispose aborts it.
		/// </summary>
		public void Dispose() { }
	}

	// The device's proxy setting (UnityStandIn.Host.HttpProxy), read at each request; without one, the system's.
	sealed class HostProxy : System.Net.IWebProxy
	{
		public System.Net.ICredentials Credentials { get; set; }
		public Uri GetProxy(Uri destination) { return UnityStandIn.Host.HttpProxy ?? HttpClient.DefaultProxy.GetProxy(destination); }
		public bool IsBypassed(Uri host) { return UnityStandIn.Host.HttpProxy == null && HttpClient.DefaultProxy.IsBypassed(host); }
	}

	public sealed class WWWForm
	{
		readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { m_fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		public byte[] data
		{
			get
			{
				var sb = new StringBuilder();
				foreach (var kv in m_fields)
				{
					if (sb.Length > 0) sb.Append('&');
					sb.Append(Uri.EscapeDataString(kv.Key)).Append('=').Append(Uri.EscapeDataString(kv.Value));
				}
				return Encoding.UTF8.GetBytes(sb.ToString());
			}
		}
		public Dictionary<string, string> headers
		{
			get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
		}
	}
}
