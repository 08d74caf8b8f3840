/*
 * Loads models into an SViewControl viewer and reports progress through its own events. LoadFile
 * and AsynAddModel first call FireReadBeginEvent, which subscribes to the viewer's mesh and BOM
 * callbacks. They then have the model manager open or build a model and fill each model in the
 * tree that is not yet loaded, one at a time; FireReadEndEvent unsubscribes again. The path-based
 * LoadFile only opens the file, and the rest runs from the callbacks: a BOM callback sets up the
 * model and raises the assembly event, and a successful mesh callback runs the fill. The fill
 * stops on low memory, on a failed model or once Close has set CancelRead.
 */
using ElviLio.Base.Extern;
using ElviLio.Base.Utils;
using M3DCLI;
using System;
using System.Reflection;
using System.Threading;
using System.Timers;
using System.Windows;

namespace ElviLio.Base.Loader
{
    /// <summary>
    /// Each instance serves one view, and the read parameter, timer callback and local-file flag it
    /// keeps are shared by the load calls.
    /// </summary>
    public class AsynReader
    {
        private SViewControl _viewControl;
        private ReadParameter readParameter;
        public SViewControl ViewControl
        {
            get { return _viewControl; }
            set { _viewControl = value; }
        }

        /// <summary>
        /// Holds the thread running AsynLoad while it runs and null otherwise, so Close can tell
        /// whether a fill is in progress.
        /// </summary>
        private Thread _readThread;
        /// <summary>
        /// Set by Close and read by AsynLoad before each model is filled.
        /// </summary>
        private bool CancelRead = false;
        public delegate void ReadBeginEventHandler(object sender, EventArgs arg);
        public event ReadBeginEventHandler ReadBeginEvent;
        public delegate void AssebmlyLoadedHandler(object sender, EventArgs arg);
        public event AssebmlyLoadedHandler AsseblyLoadedEvent;
        public delegate void ModelLoadedHandler(object sender, EventArgs arg);
        public event ModelLoadedHandler ModelLaodedEvent;
        public delegate void ReadEndEventHandler(object sender, EventArgs arg);
        public event ReadEndEventHandler ReadEndEvent;
        /// <summary>
        /// Receives ViewControl.GetReadPercent() as a float each time the 100 ms timer in
        /// AsynAddModel fires.
        /// </summary>
        public delegate void ModelLoadedResponseHandler(float processData);
        public event ModelLoadedResponseHandler onModelLoadedResponseHandler;

        public AsynReader(SViewControl viewControl)
        {
            ViewControl = viewControl;
            ChangeLanguage();
        }
        /// <summary>
        /// Merges the language dictionary into the application resources so FindResource lookups,
        /// such as the memory warning in AsynAddModel, can resolve. Flag 0 picks zh_CN and any
        /// other value picks en_US. A dictionary that throws while loading is skipped and nothing
        /// is merged.
        /// </summary>
        private void ChangeLanguage()
        {
            int languageFlag = SViewDesignerParameters.strLanguage;
            string language = "zh_CN";
            if (languageFlag == 0)
            {
                language = "zh_CN";
            }
            else
            {
                language = "en_US";
            }
            ResourceDictionary dict = null;
            try
            {
                dict = new ResourceDictionary
                {
                    Source = new Uri("/SViewBase;Component/lang/" + language + ".xaml", UriKind.Relative)
                };
            }
            catch (Exception e) { };
            if (null != dict)
                Application.Current.Resources.MergedDictionaries.Add(dict);
        }
        /// <summary>
        /// Subscribes before the open starts so that callbacks raised while the file is read reach
        /// this reader.
        /// </summary>
        private void FireReadBeginEvent()
        {
            if (ViewControl != null)
            {
                ViewControl.GetNViewer().GetCallbackManager().MeshLoadedEvent += AsynReader_MeshLoadedEvent;
                ViewControl.GetNViewer().GetCallbackManager().BomLoadedEvent += AsynReader_AsseblyLoadedEvent;
            }
            ReadBeginEvent?.Invoke(this, null);
        }

        /// <summary>
        /// Runs once the assembly is known. It reads the light file for ViewControl.ReadFilePath,
        /// calls isJewel, and loads the jewel material template from the app work path. Only after
        /// that does it raise AsseblyLoadedEvent, so listeners see lights and materials already
        /// set.
        /// </summary>
        public void FireAsseblyReadEndEvent()
        {
            SLightReader lightReader = new SLightReader(ViewControl.LightManager, ViewControl.ReadFilePath);
            lightReader.ReadLightFile();
            ViewControl.isJewel();
            string defaultPath = SViewParameters.GetAppDefaultWorkPath() + "data/materialTemplate/materialTemplateJewel.material";
            ViewControl.GetNViewer().LoadMaterialTemplateManager(defaultPath);
            AsseblyLoadedEvent?.Invoke(this, null);
        }
        private void FireModelLoadedEvent()
        {
            ModelLaodedEvent?.Invoke(this, null);
        }
        /// <summary>
        /// Removing with a new delegate instance works because delegates compare by target and
        /// method, so this undoes the += in FireReadBeginEvent.
        /// </summary>
        private void FireReadEndEvent()
        {
            if (ViewControl != null)
            {
                ViewControl.GetNViewer().GetCallbackManager().MeshLoadedEvent -= new CLICallbackManager.MeshLoadedEventHandler(AsynReader_MeshLoadedEvent);
                ViewControl.GetNViewer().GetCallbackManager().BomLoadedEvent -= new CLICallbackManager.BomLoadedEventHandler(AsynReader_AsseblyLoadedEvent);
            }
            ReadEndEvent?.Invoke(this, null);
        }

