/*
 * Connects plugin command events and undo state to the ribbon, and keeps a small JSON-backed
 * record of recent, inserted and replaced documents. PluginToolBar works through the static
 * MainRibbonMenu, which must be assigned before its UI methods run. Command events flip the
 * matching toggle button, and the undo and redo split buttons are rebuilt from a CLIUnDoManager
 * with items whose commands go back through PluginManager.ExecuteCmd. Document-history calls in
 * PluginToolBar are forwarded to the PluginManager returned by GetInstance. DocumentOperation
 * offers methods of the same shapes and keeps a DocumentInfo record, read from and written to a
 * JSON file under the user's Personal folder. RecentDocuments is the gallery model placed in the
 * ribbon's application menu, and its entries carry commands that raise DocumentOperation's open
 * event.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls.Ribbon;
using ElviLio.Base;
using System.Windows.Controls.Primitives;
using UnDoCLI;
using ElviLio.ControlDataLibrary;
using System.Threading;
using System.Windows.Threading;
using System.Windows.Input;
using System.IO;

namespace ElviLio.PluginBase
{
    /// <summary>
    /// 所有插件实现菜单的接口基类
    /// </summary>
    public class PluginToolBar : ISCommandListener
    {
        /// <summary>
        /// 通过mianRibbonMenu将插件菜单注入主菜单
        /// </summary>
        private static Ribbon _mainRibbonMenu = null;
        /// <summary>
        /// 主reibbon基类
        /// </summary>
        public static Ribbon MainRibbonMenu
        {
            get { return _mainRibbonMenu; }
            set { _mainRibbonMenu = value; }
        }

        /// <summary>
        /// SView主程序主线程，在调用某些接口时还需要考虑线程问题
        /// </summary>
        protected static int mainThreadId = Thread.CurrentThread.ManagedThreadId;

        /// <summary>
        /// 获取plugin管理类，通过防问它的接口实现ribbon的初始化，菜单输入框响应，菜单按钮响应，插入命令实现等等功能
        /// </summary>
        /// <returns></returns>
        public static PluginManager GetPluginManager()
        {
            return PluginManager.GetInstance();
        }
        /// <summary>
        /// 插件命令菜单回调函数接口
        /// </summary>
        /// <param name="sCommand"></param>
        /// <param name="commandEventArgs"></param>
        public virtual void SCommandEventHandler(SCommand sCommand, SCommandEventArgs commandEventArgs)
        {
            if (Thread.CurrentThread.ManagedThreadId != PluginToolBar.mainThreadId)           //不是主线程，使用消息机制更新UI
            {
                // BeginInvoke queues the update and returns at once, so on a worker thread the
                // button changes after this handler has returned. Only the event value is passed
                // on, not the args object.
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new UpdateToolBarDelegate(UpdateToolBar), sCommand, commandEventArgs.CommandEvent);
                return;
            }
            else
            {
                UpdateToolBar(sCommand, commandEventArgs.CommandEvent);                                                             //直接更新UI
            }
        }
        /// <summary>
        /// Looks up a RibbonToggleButton registered under the command's name; if none exists or the
        /// element is another type, nothing happens. Begin checks it, Cancel and End uncheck it,
        /// and any other event value leaves it unchanged.
        /// </summary>
        private void UpdateToolBar(SCommand sCommand, SCommandEvent commandEvent)
        {
            if (sCommand != null)
            {
                RibbonToggleButton ribbonToggleButton = MainRibbonMenu.FindName(sCommand.GetName()) as RibbonToggleButton;
                if (ribbonToggleButton != null)
                {
                    if (commandEvent == SCommandEvent.SCommand_Begin)
                    {
                        ribbonToggleButton.IsChecked = true;
                    }
                    else if (commandEvent == SCommandEvent.SCommand_Cancel || commandEvent == SCommandEvent.SCommand_End)
                    {
                        ribbonToggleButton.IsChecked = false;
                    }
                }
            }
        }
        /// <summary>
        /// 设置撤消重做菜单的next和back菜单项
        /// </summary>
        /// <param name="unDoManager"></param>
        public static void UpDataUndoButton(CLIUnDoManager unDoManager)
        {
            // Unlike SCommandEventHandler, calls from other threads are dropped rather than
            // marshalled, so the undo and redo menus keep their old content until a later call on
            // the main thread.
            if (Thread.CurrentThread.ManagedThreadId != PluginToolBar.mainThreadId)           //不是主线程，不更新UI
            {
                return;
            }
            RibbonSplitButton undoButton = MainRibbonMenu.FindName("Undo") as RibbonSplitButton;
            RibbonSplitButton redoButton = MainRibbonMenu.FindName("Redo") as RibbonSplitButton;
            // A null manager leaves both buttons as they were: neither is cleared nor disabled.
            if (unDoManager != null)
            {
                if (undoButton != null)
                {
                    // The items are rebuilt from scratch on each call, so the menu mirrors the
                    // manager's current undo count.
                    undoButton.Items.Clear();
                    if (unDoManager.GetUndoCount() > 0)
                    {
                        undoButton.IsEnabled = true;
                        undoButton.BorderThickness = new Thickness(0);
                        // Each item is inserted at the top, which reverses the order. With an undo
                        // count of 3, step names 0, 1 and 2 get parameters 3, 2 and 1, so the
                        // final menu lists step 2 (parameter 1) first and step 0 (parameter 3)
                        // last. The parameter becomes StepCount in ExcuteUndoCmd.
                        for (int i = 0; i < unDoManager.GetUndoCount(); i++)
                        {
                            //设置next的菜单项
                            RibbonMenuItem item = new RibbonMenuItem();
                            item.DataContext = new MenuItemData()
                            {
                                Label = unDoManager.GetUndoStepName(i),
                                Command = new DelegateCommand<int>(ExcuteUndoCmd),
                                CommandName = "Undo",
                            };
                            if (item != null)
                            {
                                item.CommandParameter = (unDoManager.GetUndoCount() - i);
                                undoButton.Items.Insert(0, item);
                            }

                        }
                    }
                    else
                    {
                        // The list has already been emptied above, so a disabled button shows no
                        // items.
                        undoButton.IsEnabled = false;
                    }
                }

                if (redoButton != null)
                {
                    redoButton.Items.Clear();
                    if (unDoManager.GetRedoCount() > 0)
                    {
                        redoButton.IsEnabled = true;
                        redoButton.BorderThickness = new Thickness(0);
                        // Same ordering as the undo list: the last redo step name ends up on top
                        // with parameter 1, and the first one sits at the bottom carrying the full
                        // redo count.
                        for (int i = 0; i < unDoManager.GetRedoCount(); i++)
                        {
                            //设置back的菜单项
                            RibbonMenuItem item = new RibbonMenuItem();
                            item.DataContext = new MenuItemData()
                            {
                                Label = unDoManager.GetRedoStepName(i),
                                Command = new DelegateCommand<int>(ExcuteRedoCmd),
                                CommandName = "Redo",
                            };
                            if (item != null)
                            {
                                item.CommandParameter = (unDoManager.GetRedoCount() - i);
                                redoButton.Items.Insert(0, item);
                            }
                        }
                    }
                    else
                    {
                        redoButton.IsEnabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// 执行撤消命令
        /// </summary>
        /// <param name="iStepCount"></param>
        private static void ExcuteUndoCmd(int iStepCount)
        {
            // Wraps the clicked item's parameter under the key StepCount and passes it to
            // PluginManager with the command name Undo. ExcuteRedoCmd does the same for Redo.
            PluginManager pluginManager = PluginToolBar.GetPluginManager();
            Dictionary<string, object> para = new Dictionary<string, object>();
            para.Add("StepCount", iStepCount);
            pluginManager.ExecuteCmd("Undo", para);
        }

        /// <summary>
        /// 执行重做命令
        /// </summary>
        /// <param name="iStepCount"></param>
        private static void ExcuteRedoCmd(int iStepCount)
        {
            PluginManager pluginManager = PluginToolBar.GetPluginManager();
            Dictionary<string, object> para = new Dictionary<string, object>();
            para.Add("StepCount", iStepCount);
            pluginManager.ExecuteCmd("Redo", para);
        }

        /// <summary>
        /// 设置最近打开文档菜单
        /// </summary>
        /// <param name="filepath"></param>
        public void SetRecentDocument(string filepath)
        {
            // A fresh collection is filled and then put in the application menu's auxiliary pane.
            // The current pane content supplies the earlier entries; the cast yields null if the
            // pane holds anything other than a RecentDocuments.
            RecentDocuments recentDocuments = new RecentDocuments();
            RecentDocuments oldDocuments = _mainRibbonMenu.ApplicationMenu.AuxiliaryPaneContent as RecentDocuments;
            GetPluginManager().AddRecentDocument(oldDocuments, recentDocuments, filepath);
            _mainRibbonMenu.ApplicationMenu.AuxiliaryPaneContent = recentDocuments;

        }

        /// <summary>
        /// 设置插入文档
        /// </summary>
        /// <param name="strInsertedPath"></param>
        public void SetInsertedDocument(string strInsertedPath)
        {
            // Forwarded to PluginManager; this class keeps no document history of its own.
            GetPluginManager().SetInsertedDocument(strInsertedPath);
        }

        /// <summary>
        /// 得到插入文档
        /// </summary>
        /// <returns></returns>
        public string GetInsertedDocument()
        {
            return GetPluginManager().GetInsertedDocument();
        }

        /// <summary>
        /// 设置替换文档
        /// </summary>
        /// <param name="strReplacedPath"></param>
        public void SetReplacedDocument(string strReplacedPath)
        {
            GetPluginManager().SetReplacedDocument(strReplacedPath);
        }

        /// <summary>
        /// 得到替换文档
        /// </summary>
        /// <returns></returns>
        public string GetReplacedDocument()
        {
            return GetPluginManager().GetReplacedDocument();
        }

        /// <summary>
        /// ElviLio.PluginBase.dll中不使用该函数。调用数据库插件中的命令菜单时，需要重载该函数，并初始化sToolBarInfo，界面上滑动条中的变化由插件回调函数通知插件处理SearchCommand中发生改变的参数内容。
        /// </summary>
        public virtual void SCommandChangSliderValue()
        {
        }

        /// <summary>
        /// 程序执行结果状态
        /// </summary>
        public enum CommandResut
        {
            SUCCESS = 0,
            ERROR = -1,
        }

        /// <summary>
        /// 更新UI消息
        /// </summary>
        /// <param name="sCommand"></param>
        /// <param name="commandEvent"></param>
        private delegate void UpdateToolBarDelegate(SCommand sCommand, SCommandEvent commandEvent);
    }

    /// <summary>
    /// 最近打开文档的集合
    /// </summary>
    public class RecentDocuments
    {
        /// <summary>
        /// 最近文档
        /// </summary>
        private List<RecentDocumentData> _controlDataCollection = null;

        /// <summary>
        /// 构造函数
        /// </summary>
        public RecentDocuments()
        {
        }

        /// <summary>
        /// 清空数据
        /// </summary>
        public void Clear()
        {
            // If the list was never created, there is nothing to clear and no list is allocated.
            _controlDataCollection?.Clear();
        }

        /// <summary>
        /// 获取最近打开文档的集合
        /// </summary>
        public List<RecentDocumentData> GalleryItemDataCollection
        {
            get
            {
                // Created on first read, so callers can Add through this property without a null
                // check.
                if (_controlDataCollection == null)
                {
                    _controlDataCollection = new List<RecentDocumentData>();
                }
                return _controlDataCollection;
            }
        }
    }

    /// <summary>
    /// 文件信息类
    /// </summary>
    public class DocumentInfo
    {
        /// <summary>
        /// 已打开文件列表
        /// </summary>
        public List<string> RecentDocument = new List<string>();
        /// <summary>
        /// 插入文档列表
        /// </summary>
        public List<string> InsertedDoc = new List<string>();
        /// <summary>
        /// 替换文档列表
        /// </summary>
        public List<string> ReplacedDoc = new List<string>();
    }

    /// <summary>
    /// 最近文档操作
    /// </summary>
    public class DocumentOperation
    {
        /// <summary>
        /// 执行打开指令
        /// </summary>
        private event OpenCommandHandler OpenCommandDelegate;
        /// <summary>
        /// 文件全路径
        /// </summary>
        private string documentPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        /// <summary>
        /// 文档信息
        /// </summary>
        DocumentInfo record = new DocumentInfo();

        /// <summary>
        /// 构造函数
        /// </summary>
        public DocumentOperation()
        {
            // The constructor creates the history folder if needed and fixes documentPath to the
            // JSON file in it. The record starts empty and is not loaded until GetRecentDocument
            // runs.
            GetFileDirectory();
        }

        /// <summary>
        /// 获取文件夹路径
        /// </summary>
        private void GetFileDirectory()
        {
            // Builds an absolute folder path under the user's Personal folder and creates the
            // folder when it is absent.
            string directory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), @"TalraTo\SView\RecentDocument\");
            if (!FileHelper.IsExistDirectory(directory))
            {
                FileHelper.CreateDir(directory);
            }
            // The second argument is already rooted, so Path.Combine returns it unchanged.
            // documentPath ends up as the folder plus RecentDocument.json, and its initial value
            // plays no part.
            documentPath = Path.Combine(documentPath, directory + @"RecentDocument.json");
        }

        /// <summary>
        /// 获取最近文档
        /// </summary>
        /// <param name="documents"></param>
        public void GetRecentDocument(RecentDocuments documents)
        {
            // Without a history file the method returns before touching documents, so any existing
            // gallery entries stay.
            if (!FileHelper.IsExistFile(documentPath))
            {
                return;
            }
            if (documents == null)
            {
                documents = new RecentDocuments();
            }
            // Reloads record from disk, replacing what this instance held. If the file is empty,
            // the previous record stays.
            GetJsonData(documentPath);
            if (record != null && record.RecentDocument != null)
            {
                documents.Clear();
                for (int i = 0; i < record.RecentDocument.Count; i++)
                {
                    RecentDocumentData data = new RecentDocumentData()
                    {
                        Index = i + 1,
                        Label = record.RecentDocument[i],
                        Command = GetControlCommander(),
                    };
                    documents.GalleryItemDataCollection.Add(data);
                    // The check runs after the Add, so entries for i = 0 through 10 are added
                    // before the break. That gives at most eleven items, indexed 1 to 11.
                    if (i > 9)
                    {
                        break;
                    }
                }
            }
        }
       
        /// <summary>
        /// 获取命令指令
        /// </summary>
        /// <returns></returns>
        private ICommand GetControlCommander()
        {
            // Each entry gets its own command object bound to this instance's ExcuteCmd, so
            // clicking an entry raises this instance's open event.
            return new DelegateCommand<string>(ExcuteCmd);
        }

        /// <summary>
        /// 执行命令
        /// </summary>
        /// <param name="data"></param>
        private void ExcuteCmd(string data)
        {
            // Null or empty parameters are ignored, and with no handler registered the invocation
            // does nothing.
            if (!string.IsNullOrEmpty(data))
            {
                OpenCommandDelegate?.Invoke(data);
            }
        }

        /// <summary>
        /// 设置事件
        /// </summary>
        /// <param name="handle"></param>
        public void SetOpenEvent(OpenCommandHandler handle)
        {
            // This is an assignment, not +=, so a later call replaces the earlier handler instead
            // of adding to it.
            OpenCommandDelegate = handle;
        }

        /// <summary>
        /// 获取Json文件
        /// </summary>
        /// <param name="filePath"></param>
        private void GetJsonData(string filePath)
        {
            string strJson = "";
            // A missing or empty file leaves record untouched. JsonConvert returns null for a file
            // holding JSON null, and the null checks on record in the other methods cover that
            // case.
            if (FileHelper.IsExistFile(filePath))
            {
                strJson = File.ReadAllText(filePath);
            }
            if (!string.IsNullOrEmpty(strJson))
            {
                record = Newtonsoft.Json.JsonConvert.DeserializeObject<DocumentInfo>(strJson);
            }
        }

        /// <summary>
        /// 保持Json文件
        /// </summary>
        /// <param name="filePath"></param>
        private void SaveJsonData(string filePath)
        {
            // FileMode.Create truncates an existing file, so each save rewrites the whole record,
            // with its recent, inserted and replaced lists together. A failed open or write
            // surfaces as an exception to the caller.
            string strJson = Newtonsoft.Json.JsonConvert.SerializeObject(record);
            FileStream fs = new FileStream(filePath, FileMode.Create, FileAccess.Write);
            StreamWriter sw = new StreamWriter(fs);
            sw.WriteLine(strJson);
            sw.Flush();
            sw.Close();
            fs.Close();
        }

        /// <summary>
        /// 设置最近文档
        /// </summary>
        /// <param name="oldDocument"></param>
        /// <param name="newDocument"></param>
        /// <param name="path"></param>
        public void AddRecentDocument(RecentDocuments oldDocument, RecentDocuments newDocument, string path)
        {
            // The recent list is rebuilt on every call. The new path goes first with Index 1, then
            // earlier gallery entries follow in their old order, skipping the one equal to path
            // and any with an empty label.
            if (record == null)
            {
                record = new DocumentInfo();
            }
            //添加路径
            record.RecentDocument.Clear();
            int index = 1;
            if (newDocument != null && !string.IsNullOrEmpty(path))
            {
                RecentDocumentData data = new RecentDocumentData()
                {
                    Index = index++,
                    Label = path,
                    Command = GetControlCommander(),
                };
                record.RecentDocument.Add(path);
                newDocument.GalleryItemDataCollection.Add(data);
            }
            // Old entries keep their existing command objects, so they stay bound to whichever
            // DocumentOperation created them.
            if (oldDocument != null && newDocument != null && oldDocument.GalleryItemDataCollection.Count > 0)
            {
                for (int i = 0; i < oldDocument.GalleryItemDataCollection.Count; i++)
                {
                    string label = oldDocument.GalleryItemDataCollection[i].Label;
                    ICommand command = oldDocument.GalleryItemDataCollection[i].Command;
                    if (!label.Equals(path))
                    {
                        if (!string.IsNullOrEmpty(label))
                        {
                            RecentDocumentData data = new RecentDocumentData()
                            {
                                Index = index++,
                                Label = label,
                                Command = command,
                            };
                            record.RecentDocument.Add(label);
                            newDocument.GalleryItemDataCollection.Add(data);
                        }
                        // index is checked after each addition. With the new path taking Index 1,
                        // old entries get 2 through 10; the one given 10 pushes index to 11 and
                        // stops the loop, so the gallery and saved list hold at most ten paths.
                        if (index > 10)
                        {
                            break;
                        }
                    }
                }
            }
            // Nothing is written when the rebuilt list is empty, such as an empty path with no
            // earlier entries, so the file keeps its previous content.
            if (record.RecentDocument.Count > 0 && !string.IsNullOrEmpty(documentPath))
            {
                SaveJsonData(documentPath);
            }
        }

        /// <summary>
        /// 设置利用命令插入的文档
        /// </summary>
        /// <param name="strInsertedPath"></param>
        public void SetInsertedDocument(string strInsertedPath)
        {
            if (record == null)
            {
                record = new DocumentInfo();
            }
            // Only one inserted path is kept: each call replaces the previous one and then saves
            // the full record.
            record.InsertedDoc.Clear();
            record.InsertedDoc.Add(strInsertedPath);
            if (!string.IsNullOrEmpty(documentPath))
            {
                SaveJsonData(documentPath);
            }
        }

        /// <summary>
        /// 获取插入文档
        /// </summary>
        /// <returns></returns>
        public string GetInsertedDocument()
        {
            if (record == null)
            {
                return "";
            }
            if (record.InsertedDoc.Count > 0)
            {
                // Returns the single stored path, or an empty string when nothing has been set or
                // loaded.
                return record.InsertedDoc[0];
            }
            return "";
        }

        /// <summary>
        /// 设置替换文档记录
        /// </summary>
        /// <param name="strReplacedPath"></param>
        public void SetReplacedDocument(string strReplacedPath)
        {
            if (record == null)
            {
                record = new DocumentInfo();
            }
            // Like the inserted path, only the latest replaced path is kept, and the whole record
            // is saved with it.
            record.ReplacedDoc.Clear();
            record.ReplacedDoc.Add(strReplacedPath);
            if (!string.IsNullOrEmpty(documentPath))
            {
                SaveJsonData(documentPath);
            }
        }

        /// <summary>
        /// 获取替换文档记录
        /// </summary>
        /// <returns></returns>
        public string GetReplacedDocument()
        {
            if (record == null)
            {
                return "";
            }
            if (record.ReplacedDoc.Count > 0)
            {
                // Returns the single stored replaced path; with none set or loaded, the caller
                // gets an empty string.
                return record.ReplacedDoc[0];
            }
            return "";
        }

        /// <summary>
        /// 委托，标记打开文档路径
        /// </summary>
        /// <param name="name"></param>
        public delegate void OpenCommandHandler(string name);
    }
}
