/*
 * Queues model downloads and runs them one at a time. Each DownloadTask wraps a WebClient, and the
 * manager only ever starts the task at the head of the list, then removes it and starts the next
 * when its completion event arrives. A transfer either goes into memory and is opened from its
 * bytes, or into a uniquely named file in the Temp folder under the application base. Progress
 * events show a progress control on the frame, and the control is hidden once the list is empty.
 * With isDownloadFile false, finished files are collected and handed to the frame when the queue
 * empties; with it true, only a saved or failed message is shown for each file.
 */
using ElviLio.Base;
using ElviLio.Base.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Security;
using System.Windows;
using System.Windows.Threading;

namespace ElviLio.Frame.Net
{

  /// <summary>
  /// Downloader
  /// </summary>
    public class DownLoadManager
    {
        /// <summary>
        /// Whether to download file, download and save directly to a local
        /// </summary>
        public bool isDownloadFile = false;


        /// <summary>
        /// SViewFrame
        /// </summary>
        private SViewFrame sViewFrame;
        /// <summary>
        /// Default download path
        /// </summary>
        private string strCacheDir = "";


        /// <summary>
        /// Download progress bar
        /// </summary>
        private SViewFrameProgressbar readProgress = null;

        /// <summary>
        /// Cached local documents
        /// </summary>
        private List<String> cacheFilesList = new List<String>(1);


        /// <summary>
        /// The cache directory is the Temp folder under the application base. GetCacheFileName
        /// creates it when it is first needed.
        /// </summary>
        public DownLoadManager(SViewFrame sViewFrame)
        {
            this.sViewFrame = sViewFrame;
            string path = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
            if (string.IsNullOrEmpty(path))
                return;
            string filePath = System.IO.Path.Combine(path, "Temp");
            strCacheDir = filePath;

        }

        /// <summary>
        /// Handles completion of a memory-mode transfer. On success it records the task's file
        /// name, advances the queue and has the frame open the downloaded bytes through a
        /// ReadParameter.
        /// </summary>
        private void DownloadDataCompleted(object senderk, DownloadDataCompletedEventArgs ce)
        {
            if (ce.Error == null && !ce.Cancelled)
            {
                // Removing the task, starting the next one and hiding the progress bar all happen
                // under the lock, so the list is not changed by another completion at the same
                // time.
                lock (lockobj)
                {
                    DownloadTask senders = (DownloadTask)senderk;
                    cacheFilesList.Add(senders.destFileName);
                    this.RemoveTask(senders);
                    StartNextTask();
                    //Loading progress bar close
                    onExecuteDownLoadlistFinish();

                    sViewFrame.OpenFile(new ReadParameter(ce.Result));
                }
            }
            else
            {
                //Load Error
                String content = ControlResource.FindString("DownloadFailure");
                UIHelper.ShowInfo(sViewFrame, Application.Current.FindResource("MsgInfo") as string, content + ce.Error.Message);
            }
        }

        /// <summary>
        /// Cancel first drops any queued or running downloads and the cache file names collected so
        /// far, so this batch replaces whatever was pending. All URLs are queued, and then only the
        /// first is started.
        /// </summary>
        public void DownloadFile(string[] urls)
        {
            this.Cancel();
            for (int iIndex = 0; iIndex < urls.Length; iIndex++)
            {
                this.DownloadFile(urls[iIndex]);
            }
            StartNextTask();
        }

        /// <summary>
        /// For example, a URL ending in ".SVL" (the check ignores case) gets "&lt;cache
        /// dir&gt;\&lt;new GUID&gt;.svl", and any other URL gets the ".svlx" extension.
        /// </summary>
        private String GetCacheFileName(String url)
        {
            if (!Directory.Exists(strCacheDir))
            {
                Directory.CreateDirectory(strCacheDir);
            }
            String ext = ".svlx";
            if (url.ToLower().EndsWith(".svl"))
            {
                ext = ".svl";
            }
            return strCacheDir + "\\" + Guid.NewGuid().ToString() + ext;
        }



        /// <summary>
        /// new Uri throws for a malformed or relative URL. The URLs of the batch that came before
        /// it stay queued but are not started.
        /// </summary>
        private void DownloadFile(String url)
        {
            String tmpFile = GetCacheFileName(url);
            this.downloadList.Add(new DownloadTask(new Uri(url), tmpFile, this, this.isDownloadFile));
        }

