/*
 * Defines data-contract types for two JSON shapes, a remote file list (RemoteFile) and a command
 * (Root with SViewCommand), and uses them to load, unload or close remote assemblies in the
 * viewer. A command string is parsed by Root.ParseFromJson and flattened by GetPlatForm into one
 * PlatformInfo per file and assembly pair. RALVOBEXHelper.DoActions then hands that list to the
 * commucator manager according to the Operator. AddRemote attaches progress and close handlers
 * only on its first call, guarded by a static flag, and queues every state change onto the frame's
 * dispatcher. RALVOBEXControlLoad keeps a static list of assembly names filled by SetRule; after
 * the next file load it hides the parts of the top model whose names contain none of them.
 */
using ElviLio.Base;
using ElviLio.Base.Loader;
using ElviLio.Base.Utils;
using M3DCLI;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ElviLio.SViewUser;

namespace ElviLio.Frame.Loader
{
    #region 实体类
    [DataContract]
    public class Assembly
    {
        [DataMember]
        public string Name { get; set; }
    }

    [DataContract]
    public class AssemblysItem
    {
        [DataMember]
        public Assembly Assembly { get; set; }
    }

    [DataContract]
    public class File
    {
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Copies each item's Assembly.Name in list order, so items A and B give ["A","B"]. The
        /// array is sized from Assemblys.Count, so Assemblys and every item's Assembly must be
        /// non-null.
        /// </summary>
        public string[] GetAssemblyNames()
        {
            var names = new string[Assemblys.Count];
            var index = 0;
            foreach (var assem in Assemblys)
            {
                names[index++] = assem.Assembly.Name;
            }
            return names;
        }

        [DataMember]
        public List<AssemblysItem> Assemblys { get; set; }
    }

    [DataContract]
    public class FilesItem
    {
        [DataMember]
        public File File { get; set; }
    }

    [DataContract]
    public class RemoteFile
    {
        [DataMember]
        public int Version { get; set; }
        [DataMember]
        public string ProjectName { get; set; }
        [DataMember]
        public List<FilesItem> Files { get; set; }
    }
    #endregion

    #region 关联数据结构

    [DataContract]
    public class Root
    {
        [DataMember]
        public string Version { get; set; }
        [DataMember]
        public SViewCommand SViewCommand { get; set; }

        /// <summary>
        /// Deserializes the whole string into Root, then parses the same string a second time so
        /// that Other.dicString is filled too. Only the SViewCommand is returned, so Root.Version
        /// is dropped.
        /// </summary>
        public static SViewCommand ParseFromJson(string jsonString)
        {
            Root root = JSONHelper.ParseFromJson<Root>(jsonString);
            GetOtherJson(root.SViewCommand, jsonString);
            return root.SViewCommand;
        }

