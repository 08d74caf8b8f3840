/*
 * Holds the viewer frame's settings, stored as appSettings key/value strings in SViewFrame.config
 * under the application work path. Load opens that file through an ExeConfigurationFileMap,
 * creating it first by saving when it is missing, then copies the keys into properties. Save
 * writes the view control's base parameters and these properties back into the same section.
 * OCXSetConfigByJSon takes JSON from a host, pushes common and render values into the view
 * control's SViewParameters and layout flags into LayoutManager's static fields, then applies the
 * layout through LoadLayoutOptions. Save relies on the configuration that only Load opens, so Load
 * must run first.
 */
using System;
using System.IO;
using System.Configuration;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using ElviLio.Base;
using ElviLio.PluginBase;
using ElviLio.Frame.Utils;
using ElviLio.Frame;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Linq;
using ElviLio.SViewUser;

namespace ElviLio
{
    /*
     * SViewFrame参数。
     * 这个信息是收到Config配置文件获取的
     * 
     * SViewFrame控件的状态
     */

    public class SViewFrameParameter
    {
        #region 内部变量
        /// <summary>
        /// Set only by the second constructor. The FPS setter, Save and the JSON methods reach the
        /// view control and layout manager through this field.
        /// </summary>
        private SViewFrame _sViewFrame;
        /// <summary>
        /// The configuration and its appSettings section are both assigned in Load; every read and
        /// write goes through the section.
        /// </summary>
        private System.Configuration.Configuration _sviewFrameConfiguration;
        private AppSettingsSection _sviewFrameSetting;

        private bool _keepLocalFiles = true;
        public string currentVersion = "8.0.0.1";
        /// <summary>
        /// LoadLayoutOptions applies the layout only when this is non-null; this class never
        /// assigns it.
        /// </summary>
        public static string Config { get; set; }
        /// <summary>
        /// Default location, which a ConfigPath assignment before Load replaces.
        /// </summary>
        private string _configPath = SViewParameters.GetAppDefaultWorkPath() + @"\SViewFrame.config";
        private string _saveModelPath;
        private bool _rightMenuShowOrHideMen = false;

        //语言打开选项配置
        private int _internationalLang = 0;
        private int _setUpdirection = 0;
        //观察模式
        private int _observationPattern = 1;
        //协同设置
        private string _teamWorkSite = "";
        private string _teamWorkName = "";
        private string _teamWorkAccount = "";
        private string _teamWorkPassword = "";

        private int _showMode;
        private bool _allowReadMultiFile = false;
        private bool _allowOther3DFile = true;
        private bool _allowShowFPS = true;
        private bool _allowShowReadProgerss = false;
        private string _backgroundTopColor = "";
        private string _backgroundBottomColor = "";
        private int iLanguage = 0;
        #endregion

        public SViewFrameParameter()
            : base()
        {
        }

        public SViewFrameParameter(SViewFrame sViewFrame)
            : base()
        {
            this._sViewFrame = sViewFrame;
        }
        #region 基本公开变量
        /// <summary>
        /// 模型显示方式，1为自动
        /// </summary>
        public int ShowMode
        {
            get
            {
                return _showMode;
            }
            set
            {
                _showMode = value;
            }
        }
        /// <summary>
        /// 语言设置
        /// </summary>
        public int InternationalLang
        {
            get { return _internationalLang; }
            set { _internationalLang = value; }
        }
        /// <summary>
        /// 向上方向设置
        /// </summary>
        public int SetUpdirection
        {
            get { return _setUpdirection; }
            set { _setUpdirection = value; }
        }

        /// <summary>
        /// 协同网址
        /// </summary>
        public string TeamWorkSite
        {
            get { return _teamWorkSite; }
            set { _teamWorkSite = value; }
        }

        /// <summary>
        /// 用户名字
        /// </summary>
        public string TeamWorkName
        {
            // Falls back to the machine name only when the field is null; an empty string read
            // from the config is returned unchanged.
            get { return (_teamWorkName == null)?Environment.MachineName:_teamWorkName; }
            set { _teamWorkName = value; }
        }

        /// <summary>
        /// 协同设置
        /// </summary>
        public string TeamWorkAccount
        {
            get { return _teamWorkAccount; }
            set { _teamWorkAccount = value; }
        }

