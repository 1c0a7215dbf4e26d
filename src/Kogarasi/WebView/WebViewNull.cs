using UnityEngine;

namespace Kogarasi.WebView
{
	/// <summary>
	/// The web view of a platform that has none: code written against IWebView runs unchanged and
	/// nothing is shown; it only keeps the page it was last told to load and whether it is shown.
	/// </summary>
	public class WebViewNull : IWebView
	{
		public string url { get; private set; }
		public bool visible { get; private set; }

		public void Init(string name)
		{
		}

		public void Term()
		{
		}

		public void SetMargins(int left, int top, int right, int bottom)
		{
		}

		public void SetVisibility(bool state)
		{
			visible = state;
		}

		public void LoadURL(string url)
		{
			this.url = url;
		}
		
		public void EvaluateJS(string js)
		{
		}

		public void SetBackgroundColor(string color)
		{
		}
	}
}