        public static void GetOtherJson(SViewCommand sviewCommand, string jsonString)
        {
            // Every key under SViewCommand.Other goes into the dictionary, including userName and
            // projectCode. If the token is missing or a value cannot become a string, the
            // exception is swallowed and dicString keeps its earlier value, possibly null.
            try
            {
                //通用添加其他，将命令SViewCommand.Other中所有内容反序列化成Dictionary
                JObject otherJo = JObject.Parse(jsonString).SelectToken("SViewCommand.Other").ToObject<JObject>();
                sviewCommand.Other.dicString = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, string>>(otherJo.ToString());
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 将需要加载的文件列表解析成供插件处理的数据结构
        /// </summary>
        /// <param name="sviewCommand"></param>
        /// <returns></returns>
        public static List<PlatformInfo> GetPlatForm(SViewCommand sviewCommand)
        {
            // A null command or an empty file list gives an empty list rather than null, so
            // callers can always iterate the result.
            List<PlatformInfo> platforms = new List<PlatformInfo>();

            if (sviewCommand == null || sviewCommand.Action.Files.Count == 0)
                return platforms;

            foreach (var file in sviewCommand.Action.Files)
            {
                // Builds one entry per assembly, not per file. For example, file F1 with
                // assemblies A and B plus file F2 with C give three entries: (F1,A), (F1,B) and
                // (F2,C).
                var assms = file.File.GetAssemblyNames();
                foreach (var assm in assms)
                {
                    PlatformInfo pinfo = new PlatformInfo();
                    pinfo.fileName = file.File.Name;
                    pinfo.projectCode = sviewCommand.Other.projectCode;

                    pinfo.assebmlyName = assm;
                    // Every entry holds a reference to the same dictionary instance, so a change
                    // through one entry is seen by all of them.
                    pinfo.dicString = sviewCommand.Other.dicString;
                    platforms.Add(pinfo);
                }
            }
            return platforms;
        }
    }

    [DataContract]
    public class Other
    {
        [DataMember]
        public string userName { get; set; }//用户名
        [DataMember]
        public string projectCode { get; set; }//当前工程
        /// <summary>
        /// Has no DataMember attribute; ParseFromJson fills it through GetOtherJson instead.
        /// </summary>
        public Dictionary<String, String> dicString { get; set; }
    }

    [DataContract]
    public class Actions
    {
        [DataMember]
        public string Operator { get; set; }
        [DataMember]
        public List<FilesItem> Files { get; set; }
    }

    [DataContract]
    public class SViewCommand
    {
        [DataMember]
        public Actions Action { get; set; }
        [DataMember]
        public Other Other { get; set; }
    }
    #endregion

    public class RALVOBEXControlLoad
    {
        /// <summary>
        /// The control whose load-end event triggers the visibility rule and whose top model it
        /// walks.
        /// </summary>
        private SViewControl viewControl;
        /// <summary>
        /// 设置加载的插件的名称，当AssemblyNames=null，包含"*"则加载所有程序集
        /// </summary>
        /// 主要功能为对最顶级的模型的加载做规则设置
        /// 模型树下的模型主要控制其在模型树上的可见性，不会涉及模型在场景中的加载与渲染.
        /// 模型树中如果某个模型可见.
        /// 场景中不一定显示（受到其他属性，比如逻辑删除，影响），
        /// 子节点可能会隐藏(即使标记为可见，看不见地方使用info窗口看到)
        public static List<string> AssemblyNames;

        /// <summary>
        /// The handler removes itself after its first run, so each instance applies the rule to one
        /// load only; a later load needs a new instance.
        /// </summary>
        public RALVOBEXControlLoad(SViewControl viewControl)
        {
            this.viewControl = viewControl;
            // 加载模型完成后执行
            viewControl.FileLoadEndEvent += LoadCustomModel;
        }

        public void TestSetRule()
        {
        }

        /// <summary>
        /// 业务上的规则设置
        /// </summary>
        /// <param name="remoteFiles"></param>
        public void SetRule(RemoteFile remoteFiles)
        {
            //根据remoteFiles的信息，设置SView的渲染规则，的一个集合
            //当集合为空或者集合里包含“*时，加载所有规则”。
            AssemblyNames = new List<string>();

            // The static list is rebuilt from scratch on every call. The first "*" found anywhere
            // sets it to null and stops, discarding names already gathered, so A, *, B gives null.
            // An empty file list leaves an empty list, which SetInitVisible treats the same as
            // null. Duplicate names are kept.
            foreach (var item in remoteFiles.Files)
            {
                foreach (var assm in item.File.Assemblys)
                {
                    if (assm.Assembly.Name == "*")
                    {
                        AssemblyNames = null;
                        return;
                    }

                    AssemblyNames.Add(assm.Assembly.Name);
                }
            }
        }

        /// <summary>
        /// 加载模型完成后执行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="loadEndEventInfo">Json字符串[{"ModelID":"操控模型编号","Assembly",”程序集名称","FileName":"文件名","ProjectName":"项目名"}]</param>
        public void LoadCustomModel(object sender, string loadEndEventInfo)
        {
            // The string argument is ignored; only the top model is processed, and nothing happens
            // when there is none.
            M3DCLI.SModel lastmodel = viewControl.GetTopModel();

            if (lastmodel != null)
            {
                SetInitVisible(lastmodel);
            }
            // Unsubscribing here, even when there is no top model, limits the handler to a single
            // call.
            viewControl.FileLoadEndEvent -= LoadCustomModel;
        }

        /// <summary>
        /// 修改模型可见性
        /// 模型树下的模型主要控制其在模型树上的可见性，不会涉及模型在场景中的加载与渲染.
        /// 模型树中如果某个模型可见.
        /// 场景中不一定显示（受到其他属性，比如逻辑删除，影响），
        /// 子节点可能会隐藏(即使标记为可见，看不见地方使用info窗口看到)
        /// </summary>
        /// <param name="model"></param>
        public void SetInitVisible(SModel model)
        {
            // With no rule or the "*" rule, nothing is hidden and every model keeps the visibility
            // it loaded with.
            if (AssemblyNames == null || AssemblyNames.Count == 0 || model == null)
            {
                return;
            }
            //缺省情况下，程序集下模型处于隐藏状态
            model.SetOrigVisible(false);

            //若模型本身符合要求，程序集模型显示
            foreach (string assemblyname in AssemblyNames)
            {
                // This is a substring test, so a name such as "A" matches every model whose name
                // contains "A".
                if (model.GetName().Contains(assemblyname))
                {
                    // A matching model is shown and its subtree is left untouched, because the
                    // method returns before it reaches the children.
                    model.SetOrigVisible(true);
                    return;
                }
            }
            //若模型本身不符合要求，检查其子节点
            ArrayList children = model.GetChildren();
            // Nonmatching models stay hidden and the test repeats on each child. With the rule
            // ["Pump"], a top model "Plant" with children "Pump-1" and "Valve" ends as Plant
            // hidden, Pump-1 shown and Valve hidden, and Valve's own children are then checked.
            if (children != null)
            {

                // Every element of the list is cast to SModel, so the children must all be of that
                // type.
                foreach (SModel childModel in children)
                {
                    SetInitVisible(childModel);
                }
            }
        }
    }

    class RALVOBEXHelper
    {
        /// <summary>
        /// Describes one loaded model for the load-end notification. JavaScriptSerializer writes
        /// the property names as they are, for example AssebmlyName.
        /// </summary>
        public class LoadEndEventInfo
        {
            [DataMember]
            public string ModelID { get; set; }

            [DataMember]
            public string AssebmlyName { get; set; }

            [DataMember]
            public string FileName { get; set; }

            [DataMember]
            public string ProjectName { get; set; }
        }

        /// <summary>
        /// The lowercase property names here are what give the JSON keys shown in
        /// GetLoadedRemoteList's summary.
        /// </summary>
        public class LoadedRemoteInfo
        {
            [DataMember]
            public string projectCode { get; set; }
            [DataMember]
            public string fileName { get; set; }
            [DataMember]
            public string assebmlyName { get; set; }
        }

        #region Action动态库操作

        /// <summary>
        /// Static, so the handlers are attached once per process. Later AddRemote calls, even with
        /// another frame, reuse handlers bound to the first frame and to the showProgress value
        /// read during that first call.
        /// </summary>
        private static bool ReloadAssemblyEventAddOk = false;

        //这是非常重要的设计，大部分远程动态库的操作都都通过html；
        public static void DoActions(SViewFrame sViewFrame, String remotefiles)
        {
            // Operator is compared case-sensitively with "Add", "Remove" and "Clear", and any
            // other value does nothing. The platform list is built even for "Clear", which only
            // closes view 0.
            SViewCommand sviewCommand = Root.ParseFromJson(remotefiles);
            var platformList = Root.GetPlatForm(sviewCommand);

            if (sviewCommand.Action.Operator.Equals("Add"))
                AddRemote(sViewFrame, platformList);
            else if (sviewCommand.Action.Operator.Equals("Remove"))
                RemoveRemote(sViewFrame, platformList);
            else if (sviewCommand.Action.Operator.Equals("Clear"))
                sViewFrame.CloseFile(0);
        }

        /// <summary>
        /// 添加远程插件
        /// </summary>
        /// <param name="sViewFrame"></param>
        /// <param name="platformList"></param>
        public static void AddRemote(SViewFrame sViewFrame, List<PlatformInfo> platformList)
        {
            // Read before the handlers are created and captured by them, so later changes to this
            // setting do not affect handlers already attached.
            bool showProgress = sViewFrame.SviewFrameParameter.AllowShowReadProgerss;

            if (ReloadAssemblyEventAddOk == false)
            {
                ReloadAssemblyEventAddOk = true;
                //显示进度条
                sViewFrame.GetViewControl().CommucatorManager.CommucateorProcessingHandler = delegate (Commucator sender, Commucator.CommucatorProcessingState commucatProcessingState)
                {
                    // BeginInvoke queues the update asynchronously onto the frame's dispatcher
                    // thread, where the progress bar and events are touched, and does not wait for
                    // it to run.
                    sViewFrame.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action
                    (
                    // 加载开始
                    delegate
                    {
                        // Progress mapping: Connect shows the bar at 1, Send and Receive show
                        // sender.ProcessingData, ReceBegin resets to 0 with the "IsOpening"
                        // resource text, OpenSuccess sets 70, and ShowSuccess sets 99 and then
                        // hides the bar. The load-begin event fires on Connect whether or not the
                        // bar is shown.
                        if (commucatProcessingState == Commucator.CommucatorProcessingState.Connect)
                        {
                            //通知加载开始
                            sViewFrame.GetViewControl().FireLoadBeginEvent();

                            if (showProgress)
                            {
                                sViewFrame.ShowProgressBar();
                                sViewFrame.SetProgressBarProgressName("正在加载..");
                                sViewFrame.SetProgressBarProgress("正在加载..", 1);
                            }
                        }
                        // 发送请求
                        else if (commucatProcessingState == Commucator.CommucatorProcessingState.Send)
                        {
                            if (showProgress)
                            {
                                sViewFrame.SetProgressBarProgressName("正在加载..");
                                sViewFrame.SetProgressBarProgress("正在加载..", sender.ProcessingData);
                            }
                        }
                        // 接受响应开始
                        else if (commucatProcessingState == Commucator.CommucatorProcessingState.ReceBegin)
                        {
                            if (showProgress)
                            {
                                sViewFrame.SetProgressBarProgressName(ControlResource.FindString("IsOpening"));
                                sViewFrame.SetProgressBarProgress(ControlResource.FindString("IsOpening"), 0);
                            }
                        }
                        else if (commucatProcessingState == Commucator.CommucatorProcessingState.Receive)
                        {
                            if (showProgress)
                            {
                                sViewFrame.SetProgressBarProgressName(ControlResource.FindString("IsOpening"));
                                sViewFrame.SetProgressBarProgress(ControlResource.FindString("IsOpening"), sender.ProcessingData);
                            }
                        }
                        // 打开成功
                        else if (commucatProcessingState == Commucator.CommucatorProcessingState.OpenSuccess)
                        {
                            if (showProgress)
                            {
                                sViewFrame.SetProgressBarProgressName("正在显示...");
                                sViewFrame.SetProgressBarProgress("正在显示...", 70);
                            }
                        }
                        // 显示成功
                        else if (commucatProcessingState == Commucator.CommucatorProcessingState.ShowSuccess)
                        {
                            if (showProgress)
                            {
                                sViewFrame.SetProgressBarProgressName("正在显示...");
                                sViewFrame.SetProgressBarProgress("正在显示...", 99);
                                sViewFrame.HideProgressBar();
                            }

                            // The load-end notifications need a sender that has platform info with
                            // an assembly name and an opened model. Without them the bar is still
                            // hidden, but no load-end notifications are sent.
                            if (sender != null && sender.PlatformInfo != null
                                && sender.PlatformInfo.assebmlyName != null
                                && sender.FunctionCodeModel != null)
                            {
                                LoadEndEventInfo info = new LoadEndEventInfo();
                                info.AssebmlyName = sender.PlatformInfo.assebmlyName;
                                // The model id is stored as a string and passed to
                                // FileLoadFinished in that form.
                                info.ModelID = sender.FunctionCodeModel.GetID().ToString();
                                info.FileName = sender.PlatformInfo.fileName;
                                info.ProjectName = sender.PlatformInfo.projectCode;

                                System.Web.Script.Serialization.JavaScriptSerializer jsonSerializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                                string result = jsonSerializer.Serialize(info);

                                // Only the file name is passed on; the JSON built above from info
                                // is not used by this call. FileLoadFinished then tells of the
                                // model opened: the one view (0), the address asked, the model's id.
                                sViewFrame.OpenFilesLoadEndEvent(info.FileName);
                                sViewFrame.GetViewControl().FileLoadFinished(0, sender.GetUrl(), info.ModelID);
                            }
                        }
                    }
                    )
                    );
                };

                //在正常加载过后，需要解除closeHandle
                sViewFrame.GetViewControl().CommucatorManager.OnceCommucateCloseEvent += delegate (Commucator sender, Commucator.CommucatorExecuteState commucatState)
                {
                    // The reload is queued on the dispatcher so that it runs on the frame's
                    // thread, after any progress updates already queued.
                    sViewFrame.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action
                    (
                        // 重新加载程序集
                        delegate
                        {
                            sViewFrame.ReloadAssembly();
                        }
                    ));
                };
            }

            // Runs on every call, after the handlers are in place, so the first execution already
            // reports its progress through them.
            bool bl = sViewFrame.GetViewControl().CommucatorManager.ExecuteCommucators(platformList);
        }