        /// <summary>
        /// 协同设置
        /// </summary>
        public string TeamWorkPassword
        {
            get { return _teamWorkPassword; }
            set { _teamWorkPassword = value; }
        }

        

        /// <summary>
        /// 是否保留本地文件
        /// </summary>
        public bool KeepLocalFiles
        {
            get { return _keepLocalFiles; }
            set { _keepLocalFiles = value; }
        }

        /// <summary>
        /// 要保存模型的路径
        /// </summary>
        public string SaveModelPath
        {
            get { return _saveModelPath; }
            set { _saveModelPath = value; }
        }
        /// <summary>
        /// 默认配置信息的存放路径，由外边的壳程序传递进来
        /// </summary>
        public string ConfigPath
        {
            get { return _configPath; }
            set { _configPath = value; }
        }

        /// <summary>
        /// 显示或隐藏右键菜单
        /// </summary>
        public bool RightMenuShowOrHideMen
        {
            get { return _rightMenuShowOrHideMen; }
            set { _rightMenuShowOrHideMen = value; }
        }

        /// <summary>
        /// 允许读取其他文件
        /// </summary>
        public bool AllowOther3DFile
        {
            get { return _allowOther3DFile; }
            set { _allowOther3DFile = value; }
        }

        public bool AllowReadMultiFile
        {
            get { return _allowReadMultiFile; }
            set { _allowReadMultiFile = value; }
        }

        /// <summary>
        /// 显示FPS
        /// </summary>
        public bool AllowShowFPS
        {
            get { return _allowShowFPS; }
            set
            {
                _allowShowFPS = value;
                {
                    // Besides storing the flag, the setter pushes it to the view control's DrawFPS
                    // when one exists, so loading the config updates the display straight away.
                    if (_sViewFrame.viewControl != null)
                    {
                        _sViewFrame.viewControl.DrawFPS = _allowShowFPS;
                    }
                }
            }
        }

        /// <summary>
        /// 读取
        /// </summary>
        public void Load()
        {
            string filePath = ConfigPath;
            FileInfo file = new FileInfo(filePath);
            ExeConfigurationFileMap fileMap = new ExeConfigurationFileMap();
            // Both the existence check and the mapping point at the same path, since ConfigPath
            // returns _configPath.
            fileMap.ExeConfigFilename = _configPath;
            // When the file is missing, a configuration is opened for it and saved. The file then
            // exists with the current property values, such as AllowOther3DFile and AllowShowFPS
            // true, before it is read.
            if (!file.Exists)
            {
                _sviewFrameConfiguration = ConfigurationManager.OpenMappedExeConfiguration(fileMap, ConfigurationUserLevel.None);
                if (_sviewFrameConfiguration.Sections["appSettings"] == null)
                {
                }
                else
                {
                    _sviewFrameSetting = _sviewFrameConfiguration.AppSettings;
                }
                this.Save();
            }

            // The file is opened again so the read below sees what was just saved.
            _sviewFrameConfiguration = ConfigurationManager.OpenMappedExeConfiguration(fileMap, ConfigurationUserLevel.None);

            if (_sviewFrameConfiguration.Sections["appSettings"] == null)
            {
            }
            else
            {
                _sviewFrameSetting = _sviewFrameConfiguration.AppSettings;
            }
            LoadFrameControlParameter();
        }

        /// <summary>
        /// 保存
        /// </summary>
        public void Save()
        {
            // The view control's base parameters are written into the same section before the
            // frame's own keys.
            if (_sViewFrame.viewControl != null)
            {
                _sViewFrame.viewControl.GetParameters().SaveBaseControlParameters(this._sviewFrameSetting);
            }

            SaveFrameControlParameter();

            string filePath = this._configPath;
            // Full mode writes every property, and the file goes to the path in the file map used
            // by Load.
            this._sviewFrameConfiguration.Save(ConfigurationSaveMode.Full);
        }

        

