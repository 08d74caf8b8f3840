/*
 * Hosts the stereo view control and feeds files into it. The Open menu shows a multi-select dialog
 * and checks the extension of the first chosen file, then passes on every chosen path. Paths to
 * .svp packages are unzipped into a cache folder for each package and swapped in place for the
 * first supported model file found there. The view control opens the result only when exactly one
 * path remains. Key handlers forward each key press to the view control, and they turn its
 * multi-select and frame-select flags on while Ctrl is held and off again on release.
 */
using ElviLio.Base;
using ElviLio.Base.Utils;
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using UnDoCLI;
using ElviLio.SViewExtension.UserDefinedAttribute;
using Ionic.Zip;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using ElviLio.Frame.Utils;

namespace ElviLio.Frame
{
    public partial class ActiveStereoFrame : UserControl
    {
        /// <summary>
        /// Starts as null; GetLayoutManager hands out this field as it stands and does not assign
        /// it.
        /// </summary>
        private LayoutManager layoutManager = null;
        /// <summary>
        /// Paths of the latest open request. OpenFileDlgOk stores the dialog's array here,
        /// OpenFileCor reads it back for unzipping and opening, and OpenFile replaces it with the
        /// array it is given.
        /// </summary>
        private string[] readPaths;

        public ActiveStereoFrame()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 获取布局配置管理器
        /// </summary>
        public LayoutManager GetLayoutManager()
        {
            if (this.layoutManager == null)
            {
                
            }
            return this.layoutManager;
        }

        /// <summary>
        /// MouseMove
        /// </summary>
        public void Window_MouseMove(object sender, MouseEventArgs e)
        {
            
        }

        public void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            
        }

        public void Window_MouseUp(object sender, MouseButtonEventArgs e)
        {

        }