        /// <summary>
        /// Download progress
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="ce"></param>
        private void DownloadProgress(DownloadTask sender, DownloadProgressChangedEventArgs ce)
        {
            // Calls progressChanging directly on the current thread; the delegate adds no
            // marshalling.
            var progressChangingAction = new Action<DownloadTask, DownloadProgressChangedEventArgs>(progressChanging);
            progressChangingAction(sender, ce);
        }

        /// <summary>
        /// A head task whose webClient is already set is running, so this method never starts a
        /// second download at the same time.
        /// </summary>
        private void StartNextTask()
        {
            if (this.downloadList.Count > 0)
            {
                if (this.downloadList[0].webClient == null)
                {
                    this.downloadList[0].Execute();
                }
            }
        }

        /// <summary>
        /// Download complete
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="ce"></param>
        private void DownloadCompleted(object sender, AsyncCompletedEventArgs ce)
        {
            // In save-only mode a completion removes the task, starts the next one and reports the
            // result, without opening anything.
            if (!this.isDownloadFile)
            {
                if (ce.Error == null && !ce.Cancelled)
                {
                    lock (lockobj)
                    {
                        DownloadTask senderTask = (DownloadTask)sender;
                        cacheFilesList.Add(senderTask.destFileName);
                        this.RemoveTask(senderTask);
                        StartNextTask();
                        //Loading progress bar close
                        onExecuteDownLoadlistFinish();


                        // Files are handed to the frame only when the last queued task finishes,
                        // so a whole batch is opened together.
                        if (downloadList.Count.Equals(0))
                        {
                            sViewFrame.ReceiveOpenFileMsg(cacheFilesList.ToArray());
                        }
                    }
                }
                else
                {
                    // A failed transfer still advances the queue, so one bad URL does not hold up
                    // the rest.
                    lock (lockobj)
                    {
                        this.RemoveTask((DownloadTask)sender);
                        StartNextTask();
                        //Loading progress bar close
                        onExecuteDownLoadlistFinish();
                    }
                    //Load Error
                    String content = ControlResource.FindString("DownloadFailure");
                    UIHelper.ShowInfo(sViewFrame, Application.Current.FindResource("MsgInfo") as string, content + (ce.Error != null ? ce.Error.Message : ""));
                }
            }
            else
            {
                // Save-only mode reports each task's result on its own, and shows the message
                // after the lock is released.
                lock (lockobj)
                {
                    this.RemoveTask((DownloadTask)sender);
                    StartNextTask();
                }
                if (ce.Error == null && !ce.Cancelled)
                {
                    string result = ControlResource.FindString("ModelSaveSuccessfully");
                    UIHelper.ShowInfo(sViewFrame, Application.Current.FindResource("MsgInfo") as string, result);
                }
                else
                {
                    String content = ControlResource.FindString("DownloadFailure");
                    UIHelper.ShowInfo(sViewFrame, Application.Current.FindResource("MsgInfo") as string, content + (ce.Error != null ? ce.Error.Message : ""));
                }
            }


        }

        public void AddTask(DownloadTask task)
        {
            if (task != null)
                downloadList.Add(task);
        }

        /// <summary>
        /// task.Cancel clears the task's manager link and then calls back into RemoveTask. The
        /// Contains check makes that second call do nothing.
        /// </summary>
        public void RemoveTask(DownloadTask task)
        {
            if (task != null && downloadList.Contains(task))
            {
                this.downloadList.Remove(task);
                task.Cancel();
            }
        }

        /// <summary>
        /// Uses CancelTaskOnly rather than Cancel, because Cancel calls RemoveTask, which would
        /// change the list during this foreach. The list is then cleared in one step.
        /// </summary>
        public void Cancel()
        {
            foreach (DownloadTask task in this.downloadList)
            {

                task.CancelTaskOnly();
            }
            this.downloadList.Clear();
            this.cacheFilesList.Clear();
        }

        public void Pause()
        {
        }

        public void Resume()
        {
        }