        /// <summary>
        ///显示读取进度
        /// </summary>
        public bool AllowShowReadProgerss
        {
            get { return _allowShowReadProgerss; }
            set { _allowShowReadProgerss = value; }
        }
        #endregion
        /// <summary>
        /// 读取参数
        /// </summary>
        private void LoadFrameControlParameter()
        {
            // A missing key gives the helper's default (0, "" or false), not the field
            // initializer. For example, a file without AllowShowFPS turns FPS display off even
            // though the field starts as true.
            ShowMode = GetInt(_sviewFrameSetting, "ShowMode");
            SaveModelPath = GetString(_sviewFrameSetting, "SaveModelPath");
            TeamWorkSite = GetString(_sviewFrameSetting, "TeamWorkSite");
            TeamWorkName = GetString(_sviewFrameSetting, "TeamWorkName");
            TeamWorkAccount = GetString(_sviewFrameSetting, "TeamWorkAccount");
            TeamWorkPassword = GetString(_sviewFrameSetting, "TeamWorkPassword");
            RightMenuShowOrHideMen = GetBool(_sviewFrameSetting, "RightMenuShowOrHideMen");
            // The language the ribbon and the frame's dictionaries are chosen by (ChangeLanguage).
            SViewParameters.strLanguage = InternationalLang = GetInt(_sviewFrameSetting, "internationalLanguage");

            AllowOther3DFile = GetBool(_sviewFrameSetting, "AllowOther3DFile");
            AllowReadMultiFile = GetBool(_sviewFrameSetting, "AllowReadMultiFile");
            // The key is spelled "AllowShowReadProgress", unlike the property; Save uses the same
            // key, so the value round-trips.
            AllowShowReadProgerss = GetBool(_sviewFrameSetting, "AllowShowReadProgress");
            // Assigned through the property setter, so the value also reaches the view control's
            // DrawFPS.
            AllowShowFPS = GetBool(_sviewFrameSetting, "AllowShowFPS");
        }

        /// <summary>
        /// 保存参数
        /// </summary>
        private void SaveFrameControlParameter()
        {
            // The team work keys are written first, then the frame options.
            SaveConfSetting();

            WriteOptions("RightMenuShowOrHideMen", RightMenuShowOrHideMen.ToString());
            WriteOptions("ShowMode", ShowMode.ToString());
            WriteOptions("internationalLanguage", InternationalLang.ToString());
            // A null model path is stored as an empty string.
            WriteOptions("SaveModelPath", (SaveModelPath ?? "").ToString());
            WriteOptions("AllowOther3DFile", AllowOther3DFile.ToString());
            WriteOptions("AllowReadMultiFile", AllowReadMultiFile.ToString());
            // Uses the view control's value when one exists, otherwise the stored field.
            WriteOptions("AllowShowFPS", _sViewFrame.viewControl != null ? _sViewFrame.viewControl.DrawFPS.ToString() : AllowShowFPS.ToString());
            WriteOptions("AllowShowReadProgress", AllowShowReadProgerss.ToString());
        }
        private void SaveConfSetting()
        {
            // TeamWorkName is read through its getter, so a null field is saved as the machine
            // name.
            WriteOptions("TeamWorkSite", TeamWorkSite.ToString());
            WriteOptions("TeamWorkName", TeamWorkName.ToString());
            WriteOptions("TeamWorkAccount", TeamWorkAccount.ToString());
            WriteOptions("TeamWorkPassword", TeamWorkPassword.ToString());
        }
        private void WriteOptions(string keyName, string newValue)
        {
            // Adds the key when absent, otherwise overwrites its value, so repeated saves never
            // create duplicate keys.
            if (_sviewFrameSetting.Settings[keyName] == null)
            {
                _sviewFrameSetting.Settings.Add(keyName, newValue);
            }
            else
            {
                _sviewFrameSetting.Settings[keyName].Value = newValue;
            }
        }

