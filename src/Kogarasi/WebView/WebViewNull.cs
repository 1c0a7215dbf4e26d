using UnityEngine;

namespace Kogarasi.WebView
{
	/// <summary>
	/// Every member is a no-op, so code written against IWebView runs unchanged and nothing is
	/// shown.
	/// </summary>
	public class WebViewNull : IWebView
	{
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
		}

		public void LoadURL(string url)
		{
		}
		
		public void EvaluateJS(string js)
		{
		}

		public void SetBackgroundColor(string color)
		{
		}
	}
}