        public ReadParameter ReadParameter
        {
            get { return readParameter; }
            set { readParameter = value; }
        }
        /// <summary>
        /// Runs open, lights, assembly event, fill and read end in sequence on the calling thread.
        /// The top model is taken after AsynOpenFile has returned.
        /// </summary>
        public void LoadFile(ReadParameter readParameter)
        {

            this.readParameter = readParameter;
            FireReadBeginEvent();
            ViewControl.ModelManager.AsynOpenFile(readParameter);
            SLightReader lightReader = new SLightReader(ViewControl.LightManager, ViewControl.ReadFilePath);
            lightReader.ReadLightFile();
            SModel topModel = ViewControl.GetTopModel();
            FireAsseblyReadEndEvent();
            AsynFillTopModel(topModel);
            FireReadEndEvent();
        }

        /// <summary>
        /// Raised at the end of AsynLoad with the model that was filled.
        /// </summary>
        private event loadEndHandler loadEndHandlers;
        /// <summary>
        /// Builds a model from readParameter, adds it as the last child of the current top model
        /// and fills it, reporting progress to modelLoadedHander while the model is built. Returns
        /// the new model, or null when any step throws; in that case a memory warning is shown
        /// first.
        /// </summary>
        public SModel AsynAddModel(ReadParameter readParameter, ModelLoadedResponseHandler modelLoadedHander)
        {
            SModel readModel = null;
            System.Timers.Timer updatetimer = null;
            try
            {
                this.onModelLoadedResponseHandler = modelLoadedHander;
                // With AutoReset true the timer fires every 100 ms until it is stopped, and
                // Elapsed runs on a thread-pool thread, not the UI thread.
                updatetimer = new System.Timers.Timer(100);
                updatetimer.Elapsed += new ElapsedEventHandler(UpdateTimer_Elapsed);
                updatetimer.AutoReset = true;
                updatetimer.Enabled = true;

                this.readParameter = readParameter;
                FireReadBeginEvent();

                readModel = ViewControl.ModelManager.AsynGetModel(readParameter);
                // The byte buffer is dropped once AsynGetModel has returned the model.
                readParameter.SetByteBuffer(null);
                // A name already on the model wins over the file name. For example, AddFileName
                // "ring.stl" with an empty model name gives "RING.STL".
                if (readParameter.AddFileName != null)
                {
                    string name = readParameter.AddFileName.ToUpper();
                    string bomName = readModel.GetName();
                    if (!string.IsNullOrEmpty(bomName))
                    {
                        name = bomName;
                    }
                    readModel.SetName(name);
                }
                ViewControl.ModelManager.AsynAddModelInLast(readModel, ViewControl.GetTopModel());
                AsseblyLoadedEvent?.Invoke(this, null);
                // The timer is stopped here on success, and in the catch on an exception.
                updatetimer.Stop();
                updatetimer.Close();
                //设置file文件中的default light
                if (ViewControl.LightManager != null && ViewControl.LightManager.Lights.Count == 0)
                {
                    ViewControl.LightManager.CreateDefaultLights();
                }
                // Animation XML is read back from the viewer and reopened only when it is
                // non-empty.
                var v = ViewControl.GetNViewer();
                var xml = v.GetAnimationXMLData();
                if (xml.Length > 0)
                    v.AnimationOpenXMLData(xml);
                // The timer has already stopped here, so no percent is reported during the fill.
                AsynFillTopModel(readModel);
                FireReadEndEvent();
            }
            catch (Exception e)
            {
                if (updatetimer != null)
                {
                    updatetimer.Stop();
                    updatetimer.Close();
                }
                string strTitle = ControlResource.FindString("Warning");
                UIHelper.ShowWarning(ViewControl, (string)Application.Current.FindResource("Memory_Warning_stop_Fill_model"), strTitle);
                // A read or add that failed part way hands back no model.
                readModel = null;
            }
            return readModel;
        }

        private void UpdateTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            onModelLoadedResponseHandler?.Invoke(ViewControl.GetReadPercent());
        }