        /// <summary>
        /// 设置界面显示方式
        /// </summary>
        /// <param name="viewControl"></param>
        public void LoadLayoutOption(SViewFrame viewControl)
        {
            // Only refreshes the panels of the frame passed in; no stored option is read here.
            viewControl.RefreshPanel();
        }
        /// <summary>
        /// 设置菜单、工具条、面板的显示方式
        /// </summary>
        public void LoadLayoutOptions()
        {
            // Nothing happens without a frame or while Config is null. The shown and hidden states
            // come from LayoutManager's static fields, which OCXSetConfigByJSon fills.
            if (_sViewFrame != null)
            {
                if (Config != null)
                {
                    LayoutManager lm = _sViewFrame.GetLayoutManager();
                    // Returns quietly when the frame has no layout manager yet.
                    if (lm == null) { return; }
                    lm.ShowMainMenu(LayoutManager.MainMenu);
                    lm.ShowAssemblyTree(LayoutManager.AssemblyTree);
                    lm.ShowModelView(LayoutManager.ModelView);
                    lm.ShowSwearingView(LayoutManager.SwearingView);
                    lm.ShowGroupTree(LayoutManager.GroupTree);
                    lm.ShowToolbar(LayoutManager.Toolbar);
                    lm.ShowVRButton(LayoutManager.LeftToolVrButton);
                    lm.ShowMettingButton(LayoutManager.LeftToolMettingButton);
                    lm.SetRightShowAllMenu(LayoutManager.RightShowAllMenu);
                    lm.SetShowRaadProgressBar(LayoutManager.ShowReadProgressBar);
                }
            }
        }

