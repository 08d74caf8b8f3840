// Stand-in for CefSharp.Wpf.ChromiumWebBrowser (the embedded Chromium browser, not served here). It
// keeps the address it is sent to and the objects bound for script, raises the load events a page
// load raises (start, then end, or an error for an address that is not absolute), and draws no page and
// runs no script.
using System;
using System.Collections.Generic;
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
        private readonly Dictionary<string, object> jsObjects = new Dictionary<string, object>();

        public event EventHandler<FrameLoadStartEventArgs> FrameLoadStart;
        public event EventHandler<FrameLoadEndEventArgs> FrameLoadEnd;
        public event EventHandler<LoadErrorEventArgs> LoadError;

        public string Address
        {
            get { return address; }
            set { address = value; Load(); }
        }

        public bool IsShowingDevTools { get; private set; }

        public void RegisterJsObject(string name, object objectToBind, bool camelCaseJavascriptNames)
        {
            jsObjects[name] = objectToBind;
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
            IsShowingDevTools = true;
        }

        public void CloseDevTools()
        {
            IsShowingDevTools = false;
        }

        private void Load()
        {
            MainFrame frame = new MainFrame { Url = address };
            FrameLoadStart?.Invoke(this, new FrameLoadStartEventArgs(frame));
            Uri uri;
            if (!Uri.TryCreate(address, UriKind.Absolute, out uri))
            {
                LoadError?.Invoke(this, new LoadErrorEventArgs(frame, CefErrorCode.InvalidUrl, "invalid url", address));
                return;
            }
            FrameLoadEnd?.Invoke(this, new FrameLoadEndEventArgs(frame, 200));
        }
    }
}
