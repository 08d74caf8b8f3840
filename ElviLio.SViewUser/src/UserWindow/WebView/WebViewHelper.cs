/*
 * Chooses which browser implementation backs a window. Create builds an InterfaceWebView around
 * the given SViewControl and returns it for the caller to place in its content.
 */
namespace ElviLio.SViewUser.UserWindow.WebView
{
    /// <summary>
    /// Web浏览器控件辅助助手.
    /// </summary>
    public class WebViewHelper
    {
        /// <summary>
        /// 创建Web浏览器控件.
        /// </summary>
        public static WebView.InterfaceWebView Create(ElviLio.Base.SViewControl sviewControl)
        {
            WebView.InterfaceWebView webView = null;

            // The switch value is the constant 0, so Create returns the Chrome control. Case 1
            // builds the IE control.
            switch (0)
            {
                case 0:
                    webView = new WebView.WebViewWindowChrome(sviewControl);
                    break;
                case 1:
                    webView = new WebView.WebViewWindowIE(sviewControl);
                    break;
                default:
                    webView = new WebView.WebViewWindowChrome(sviewControl);
                    break;
            }
            return webView;
        }
    }
}