        /// <summary>
        /// 通过JSon格式配置Config；其目的是简化外边的调用语句
        /// </summary>
        public void OCXSetConfigByJSon(string configJson)
        {
            // A null or empty string leaves every setting unchanged.
            if (string.IsNullOrEmpty(configJson)) return;

            // The host JSON holds lists named common, render and layout; only the first element of
            // each list is used.
            SViewConfig SViewConfig = JSONHelper.ParseFromJson<SViewConfig>(configJson);
            #region Common
            List<CommonConfig> common = SViewConfig.common;
            if (common != null && common.Count > 0)
            {
                // Common settings are dropped entirely when the frame has no view control.
                if (_sViewFrame.viewControl != null)
                {
                    SViewParameters pm = _sViewFrame.viewControl.GetParameters();

                    CommonConfig joCommon = common.First<CommonConfig>();
                    if (joCommon.IsConRotate != null)
                    {
                    }
                    if (joCommon.ShowMode != null)
                    {
                        // Values arrive as strings. Int32.Parse and Boolean.Parse throw on text
                        // such as "yes", which stops the rest of this method. Boolean.Parse
                        // accepts "true" and "True" alike.
                        ShowMode = Int32.Parse(joCommon.ShowMode);
                    }
                    if (joCommon.keepLocalFile != null)
                    {
                        KeepLocalFiles = Boolean.Parse(joCommon.keepLocalFile);
                    }
                    if (joCommon.PreSelected != null)
                    {
                        // If the render section also sets PreSelect, it runs later and its value
                        // wins.
                        pm.PreSelect = Boolean.Parse(joCommon.PreSelected);
                    }
                    if (joCommon.AsynLoadMesh != null)
                    {
                        pm.AsynLoadMesh = Boolean.Parse(joCommon.AsynLoadMesh);
                    }
                }
            }
            #endregion

            #region Render
            List<RenderConfig> render = SViewConfig.render;
            // The render list is applied only when it is non-empty and a view control exists.
            if (render != null && render.Count > 0 && _sViewFrame.viewControl != null)
            {
                // Like the common section, this is applied only when a view control exists.
                SViewParameters pm = _sViewFrame.viewControl.GetParameters();

                RenderConfig renderJson = render.First<RenderConfig>();
                if (renderJson.DrawDataBufferType != null)
                {
                    // Buffer type, MSAA count and GLES version are static on SViewParameters, so
                    // they are not tied to this view control's parameter object.
                    SViewParameters.SetDrawDataBufferType(Int32.Parse(renderJson.DrawDataBufferType));
                }
                if (renderJson.IsMergeFace != null)
                {
                }
                if (renderJson.IsReadEdgeFlag != null)
                {
                    pm.ReadEdge = Boolean.Parse(renderJson.IsReadEdgeFlag);
                }
                if (renderJson.IsRecalculateNormal != null)
                {
                }
                if (renderJson.IsUseLOD != null)
                {
                    pm.IsUseLod = Boolean.Parse(renderJson.IsUseLOD);
                }
                if (renderJson.RemoveMode != null)
                {
                    pm.RemoveMode = Int32.Parse(renderJson.RemoveMode);
                }
                if (renderJson.RemoveSize != null)
                {
                    pm.RemoveSize = Int32.Parse(renderJson.RemoveSize);
                }
                if (renderJson.IsShowPMI != null)
                {
                    pm.IsShowPmi = Boolean.Parse(renderJson.IsShowPMI);
                }
                if (renderJson.MsaaNum != null)
                {
                    //防锯齿匿脒，如设置4，则代表4倍抗锯齿
                    SViewParameters.MsaaNum = Int32.Parse(renderJson.MsaaNum);
                }
                if (renderJson.GLES != null)
                {
                    SViewParameters.OpenGlesVersion = Int32.Parse(renderJson.GLES);
                }
                if (renderJson.MeasureUnit != null)
                {
                    pm.MeasureUnit = Int32.Parse(renderJson.MeasureUnit);
                }
                if (renderJson.PreSelect != null)
                {
                    pm.PreSelect = Boolean.Parse(renderJson.PreSelect);
                }
                if (renderJson.BackgroundImagePath != null)
                {
                    pm.BackgroundImage = renderJson.BackgroundImagePath;
                }
            }
            else if (_sViewFrame.viewControl != null)
            {
                // Without a render list, the whole JSON is parsed again as a flat RenderConfig, so
                // top-level keys are read. For example, {"MsaaNum":"4"} sets 4x MSAA. Only this
                // branch also reads AllowShowFPS into IsShowFps.
                SViewParameters pm = _sViewFrame.viewControl.GetParameters();

                RenderConfig renderJson = JSONHelper.ParseFromJson<RenderConfig>(configJson);
                if (renderJson.DrawDataBufferType != null)
                {
                    SViewParameters.SetDrawDataBufferType(Int32.Parse(renderJson.DrawDataBufferType));
                }
                if (renderJson.IsMergeFace != null)
                {
                }
                if (renderJson.IsReadEdgeFlag != null)
                {
                    pm.ReadEdge = Boolean.Parse(renderJson.IsReadEdgeFlag);
                }
                if (renderJson.IsRecalculateNormal != null)
                {
                }
                if (renderJson.IsUseLOD != null)
                {
                    pm.IsUseLod = Boolean.Parse(renderJson.IsUseLOD);
                }
                if (renderJson.RemoveMode != null)
                {
                    pm.RemoveMode = Int32.Parse(renderJson.RemoveMode);
                }
                if (renderJson.RemoveSize != null)
                {
                    pm.RemoveSize = Int32.Parse(renderJson.RemoveSize);
                }
                if (renderJson.IsShowPMI != null)
                {
                    pm.IsShowPmi = Boolean.Parse(renderJson.IsShowPMI);
                }
                if (renderJson.MsaaNum != null)
                {
                    //防锯齿匿脒，如设置4，则代表4倍抗锯齿
                    SViewParameters.MsaaNum = Int32.Parse(renderJson.MsaaNum);
                }
                if (renderJson.GLES != null)
                {
                    SViewParameters.OpenGlesVersion = Int32.Parse(renderJson.GLES);
                }
                if (renderJson.MeasureUnit != null)
                {
                    pm.MeasureUnit = Int32.Parse(renderJson.MeasureUnit);
                }
                if (renderJson.PreSelect != null)
                {
                    pm.PreSelect = Boolean.Parse(renderJson.PreSelect);
                }
                if (renderJson.BackgroundImagePath != null)
                {
                    pm.BackgroundImage = renderJson.BackgroundImagePath;
                }
                if (renderJson.AllowShowFPS!= null)
                {
                    pm.IsShowFps = Boolean.Parse(renderJson.AllowShowFPS);
                }
            }
            #endregion
            #region Layout
            // Layout flags are written to static LayoutManager fields whether or not a view
            // control exists. TreeNodeVisible, AutoLeftToolbarWith and LeftToolbarWith are only
            // stored here; LoadLayoutOptions does not pass them on.
            List<LayoutJson> layout = SViewConfig.layout;
            if (layout != null && layout.Count > 0)
            {
                LayoutJson jsonLayout = layout.First<LayoutJson>();
                if (jsonLayout.MainMenu != null)
                {
                    LayoutManager.MainMenu = Boolean.Parse(jsonLayout.MainMenu);
                }
                if (jsonLayout.AssemblyTree != null)
                {
                    LayoutManager.AssemblyTree = Boolean.Parse(jsonLayout.AssemblyTree);
                }
                if (jsonLayout.ModelView != null)
                {
                    LayoutManager.ModelView = Boolean.Parse(jsonLayout.ModelView);
                }
                if (jsonLayout.Toolbar != null)
                {
                    LayoutManager.Toolbar = Boolean.Parse(jsonLayout.Toolbar);
                }
                if (jsonLayout.TreeNodeVisible != null)
                {
                    LayoutManager.TreeNodeVisible = Boolean.Parse(jsonLayout.TreeNodeVisible);
                }
                if (jsonLayout.AutoLeftToolbarWith != null)
                {
                    LayoutManager.AutoLeftToolbarWith = Boolean.Parse(jsonLayout.AutoLeftToolbarWith);
                }

                if (jsonLayout.LeftToolbarWith != null)
                {
                    LayoutManager.LeftToolbarWith = Int32.Parse(jsonLayout.LeftToolbarWith);
                }
                if (jsonLayout.LeftToolVrButton != null)
                {
                    LayoutManager.LeftToolVrButton = Boolean.Parse(jsonLayout.LeftToolVrButton);
                }
                if (jsonLayout.LeftToolMettingButton != null)
                {
                    LayoutManager.LeftToolMettingButton = Boolean.Parse(jsonLayout.LeftToolMettingButton);
                }
                if (jsonLayout.RightShowAllMenu != null)
                {
                    LayoutManager.RightShowAllMenu = Boolean.Parse(jsonLayout.RightShowAllMenu);
                }

                if (jsonLayout.ShowReadProgressBar != null)
                {
                    LayoutManager.ShowReadProgressBar = Boolean.Parse(jsonLayout.ShowReadProgressBar);
                }
            }
            #endregion
            // Applies the stored flags, but only when Config is non-null and the frame has a
            // layout manager.
            LoadLayoutOptions();
        }

