/*
 * Two web view contracts: one controls a view's lifetime, layout, visibility, content and script,
 * and the other receives load start, finish and failure notices.
 */
namespace Kogarasi
{
    namespace WebView
    {
        public interface IWebView
        {
            void Init(string name);
            void Term();
            void SetMargins(int left, int top, int right, int bottom);
            void SetVisibility(bool state);
            void LoadURL(string url);
            void EvaluateJS(string js);
            void SetBackgroundColor(string color);
        }

        /// <summary>
        /// Every notice carries the URL it refers to.
        /// </summary>
        public interface IWebViewCallback
        {
            void onLoadStart(string url);
            void onLoadFinish(string url);
            void onLoadFail(string url);
        }
    }
}