        /// <summary>
        /// The download queue; the task at index 0 is the one running or about to run.
        /// </summary>
        private List<DownloadTask> downloadList = new List<DownloadTask>();

        /// <summary>
        /// Guards the list changes made from the completion handlers.
        /// </summary>
        private object lockobj = new object();

        /// <summary>
        /// Progress bar Display 
        /// </summary>
        /// <param name="task"></param>
        /// <param name="de"></param>
        void progressChanging(DownloadTask task, DownloadProgressChangedEventArgs de)
        {
            // The progress control is created on the first progress event and reused until
            // onExecuteDownLoadlistFinish drops it.
            if (this.readProgress == null)
            {
                this.readProgress = new SViewFrameProgressbar(this.sViewFrame);
                this.readProgress.Show();
            }
            //Get file name
            String FileName = task.uri.LocalPath;
            // For example, LocalPath "/models/part.svl" gives index 8 and the title suffix
            // "part.svl". A path with no "/" gives index 0, so the whole path is used.
            Int32 FileIndex = FileName.LastIndexOf('/') + 1;
            String content = ControlResource.FindString("Downloading");

            this.readProgress.SetTitle(content + FileName.Substring(FileIndex));
            // The cancel button, which calls the viewer's CancelOpenFile, is hidden while a
            // download is in progress.
            this.readProgress.canclebutton.Visibility = Visibility.Hidden;
            this.readProgress.SetProgress(de.ProgressPercentage);
        }

        void ProgressCompleted(AsyncCompletedEventArgs de)
        {
            if (this.readProgress != null)
            {
                this.readProgress.Hide();
            }

        }
        /// <summary>
        /// Download Task
        /// </summary>
        public class DownloadTask
        {
            private static readonly string DefaultUserAgent = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; SV1; .NET CLR 1.1.4322; .NET CLR 2.0.50727)";
            public string destFileName = null;

            public bool isDownload = false;

            public DownLoadManager downloadManager;


            public Uri uri = null;

            /// <summary>
            /// Null until Execute runs. The manager treats a non-null value as meaning the task has
            /// started.
            /// </summary>
            public WebClient webClient = null;

            public DownloadTask(Uri uri, String destFilename, DownLoadManager downloadManager, bool isDownloadFile)
            {
                this.uri = uri;
                this.destFileName = destFilename;
                this.downloadManager = downloadManager;
                this.isDownload = isDownloadFile;
            }

            /// <summary>
            /// Stops the transfer and drops the WebClient, but keeps the manager link and leaves
            /// the manager's list unchanged. This lets the manager call it while it iterates over
            /// that list.
            /// </summary>
            public void CancelTaskOnly()
            {
                if (downloadManager != null)
                {
                    if (webClient != null && webClient.IsBusy)
                    {
                        webClient.CancelAsync();
                    }
                    webClient = null;
                }
            }

            /// <summary>
            /// Clears downloadManager before calling RemoveTask, so the re-entrant Cancel that
            /// comes from RemoveTask finds it null and stops. Later events from this task are also
            /// ignored by the handlers' null checks.
            /// </summary>
            public void Cancel()
            {
                if (downloadManager != null)
                {
                    if (webClient != null && webClient.IsBusy)
                    {
                        webClient.CancelAsync();
                    }
                    webClient = null;
                    DownLoadManager manager = downloadManager;
                    this.downloadManager = null;
                    manager.RemoveTask(this);
                }
            }

            public void Execute()
            {
                if (destFileName != null && uri != null && downloadManager != null)
                {
                    // A new WebClient is created on each run. Progress is wired only outside
                    // save-only mode, so save-only downloads show no progress bar.
                    webClient = new WebClient();
                    if (!isDownload)
                    {
                        //Non-download only download completion, event
                        webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(DownloadProgress);
                    }
                    // When the viewer loads to memory, the model is fetched into memory and
                    // opened from there.
                    if (downloadManager.sViewFrame.viewControl.GetParameters().LoadToMemory())
                    {
                        webClient.DownloadDataCompleted += new DownloadDataCompletedEventHandler(DownloadDataCompleted);
                        webClient.DownloadDataAsync(uri);
                    }
                    else
                    {
                        // With Proxy set to null, the request goes out directly without looking up
                        // a proxy.
                        webClient.Proxy = null;
                        //http1.1 Protocol limit 2 concurrent connection to change the number of concurrent connection
                        ServicePointManager.DefaultConnectionLimit = 500;
                        webClient.Headers.Add("user-agent", DefaultUserAgent);
                        webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(DownloadCompleted);
                        webClient.DownloadFileAsync(uri, destFileName);
                    }
                }
            }
            void DownloadProgress(Object sender, DownloadProgressChangedEventArgs ce)
            {
                if (downloadManager != null)
                {
                    downloadManager.DownloadProgress(this, ce);
                }
            }