        private bool isLocalFile = false;
        /// <summary>
        /// Sets the default material's specular value before filling. Designer mode uses
        /// DefaultSpecularity and any other mode uses DefaultSpecular, so the initial 200 is always
        /// replaced.
        /// </summary>
        public void AsynFillTopModel(SModel topModel)
        {
            int specularity = 200;
            if (ViewControl.IsDesigner)
            {
                specularity = ViewControl.GetDesignerParameters().DefaultSpecularity;
            }
            else
            {
                specularity = ViewControl.GetParameters().DefaultSpecular;
            }
            ViewControl.ResourceManager.DefaultMaterial.SetSpecular(specularity);

            AsynLoad(topModel);
        }
        /// <summary>
        /// Runs on the calling thread. It collects the models to fill, fills them in order and
        /// stops at the first failed fill, on low memory (after logging and showing a warning) or
        /// once CancelRead is set.
        /// </summary>
        private void AsynLoad(object topModel)
        {
            // Close() cancels and joins the thread that is filling.
            _readThread = Thread.CurrentThread;
            SModel topModel_ = topModel as SModel;
            System.Collections.Generic.List<SModel> allModels = new System.Collections.Generic.List<SModel>();
            // Collected depth-first, with each parent before its children.
            GetAllSumModel(allModels, topModel_);
            SViewControl viewControl = ViewControl;
            bool isFillSuccess = true;
            foreach (SModel model in allModels)
            {
                if (!viewControl.IsMemoryRich())
                {
                    Log4N.LogHelper.WriteErrorLog("Memory_Warning_stop_Fill_model");
                    string strTitle = ControlResource.FindString("Warning");
                    UIHelper.ShowWarning(viewControl, ControlResource.FindString("Memory_Warning_stop_Fill_model"), strTitle);
                    break;
                }
                if (CancelRead)
                    break;
                if (isFillSuccess == false)//异常事件，不继续load
                {
                    break;
                }
                isFillSuccess = viewControl.AsynFillModel(model);//阻塞该线程
            }
            // After a path-based open, the read file is closed, the view is restored and the flag
            // is cleared for the next load. Otherwise the camera is initialised only when the top
            // model has exactly one child.
            if (isLocalFile)
            {
                ViewControl.AsynReadCloseFile();
                ViewControl.RequestRestoreViewIfNeed();
                isLocalFile = false;
            }
            else
            {
                if (1 == ViewControl.GetTopModel().GetChildren().Count)
                {
                    ViewControl.InitCamera();
                }
            }
            loadEndHandlers?.Invoke(topModel_);
            FireModelLoadedEvent();
            _readThread = null;
        }
        /// <summary>
        /// Recursive walk: a null model or a null child list ends that branch, and the children of
        /// an already loaded model are still visited.
        /// </summary>
        private void GetAllSumModel(System.Collections.Generic.List<SModel> allModels, SModel model)
        {
            if (model != null)
            {
                if (!model.LoadComplete())
                {
                    allModels.Add(model);
                }
                if (model.GetChildren() != null)
                {
                    foreach (SModel child in model.GetChildren())
                    {
                        GetAllSumModel(allModels, child);
                    }
                }
            }
        }
        /// <summary>
        /// Only starts the open. Filling happens later in AsynReader_MeshLoadedEvent through the
        /// callbacks subscribed by FireReadBeginEvent, and isLocalFile makes AsynLoad close the
        /// file afterwards.
        /// </summary>
        public void LoadFile(string filePath)
        {
            isLocalFile = true;
            FireReadBeginEvent();
            ViewControl.ModelManager.AsynOpenFile(filePath);
        }

        private delegate void loadEndHandler(SModel loadModel);

        /// <summary>
        /// When a fill is running, this blocks until that thread finishes.
        /// </summary>
        public void Close()
        {
            if (_readThread != null)
            {
                CancelRead = true;
                _readThread.Join();
            }
            readParameter = null;
        }
        /// <summary>
        /// BOM callback: sets up the model tree in the viewer, then runs the same light, material
        /// and event steps as the synchronous path.
        /// </summary>
        private void AsynReader_AsseblyLoadedEvent(CLICallbackManager callbackManager, string data)
        {
            //Assembly loaded event
            ViewControl.GetNViewer().SetupSModel();
            FireAsseblyReadEndEvent();
        }

        /// <summary>
        /// On success it fills the top model and then ends the read. On failure it ends the read
        /// and raises ModelLaodedEvent itself, because AsynLoad, which normally raises that event,
        /// does not run.
        /// </summary>
        private void AsynReader_MeshLoadedEvent(CLICallbackManager callbackManager, string viewData, int iLodLevel, bool bSucess) //观察者模式,C#回调函数，与外部C++dll交互，调用外部函数，触发事件
        {
            var modelTop = ViewControl.GetTopModel();
            if (bSucess)
            {
                AsynLoad(modelTop);
                FireReadEndEvent();
            }
            else
            {
                FireReadEndEvent();
                FireModelLoadedEvent();
            }
        }
    }
}