        #region 公用方法
        /// <summary>
        /// 读
        /// </summary>
        public bool GetBool(AppSettingsSection _sviewFrameSetting, string key)
        {
            // A missing key or a null value reads as false; any other text that is not a boolean
            // throws FormatException.
            if (_sviewFrameSetting.Settings[key] == null)
            {
                return false;
            }
            else
                return bool.Parse(_sviewFrameSetting.Settings[key].Value ?? "false");
        }
        /// <summary>
        /// 读
        /// </summary>
        private int GetInt(AppSettingsSection _sviewFrameSetting, string key)
        {
            // A missing key or a null value reads as 0; text such as "abc" throws FormatException.
            if (_sviewFrameSetting.Settings[key] == null)
            {
                return 0;
            }
            else
                return int.Parse(_sviewFrameSetting.Settings[key].Value ?? "0");
        }
        /// <summary>
        /// 读
        /// </summary>
        private string GetString(AppSettingsSection _sviewFrameSetting, string key)
        {
            // Missing keys and null values both read as an empty string, never null.
            if (_sviewFrameSetting.Settings[key] == null)
            {
                return "";
            }
            else
                return _sviewFrameSetting.Settings[key].Value ?? "";
        }
        #endregion

        /// <summary>
        /// Shows the raw JSON in a message box, then calls the layout manager directly, without the
        /// static fields or the Config check. Only the exact lowercase string "true" shows a pane;
        /// "false", "True" or a missing key leaves that pane as it was, and nothing is hidden.
        /// </summary>
        public void OCXSetLayoutByJSon(string layoutJson)
        {
            LayoutManager lm = _sViewFrame.GetLayoutManager();
            LayoutJson LayoutJson = JSONHelper.ParseFromJson<LayoutJson>(layoutJson);

            SViewUtility.MyMessageBox("传入的Json字符串为："+ layoutJson);

            if (LayoutJson.MainMenu == "true")
            {
                lm.ShowMainMenu(true);
            }
            if (LayoutJson.AssemblyTree == "true")
            {
                lm.ShowAssemblyTree(true);
            }
            if (LayoutJson.ModelView == "true")
            {
                lm.ShowModelView(true);
            }
            if (LayoutJson.Toolbar == "true")
            {
                lm.ShowToolbar(true);
            }
        }
    }
}