        public void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // The view control gets every key first, so its own handling also runs for F, Ctrl,
            // F12, Escape and T before the checks below.
            this.viewControl.SViewBaseControlKeyDown(sender, e);
            if (e.Key == Key.F)
            {
                
            }
            else if ((e.Key == Key.LeftCtrl) || (e.Key == Key.RightCtrl))
            {
                // Both flags stay set until Window_KeyUp sees a Ctrl key released. The left and
                // right keys share them, so releasing either one clears them even while the other
                // is still held.
                this.viewControl.IsMultiSelect = true;
                this.viewControl.IsFrameSelect = true;
            }
            else if (e.Key == Key.F12)
            {
                Window window = Window.GetWindow(this);
                if (window.WindowStyle == WindowStyle.SingleBorderWindow)
                {
                    
                }
                
            }
            else if (e.Key == Key.Escape)
            {
                Window window = Window.GetWindow(this);
                if (window.WindowStyle == WindowStyle.None)
                {
                    
                }
            }
            else if (e.Key == Key.T)
            {
                
            }
        }

        public void Window_KeyUp(object sender, KeyEventArgs e)
        {
            if ((e.Key == Key.LeftCtrl) || (e.Key == Key.RightCtrl))
            {
                this.viewControl.IsMultiSelect = false;
                this.viewControl.IsFrameSelect = false;
            }
        }

        public void CloseControl()
        {
            // Only stops the view control's rendering; the readPaths field and any extracted cache
            // folders are left as they are.
            this.viewControl.StopRender();
        }

        private void Frame_Unload(object sender, RoutedEventArgs e)
        {
            
        }

        private void UserControl_MouseUp(object sender, MouseButtonEventArgs e)
        {
            
        }

        private void menu_DragEnter(object sender, System.Windows.DragEventArgs e)
        {
            
        }

        /// <summary>
        /// 文件菜单处理函数
        /// </summary>
        private void menuOpen_Click(object sender, RoutedEventArgs e)
        {
            // A WinForms dialog used from WPF. Multiselect lets several files come back, but
            // OpenFile opens something only when exactly one path is given.
            System.Windows.Forms.OpenFileDialog fileDialog = new System.Windows.Forms.OpenFileDialog();
            fileDialog.Filter = GetOpenModelType();
            fileDialog.Multiselect = true;
            fileDialog.RestoreDirectory = true;
            fileDialog.FilterIndex = 1;
            // Any result other than Cancel goes on to OpenFileDlgOk.
            if (fileDialog.ShowDialog() != System.Windows.Forms.DialogResult.Cancel)
            {
                // SafeFileName is the first selected file's name without its folder. Only this
                // name decides the extension check, while FileNames carries the full paths of all
                // selected files.
                string savePath = fileDialog.SafeFileName;
                string selectPath = fileDialog.FileName;
                string[] savePaths = fileDialog.FileNames;
                OpenFileDlgOk(savePath, selectPath, savePaths);
            }
        }

        private void OpenFileDlgOk(string file_name, string file_path, string[] file_names)
        {
            // The extension runs from the last dot to the end, dot included: "house.SVP" gives
            // ".SVP", which the case-insensitive checks below accept.
            string extension = file_name.Substring(file_name.LastIndexOf("."), file_name.Length-file_name.LastIndexOf("."));
            if (extension.Equals(".svlx", StringComparison.CurrentCultureIgnoreCase) ||
                extension.Equals(".svl", StringComparison.CurrentCultureIgnoreCase) ||
                extension.Equals(".svp", StringComparison.CurrentCultureIgnoreCase) ||
                extension.Equals(".obj", StringComparison.CurrentCultureIgnoreCase) ||
                extension.Equals(".3ds", StringComparison.CurrentCultureIgnoreCase) ||
                extension.Equals(".stl", StringComparison.CurrentCultureIgnoreCase))
            {
                // The array is stored before OpenFileCor is called because OpenFileCor works on
                // this field, not on its argument.
                readPaths = file_names;
                OpenFileCor(file_names);
            }
            else
            {
                // Unsupported extension: no file is opened, and a toast with the ErrorFile text
                // appears at the bottom right.
                string tips = ControlResource.FindString("ErrorFile");
                UIHelper.ShowInfo(this, (string)Application.Current.FindResource("MsgInfo"), tips, netoaster.ToasterPosition.ApplicationBottomRight, netoaster.ToasterAnimation.SlideInFromRight, 10d);
            }
        }

        public void OpenFileCor(String[] readPaths)
        {
            // Unzipping must come first: it rewrites .svp entries of the array in place to model
            // file paths, and OpenFile then stores and opens that same array.
            UnzipSvp(this.readPaths);
            OpenFile(this.readPaths);
        }

        public void UnzipSvp(string[] rPath)
        {
            // Each element is checked on its own; paths that are not .svp pass through unchanged.
            for (int i = 0; i < rPath.Length; i++)
            {
                string savePath = rPath[i];
                FileInfo fileInfo = new FileInfo(savePath);
                string exnetsion = fileInfo.Extension;
                // ToLower lets ".SVP" and ".Svp" match as well.
                if (exnetsion.ToLower().Equals(".svp"))
                {
                    // The cache folder is named after the whole package file name, extension
                    // included, e.g. CacheDirectory + "house.svp", and the package's key. A changed
                    // or different file with the same name gets its own folder.
                    string saveFilePath = SViewUtility.CacheDirectory + fileInfo.Name + "_" + SViewFrame.GetSvpCacheKey(fileInfo);
                    //判断目录是否存在
                    if (!Directory.Exists(saveFilePath))
                    {
                        //开始读取压缩包
                        string svplFilePath = fileInfo.FullName;
                        // Extraction happens only when the cache folder is missing; an existing
                        // folder is reused without reading the package again.
                        string svplDirPath = saveFilePath;
                        // Entry names are decoded with the system's default encoding.
                        using (ZipFile zip = ZipFile.Read(svplFilePath, new ReadOptions { Encoding = System.Text.Encoding.Default}))
                        {
                            foreach (ZipEntry zipEntry in zip)
                            {
                                // Entries whose path would resolve outside the cache folder, such
                                // as "../x.obj", are skipped and not written.
                                if (!IsEntryInsideDirectory(svplDirPath, zipEntry.FileName))
                                    continue;
                                // OverwriteSilently replaces any file already at an entry's target
                                // without asking.
                                zipEntry.Extract(svplDirPath, ExtractExistingFileAction.OverwriteSilently);
                            }
                        }
                    }
                    // Runs whether or not extraction just happened, so a folder left from an
                    // earlier open is searched the same way.
                    DirectoryInfo TheFolder = new DirectoryInfo(saveFilePath);
                    //判断目录下是否存在模型文件
                    var directory = TheFolder.EnumerateFiles("*.*", SearchOption.AllDirectories).Where(f => SViewUtility.SupportFileExtensions.Contains(f.Extension.ToLower()));
                    // The query is run again by each Count and First call, walking the folder each
                    // time. When no supported file is found, rPath[i] keeps the .svp path.
                    if (directory.Count() > 0)
                    {
                        // With several models, a message box warns that only the first is loaded;
                        // which file counts as first follows the enumeration order.
                        if (directory.Count() > 1)
                        {
                            //若模型个数大于1， 则提示用户只能加载第一个模型
                            string message = ControlResource.FindString("svpFileFirst");
                            SViewUtility.MyMessageBox(message);
                        }
                        FileInfo file = directory.First();
                        // Writes into the caller's array, so the caller now sees the model path
                        // where the package path was.
                        rPath[i] = file.FullName;
                    }
                }
            }
        }

        private static bool IsEntryInsideDirectory(string baseDir, string entryName)
        {
            // Both paths are made absolute so that parts such as ".." are resolved before the
            // comparison.
            string basePath = Path.GetFullPath(baseDir);
            // The trailing separator keeps a sibling such as "C:\cache\ab\x" from passing as
            // inside "C:\cache\a".
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                basePath += Path.DirectorySeparatorChar;
            string targetPath = Path.GetFullPath(Path.Combine(basePath, entryName));
            // Case-insensitive compare. Base "C:\cache\a\" with entry "m\x.obj" gives
            // "C:\cache\a\m\x.obj", which is true; entry "..\x.obj" gives "C:\cache\x.obj", which
            // is false.
            return targetPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        public void OpenFile(string[] readPaths)
        {
            // Stored even when nothing gets opened below.
            this.readPaths = readPaths;
            // With two or more paths, or none, the view control is not called at all.
            if (readPaths.Length == 1)
            {
                viewControl.OpenFile(new ReadParameter(readPaths[0]));
            }
        } 
        
        private string GetOpenModelType()
        {
            // The resource string is used directly as the dialog's Filter, so it must follow the
            // "label|pattern" filter syntax.
            string allstyle = ControlResource.FindString("SelectModelAllStyle");

            return allstyle;
        }


        private void menuOpen_AsynClick(object sender, RoutedEventArgs e)
        {

        }

        private void menuSample_Click(object sender, RoutedEventArgs e)
        {
            
        }

        private void menuClose_Click(object sender, RoutedEventArgs e)
        {
            
        }

        private void menuScreenShot_Click(object sender, RoutedEventArgs e)
        {
            
        }        


        private void menuSave_Click(object sender, RoutedEventArgs e)
        {
            
        }

        private void menuSaveAs_Click(object sender, RoutedEventArgs e)
        {            
        }
                

        private void menuShareModel_Click(object sender, RoutedEventArgs e)
        {
            
        }       

        private void menuOptions_Click(object sender, RoutedEventArgs e)
        {
            
        }

        private void menuQuit_Click(object sender, RoutedEventArgs e)
        {
            
        }
        

        /// <summary>
        /// 查看菜单处理函数
        /// </summary>
        private void menuFullScreen_Click(object sender, RoutedEventArgs e)
        {

        }

        private void menuAssemblytree_Click(object sender, RoutedEventArgs e)
        {
            
        }

        private void menuModelView_Click(object sender, RoutedEventArgs e)
        {
            
        }

        private void menuModelSwearing_Click(object sender, RoutedEventArgs e)
        {
            
        }

        private void menuModellLayer_Click(object sender, RoutedEventArgs e)
        {
            
        }      

        private void menuCloudModelLibrary_Click(object sender, RoutedEventArgs e)
        {
            
        }

        /// <summary>
        /// 帮助菜单处理函数
        /// </summary>
        private void menuHelp_Click(object sender, RoutedEventArgs e)
        { 
            
        }

        private void menuUpdate_Click(object sender, RoutedEventArgs e)
        {
            
        }       

        private void menuActivate_Click(object sender, RoutedEventArgs e)
        {
            
        }

        private void menuAbout_Click(object sender, RoutedEventArgs e)
        {
            
        }

        private void viewControl_Loaded(object sender, RoutedEventArgs e)
        {
            
        }



        //工具栏处理函数
        private void buttonHome_Click(object sender, RoutedEventArgs e)
        {
            
        }

        private void buttonAssemblyView_Click(object sender, RoutedEventArgs e)
        {
            
        }

        private void buttonDisplay_Click(object sender, RoutedEventArgs e)
        {
            
        }

        private void buttonWalkthrough_Click(object sender, RoutedEventArgs e)
        {
            
        }

        private void buttonVR_Click(object sender, RoutedEventArgs e)
        {
            
        }

        private void buttonConference_Click(object sender, RoutedEventArgs e)
        {
            
        }

        private void buttonFullScreen_Click(object sender, RoutedEventArgs e)
        {
            
        }

        private void buttonExplosion_Click(object sender, RoutedEventArgs e)
        {
            
        }        
    }
}
