using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Kogarasi.WebView;

namespace Ark
{
	public class ArkWebview
	{
		public IWebViewCallback LoadCallback;
		private static ArkWebview inst;

		protected static IWebView webview = null;

		public delegate void WebviewJsCallback(string rawData);
		public WebviewJsCallback GameJsCallback;

		public Dictionary<string, Action<string>> ArkUrlCallbacks = new Dictionary<string, Action<string>>(); // for url ark:///id/xxx

		private bool showing = false;

		public static ArkWebview Inst
		{
			get
			{
				if(inst == null) {
					inst = new ArkWebview();
					ArkSingletonBehavior<WebviewMonitor>.EnsureExist();

#if UNITY_EDITOR
					webview = new WebViewEditor();
#elif UNITY_ANDROID
					webview = new WebViewAndroid();
#elif UNITY_IPHONE
					webview = new WebViewIOS();
#else
					webview = new WebViewNull();
#endif
					webview.Init("ArkObject");
				}
				// new WebViewAndroid at some point calling ArkWebview.Inst
				// it is ArkWebview inited objects, assign webview with new WebviewAndroid
				else if(webview == null) {
#if UNITY_EDITOR
					webview = new WebViewEditor();
#elif UNITY_ANDROID
					webview = new WebViewAndroid();
#elif UNITY_IPHONE
					webview = new WebViewIOS();
#else
					webview = new WebViewNull();
#endif
					webview.Init("ArkObject");
				}
				return inst;
			}
		}

		class WebviewMonitor : ArkSingletonBehavior<WebviewMonitor>// instantiate as monobehavior on ArkWebview.Inst
		{
			const string arkPrefix = "ark://";

			public virtual void JsCallback(string result) {
				// a callback type returned from javascript
				ArkWebview.Inst.JsCallback(result);
			}
			public virtual void onLoadStart(string url) {

				// if start loading ark:// url
				if( url.StartsWith(arkPrefix) ) {
					int firstSlashPos = url.IndexOf("/", arkPrefix.Length);
					// ignore if ark:// style url has wrong format
					if( firstSlashPos < arkPrefix.Length )
						return;

					string urlID = url.Substring(arkPrefix.Length, firstSlashPos-arkPrefix.Length);
					if( ArkWebview.Inst.ArkUrlCallbacks.ContainsKey(urlID) )
						ArkWebview.Inst.ArkUrlCallbacks[urlID](url.Substring(firstSlashPos+1));
                    return; // finish the custom callback, not ArkWebview event callback
				}

                //prevent about:blank from callbacking
                if (url == "about:blank")
                    return;
                
				if(ArkWebview.Inst.LoadCallback != null)
					ArkWebview.Inst.LoadCallback.onLoadStart(url);
			}
			public virtual void onLoadFinish(string url) {
				// prevent about:blank and ark Url from callbacking
				if(url == "about:blank" || url.StartsWith(arkPrefix))
					return;

				if(ArkWebview.Inst.LoadCallback != null)
					ArkWebview.Inst.LoadCallback.onLoadFinish(url);
			}
			public virtual void onLoadFail(string url) {
				// prevent about:blank and ark Url from callbacking
				if(url == "about:blank" || url.StartsWith(arkPrefix))
					return;

				if(ArkWebview.Inst.LoadCallback != null)
					ArkWebview.Inst.LoadCallback.onLoadFail(url);
			}
		}


		public void JsCallback(string encodedMsg) {
			try {
				string decoded = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(encodedMsg));

				if (decoded.CompareTo ("ArkClose") == 0) {
                    Hide(true);
                }

				if(Inst.GameJsCallback != null ) 
					GameJsCallback(encodedMsg);
			} catch {
				// if decode fail(e.g. incomplete encoding), send original Msg
				if(Inst.GameJsCallback != null ) 
					GameJsCallback(encodedMsg);
			}
		}

		public void Dispose()
		{
			webview.Term();
			webview = null;
		}

		public static void DisposeByStatic()
		{
			if (webview != null)
			{
				webview.Term();
				webview = null;
			}
		}

		public void SetMargins(int left, int top, int right, int bottom)
		{
			webview.SetMargins(left, top, right, bottom);
		}

		public void SetVisibility(bool state, bool loadBlankOnHide=true)
		{
			webview.SetVisibility(state);
			showing = state;
			if(!state && loadBlankOnHide)
				webview.LoadURL("about:blank");
		}

		public bool Enable
		{
			get { return showing; }
			set { SetVisibility(value); }
		}

		public void Show()
		{
			this.SetVisibility(true);
		}

		public void Hide(bool loadBlankOnHide=true)
		{
			this.SetVisibility(false, loadBlankOnHide);
		}

		public void LoadUrl(string url, WebviewJsCallback webviewCallback=null)
		{
            if (webviewCallback != null)
            {
                GameJsCallback  = webviewCallback;
            }

            webview.LoadURL(url);
		}

		public void EvaluateJS(string js)
		{
			webview.EvaluateJS(js);
		}

		public void SetBackgroundColor(string color)
		{
			webview.SetBackgroundColor(color);
		}


		public void LoadBoard(string frontendUrl, WebviewJsCallback webviewCallback=null)
		{
			if( !frontendUrl.EndsWith("/") )
				frontendUrl += "/";

			// Register the js callback first
			if(webviewCallback != null)
				GameJsCallback = webviewCallback;

			webview.LoadURL(frontendUrl);
		}

		public void LoadEncodedUrl(string frontendUrl, string plainPath, WebviewJsCallback webviewCallback=null)
		{
			if( !frontendUrl.EndsWith("/") )
				frontendUrl += "/";
			if( !plainPath.EndsWith("/") )
				plainPath += "/";
			if(webviewCallback != null)
				GameJsCallback = webviewCallback;
		}

		public void LoadWithActivity(string url, string urlOnBackPressed="")
		{

		}
	}
}