        /// <summary>
        /// 卸载远程插件.
        /// </summary>
        /// <param name="sViewFrame"></param>
        /// <param name="platformList"></param>
        public static void RemoveRemote(SViewFrame sViewFrame, List<PlatformInfo> platformList)
        {
            // Takes the same file and assembly entries that AddRemote uses, built from the command
            // in the same way.
            bool bl = sViewFrame.GetViewControl().CommucatorManager.UnExecuteCommucators(platformList);
        }

        /// <summary>
        /// 清空插件
        /// </summary>
        /// <param name="sViewFrame"></param>
        public static void ClearRemote(SViewFrame sViewFrame)
        {
        }

        /// <summary>
        /// 获取已经加载的动态库列表，Json字符串如，[{projectCode:"CAK",fileName:"File_090",assebmlyName:"RALVOBEXProject.dll"}]
        /// </summary>
        /// <param name="sViewFrame"></param>
        /// <returns>Json字符串</returns>
        public static string GetLoadedRemoteList(SViewFrame sViewFrame)
        {
            string result = "";
            List<LoadedRemoteInfo> loadedList = new List<LoadedRemoteInfo>();
            // Reads the manager's current commucators directly, so the list shows whatever is
            // loaded at the moment of the call. Each commucator must have a PlatformInfo, and with
            // no commucators the method returns "[]".
            var commucators = sViewFrame.GetViewControl().CommucatorManager.commucators;
            foreach (var commucator in commucators.Values)
            {
                LoadedRemoteInfo info = new LoadedRemoteInfo();
                info.projectCode = commucator.PlatformInfo.projectCode;
                info.fileName = commucator.PlatformInfo.fileName;
                info.assebmlyName = commucator.PlatformInfo.assebmlyName;
                loadedList.Add(info);
            }
            var json = new System.Web.Script.Serialization.JavaScriptSerializer();
            result = json.Serialize(loadedList);

            return result;
        }

        #endregion
    }
}
