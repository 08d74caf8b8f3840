using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using M3DCLI;

namespace ElviLio.Base.Loader
{
    /// <summary>
    /// One remote load: asks the model server (ServerAddres, set by the host) or the model's own URL
    /// for the model on a worker thread, reports each stage to its manager, then opens the model in
    /// the view on the view's thread.
    /// </summary>
    public class Commucator
    {
        public enum CommucatorProcessingState { Connect, Send, ReceBegin, Receive, OpenSuccess, ShowSuccess }

        public enum CommucatorExecuteState { Success, Failure }

        public delegate void CommucatorProcessingHandler(Commucator sender, CommucatorProcessingState commucatProcessingState);

        public delegate void CommucatorCloseHandler(Commucator sender, CommucatorExecuteState commucatState);

        /// <summary>
        /// The model server's address, for example http://127.0.0.1:8004/.
        /// </summary>
        public static string ServerAddres;

        private CommucatorManager _manager;

        /// <summary>
        /// Raised at each stage of the load, and when it has ended (the manager passes them on).
        /// </summary>
        public event CommucatorProcessingHandler ProcessingEvent;
        public event CommucatorCloseHandler CloseEvent;

        public Commucator(CommucatorManager manager, PlatformInfo platformInfo)
        {
            _manager = manager;
            PlatformInfo = platformInfo;
        }

        public PlatformInfo PlatformInfo { get; private set; }

        /// <summary>
        /// The percentage of the current stage (sending or receiving).
        /// </summary>
        public float ProcessingData { get; private set; }

        /// <summary>
        /// The model the load opened, once shown.
        /// </summary>
        public SModel FunctionCodeModel { get; private set; }

        /// <summary>
        /// The address asked: the model's own URL (with the parameters in the query for a GET), or
        /// the server's remote/model endpoint with the project, file and assembly.
        /// </summary>
        public string GetUrl()
        {
            if (!string.IsNullOrEmpty(PlatformInfo.urlPath))
            {
                if (PlatformInfo.bGet && !string.IsNullOrEmpty(PlatformInfo.parameters))
                    return PlatformInfo.urlPath + (PlatformInfo.urlPath.Contains("?") ? "&" : "?") + PlatformInfo.parameters;
                return PlatformInfo.urlPath;
            }
            return (ServerAddres ?? "").TrimEnd('/') + "/remote/model?project=" + Uri.EscapeDataString(PlatformInfo.projectCode ?? "")
                + "&file=" + Uri.EscapeDataString(PlatformInfo.fileName ?? "") + "&assembly=" + Uri.EscapeDataString(PlatformInfo.assebmlyName ?? "");
        }

        public void Execute()
        {
            ThreadPool.QueueUserWorkItem(state => Run());
        }

        private void Run()
        {
            CommucatorExecuteState result = CommucatorExecuteState.Failure;
            try
            {
                byte[] model = Receive();
                SViewControl sviewControl = _manager.SViewControl;
                sviewControl.Dispatcher.Invoke(new Action(() =>
                {
                    sviewControl.OpenFile(new ReadParameter(model));
                    Report(CommucatorProcessingState.OpenSuccess, 100);
                    FunctionCodeModel = sviewControl.GetTopModel();
                    Report(CommucatorProcessingState.ShowSuccess, 100);
                }));
                result = CommucatorExecuteState.Success;
            }
            catch (Exception ex)
            {
                Log4N.LogHelper.WriteErrorLog("SView.Commucator.Run..." + ex.Message);
            }
            CloseEvent?.Invoke(this, result);
        }

        /// <summary>
        /// Sends the request (the parameters as the body of a POST) and reads the whole answer.
        /// </summary>
        public byte[] Receive()
        {
            Report(CommucatorProcessingState.Connect, 0);
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(GetUrl());
            request.Proxy = null;
            if (!string.IsNullOrEmpty(PlatformInfo.urlPath) && !PlatformInfo.bGet)
            {
                byte[] body = Encoding.UTF8.GetBytes(PlatformInfo.parameters ?? "");
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                request.ContentLength = body.Length;
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(body, 0, body.Length);
                }
            }
            Report(CommucatorProcessingState.Send, 100);
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            using (Stream stream = response.GetResponseStream())
            using (MemoryStream received = new MemoryStream())
            {
                Report(CommucatorProcessingState.ReceBegin, 0);
                byte[] buffer = new byte[65536];
                int read;
                while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    received.Write(buffer, 0, read);
                    if (response.ContentLength > 0)
                        Report(CommucatorProcessingState.Receive, received.Length * 100f / response.ContentLength);
                }
                return received.ToArray();
            }
        }

        private void Report(CommucatorProcessingState state, float processingData)
        {
            ProcessingData = processingData;
            ProcessingEvent?.Invoke(this, state);
        }
    }
}
