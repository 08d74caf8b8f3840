// Stand-in for CefSharp (the embedded Chromium browser, not served here): the start-up calls
// (Cef.Initialize, CefSettings, high-DPI support), the load event arguments and the frame and
// browser host the web views reach. No Chromium is started: Initialize only records that it ran.
using System;
using System.Collections.Generic;

namespace CefSharp
{
    public class CefSettings
    {
        public string Locale { get; set; }
        public string UserAgent { get; set; }
        public IDictionary<string, string> CefCommandLineArgs { get; } = new Dictionary<string, string>();
    }

    public static class Cef
    {
        public static bool IsInitialized { get; private set; }

        public static bool Initialize(CefSettings settings, bool performDependencyCheck, bool browserProcessHandler)
        {
            IsInitialized = true;
            return true;
        }

        public static void EnableHighDPISupport()
        {
        }
    }

    public interface IFrame
    {
        bool IsMain { get; }
        string Url { get; }
    }

    public interface IBrowserHost
    {
        void SendKeyEvent(int message, int wParam, int lParam);
    }

    public interface IBrowser
    {
        IBrowserHost GetHost();
    }

    public class FrameLoadStartEventArgs : EventArgs
    {
        public FrameLoadStartEventArgs(IFrame frame) { Frame = frame; }
        public IFrame Frame { get; private set; }
        public string Url { get { return Frame.Url; } }
    }

    public class FrameLoadEndEventArgs : EventArgs
    {
        public FrameLoadEndEventArgs(IFrame frame) { Frame = frame; }
        public IFrame Frame { get; private set; }
        public string Url { get { return Frame.Url; } }
    }

    public enum CefErrorCode
    {
        None = 0,
        Failed = -2,
        InvalidUrl = -300,
    }

    public class LoadErrorEventArgs : EventArgs
    {
        public LoadErrorEventArgs(IFrame frame, CefErrorCode errorCode)
        {
            Frame = frame; ErrorCode = errorCode;
        }
        public IFrame Frame { get; private set; }
        public CefErrorCode ErrorCode { get; private set; }
    }
}
