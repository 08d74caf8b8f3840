// Stand-in for CefSharp.Wpf.ChromiumWebBrowser (the embedded Chromium browser, not served here). It
// keeps the address it is sent to, raises the load events a page load raises (start, then end, or an
// error for an address that is not absolute), and draws no page, runs no script and shows no tools.
using System;
using System.Windows.Controls;

namespace CefSharp.Wpf
{
    public class ChromiumWebBrowser : ContentControl, IBrowser, IBrowserHost
    {
        private sealed class MainFrame : IFrame
        {
            public bool IsMain { get { return true; } }
            public string Url { get; set; }
        }

        private string address;

        public event EventHandler<FrameLoadStartEventArgs> FrameLoadStart;
        public event EventHandler<FrameLoadEndEventArgs> FrameLoadEnd;
        public event EventHandler<LoadErrorEventArgs> LoadError;

        public string Address
        {
            get { return address; }
            set { address = value; Load(); }
        }

        public void RegisterJsObject(string name, object objectToBind, bool camelCaseJavascriptNames)
        {
        }

        public void ExecuteScriptAsync(string script)
        {
        }

        public void Reload()
        {
            Load();
        }

        public IBrowser GetBrowser()
        {
            return this;
        }

        public IBrowserHost GetHost()
        {
            return this;
        }

        public void SendKeyEvent(int message, int wParam, int lParam)
        {
        }

        public void ShowDevTools()
        {
        }

        public void CloseDevTools()
        {
        }

        private void Load()
        {
            MainFrame frame = new MainFrame { Url = address };
            FrameLoadStart?.Invoke(this, new FrameLoadStartEventArgs(frame));
            Uri uri;
            if (!Uri.TryCreate(address, UriKind.Absolute, out uri))
            {
                LoadError?.Invoke(this, new LoadErrorEventArgs(frame, CefErrorCode.InvalidUrl));
                return;
            }
            FrameLoadEnd?.Invoke(this, new FrameLoadEndEventArgs(frame));
        }
    }
}