            /// <summary>
            /// Only successful transfers are passed on to the manager. On an error or a cancel,
            /// this handler does nothing.
            /// </summary>
            void DownloadDataCompleted(Object sender, DownloadDataCompletedEventArgs e)
            {
                if (e.Error == null && !e.Cancelled)
                {
                    if (downloadManager != null)
                    {
                        MemoryStream ms = new MemoryStream();
                        ms.Write(e.Result, 0, e.Result.Length);
                        downloadManager.DownloadDataCompleted(this, e);
                    }
                }

            }

            void DownloadCompleted(object sender, AsyncCompletedEventArgs ce)
            {
                // Failed or cancelled transfers are passed on too, so the manager can advance the
                // queue and report the error.
                if (downloadManager != null)
                {
                    downloadManager.DownloadCompleted(this, ce);
                }
            }

            void progressChanging(DownloadProgressChangedEventArgs de)
            {

            }

        }

        /// <summary>
        /// Deletes each subfolder recursively and then the folder itself. Any exception, such as
        /// one from a locked file, is swallowed, so this method does not throw.
        /// </summary>
        private void DeleteDirectory(string path)
        {
            try
            {
                DirectoryInfo dyinfo = new DirectoryInfo(path);
                if (dyinfo.Exists == true)
                {
                    DirectoryInfo[] childs = dyinfo.GetDirectories();//List out all the folder

                    foreach (DirectoryInfo childdy in childs)
                    {

                        childdy.Delete(true);
                    }
                    dyinfo.Delete(true);
                }



            }
            catch (Exception ex)
            {

            }



        }



        //Check if the Temp folder exists
        public bool CheckTempFolder()
        {
            // Returns false only when the application base is empty. Otherwise it creates Temp if
            // needed and returns true.
            bool flag = true;
            string path = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
            if (string.IsNullOrEmpty(path))
                return false;
            string filePath = Path.Combine(path, "Temp");
            if (!System.IO.Directory.Exists(filePath))
            {
                System.IO.Directory.CreateDirectory(filePath);
            }
            return flag;
        }

        //Empty the local cache temporary file
        public void ClearCacheFiles()
        {
            // Cancel first empties the queue and the collected file list, so files deleted here
            // are not later handed to the frame.
            this.Cancel();
            string path = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
            if (string.IsNullOrEmpty(path))
                return;
            string strPath = path + "Temp";
            if (!System.IO.Directory.Exists(strPath))
            {
            }
            else
                DeleteDirectory(strPath);
        }

        /// <summary>
        /// Download corporation model
        /// </summary>
        /// <param name="url"></param>
        /// <param name="downName"></param>
        public void DownloadCorporationModel(string url, string downName)
        {
            // Adds a task with a destination chosen by the caller and starts it only if it is at
            // the head and has no WebClient yet; otherwise it waits in the queue. Unlike the batch
            // DownloadFile, this does not cancel anything that is pending.
            this.downloadList.Add(new DownloadTask(new Uri(url), downName, this, this.isDownloadFile));
            if (this.downloadList.Count > 0)
            {
                if (this.downloadList[0].webClient == null)
                {
                    this.downloadList[0].Execute();
                }
            }
        }
        /// <summary>
        /// Download completed, close the progress bar
        /// </summary>
        private void onExecuteDownLoadlistFinish()
        {
            // The control is hidden only once the queue is empty, so a batch keeps one progress
            // control across all its files. Setting it to null makes the next progress event
            // create a new one.
            if (this.downloadList.Count == 0)
            {
                if (this.readProgress != null)
                {
                    this.readProgress.Hide();
                    this.readProgress = null;
                }
            }
        }

    }
}
