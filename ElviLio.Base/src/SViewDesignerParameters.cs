/*
 * Holds one control's viewing, rendering, animation, annotation and loading options, and persists
 * them to an appSettings configuration file. Many setters push the new value to the native M3DCLI
 * parameter store or to the control as soon as it is set. Startup runs in stages: a static loader
 * picks or refreshes the user's config file, copying the default from the application folder when
 * needed, and reads the shared values; the constructor applies setDefault; Load then reads the
 * per-instance values and rebuilds the property table and both seal lists.
 * SaveBaseControlParameters writes everything back into the configuration object that
 * LoadParameters opened, raises the signet callback, and rewrites the property and seal files.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using System.Xml;
using ElviLio.Base.Extern;
using System.Windows.Media;
using M3DCLI;

namespace ElviLio.Base
{
    /// <summary>
    /// Each option is a field plus a property. Setters that call setNativeParameter or an
    /// SParameters method take effect in the native layer at once. Plain setters only store the
    /// value until it is saved. Several setters call into the control, so a control has to be
    /// assigned before those properties are set.
    /// </summary>
    public class SViewDesignerParameters
    {
        /// <summary>
        /// Signature of the callback raised near the end of SaveBaseControlParameters; it receives
        /// the control this object holds.
        /// </summary>
        public delegate void SignetUILoadedHandle(SViewControl sviewcontrol);

        protected event SignetUILoadedHandle SignetUILoadedEvent;

        /// <summary>
        /// Assigns with '=', so it replaces the single stored handler rather than adding another.
        /// Passing null removes the handler, and SaveBaseControlParameters then skips the call.
        /// </summary>
        public void SetSignetLoadingHander(SignetUILoadedHandle function)
        {
            SignetUILoadedEvent = function;
        }

        /// <summary>
        /// Full path of the property table file in the user's Personal folder. LoadPropertyConfig
        /// seeds this file from the application folder when it is absent, and SavePropertyConfig
        /// overwrites it.
        /// </summary>
        private string propertyCfg = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), @"TalraTo\SView Designer\SViewDesignerProperty.cfg");
        /// <summary>
        /// Starts as the Personal folder root. setFilePath turns it into the full path of
        /// SealsData.xml, and Load resets it to the root before that happens.
        /// </summary>
        private string sealsCfg = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        /// <summary>
        /// Same lifecycle as sealsCfg, but for SealsData_3D.xml. setFilePath appends to this
        /// field's current value, so the field must hold the bare root when setFilePath is entered;
        /// Load resets it for that reason.
        /// </summary>
        private string sealsCfg_3D = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        /// <summary>
        /// Folder holding the 2D seal images, built by setFilePath. GetSealData combines each
        /// seal's Path attribute onto it, and SaveSealConfig creates the folder if it is missing.
        /// </summary>
        public string sealPath;
        public string sealPath_3D;
        #region 静态变量
        /// <summary>
        /// Path of the appSettings file, shared by all instances. LoadStaticParameters or
        /// LoadStaticSViewParameters sets it. LoadParameters, LoadLauguageParameter and the save
        /// all read it, so one of the static loaders has to run first.
        /// </summary>
        private static string _configPath = null;
        //语言类型,0中文1英文
        private static int _strLanguage = 0;
        //默认布局
        private static bool _defaultlayout = true;
        /// <summary>
        /// Shared edit mode. LoadBaseControlStaticParameter and setDefault both set it back to
        /// Designer, so a mode written to the file is not restored by the loaders here.
        /// </summary>
        private static EditMode _DesignerMode = EditMode.Designer;
        //渲染类型
        public enum DrawMode
        {
            /// <summary>
            /// These numbers go to SetDrawMode as plain ints and come back from GetDrawMode. No
            /// member has the value 2, so a RenderMode of 2 casts to an unnamed DrawMode that none
            /// of the SetInitStatus branches match.
            /// </summary>
            Solid = 0,
            Transparent = 1,
            Wire = 3,
            BoundaryLine = 4,//加黑色外边线
            Triline = 5,
            Opaque = 6
        };

        //编辑模式
        public enum EditMode
        {
            /// <summary>
            /// The static DesignerMode holds one of these values. SaveBaseControlParameters writes
            /// it by name, for example 'Designer', not by number.
            /// </summary>
            Designer = 0,
            View = 1,
            Animation = 2,
            Story = 3
        }
        #endregion

        #region 属性
        /// <summary>
        /// The control that display setters forward to. The setters of IsPreview, IsMultiSelect,
        /// FieldSize and GlobalEffect use it without a null check, while most other setters use
        /// '?.'.
        /// </summary>
        private SViewControl _sViewControl;
        //是否显示样例模型
        private bool _bExampleFile = true;
        //是否网络下载文件
        private bool _bNetWorkDownLoad = true;
        //设置文件配置存放路径
        public static string ConfigPath { get => _configPath; set => _configPath = value; }
        /// <summary>
        /// Reads AppDomain.CurrentDomain.BaseDirectory on the first call and caches it in a static
        /// field. The default .cfg files are found by appending a file name to this folder.
        /// LoadBaseControlStaticParameter sends the folder to the native side as
        /// 'app_default_work_path'.
        /// </summary>
        public static string GetAppDefaultWorkPath()
        {
            return _appDefaultWorkPath ?? (_appDefaultWorkPath = AppDomain.CurrentDomain.BaseDirectory);
        }

        private static string _appDefaultWorkPath;
        public SViewControl SViewControl { get => _sViewControl; set => _sViewControl = value; }

        public bool bExampleFile { get => _bExampleFile; set => _bExampleFile = value; }

        public bool bNetWorkDownLoad { get => _bNetWorkDownLoad; set => _bNetWorkDownLoad = value; }
        //网络加载地址
        public string strNetWorkDownLoadAddress
        {
            get => _strNetWorkDownLoadAddress;
            set => _strNetWorkDownLoadAddress = value;
        }
        private string _strNetWorkDownLoadAddress;
        //预览开关
        public bool IsPreview
        {
            get
            {
                return _IsPreview;
            }
            set
            {
                // Mirrored onto the control's IsPreSelect flag. setDefault sets IsPreview to
                // false, which runs this line, so the constructor needs a non-null control.
                _IsPreview = value;
                _sViewControl.IsPreSelect = value;
            }
        }
        private bool _IsPreview;

        //框选开关
        public bool IsMultiSelect
        {
            get
            {
                return _isMultiSelect;
            }
            set
            {
                // Mirrored onto the control without a null check. setDefault does not set this
                // flag, so it first reaches the control when LoadBaseControlParameters runs.
                _isMultiSelect = value;
                _sViewControl.IsMultiSelect = value;
            }
        }
        private bool _isMultiSelect;
        //高亮颜色
        private System.Windows.Media.Color _highLightColor = System.Windows.Media.Color.FromArgb(255, 255, 0, 0);
        public System.Windows.Media.Color HighLightColor { get => _highLightColor; set => _highLightColor = value; }
        //背景颜色
        private System.Windows.Media.Color _backgroudColor = System.Windows.Media.Color.FromArgb(255, 220, 220, 220);
        public System.Windows.Media.Color BackgroudColor { get => _backgroudColor; set => _backgroudColor = value; }

        /// <summary>
        /// Sets the top colour in SParameters first. When a control exists, it then repaints the
        /// gradient using the current bottom colour. Setting top and then bottom therefore pushes
        /// the gradient to the control twice.
        /// </summary>
        public SyriNex.Color BackgroudTopColor
        {
            get => _backgroundTopColor;
            set
            {
                _backgroundTopColor = value;
                M3DCLI.SParameters.SetBackgroudTopColor(value);
                if (SViewControl != null)
                {
                    SViewControl.SetBackgroundColor(BackgroudTopColor, BackgroudBottomColor);
                }

            }
            
        }
        /// <summary>
        /// Both gradient defaults are float channels in r, g, b, a order, the same order used by
        /// the BackgroundTopColor and BackgroundBottomColor keys in the file.
        /// </summary>
        private SyriNex.Color _backgroundTopColor = new SyriNex.Color(0.25f, 0.63f, 1.0f, 1f);

        /// <summary>
        /// Unlike the top colour, this setter does not call SParameters. It only repaints through
        /// the control, passing both colours.
        /// </summary>
        public SyriNex.Color BackgroudBottomColor
        {
            get => _backgroundBottomColor;
            set
            {
                _backgroundBottomColor = value;
                if (SViewControl != null)
                {
                    SViewControl.SetBackgroundColor(BackgroudTopColor, BackgroudBottomColor);
                }
            }
        }
        private SyriNex.Color _backgroundBottomColor = new SyriNex.Color(0.88f, 0.96f, 1.0f, 1f);
        //坐标显示
        private bool _coordinate = true;

        /// <summary>
        /// Writes the same native key, 'useGroundGrid', as UseGroundGrid further down. Whichever of
        /// the two setters runs last decides the native value, while each keeps its own field.
        /// </summary>
        public bool IsShowGrid
        {
            get => _isShowGrid;
            set
            {
                _isShowGrid = value;
                setNativeParameter("useGroundGrid", IsShowGrid);
            }
        }
        private bool _isShowGrid;

        public bool UseBackImage
        {
            get
            {
                return _useBackImage;
            }
            set
            {
                // The control is switched first, then SetBackgroudImage reapplies the file.
                // Turning the flag off does not clear the stored name, so turning it back on
                // reapplies the same image.
                _useBackImage = value;
                SViewControl?.SetBackgroundUseImage(value);
                SetBackgroudImage();
            }
        }
        private bool _useBackImage;

        public string BackgroundImage
        {
            get
            {
                return _backgroundImage;
            }
            set
            {
                _backgroundImage = value;
                // Setting the name while UseBackImage is false stores it without effect. The image
                // is applied once the flag becomes true, so the two can be set in either order.
                SetBackgroudImage();
            }
        }
        private string _backgroundImage;

        /// <summary>
        /// Hands an image to the control only when three things hold: the flag is on, a name is
        /// set, and the file exists in the BackgroundImg folder for this bitness. Otherwise it does
        /// nothing and the control keeps its previous background.
        /// </summary>
        private void SetBackgroudImage()
        {
            //背景使用图片并且文件存在
            if (UseBackImage && !string.IsNullOrEmpty(_backgroundImage))
            {
                string relativeDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                string is64 = Environment.Is64BitProcess ? "64" : "32";
                // Example: in a 64-bit process with the name 'sky.png', this builds
                // Personal\<designer folder>\64\BackgroundImg\sky.png. A 32-bit process looks
                // under 32 instead, so each bitness reads its own image folder.
                string imgFile = Path.Combine(Path.Combine(relativeDirectory, @"TalraTo\SView Designer", is64, @"BackgroundImg"), _backgroundImage);
                FileInfo backFile = new FileInfo(imgFile);
                if (backFile.Exists)
                {
                    SViewControl?.SetBackgroundImage(imgFile, 0);
                }
            }
        }
        public bool UseSkybox
        {
            get
            {
                return _useSkybox;
            }
            set
            {
                _useSkybox = value;
                // The control switch and SetSkybox run before the native 'UseSkybox' key is
                // written. SkyboxName follows the same order with its 'SkyboxName' key.
                SViewControl?.SetBackgroundUseSkybox(value);
                SetSkybox();
                setNativeParameter("UseSkybox", UseSkybox);
            }
        }
        private bool _useSkybox;

        public string SkyboxName
        {
            get
            {
                return _skyboxName;
            }
            set
            {
                _skyboxName = value;
                SetSkybox();
                setNativeParameter("SkyboxName", SkyboxName);
            }
        }
        private string _skyboxName;

        /// <summary>
        /// Unlike the image and watermark helpers, this uses the skybox name directly as a
        /// directory path, not inside a per-bitness folder. A relative name resolves against the
        /// process's current directory.
        /// </summary>
        private void SetSkybox()
        {
            //背景使用天空盒并且目录存在
            if (UseSkybox && !string.IsNullOrEmpty(_skyboxName))
            {
                // Only the directory's existence is checked. Its contents are left to the
                // control's SetSkybox.
                var dir = new DirectoryInfo(_skyboxName);
                if (dir.Exists)
                {
                    SViewControl?.SetSkybox(_skyboxName);
                }
            }
        }

        /// <summary>
        /// Sent to the native 'showAxis' key as lowercase 'true' or 'false' through the bool
        /// overload of setNativeParameter.
        /// </summary>
        public bool Coordinate
        {
            get => _coordinate;
            set
            {
                _coordinate = value;
                setNativeParameter("showAxis", _coordinate);

            }
        }
        //混合水印使用
        /// <summary>
        /// 已使用水印
        /// </summary>
        public bool UseWaterMark
        {
            get
            {
                return _useWaterMark;
            }
            set
            {
                _useWaterMark = value;
                // Same pattern as UseBackImage: switch the control's watermark flag, then reapply
                // the file through SetWaterMark.
                SViewControl?.SetBackgroundUseWaterMark(value);
                SetWaterMark();
            }
        }
        private bool _useWaterMark;
        /// <summary>
        /// 水印图片路径
        /// </summary>
        public string WaterMarkFile
        {
            get
            {
                return _waterMarkFile;
            }
            set
            {
                _waterMarkFile = value;
                SetWaterMark();
            }
        }
        private string _waterMarkFile;

        /// <summary>
        /// Looks for the watermark in a WatermarkImg folder next to BackgroundImg, for example
        /// Personal\&lt;designer folder&gt;\32\WatermarkImg\mark.png in a 32-bit process. The path
        /// goes to the control only if that file exists.
        /// </summary>
        private void SetWaterMark()
        {
            //使用水印并且文件存在
            if (UseWaterMark && !string.IsNullOrEmpty(_waterMarkFile))
            {
                string relativeDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                string is64 = Environment.Is64BitProcess ? "64" : "32";
                string imgFile = Path.Combine(Path.Combine(relativeDirectory, @"TalraTo\SView Designer", is64, @"WatermarkImg"), _waterMarkFile);
                FileInfo backFile = new FileInfo(imgFile);
                if (backFile.Exists)
                {
                    SViewControl?.SetBackgroundWaterMark(imgFile, 0);

                }
            }
        }
        //帧速率显示
        private bool _browseframe;

        public bool Browseframe
        {
            get => _browseframe;
            set
            {
                _browseframe = value;
                setNativeParameter("showFPS", _browseframe);
            }
        }
        //显示包围盒
        private bool _showBoundingBox;

        public bool ShowBoundingBox
        {
            get => _showBoundingBox;
            set
            {
                _showBoundingBox = value;
                setNativeParameter("showModelBox", _showBoundingBox);
            }
        }
        //渲染类型
        private int _renderMode;

        /// <summary>
        /// The value is cast to DrawMode, so it is expected to be one of that enum's numbers.
        /// setDefault starts it at Solid (0).
        /// </summary>
        public int RenderMode
        {
            get => _renderMode;
            set
            {

                _renderMode = value;
                // SetInitStatus runs after the field is updated but before the new mode is
                // applied. It can switch the control to an intermediate mode, which the next line
                // then replaces with the requested one.
                SetInitStatus();
                SViewControl?.SetDrawMode(_renderMode);
            }
        }

        /// <summary>
        /// Picks an intermediate draw mode from the mode being left and the mode requested. Wire to
        /// Transparent or Triline goes through Solid. Leaving Triline reapplies Triline first,
        /// whatever is requested. Transparent to any other mode goes through Opaque. Any other
        /// pair, such as Solid to Wire, adds no step.
        /// </summary>
        private void SetInitStatus()
        {
            // Read from the control before the new mode is applied, so this is the mode being
            // left.
            DrawMode last = (DrawMode)SViewControl?.GetDrawMode();
            DrawMode current = (DrawMode)_renderMode;
            //两次切换线框图模式需要设置为初始渲染类型，因opengl切换。
            if ((last == DrawMode.Wire && (current == DrawMode.Triline|| current == DrawMode.Transparent))) 
            {
                //保存设计参数渲染类型
                SViewControl?.SetDrawMode((int)DrawMode.Solid);
            }
            //两次切换线框图模式需要设置为初始渲染类型，因opengl切换。
            else if (last == DrawMode.Triline)
            {
                //保存设计参数渲染类型
                SViewControl?.SetDrawMode((int)DrawMode.Triline);
            }
            //两次切换线框图模式需要设置为初始渲染类型，因opengl切换。
            else if (last == DrawMode.Transparent)
            {
                // Requesting Transparent while already Transparent skips the Opaque step, so
                // repeating that mode adds nothing here.
                if (current != DrawMode.Transparent)
                {
                    //保存设计参数渲染类型
                    SViewControl?.SetDrawMode((int)DrawMode.Opaque);
                }
            }
        }
        //抗锯齿
        private int _antialiasing = 4;

        /// <summary>
        /// The setter only stores the count. The count reaches the native layer through SetMsaaNum
        /// in LoadBaseControlParameters, so a change made here is passed on only when that loader
        /// runs again.
        /// </summary>
        public int Antialiasing
        {
            get => _antialiasing;
            set
            {
                _antialiasing = value;
            }
        }

        /// <summary>
        /// 搜索高亮所有(1模型 2树形结构)
        /// </summary>
        public bool IsSearchAllHighlight
        {
            get
            {
                return _isSearchAllHighlight;
            }
            set
            {
                _isSearchAllHighlight = value;
            }
        }
        private bool _isSearchAllHighlight;
        /// <summary>
        /// 显示组件内部
        /// </summary>
        public bool IsShowPartsInside
        {
            get
            {
                return _isShowPartsInside;
            }

            set
            {
                _isShowPartsInside = value;
            }
        }
        private bool _isShowPartsInside;

        //半透明
        private bool _isSemiTrans = true;

        public bool IsSemiTrans
        {
            get => _isSemiTrans;
            set => _isSemiTrans = value;
        }

        /// <summary>
        /// Static, so it is shared by all instances. In setFilePath, 0 selects the 'Seals' folders
        /// and any other value the English ones. It is read from the file by the static loaders,
        /// not by LoadBaseControlParameters.
        /// </summary>
        public static int strLanguage { get => _strLanguage; set => _strLanguage = value; }

        //鼠标设置
        private int _strMouseStyle;

        public int strMouseStyle
        {
            get { return _strMouseStyle; }
            set { _strMouseStyle = value; }
        }


        /// <summary>
        /// log3d输出方式
        /// </summary>
        public int LogOutputMode
        {
            set
            {
                _logOutputMode = value;
            }
            get
            {
                return _logOutputMode;
            }
        }
        /// <summary>
        /// LogOutputMode and LogLevel are only stored and persisted here. setDefault assigns the
        /// same 2 and 1 as these initialisers.
        /// </summary>
        private int _logOutputMode = 2;
        /// <summary>
        /// log3d输出等级
        /// </summary>
        public int LogLevel
        {
            set
            {
                _logLevel = value;
            }
            get
            {
                return _logLevel;
            }
        }
        private int _logLevel = 1;
        /// <summary>
        /// 是否只加载紧凑型模型
        /// </summary>
        public bool OnlyLoadAssy
        {
            get
            {
                return _onlyLoadAssy;
            }
            set
            {
                _onlyLoadAssy = value;
            }
        }
        private bool _onlyLoadAssy;

        /// <summary>
        /// 是否读取附加属性信息1读取0不读取
        /// </summary>
        public bool LoadExternInfo
        {
            get
            {
                return _loadExternInfo;
            }
            // This flag and the three loading flags below each forward to their own SParameters
            // setter. Their initial true values reach the native side only when a setter runs,
            // which setDefault does.
            set
            {
                _loadExternInfo = value;
                M3DCLI.SParameters.SetLoadExternInfo(_loadExternInfo);
            }
        }
        private bool _loadExternInfo = true;
        /// <summary>
        /// 是否读取模型边界信息1读取0不读取
        /// </summary>
        public bool LoadBoundaryLine
        {
            get
            {
                return _loadBoundaryLine;
            }
            set
            {
                _loadBoundaryLine = value;
                M3DCLI.SParameters.SetReadEdgeFlag(_loadBoundaryLine);

            }
        }
        private bool _loadBoundaryLine = true;
        /// <summary>
        /// 是否读取模型注释信息1读取0不读取
        /// </summary>
        public bool LoadPMI
        {
            get
            {
                return _loadPMI;
            }
            set
            {
                _loadPMI = value;
                M3DCLI.SParameters.SetUsePmiData(_loadPMI);
            }
        }
        private bool _loadPMI = true;
        /// <summary>
        /// 是否读取模型视角信息1读取0不读取
        /// </summary>
        public bool LoadView
        {
            get
            {
                return _loadView;
            }
            set
            {
                _loadView = value;
                M3DCLI.SParameters.SetUseModelViewData(_loadView);
            }

        }
        private bool _loadView = true;
        /// <summary>
        /// 动画播放速度
        /// </summary>
        public float PlaySpeed
        {
            get
            {

                return _playSpeed;
            }
            // PlaySpeed and the animation options after it are plain stored values. They are read
            // from and written to the configuration file, and no code in this class passes them
            // anywhere else.
            set
            {
                _playSpeed = value;


            }
        }
        private float _playSpeed = 1.0f;
        /// <summary>
        /// 碰撞显示时间
        /// </summary>
        public float CollisionDelay
        {
            get
            {

                return _collisionDelay;
            }
            set
            {
                _collisionDelay = value;

            }
        }
        private float _collisionDelay = 10;
        /// <summary>
        /// 碰撞后停止
        /// </summary>
        public bool IsStopPlayAfterCollision
        {
            get
            {
                return _isStopPlayAfterCollision;
            }

            set
            {
                _isStopPlayAfterCollision = value;
            }
        }
        private bool _isStopPlayAfterCollision;
        /// <summary>
        /// 显示轨迹
        /// </summary>
        public bool IsShowTrochoid
        {
            get
            {
                return _isShowTrochoid;
            }
            set
            {
                _isShowTrochoid = value;
            }
        }
        private bool _isShowTrochoid;

        /// <summary>
        /// The true initialisers here match setDefault. LoadBaseControlParameters reads these flags
        /// with GetBool, so a key missing from a non-empty file turns them false.
        /// </summary>
        private bool _isPlayScene = true;//动画播放位置动画
        /// <summary>
        /// 动画播放位置动画
        /// </summary>
        public bool IsPlayScene
        {
            get
            {
                return _isPlayScene;
            }
            set
            {
                _isPlayScene = value;
            }
        }

        private bool _isPlayShowHide = true;//动画播放隐藏动画
        /// <summary>
        /// 动画播放隐藏动画
        /// </summary>
        public bool IsPlayShowHide
        {
            get
            {
                return _isPlayShowHide;
            }
            set
            {
                _isPlayShowHide = value;
            }
        }
        private bool _isPlayColor = true;//动画播放颜色动画
        /// <summary>
        /// 动画播放颜色动画
        /// </summary>
        public bool IsPlayColor
        {
            get
            {
                return _isPlayColor;
            }
            set
            {
                _isPlayColor = value;
            }
        }
        private bool _isPlaySound;//动画播放声音动画
        /// <summary>
        /// 动画播放声音动画
        /// </summary>
        public bool IsPlaySound
        {
            get
            {
                return _isPlaySound;
            }
            set
            {
                _isPlaySound = value;
            }
        }
        private bool _isPlayPic;//动画播放图片动画
        /// <summary>
        /// 动画播放图片动画
        /// </summary>
        public bool IsPlayPic
        {
            get
            {
                return _isPlayPic;
            }
            set
            {
                _isPlayPic = value;
            }
        }
        private bool _isPlayClipPlane;//动画播放剖切动画
        /// <summary>
        /// 动画播放剖切动画
        /// </summary>
        public bool IsPlayClipPlane
        {
            get
            {
                return _isPlayClipPlane;
            }
            set
            {
                _isPlayClipPlane = value;
            }
        }
        private bool _isPlayCollision;//动画播放碰撞动画
        /// <summary>
        /// 动画播放碰撞动画
        /// </summary>
        public bool IsPlayCollision
        {
            get
            {
                return _isPlayCollision;
            }
            set
            {
                _isPlayCollision = value;
            }
        }
        private bool _isPlayPosRot = true;//动画外部运动路径动画
        /// <summary>
        /// 动画外部运动路径动画
        /// </summary>
        public bool IsPlayPosRot
        {
            get
            {
                return _isPlayPosRot;
            }
            set
            {
                _isPlayPosRot = value;
            }
        }

        //自动加载子物体动画
        private bool _isAutoLoadChildAnimation;

        public bool IsAutoLoadChildAnimation
        {
            get => _isAutoLoadChildAnimation;
            set => _isAutoLoadChildAnimation = value;
        }

        private bool _isClearClipPlane = true;//动画播放完清空剖切面
        /// <summary>
        /// 动画播放完清空剖切面
        /// </summary>
        public bool IsClearClipPlane
        {
            get
            {
                return _isClearClipPlane;
            }
            set
            {
                _isClearClipPlane = value;
            }
        }
        /// <summary>
        /// The 20 here and in setDefault is replaced by 0 when a non-empty file lacks the
        /// 'AutoKeyFrameLength' key, because GetInt returns 0 for a missing key.
        /// </summary>
        private int _autoKeyFrameLength = 20;
        /// <summary>
        /// 自动添加关键帧时间长度
        /// </summary>
        public int AutoKeyFrameLength
        {
            get
            {
                return _autoKeyFrameLength;
            }
            set
            {
                _autoKeyFrameLength = value;
            }
        }
        //自动保存
        private bool _isAutoSave;

        public bool IsAutoSave
        {
            get => _isAutoSave;
            set => _isAutoSave = value;
        }

        //允许录制分解
        private bool _isSAAutoRecordInsState;

        public bool IsSAAutoRecordInsState
        {
            get => _isSAAutoRecordInsState;
            set => _isSAAutoRecordInsState = value;
        }

        //PMI高亮颜色
        private System.Windows.Media.Color _pmiHighlightColor = System.Windows.Media.Color.FromArgb(255, 255, 0, 0);
        public System.Windows.Media.Color PMIHighlightColor { get => _pmiHighlightColor; set => _pmiHighlightColor = value; }
        //PMI显示颜色
        private System.Windows.Media.Color _pmiDispColor = System.Windows.Media.Color.FromArgb(255, 0, 0, 0);
        public System.Windows.Media.Color PMIDispColor { get => _pmiDispColor; set => _pmiDispColor = value; }

        private System.Windows.Media.Color _pmiEnvelopeBackColor = System.Windows.Media.Color.FromArgb(255, 236, 236, 236);
        public System.Windows.Media.Color PMIEnvelopeBackColor { get => _pmiEnvelopeBackColor; set => _pmiEnvelopeBackColor = value; }

        private System.Windows.Media.Color _pmiEnvelopeFrameColor = System.Windows.Media.Color.FromArgb(255, 90, 90, 90);
        public System.Windows.Media.Color PMIEnvelopeFrameColor { get => _pmiEnvelopeFrameColor; set => _pmiEnvelopeFrameColor = value; }
        //模型浏览时Tag存在的两种形式
        private int _tagType = 2;
        /// <summary>
        /// The setter forwards to SetTagType. LoadBaseControlParameters calls SetTagType again with
        /// the same value right after assigning it, so the native call happens twice on load.
        /// </summary>
        public int TagType
        {
            get => _tagType;
            set
            {
                _tagType = value;
                M3DCLI.SParameters.SetTagType(value);
            }
        }
        /// <summary>
        /// 显示模型PMI
        /// </summary>
        public bool IsShowModelPMI
        {
            get
            {
                return isShowModelPMI;
            }
            set
            {
                isShowModelPMI = value;
                setNativeParameter("showModelPMI", isShowModelPMI);
            }
        }
        /// <summary>
        /// 磁力线高亮颜色
        /// </summary>
        public System.Windows.Media.Color MagneticlineHighLight
        {
            get
            {
                return _magneticlineHighLight;
            }

            set
            {
                _magneticlineHighLight = value;
            }
        }
        private System.Windows.Media.Color _magneticlineHighLight = System.Windows.Media.Color.FromArgb(255, 255, 0, 0);
        /// <summary>
        /// 磁力线颜色
        /// </summary>
        public System.Windows.Media.Color MagneticlineDisplay
        {
            get
            {
                return _magneticlineDisplay;
            }
            set
            {
                _magneticlineDisplay = value;
            }
        }
        private System.Windows.Media.Color _magneticlineDisplay = System.Windows.Media.Color.FromArgb(255, 192, 192, 192);
        /// <summary>
        /// 允许显示热点
        /// </summary>
        public bool IsShowHotSpot
        {
            get
            {
                return _isShowHotSpot;
            }
            set
            {
                _isShowHotSpot = value;
            }
        }
        private bool _isShowHotSpot = true;

        public bool IsShowLeader
        {
            get => _isShowLeader;
            set => _isShowLeader = value;
        }
        private bool _isShowLeader = true;
        /// <summary>
        /// 剖切面颜色
        /// </summary>
        public System.Windows.Media.Color ClipPlaneColor
        {
            get
            {
                return _clipPlaneColor;
            }
            set
            {
                _clipPlaneColor = value;
            }
        }
        private System.Windows.Media.Color _clipPlaneColor = System.Windows.Media.Color.FromArgb(255, 105, 105, 105);
        /// <summary>
        /// 剖切边线颜色
        /// </summary>
        public System.Windows.Media.Color ClipLineColor
        {
            get
            {
                return _clipLineColor;
            }
            set
            {
                _clipLineColor = value;
            }
        }
        private System.Windows.Media.Color _clipLineColor = System.Windows.Media.Color.FromArgb(255, 0, 0, 0);
        /// <summary>
        /// 剖切加盖面颜色
        /// </summary>
        public System.Windows.Media.Color CapColor
        {
            get
            {
                return _capColor;
            }
            set
            {
                _capColor = value;
            }
        }
        private System.Windows.Media.Color _capColor = System.Windows.Media.Color.FromArgb(255, 70, 70, 70);
        /// <summary>
        /// 显示引导线
        /// </summary>
        public bool UseTsl
        {
            get => _useTsl;
            set => _useTsl = value;
        }
        private bool _useTsl = true;
        private bool isShowModelPMI;
        private bool isShowModelLayer;
        private int _useCullFace;

        /// <summary>
        /// Sent under 'CullFace' as the decimal string of the int, for example 0 from setDefault
        /// becomes '0'.
        /// </summary>
        public int UseCullFace
        {
            get => _useCullFace;
            set
            {
                _useCullFace = value;
                setNativeParameter("CullFace", value);
            }
        }
        //自动更新
        private bool _strUpdate;
        private bool usePickRadius;

        public bool strUpdate
        {
            get => _strUpdate;
            set => _strUpdate = value;
        }

        /// <summary>
        /// 用户名
        /// </summary>
        private string _username;
        /// <summary>
        /// UserName, Department and Role feed the native annotation keys 'annotationUser',
        /// 'annotationDepartment' and 'annotationCharacter' as plain strings.
        /// </summary>
        public string UserName
        {
            get => _username;
            set
            {
                _username = value;
                setNativeParameter("annotationUser", value);
            }
        }

        /// <summary>
        /// 用户单位
        /// </summary>
        private string _department;
        public string Department
        {
            get => _department;
            set
            {

                _department = value;
                setNativeParameter("annotationDepartment", value);
            }
        }

        /// <summary>
        /// 用户角色
        /// </summary>
        private string _role;
        public string Role
        {
            get => _role;
            set
            {

                _role = value;
                setNativeParameter("annotationCharacter", value);
            }
        }
        /// <summary>
        /// 笔记高亮颜色
        /// </summary>
        public System.Windows.Media.Color NoteHighlightColor { get => _noteHighlightColor; set => _noteHighlightColor = value; }
        private System.Windows.Media.Color _noteHighlightColor = System.Windows.Media.Color.FromArgb(255, 255, 0, 0);
        /// <summary>
        /// 笔记显示颜色
        /// </summary>
        public System.Windows.Media.Color NoteDispColor
        {
            get
            {
                return _noteDispColor;
            }
            set
            {
                _noteDispColor = value;
                // Unlike NoteHighlightColor, which is only stored, this colour goes to the native
                // side through the Color overload of setNativeParameter, which converts it to
                // scRGB floats.
                setNativeParameter("annotationDisplayColor", value);
            }
        }
        private System.Windows.Media.Color _noteDispColor = System.Windows.Media.Color.FromArgb(255, 255, 0, 0);
        /// <summary>
        /// 是否设置用户笔记保存到模型SVLX文件 
        /// </summary>
        public bool SaveUserNoteToSVL
        {
            get => _saveUserNoteToSVL;
            set => _saveUserNoteToSVL = value;
        }

        private bool _saveUserNoteToSVL = true;
        /// <summary>
        /// 是否显示模型断面线
        /// </summary>
        public bool IsShowCutLine
        {
            get
            {
                return _IsShowCutLine;
            }

            set
            {
                _IsShowCutLine = value;
                setNativeParameter("IsShowCutLine", _IsShowCutLine);
            }
        }
        private bool _IsShowCutLine = false;


        /// <summary>
        /// Holds one entry per line of the property file. LoadPropertyConfig appends to it and
        /// SavePropertyConfig writes it back line by line. The getter returns the list itself, so
        /// callers edit it in place.
        /// </summary>
        private List<string> _propertyTable = new List<string>();
        public List<string> PropertyTable => _propertyTable;

        /// <summary>
        /// The 2D and 3D seal managers. Load clears both before refilling them from their XML
        /// files, and the save writes back their FirstGeneration members.
        /// </summary>
        private SSealManager _sealManager = new SSealManager();
        public SSealManager SealManager => _sealManager;

        private SSealManager_3D _sealManager_3D = new SSealManager_3D();
        public SSealManager_3D SealManager_3D => _sealManager_3D;

        //设置合并dsg文件设置
        private int _mergeFaceLevel;

        public int MergeFaceLevel
        {
            get => _mergeFaceLevel;
            set => _mergeFaceLevel = value;
        }

        //DrawMode是否使用空间坐标点
        private bool _useSpacePointData = false;

        public bool UseSpacePointData
        {
            get => _useSpacePointData;
            set => _useSpacePointData = value;
        }

        //设置绘制buffer类型
        private int _drawBufferType;

        public int DrawBufferType
        {
            get => _drawBufferType;
            set => _drawBufferType = value;
        }
        //使用gles使用算法 1 canvas  2 opengl
        private int _openGlesVersion = 2;

        public int OpenGlesVersion
        {
            get => _openGlesVersion;
            set => _openGlesVersion = value;
        }

        //删除清除
        private int _removeMode = 1;
        /// <summary>
        /// Forwarded through SetRemoveMode, while RemoveSize below goes through the generic
        /// 'removeSize' key.
        /// </summary>
        public int RemoveMode
        {
            get => _removeMode;
            set
            {

                _removeMode = value;
                M3DCLI.SParameters.SetRemoveMode(_removeMode);
            }
        }

        private int _removeSize = 10;
        public int RemoveSize
        {
            get => _removeSize;
            set
            {

                _removeSize = value;
                setNativeParameter("removeSize", _removeSize);
            }
        }

        //视角状态保存位置跟缩放
        private bool _userCameraViewSavePosAndZoom;

        private bool useSSAO;

        /// <summary>
        /// Static. LoadBaseControlStaticParameter reads it from the file, and the instance save
        /// writes it back.
        /// </summary>
        public static bool Defaultlayout { get => _defaultlayout; set => _defaultlayout = value; }

        /// <summary>
        /// Four saved camera views held as opaque strings. They are read and written unchanged, and
        /// a missing key becomes an empty string.
        /// </summary>
        public string UserCameraView1 { get => _userCameraView1; set => _userCameraView1 = value; }
        public string UserCameraView2 { get => _userCameraView2; set => _userCameraView2 = value; }
        public string UserCameraView3 { get => _userCameraView3; set => _userCameraView3 = value; }
        public string UserCameraView4 { get => _userCameraView4; set => _userCameraView4 = value; }
        public bool UserCameraViewSavePosAndZoom
        {
            get => _userCameraViewSavePosAndZoom;
            set => _userCameraViewSavePosAndZoom = value;

        }

        private string _userCameraView1 = "";
        private string _userCameraView2 = "";
        private string _userCameraView3 = "";
        private string _userCameraView4 = "";
        //整机拼装视角变化时间系数
        private float _changeViewTimes = 1f;

        //整机拼装视角变化时间系数
        public float ChangeViewTimes
        {
            get => _changeViewTimes;
            set => _changeViewTimes = value;

        }
        //切换视角时候是否显示提示窗口
        private bool _changeViewConfirm = true;

        public bool ChangeViewConfirm
        {
            get => _changeViewConfirm;
            set => _changeViewConfirm = value;

        }
        //记录定制文件名
        private string _keyFile;

        public static EditMode DesignerMode { get => _DesignerMode; set => _DesignerMode = value; }//记录是否agx或通用版
        /// <summary>
        /// agx文件竖轴
        /// </summary>
        public string VerticalAxis { get => _verticalAxis; set => _verticalAxis = value; }
        /// <summary>
        /// 热键规范
        /// </summary>
        public string KeyBoard { get => _keyBoard; set => _keyBoard = value; }

        private string _verticalAxis = "";
        private string _keyBoard = "";

        private bool usePrototypeProperty = false;
        public bool UsePrototypeProperty
        {
            get
            {
                return usePrototypeProperty;
            }
            set
            {
                usePrototypeProperty = value;
                setNativeParameter("usePrototypeProperty", usePrototypeProperty);
            }
        }

        private bool useInstanceProperty = true;
        public bool UseInstanceProperty
        {
            get
            {
                return useInstanceProperty;
            }
            set
            {
                useInstanceProperty = value;
                setNativeParameter("useInstanceProperty", useInstanceProperty);
            }
        }

        public string KeyFile
        {
            get => _keyFile;
            set
            {
                _keyFile = value;
                setNativeParameter("KeyFile", value);
            }
        }

        private bool _backgroundTransparent;

        //垂直视角
        private float _fieldSize = 77.396f;

        /// <summary>
        /// Sends the value to SParameters first. When the control has a viewer and the camera
        /// manager returns a main camera, it is also applied as that camera's field of view.
        /// Without a viewer, only the native parameter changes.
        /// </summary>
        public float FieldSize
        {
            get => _fieldSize;
            set
            {
                _fieldSize = value;

                M3DCLI.SParameters.SetFieldSize(value);
                if (SViewControl.GetNViewer() != null)
                {
                    M3DCLI.SCamera camera = SViewControl.CameraManager.GetMainCamera();
                    if (camera != null)
                        camera.SetFov(_fieldSize);
                }
            }

        }

        //反光度
        private int _defaultSpecularity = 200;

        public int DefaultSpecularity
        {
            get => _defaultSpecularity; 
            set
            {
                _defaultSpecularity = value;
                setNativeParameter("DefaultSpecularity", value);
            }

        }
        //增强选择效果
        private int _selectionEffect = 1;

        public int SelectionEffect
        {
            get => _selectionEffect; 
            set
            {
                // A value of 0 is replaced by 1 before it is stored and sent. A missing
                // 'SelectionEffect' key, which GetInt reads as 0, therefore ends as 1; other
                // values, negatives included, pass through unchanged.
                if (value == 0)
                {
                    value = 1;
                }
                _selectionEffect = value;
                setNativeParameter("SelectionEffect", value);
            }

        }

        //背景色透明
        public bool BackgroundTransparent
        {
            get => _backgroundTransparent;
            set
            {
                _backgroundTransparent = value;
                setNativeParameter("backTransparent", _backgroundTransparent);
            }
        }

        private float gamma = 2.2f;
        private float toneMapppingExposure = 1;

        private float pickRadius = 10;

        public bool ShowModelLayer
        {
            get => isShowModelLayer;
            set => isShowModelLayer = value;
        }
        public bool UsePickRadius
        {
            get => usePickRadius;
            set
            {
                usePickRadius = value;
                setNativeParameter("UsePickRadius", usePickRadius);
            }
        }
        /// <summary>
        /// Sent with the float overload, so the string follows the current culture. For example, 10
        /// becomes '10', while 2.5 becomes '2,5' under a culture that uses a comma decimal
        /// separator.
        /// </summary>
        public float PickRadius
        {
            get => pickRadius;
            set
            {
                pickRadius = value;
                setNativeParameter("PickRadius", pickRadius);
            }
        }
        private int autoSaveType;
        public int AutoSaveType
        {
            get => autoSaveType;
            set
            {
                autoSaveType = value;
                setNativeParameter("AutoSaveType", autoSaveType);
            }
        }
        private int autoSaveTimeSpan = 30;
        public int AutoSaveTimeSpan
        {
            get => autoSaveTimeSpan;
            set
            {
                autoSaveTimeSpan = value;
                setNativeParameter("AutoSaveTimeSpan", autoSaveTimeSpan);
            }
        }

        //光影系数
        private float g_LumInfluence;
        //对比度系数
        private float g_SSAOContrast;
        //偏置系数
        private float g_SSAO_Bias;
        //外边线系数
        private float g_Displace;
        //内边线系数
        private float g_Aear;
        //泛光
        private float g_aoClamp;
        //SSAO半径
        private float g_radius;
        /// <summary>
        /// 是否开启了SSAO
        /// </summary>
        public bool UseSSAO
        {
            // Each SSAO setter below writes one float to its own native key. The fields start at
            // 0, and setDefault and the file loader leave them alone, so they reach the native
            // side only when a caller sets them.
            get { return useSSAO; }
            set
            {
                useSSAO = value;
                setNativeParameter("useSSAO", useSSAO);
            }
        }

        public float SSAOLumInfluence
        {
            get { return g_LumInfluence; }
            set
            {
                g_LumInfluence = value;
                setNativeParameter("ssaoLuminfluence", g_LumInfluence);
            }
        }

        public float SSAOContrast
        {
            get { return g_SSAOContrast; }
            set
            {
                g_SSAOContrast = value;
                setNativeParameter("ssaoContrast", g_SSAOContrast);
            }
        }


        public float SSAOBias
        {
            get { return g_SSAO_Bias; }
            set
            {
                g_SSAO_Bias = value;
                setNativeParameter("ssaoBias", g_SSAO_Bias);
            }
        }

        public float SSAODisplace
        {
            get { return g_Displace; }
            set
            {
                g_Displace = value;
                setNativeParameter("ssaoDisplace", g_Displace);

            }
        }

        public float SSAOAear
        {
            get { return g_Aear; }
            set
            {
                g_Aear = value;
                setNativeParameter("ssaoAear", g_Aear);
            }
        }

        public float SSAOAoClamp
        {
            get { return g_aoClamp; }
            set
            {
                g_aoClamp = value;
                setNativeParameter("ssaoAoClamp", g_aoClamp);
            }
        }

        public float SSAORadius
        {
            get { return g_radius; }
            set
            {
                g_radius = value;
                setNativeParameter("ssaoRadius", g_radius);
            }
        }

        private string g_globalEffect;
        /// <summary>
        /// 全局效果
        /// </summary>
        public string GlobalEffect
        {
            // Stored and passed straight to the control's GlobalEffect, not to the native
            // parameter store.
            get { return g_globalEffect; }
            set
            {
                g_globalEffect = value;
                SViewControl.GlobalEffect = value;
            }
        }
        /// <summary>
        /// gamma and toneMapppingExposure start at 2.2 and 1 locally. Those values are not sent to
        /// the native side until these setters run.
        /// </summary>
        public float Gamma
        {
            get { return gamma; }
            set
            {
                gamma = value;
                setNativeParameter("gamma", gamma);
            }
        }
        public float ToneMappingExposure
        {
            get { return toneMapppingExposure; }
            set
            {
                toneMapppingExposure = value;
                setNativeParameter("toneMappingExposure", toneMapppingExposure);
            }
        }
        #endregion
        /// <summary>
        /// The control is stored before setDefault because several default assignments call into
        /// it. setDefault also writes to the native parameter store, so constructing an instance
        /// changes native state.
        /// </summary>
        public SViewDesignerParameters(SViewControl viewControl)
        {
            this.SViewControl = viewControl;
            setDefault();
        }

        /// <summary>
        /// Re-sends only the two property-source flags, using the values already held; no field
        /// changes.
        /// </summary>
        public void LoadNativeparameters()
        {
            setNativeParameter("usePrototypeProperty", UsePrototypeProperty);
            setNativeParameter("useInstanceProperty", UseInstanceProperty);
        }

        //视角操作模式
        protected int orbitMode;

        /// <summary>
        /// Acts only when the control exists and has a viewer; otherwise orbitMode is left
        /// unchanged. 1 selects orbit mode, 2 selects constraint mode, and any other value,
        /// including 0 and negatives, selects free view.
        /// </summary>
        public void SetDefaultOrbitMode(int orbit)
        {
            M3DCLI.Viewer viewer = SViewControl?.GetNViewer();
            if (viewer != null)
            {
                orbitMode = orbit;
                switch (orbitMode)
                {
                    case 1:
                        M3DCLI.ViewNatives.SetOribitMode(viewer, true);
                        break;
                    case 2:
                        M3DCLI.ViewNatives.SetConstraintMode(viewer, true);
                        break;
                    default:
                        M3DCLI.ViewNatives.SetFreeViewMode(viewer, true);
                        break;
                }
            }
        }

        //更换轴视角 
        private int _modelDefaultDirection = 2;
        /// <summary>
        /// Starts at 2 but is neither set by setDefault nor read from the file, so SetUpDirection
        /// is first called when a caller sets this property.
        /// </summary>
        public int DefaultModelDirection
        {
            get => _modelDefaultDirection;
            set
            {
                _modelDefaultDirection = value;
                M3DCLI.SParameters.SetUpDirection(_modelDefaultDirection);
            }
        }
        /// <summary>
        /// Runs each property through its setter, so besides resetting fields it pushes every
        /// native-backed default to SParameters and the control. It is called only from the
        /// constructor. LoadBaseControlParameters can later overwrite these values, including with
        /// false or 0 when a key is missing.
        /// </summary>
        private void setDefault()
        {
            //样例模型
            bExampleFile = true;
            //网络下载
            bNetWorkDownLoad = true;
            strNetWorkDownLoadAddress = "http://viewer-cloud.example/";
            //预览开关
            IsPreview = false;
            HighLightColor = System.Windows.Media.Color.FromArgb(255, 255, 0, 0);
            BackgroudColor = System.Windows.Media.Color.FromArgb(255, 220, 220, 220);
            Coordinate = true;
            Browseframe = false;
            ShowBoundingBox = false;
            // Goes through RenderMode's setter, so SetInitStatus compares the control's current
            // mode with Solid before SetDrawMode(0) runs.
            RenderMode = (int)DrawMode.Solid;
            //设计默认抗锯齿4
            Antialiasing = 4;

            IsSearchAllHighlight = false;
            IsShowPartsInside = false;
            IsSemiTrans = true;

            strMouseStyle = 0;//0solidworks  1autocad

            LogOutputMode = 2;
            LogLevel = 1;

            OnlyLoadAssy = false;
            LoadExternInfo = true;
            LoadBoundaryLine = true;
            LoadPMI = true;
            LoadView = true;
            IsConRotate = false;
            IsShowGrid = false;
            PlaySpeed = 1;
            CollisionDelay = 10;
            IsStopPlayAfterCollision = false;
            IsShowTrochoid = false;
            IsPlayScene = true;
            IsPlayShowHide = true;
            IsPlayColor = true;
            IsPlaySound = false;
            IsPlayPic = false;
            IsPlayClipPlane = false;
            IsPlayCollision = false;
            IsPlayPosRot = true;
            IsClearClipPlane = true;
            IsAutoLoadChildAnimation = false;
            AutoKeyFrameLength = 20;
            IsAutoSave = true;
            IsSAAutoRecordInsState = false;

            PMIHighlightColor = System.Windows.Media.Color.FromArgb(255, 255, 0, 0);
            PMIDispColor = System.Windows.Media.Color.FromArgb(255, 0, 0, 0);
            PMIEnvelopeBackColor = System.Windows.Media.Color.FromArgb(255, 236, 236, 236);
            PMIEnvelopeFrameColor = System.Windows.Media.Color.FromArgb(255, 90, 90, 90);
            TagType = 2;
            IsShowModelPMI = false;
            MagneticlineHighLight = System.Windows.Media.Color.FromArgb(255, 255, 0, 0);
            MagneticlineDisplay = System.Windows.Media.Color.FromArgb(255, 192, 192, 192);
            IsShowHotSpot = true;
            IsShowLeader = true;
            ClipPlaneColor = System.Windows.Media.Color.FromArgb(255, 105, 105, 105);
            ClipLineColor = System.Windows.Media.Color.FromArgb(255, 0, 0, 0);
            CapColor = System.Windows.Media.Color.FromArgb(255, 70, 70, 70);
            UseTsl = true;
            UseCullFace = 0;
            strUpdate = false;
            UserName = "";
            Department = "";
            Role = "";
            KeyFile = "";
            NoteHighlightColor = System.Windows.Media.Color.FromArgb(255, 255, 0, 0);
            NoteDispColor = System.Windows.Media.Color.FromArgb(255, 255, 0, 0);
            SaveUserNoteToSVL = true;
            UseInstanceProperty = true;
            UsePrototypeProperty = false;
            DesignerMode = EditMode.Designer;
            //默认同步加载
            AsynLoadMesh = false;

            // Matches the field initialiser. The setter also updates the main camera if the
            // control already has a viewer.
            FieldSize = 77.396f;
            DefaultSpecularity = 200;
            SelectionEffect = 1;
            BackgroundTransparent = false;
            UseBackImage = false;
            UseSkybox = false;

            //默认web网址
            CloudServiceAddress = "http://viewer-cloud.example";
            // The cloud addresses and ProductType are plain stored values.
            // LoadBaseControlParameters replaces them only with non-empty strings from the file.
            DefaultCloudServiceAddress = "http://viewer-cloud.example";
            //3:SViewDesigner
            ProductType = "3";
        }

        /// <summary>
        /// Native booleans are sent as lowercase 'true' or 'false', because bool.ToString gives
        /// 'True' or 'False'.
        /// </summary>
        private void setNativeParameter(string property, bool value)
        {
            M3DCLI.SParameters.SetParameter(property, value.ToString().ToLower());
        }

        /// <summary>
        /// Formats with the current culture, as the int overload does. A float such as 77.396 is
        /// therefore written with that culture's decimal separator.
        /// </summary>
        private void setNativeParameter(string property, float value)
        {
            M3DCLI.SParameters.SetParameter(property, value.ToString());
        }

        private void setNativeParameter(string property, int value)
        {
            M3DCLI.SParameters.SetParameter(property, value.ToString());
        }

        private void setNativeParameter(string property, string value)
        {
            M3DCLI.SParameters.SetParameter(property, value);
        }
        private void setNativeParameter(string property, System.Windows.Media.Color value)
        {
            // ScR, ScG, ScB and ScA are the WPF colour's scRGB float channels. FromArgb(255, 255,
            // 0, 0) arrives as r 1, g 0, b 0, a 1. Channel values between 0 and 255 go through the
            // scRGB curve rather than a plain division by 255.
            SyriNex.Color color = new SyriNex.Color(value.ScR, value.ScG, value.ScB, value.ScA);
            M3DCLI.SParameters.SetColor(property, color);
        }

        /// <summary>
        /// A missing key gives false. A present value goes to bool.Parse, which accepts 'True' or
        /// 'False' in any case, with surrounding spaces, so values written by bool.ToString read
        /// back correctly. Any other text throws FormatException, and nothing in this class catches
        /// it.
        /// </summary>
        public static bool GetBool(AppSettingsSection sviewDesignerSetting, string key)
        {
            if (sviewDesignerSetting.Settings[key] == null)
            {
                return false;
            }
            else
            {
                return bool.Parse(sviewDesignerSetting.Settings[key].Value ?? ("false"));
            }
        }

        /// <summary>
        /// A missing key or text that is not an integer gives 0. For example, '12' gives 12, while
        /// 'abc' or '2.5' gives 0.
        /// </summary>
        private static int GetInt(AppSettingsSection sviewDesignerSetting, string key)
        {
            if (sviewDesignerSetting.Settings[key] == null)
            {
                return 0;
            }
            else
            {
                int result = 0;
                if (int.TryParse(sviewDesignerSetting.Settings[key].Value, out result))
                {
                    return result;
                }
                return 0;
            }
        }
        /// <summary>
        /// A missing key gives an empty string rather than null, so callers test against "" and can
        /// call string methods such as Split on the result.
        /// </summary>
        private static string GetString(AppSettingsSection sviewDesignerSetting, string key)
        {
            if (sviewDesignerSetting.Settings[key] == null)
            {
                return "";
            }
            else
            {
                return sviewDesignerSetting.Settings[key].Value ?? ("");
            }
        }

        /// <summary>
        /// A missing key gives 0. Present text is parsed with float.Parse in the current culture,
        /// the same culture float.ToString used when saving. Text that does not parse throws.
        /// </summary>
        private static float GetFloat(AppSettingsSection sviewDesignerSetting, string key)
        {
            if (sviewDesignerSetting.Settings[key] == null)
            {
                return 0;
            }
            else
            {
                return float.Parse(sviewDesignerSetting.Settings[key].Value ?? ("0.0"));
            }
        }

        /// <summary>
        /// Adds the key when absent and otherwise overwrites its value, so repeated saves update
        /// keys in place instead of adding duplicates.
        /// </summary>
        private void WriteOptions(AppSettingsSection sviewFrameSetting, string keyName, string newValue)
        {
            if (sviewFrameSetting.Settings[keyName] == null)
            {
                sviewFrameSetting.Settings.Add(keyName, newValue);
            }
            else
            {
                sviewFrameSetting.Settings[keyName].Value = newValue;
            }
        }

        /// <summary>
        /// Variant of LoadStaticParameters for SViewOption.cfg. It sets ConfigPath, seeds a missing
        /// user file from the application folder and reads the shared values, without the
        /// ProductType comparison.
        /// </summary>
        public static void LoadStaticSViewParameters(string configPath)
        {
            ConfigPath = configPath;
            // 默认配置  
            FileInfo sviewoption = new FileInfo(ConfigPath);
            if (!sviewoption.Exists)
            {
                FileInfo appSvieweroption = new FileInfo(GetAppDefaultWorkPath() + @"\SViewOption.cfg");
                if (appSvieweroption.Exists)
                {
                    // A new FileInfo is taken after the copy because FileInfo caches the Exists
                    // result, and the old object would still report false.
                    appSvieweroption.CopyTo(configPath);
                    sviewoption = new FileInfo(ConfigPath);
                }
            }

            if (sviewoption.Exists) //判断SViewOption是否存在
            {
                ExeConfigurationFileMap sviewoptionFileMap = new ExeConfigurationFileMap();
                sviewoptionFileMap.ExeConfigFilename = ConfigPath;
                Configuration sviewoptionConfiguration = ConfigurationManager.OpenMappedExeConfiguration(sviewoptionFileMap, ConfigurationUserLevel.None);/////**读总的节点数**///
                if (sviewoptionConfiguration.Sections["appSettings"] != null)
                {
                    LoadBaseControlStaticParameter(sviewoptionConfiguration.AppSettings);
                }
            }
        }
        /// <summary>
        /// Opens the file at ConfigPath, so a static loader must have set that path first. It
        /// returns unchanged when there is no appSettings section. Otherwise the language is stored
        /// statically and sent as 'internationalLanguage'; for example, 1 is sent as '1'.
        /// </summary>
        public static void LoadLauguageParameter()
        {
            ExeConfigurationFileMap sviewoptionFileMap = new ExeConfigurationFileMap();
            sviewoptionFileMap.ExeConfigFilename = ConfigPath;
            Configuration sviewdesignerConfiguration = ConfigurationManager.OpenMappedExeConfiguration(sviewoptionFileMap, ConfigurationUserLevel.None);/////**读总的节点数**///
            if (sviewdesignerConfiguration.Sections["appSettings"] == null)
            {
                return;
            }
            strLanguage = GetInt(sviewdesignerConfiguration.AppSettings, "strLanguage");
            M3DCLI.SParameters.SetParameter("internationalLanguage", strLanguage.ToString().ToLower());
        }

        /// <summary>
        /// Decides whether the user's config file can be kept. A missing file, or one whose
        /// ProductType differs from the application folder's SViewDesignerOption.cfg, is replaced
        /// by a copy of that default; the shared values are then read from whichever file is at
        /// ConfigPath. Example: a stored ProductType of 5 against a shipped 3 deletes the user file
        /// and copies the shipped one.
        /// </summary>
        public static void LoadStaticParameters(string configPath)
        {
            ConfigPath = configPath;

            bool needCheckVersion = false;
            // 默认配置  
            FileInfo sviewdesigneroption = new FileInfo(ConfigPath);
            if (!sviewdesigneroption.Exists)
            {
                needCheckVersion = true;
            }
            else
            {
                //检查是否是该版本
                string appsviewdesigneroption = GetAppDefaultWorkPath() + @"\SViewDesignerOption.cfg";
                // The comparison needs the shipped default. Without it, the existing user file is
                // kept as is.
                if (new FileInfo(appsviewdesigneroption).Exists)
                {
                    ExeConfigurationFileMap sviewdesigneroptionFileMap = new ExeConfigurationFileMap();
                    sviewdesigneroptionFileMap.ExeConfigFilename = ConfigPath;
                    Configuration sviewdesigneroptionConfiguration = ConfigurationManager.OpenMappedExeConfiguration(sviewdesigneroptionFileMap, ConfigurationUserLevel.None);

                    ExeConfigurationFileMap appsviewdesigneroptionFileMap = new ExeConfigurationFileMap();
                    appsviewdesigneroptionFileMap.ExeConfigFilename = appsviewdesigneroption;
                    Configuration appsviewdesigneroptionConfiguration = ConfigurationManager.OpenMappedExeConfiguration(appsviewdesigneroptionFileMap, ConfigurationUserLevel.None);

                    /////**读总的节点数**///
                    if (sviewdesigneroptionConfiguration.Sections["appSettings"] != null && appsviewdesigneroptionConfiguration.Sections["appSettings"] != null)
                    {
                        // GetInt returns 0 for a missing or non-numeric ProductType. Two files
                        // that both lack the key therefore compare equal, and the user file is
                        // kept.
                        int prevProductType = GetInt(sviewdesigneroptionConfiguration.AppSettings, "ProductType");
                        int curProductType = GetInt(appsviewdesigneroptionConfiguration.AppSettings, "ProductType");
                        if (prevProductType != curProductType)
                        {
                            needCheckVersion = true;
                        }
                    }
                }
                if (needCheckVersion)
                {
                    // The existing file is deleted first because CopyTo, called without overwrite,
                    // throws when the target already exists.
                    File.Delete(ConfigPath);
                }
            }
            // Runs both for a missing user file and for a mismatched one. If the shipped default
            // is also missing, nothing is copied, the next check finds no file, and no shared
            // values are loaded.
            if (needCheckVersion)
            {
                FileInfo appSviewdesigneroption = new FileInfo(GetAppDefaultWorkPath() + @"\SViewDesignerOption.cfg");
                if (appSviewdesigneroption.Exists)
                {
                    appSviewdesigneroption.CopyTo(configPath);
                    sviewdesigneroption = new FileInfo(ConfigPath);
                }
            }
            if (sviewdesigneroption.Exists) //判断Sviewjson是否存在
            {
                ExeConfigurationFileMap sviewdesigneroptionFileMap = new ExeConfigurationFileMap();
                sviewdesigneroptionFileMap.ExeConfigFilename = ConfigPath;
                Configuration sviewdesignerConfiguration = ConfigurationManager.OpenMappedExeConfiguration(sviewdesigneroptionFileMap, ConfigurationUserLevel.None);
                /////**读总的节点数**///
                if (sviewdesignerConfiguration.Sections["appSettings"] != null)
                {
                    LoadBaseControlStaticParameter(sviewdesignerConfiguration.AppSettings);
                }
            }
        }

        /// <summary>
        /// Per-instance loader. It needs ConfigPath set by a static loader and the file to exist;
        /// otherwise it returns and leaves the setDefault values. The opened Configuration and its
        /// appSettings section are kept in fields because SaveBaseControlParameters writes back
        /// into them.
        /// </summary>
        public void LoadParameters()
        {
            /////加载各设计器参数/////
            if (!string.IsNullOrEmpty(ConfigPath) && new FileInfo(ConfigPath).Exists) //判断Sviewparameters.cfg是否存在
            {
                ExeConfigurationFileMap fileMap = new ExeConfigurationFileMap();
                fileMap.ExeConfigFilename = ConfigPath;

                _sviewDesignerConfiguration = ConfigurationManager.OpenMappedExeConfiguration(fileMap, ConfigurationUserLevel.None);/////**读总的节点数**///
                if (_sviewDesignerConfiguration.Sections["appSettings"] != null)
                {
                    _sviewDesignerSetting = _sviewDesignerConfiguration.AppSettings;
                    LoadBaseControlParameters();
                }
            }
        }

        /// <summary>
        /// Reads the values shared by all instances. Language and layout come from the file, the
        /// application folder is sent to the native side, and DesignerMode is set to Designer
        /// whatever the file holds.
        /// </summary>
        public static void LoadBaseControlStaticParameter(AppSettingsSection sviewSetting)
        {
            // 语言类型  
            strLanguage = GetInt(sviewSetting, "strLanguage");

            Defaultlayout = GetBool(sviewSetting, "Defaultlayout");

            M3DCLI.SParameters.SetParameter("app_default_work_path", GetAppDefaultWorkPath());
            DesignerMode = EditMode.Designer;
        }

        /// <summary>
        /// Instance entry point after a static loader. It reads the settings, resets the folder
        /// roots that setFilePath builds on, and empties both seal managers so a reload does not
        /// duplicate seals. It then loads the property table and the seal lists. PropertyTable is
        /// not cleared, so calling Load again appends the file's lines a second time.
        /// </summary>
        public void Load()
        {
            LoadParameters();
            //  初始化信息

            this.sealsCfg = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            // Reset here because setFilePath appends to sealsCfg_3D's current value rather than
            // rebuilding it from the Personal folder.
            sealsCfg_3D = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            if (SealManager != null)
            {
                SealManager.Clear();
            }
            if (SealManager_3D != null)
            {
                SealManager_3D.Clear();
            }
            if (!string.IsNullOrEmpty(propertyCfg))
            {
                LoadPropertyConfig();
            }
            if (!string.IsNullOrEmpty(sealsCfg))
            {
                LoadSealConfig();
            }
        }
        /// <summary>
        /// Neither set by setDefault nor loaded from the file, so it reaches the native side only
        /// when a caller sets it.
        /// </summary>
        public bool ShadowMapEnable
        {
            get { return shadowMapEnable; }
            set
            {
                shadowMapEnable = value;
                setNativeParameter("shadowMapEnable", shadowMapEnable);
            }
        }

        /// <summary>
        /// Shares the 'useGroundGrid' native key with IsShowGrid but keeps its own field. After
        /// mixed use, the two getters can therefore report different values.
        /// </summary>
        public bool UseGroundGrid
        {
            get { return useGroundGrid; }
            set
            {
                useGroundGrid = value;
                setNativeParameter("useGroundGrid", useGroundGrid);
            }
        }

        private bool shadowMapEnable;
        private bool useGroundGrid;

        /// <summary>
        /// 是否设置模型跟随鼠标旋转
        /// </summary>
        public bool IsConRotate
        {
            // setDefault sets this to false, which sends 'isConRotate' as 'false'. The value is
            // neither loaded from nor saved to the configuration file.
            get => _isConRotate;
            set
            {

                _isConRotate = value;
                setNativeParameter("isConRotate", IsConRotate);
            }
        }


        private bool _isConRotate;

        //拓扑检查

        private bool _checkErrorPoint;
        public bool CheckErrorPoint
        {
            get => _checkErrorPoint;
            set
            {
                this._checkErrorPoint = value;
                M3DCLI.SParameters.SetCheckErrorPoint(this._checkErrorPoint);
            }
        }

        /// <summary>
        /// 是否使用LOD
        /// </summary>
        private bool _useLod = true;
        /// <summary>
        /// The LOD, MipMap, on-demand loading and file cache options each forward to their own
        /// SParameters setter. Their true initialisers are sent only once a setter runs, and when
        /// LoadBaseControlParameters assigns them, a missing key sets them to false.
        /// </summary>
        public bool IsUseLOD
        {
            get => _useLod;
            set
            {
                this._useLod = value;
                M3DCLI.SParameters.SetIsUseLod(this._useLod);
            }
        }
        private int _lodMatchType;
        /// <summary>
        /// Lod分级匹配方式
        /// </summary>
        public int LodMatchType
        {
            get => _lodMatchType;
            set
            {
                this._lodMatchType = value;
                M3DCLI.SParameters.SetLodMatchType(this._lodMatchType);
            }
        }
        private int _lodLevel;
        /// <summary>
        /// lod最高级别
        /// </summary>
        public int LodLevel
        {
            get => _lodLevel;
            set
            {
                this._lodLevel = value;
                M3DCLI.SParameters.SetLodLevel(this._lodLevel);
            }
        }

        private bool _isUseMipMap = true;
        /// <summary>
        /// 设置是否使用MipMap优化
        /// </summary>
        public bool IsUseMipMap
        {
            get => _isUseMipMap;
            set
            {
                this._isUseMipMap = value;
                M3DCLI.SParameters.SetIsUseMipMap(this._isUseMipMap);
            }
        }

        private string _vecRota;
        /// <summary>
        /// 设置LOD分级系数
        /// </summary>
        public string LODRota
        {
            // Held as an unparsed string and sent under 'vecLodRate'. Interpreting its format is
            // left to the native side.
            get => _vecRota;
            set
            {
                this._vecRota = value;
                setNativeParameter("vecLodRate", this._vecRota);
            }
        }

        private bool _isUseLoadOnDemand = true;
        /// <summary>
        /// 是否使用按需加载
        /// </summary>
        public bool IsUseLoadOnDemand
        {
            get => _isUseLoadOnDemand;
            set
            {
                this._isUseLoadOnDemand = value;
                M3DCLI.SParameters.SetIsUseLoadOnDemand(this._isUseLoadOnDemand);
            }
        }

        private bool _isUseFileCache = true;

        /// <summary>
        /// 是否使用缓存文件
        /// </summary>
        public bool IsUseFileCache
        {
            get => _isUseFileCache;
            set
            {
                this._isUseFileCache = value;
                M3DCLI.SParameters.SetIsUseFileCache(this._isUseFileCache);
            }
        }

        private bool _isAutoClearFileCache = true;
        /// <summary>
        /// 是否自动清理缓存文件
        /// </summary>
        public bool IsAutoClearFileCache
        {
            get => _isAutoClearFileCache;
            set
            {
                this._isAutoClearFileCache = value;
                M3DCLI.SParameters.SetIsAutoClearFileCache(this._isAutoClearFileCache);
            }
        }

        private string _fileCachePath;
        /// <summary>
        /// 缓存文件目录
        /// </summary>
        public string FileCachePath
        {
            get => _fileCachePath;
            set
            {
                this._fileCachePath = value;
                M3DCLI.SParameters.SetFileCachePath(this._fileCachePath);
            }
        }

        #region 加载模型
        /// <summary>
        /// 使用异步加载模型 默认为同步
        /// </summary>
        public bool AsynLoadMesh { get => _AsynLoadMesh; set => _AsynLoadMesh = value; }
        /// <summary>
        /// Plain stored flag: false from setDefault, read from and saved to the 'AsynLoadMesh' key.
        /// Nothing in this class acts on it.
        /// </summary>
        bool _AsynLoadMesh;
        #endregion

        private string _cloudServiceAddress;
        /// <summary>
        /// 云服务地址
        /// </summary>
        public string CloudServiceAddress
        {
            get => _cloudServiceAddress;
            set => _cloudServiceAddress = value;
        }

        private string _defaultCloudServiceAddress;
        /// <summary>
        /// 默认服务地址
        /// </summary>
        public string DefaultCloudServiceAddress
        {
            get => _defaultCloudServiceAddress;
            set => _defaultCloudServiceAddress = value;
        }
        /// <summary>
        /// Kept here as a string, but LoadStaticParameters compares it as an integer when deciding
        /// whether to replace the user file. setDefault and the loader both fall back to '3'.
        /// </summary>
        private string _productType;//5:SPointCloud 3:SViewDesigner
        /// <summary>
        /// 商品类型
        /// </summary>
        public string ProductType
        {
            get => _productType;
            set => _productType = value;
        }

        private bool _isDownloadSVLXFile = true;
        /// <summary>
        /// 云接口是否下载.svlx文件 （0不下载，1下载）
        /// </summary>
        public bool IsDownloadSVLXFile
        {
            get => _isDownloadSVLXFile;
            set
            {
                this._isDownloadSVLXFile = value;
                M3DCLI.SParameters.SetIsDownloadSVLXFile(this._isDownloadSVLXFile);
            }
        }

        /// <summary>
        /// Builds the four seal paths from the Personal folder, the process bitness and the
        /// language. Example: a 64-bit process with strLanguage 0 gives sealPath ...\64\Seals and
        /// sealsCfg ...\64\Seals\SealsData.xml, while strLanguage 1 uses Seals_ENG. The 3D pair
        /// follows the same pattern with Seals_3D or Seals_ENG_3D and SealsData_3D.xml.
        /// </summary>
        private void setFilePath()
        {
            string is64 = Environment.Is64BitProcess ? "64" : "32";
            // sealPath is built from sealsCfg before sealsCfg is overwritten, so it relies on
            // sealsCfg still holding the Personal root, which Load ensures.
            sealPath = Path.Combine(this.sealsCfg, @"TalraTo\SView Designer", is64);
            sealsCfg = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), @"TalraTo\SView Designer", is64);
            string sealName = strLanguage == 0 ? "Seals" : "Seals_ENG";
            sealPath = Path.Combine(sealPath, sealName);
            sealsCfg = Path.Combine(sealsCfg, sealName, @"SealsData.xml");
            sealPath_3D = Path.Combine(sealsCfg_3D, @"TalraTo\SView Designer", is64);
            // Appends to this field's own value, so a second call without Load's reset would nest
            // the designer folder and bitness twice.
            sealsCfg_3D = Path.Combine(sealsCfg_3D, @"TalraTo\SView Designer", is64);
            string sealName_3D = strLanguage == 0 ? "Seals_3D" : "Seals_ENG_3D";
            sealPath_3D = Path.Combine(sealPath_3D, sealName_3D);
            sealsCfg_3D = Path.Combine(sealsCfg_3D, sealName_3D, @"SealsData_3D.xml");
        }

        /// <summary>
        /// Reads each Seal element under SealsData/SealsList into a SealModel, resolves its image
        /// folder against sealPath, and adds it to SealManager. A missing file leaves the manager
        /// as Load cleared it, and the reader settings skip XML comments.
        /// </summary>
        private void GetSealData()
        {
            if (!File.Exists(sealsCfg))
            {
                return;
            }
            var xmlDoc = new XmlDocument();
            var settings = new XmlReaderSettings();
            settings.IgnoreComments = true;
            XmlReader reader = XmlReader.Create(sealsCfg, settings);
            xmlDoc.Load(reader);
            // The XPath is relative to the document node, so the file's root element must be
            // SealsData for any seals to be found.
            XmlNodeList nodes = xmlDoc.SelectNodes("SealsData/SealsList/Seal");
            if (nodes != null)
            {
                foreach (XmlNode node in nodes)
                {
                    var sealModel = new SealModel();
                    // Nodes that are not elements are skipped. A missing attribute reads as an
                    // empty string, because GetAttribute returns empty rather than null.
                    if (node is XmlElement xmlNode)
                    {
                        sealModel.Name = xmlNode.GetAttribute("Name");
                        sealModel.SealPath = xmlNode.GetAttribute("Path");
                        sealModel.DefaultPicture = xmlNode.GetAttribute("DefaultPicture");
                        // The file's Path attribute is relative to sealPath. For example, 'Round'
                        // under ...\64\Seals resolves to ...\64\Seals\Round.
                        sealModel.SetIcon(Path.Combine(sealPath, sealModel.SealPath));
                        SealManager.Add(sealModel);
                    }
                }
            }
            reader.Close();
        }

        /// <summary>
        /// Same procedure as GetSealData for the 3D list, using sealsCfg_3D, sealPath_3D and
        /// SealModel_3D.
        /// </summary>
        private void GetSealData_3D()
        {
            if (!File.Exists(sealsCfg_3D))
            {
                return;
            }
            var xmlDoc = new XmlDocument();
            var settings = new XmlReaderSettings();
            settings.IgnoreComments = true;
            XmlReader reader = XmlReader.Create(sealsCfg_3D, settings);
            xmlDoc.Load(reader);
            XmlNodeList nodes = xmlDoc.SelectNodes("SealsData/SealsList/Seal");
            if (nodes != null)
            {
                foreach (XmlNode node in nodes)
                {
                    var sealModel = new SealModel_3D();
                    if (node is XmlElement xmlNode)
                    {
                        sealModel.Name = xmlNode.GetAttribute("Name");
                        sealModel.SealPath = xmlNode.GetAttribute("Path");
                        sealModel.DefaultPicture = xmlNode.GetAttribute("DefaultPicture");
                        sealModel.SetIcon(Path.Combine(sealPath_3D, sealModel.SealPath));
                        SealManager_3D.Add(sealModel);
                    }
                }
            }
            reader.Close();
        }

        /// <summary>
        /// Rewrites SealsData.xml from SealManager.FirstGeneration. A new file gets an XML
        /// declaration and a SealsData root with Version and Date attributes. An existing file
        /// keeps its root and has only its SealsList contents replaced, so that file must already
        /// contain SealsData/SealsList.
        /// </summary>
        private void SaveSealConfig()
        {
            if (!Directory.Exists(sealPath))
            {
                Directory.CreateDirectory(sealPath);
            }
            var xmlDoc = new XmlDocument();
            if (!File.Exists(sealsCfg))
            {
                // XmlDocument.Save writes using the encoding named in this declaration, so seal
                // names are stored as GB2312.
                XmlNode xmldecl = xmlDoc.CreateXmlDeclaration("1.0", "GB2312", "no");
                xmlDoc.AppendChild(xmldecl);
                var xmlNode = xmlDoc.CreateElement("SealsData");
                xmlNode.SetAttribute("Version", "1.0");
                xmlNode.SetAttribute("Date", DateTime.Now.ToString());
                var sealsList = xmlDoc.CreateElement("SealsList");
                // Null entries are skipped. Only Name, Path and DefaultPicture are written, which
                // are exactly the attributes GetSealData reads back.
                foreach (SealModel sealModel in SealManager.FirstGeneration)
                {
                    if (sealModel != null)
                    {
                        var xmlElement = xmlDoc.CreateElement("Seal");
                        xmlElement.SetAttribute("Name", sealModel.Name);
                        xmlElement.SetAttribute("Path", sealModel.SealPath);
                        xmlElement.SetAttribute("DefaultPicture", sealModel.DefaultPicture);
                        sealsList.AppendChild(xmlElement);
                    }
                }
                xmlNode.AppendChild(sealsList);
                xmlDoc.AppendChild(xmlNode);
            }
            else
            {
                var settings = new XmlReaderSettings();
                settings.IgnoreComments = true;
                XmlReader reader = XmlReader.Create(sealsCfg, settings);
                xmlDoc.Load(reader);
                XmlNode sealsListNode = xmlDoc.SelectSingleNode("SealsData/SealsList");
                // RemoveAll drops the list's Seal children and any attributes on SealsList before
                // the current seals are appended. Seals removed from the manager therefore
                // disappear from the file.
                sealsListNode.RemoveAll();
                foreach (SealModel sealModel in SealManager.FirstGeneration)
                {
                    if (sealModel != null)
                    {
                        var xmlElement = xmlDoc.CreateElement("Seal");
                        xmlElement.SetAttribute("Name", sealModel.Name);
                        xmlElement.SetAttribute("Path", sealModel.SealPath);
                        xmlElement.SetAttribute("DefaultPicture", sealModel.DefaultPicture);
                        sealsListNode.AppendChild(xmlElement);
                    }
                }
                // The reader keeps the file open, so it is closed before Save writes to the same
                // path.
                reader.Close();
            }
            xmlDoc.Save(sealsCfg);
        }

        /// <summary>
        /// Mirror of SaveSealConfig for the 3D list: it creates sealPath_3D if needed and writes
        /// sealsCfg_3D.
        /// </summary>
        private void SaveSeal3DConfig()
        {
            if (!Directory.Exists(sealPath_3D))
            {
                Directory.CreateDirectory(sealPath_3D);
            }
            var xmlDoc = new XmlDocument();
            if (!File.Exists(sealsCfg_3D))
            {
                XmlNode xmldecl = xmlDoc.CreateXmlDeclaration("1.0", "GB2312", "no");
                xmlDoc.AppendChild(xmldecl);
                var xmlNode = xmlDoc.CreateElement("SealsData");
                xmlNode.SetAttribute("Version", "1.0");
                xmlNode.SetAttribute("Date", DateTime.Now.ToString());
                var sealsList = xmlDoc.CreateElement("SealsList");
                foreach (SealModel_3D sealModel in SealManager_3D.FirstGeneration)
                {
                    if (sealModel != null)
                    {
                        var xmlElement = xmlDoc.CreateElement("Seal");
                        xmlElement.SetAttribute("Name", sealModel.Name);
                        xmlElement.SetAttribute("Path", sealModel.SealPath);
                        xmlElement.SetAttribute("DefaultPicture", sealModel.DefaultPicture);
                        sealsList.AppendChild(xmlElement);
                    }
                }
                xmlNode.AppendChild(sealsList);
                xmlDoc.AppendChild(xmlNode);
            }
            else
            {
                var settings = new XmlReaderSettings();
                settings.IgnoreComments = true;
                XmlReader reader = XmlReader.Create(sealsCfg_3D, settings);
                xmlDoc.Load(reader);
                XmlNode sealsListNode = xmlDoc.SelectSingleNode("SealsData/SealsList");
                sealsListNode.RemoveAll();
                foreach (SealModel_3D sealModel in SealManager_3D.FirstGeneration)
                {
                    if (sealModel != null)
                    {
                        var xmlElement = xmlDoc.CreateElement("Seal");
                        xmlElement.SetAttribute("Name", sealModel.Name);
                        xmlElement.SetAttribute("Path", sealModel.SealPath);
                        xmlElement.SetAttribute("DefaultPicture", sealModel.DefaultPicture);
                        sealsListNode.AppendChild(xmlElement);
                    }
                }
                reader.Close();
            }
            xmlDoc.Save(sealsCfg_3D);
        }
        /// <summary>
        /// Seeds a missing property file from SViewDesignerProperty.cfg in the application folder.
        /// It then appends every line of the file to PropertyTable, with blank lines as empty
        /// strings.
        /// </summary>
        public void LoadPropertyConfig()
        {
            FileInfo propertyInfo = new FileInfo(propertyCfg);
            if (!propertyInfo.Exists)
            {
                FileInfo appPropertyInfo = new FileInfo(GetAppDefaultWorkPath() + @"\SViewDesignerProperty.cfg");
                if (appPropertyInfo.Exists)
                {
                    appPropertyInfo.CopyTo(propertyCfg);
                    propertyInfo = new FileInfo(propertyCfg);
                }
            }

            if (propertyInfo.Exists)
            {
                var lines = File.ReadAllLines(propertyCfg);
                foreach (string line in lines)
                {
                    // Entries are appended to whatever the list already holds, because nothing
                    // here clears it first.
                    PropertyTable.Add(line);
                }
            }
        }

        /// <summary>
        /// FileMode.Create truncates an existing file, so afterwards the file holds exactly the
        /// current PropertyTable, one entry per line, in the format LoadPropertyConfig reads.
        /// </summary>
        private void SavePropertyConfig()
        {
            var propertyStream = new FileStream(propertyCfg, FileMode.Create, FileAccess.Write);
            var streamWriter = new StreamWriter(propertyStream);
            foreach (string keys in PropertyTable)
            {
                streamWriter.WriteLine(keys);
            }
            streamWriter.Flush();
            streamWriter.Close();
            propertyStream.Close();
        }
        /// <summary>
        /// setFilePath has to run before either reader, because both read the XML paths it builds.
        /// </summary>
        private void LoadSealConfig()
        {
            setFilePath();

            GetSealData();
            GetSealData_3D();
        }

        /// <summary>
        /// Set by LoadParameters and reused by SaveBaseControlParameters. Both stay null when the
        /// file or its appSettings section was missing.
        /// </summary>
        private Configuration _sviewDesignerConfiguration;
        private AppSettingsSection _sviewDesignerSetting;

        /// <summary>
        /// Applies each key through its property setter, so values go to the native side and the
        /// control as they are read. An empty section returns at once and keeps the setDefault
        /// values. Otherwise a missing key reads as false, 0 or an empty string and overwrites
        /// defaults such as LoadPMI = true, except where a guard below keeps the current value.
        /// </summary>
        public void LoadBaseControlParameters()
        {
            if (_sviewDesignerSetting.Settings.Count == 0)
            {
                return;
            }
            UseSpacePointData = GetBool(_sviewDesignerSetting, "UseSpacePointData");
            MergeFaceLevel = GetInt(_sviewDesignerSetting, "MergeFaceLevel");
            DrawBufferType = GetInt(_sviewDesignerSetting, "DrawDataBufferType");
            // DrawBufferType and OpenGlesVersion have plain setters, so they are sent to
            // SParameters explicitly here. The GLES value is also copied to the static
            // SViewParameters.OpenGlesVersion.
            M3DCLI.SParameters.SetDrawDataBufferType(DrawBufferType);

            OpenGlesVersion = GetInt(_sviewDesignerSetting, "GLES");
            M3DCLI.SParameters.SetOpenGLVersion(this.OpenGlesVersion);
            SViewParameters.OpenGlesVersion = this.OpenGlesVersion;

            //取出配置文件硬盘状态切换视角
            UserCameraView1 = GetString(_sviewDesignerSetting, "UserCameraView1");
            UserCameraView2 = GetString(_sviewDesignerSetting, "UserCameraView2");
            UserCameraView3 = GetString(_sviewDesignerSetting, "UserCameraView3");
            UserCameraView4 = GetString(_sviewDesignerSetting, "UserCameraView4");
            //硬盘状状态切换视角时是否变化缩放位置
            UserCameraViewSavePosAndZoom = GetBool(_sviewDesignerSetting, "UserCameraViewSavePosAndZoom");
            ChangeViewTimes = GetFloat(_sviewDesignerSetting, "ChangeViewTimes");
            // A missing, zero or negative coefficient falls back to 1; for example, a stored -0.5
            // becomes 1.
            if (ChangeViewTimes <= 0)
            {
                ChangeViewTimes = 1;
            }
            // 是否显示样例模型  
            bExampleFile = GetBool(_sviewDesignerSetting, "bExampleFile");
            // 是否网络下载  
            bNetWorkDownLoad = GetBool(_sviewDesignerSetting, "bNetWorkDownLoad");
            strNetWorkDownLoadAddress = GetString(_sviewDesignerSetting, "strNetWorkDownLoadAddress");

            // 预览开关  
            IsPreview = GetBool(_sviewDesignerSetting, "IsPreview");
            // 多选  
            IsMultiSelect = GetBool(_sviewDesignerSetting, "IsMultiSelect");
            //设置预选颜色 
            HighLightColor = GetColor(GetString(_sviewDesignerSetting, "HighLightColor"));
            // 背景色 
            BackgroudColor = GetColor(GetString(_sviewDesignerSetting, "BackgroudColor"));
            // 坐标  
            Coordinate = GetBool(_sviewDesignerSetting, "Coordinate");
            // 显示帧速率  
            Browseframe = GetBool(_sviewDesignerSetting, "Browseframe");
            // 显示包围盒  
            ShowBoundingBox = GetBool(_sviewDesignerSetting, "ShowBoundingBox");
            // 渲染模式
            RenderMode = GetInt(_sviewDesignerSetting, "RenderMode");
            // 抗锯齿
            Antialiasing = GetInt(_sviewDesignerSetting, "Antialiasing");
            // Antialiasing's setter only stores the value, so the sample count is sent here. A
            // missing key sends 0.
            M3DCLI.SParameters.SetMsaaNum(Antialiasing);

            //搜索高亮所有
            IsSearchAllHighlight = GetBool(_sviewDesignerSetting, "IsSearchAllHighlight");
            //显示组件内部
            IsShowPartsInside = GetBool(_sviewDesignerSetting, "IsShowPartsInside");
            // 是否显示内部
            IsSemiTrans = GetBool(_sviewDesignerSetting, "IsSemiTrans");

            strMouseStyle = GetInt(_sviewDesignerSetting, "strMouseStyle");

            //允许记录日志
            LogOutputMode = GetInt(_sviewDesignerSetting, "LogOutputMode");
            //日志等级
            LogLevel = GetInt(_sviewDesignerSetting, "LogLevel");

            //只加载紧凑型模型
            OnlyLoadAssy = GetBool(_sviewDesignerSetting, "OnlyLoadAssy");
            //读取附加属性信息
            LoadExternInfo = GetBool(_sviewDesignerSetting, "LoadExternInfo");
            //读取模型边界信息
            LoadBoundaryLine = GetBool(_sviewDesignerSetting, "LoadBoundaryLine");
            //读取模型注释信息
            LoadPMI = GetBool(_sviewDesignerSetting, "LoadPMI");
            //读取模型视角信息
            LoadView = GetBool(_sviewDesignerSetting, "LoadView");

            PlaySpeed = GetFloat(_sviewDesignerSetting, "PlaySpeed");
            CollisionDelay = GetInt(_sviewDesignerSetting, "CollisionDelay");
            IsStopPlayAfterCollision = GetBool(_sviewDesignerSetting, "IsStopPlayAfterCollision");
            IsPlayScene = GetBool(_sviewDesignerSetting, "IsPlayScene");
            IsPlayShowHide = GetBool(_sviewDesignerSetting, "IsPlayShowHide");
            IsPlayColor = GetBool(_sviewDesignerSetting, "IsPlayColor");
            IsPlaySound = GetBool(_sviewDesignerSetting, "IsPlaySound");
            IsPlayPic = GetBool(_sviewDesignerSetting, "IsPlayPic");
            IsPlayClipPlane = GetBool(_sviewDesignerSetting, "IsPlayClipPlane");
            IsPlayCollision = GetBool(_sviewDesignerSetting, "IsPlayCollision");
            IsPlayPosRot = GetBool(_sviewDesignerSetting, "IsPlayPosRot");
            IsClearClipPlane = GetBool(_sviewDesignerSetting, "IsClearClipPlane");
            IsAutoLoadChildAnimation = GetBool(_sviewDesignerSetting, "IsAutoLoadChildAnimation");
            //自动添加关键帧时间长度
            AutoKeyFrameLength = GetInt(_sviewDesignerSetting, "AutoKeyFrameLength");
            IsAutoSave = GetBool(_sviewDesignerSetting, "IsAutoSave");
            // Read only when the key exists, unlike the flags around it, so a missing key leaves
            // the current value untouched.
            if (_sviewDesignerSetting.Settings["IsSAAutoRecordInsState"] != null)
            {
                //允许录制分解
                IsSAAutoRecordInsState = GetBool(_sviewDesignerSetting, "IsSAAutoRecordInsState");
            }

            //PMI高亮颜色
            PMIHighlightColor = GetColor(GetString(_sviewDesignerSetting, "PMIHighlightColor"));
            //PMI显示颜色
            PMIDispColor = GetColor(GetString(_sviewDesignerSetting, "PMIDispColor"));
            PMIEnvelopeBackColor = GetColor(GetString(_sviewDesignerSetting, "PMIEnvelopeBackColor"));
            PMIEnvelopeFrameColor = GetColor(GetString(_sviewDesignerSetting, "PMIEnvelopeFrameColor"));
            TagType = GetInt(_sviewDesignerSetting, "TagType");

            M3DCLI.SParameters.SetTagType(TagType);
            IsShowModelPMI = GetBool(_sviewDesignerSetting, "IsShowModelPMI");
            //磁力线高亮颜色
            MagneticlineHighLight = GetColor(GetString(_sviewDesignerSetting, "MagneticlineHighLight"));
            //磁力线颜色
            MagneticlineDisplay = GetColor(GetString(_sviewDesignerSetting, "MagneticlineDisplay"));
            //允许显示热点
            IsShowHotSpot = GetBool(_sviewDesignerSetting, "IsShowHotSpot");
            IsShowTrochoid = GetBool(_sviewDesignerSetting, "IsShowTrochoid");
            IsShowLeader = GetBool(_sviewDesignerSetting, "IsShowLeader");
            //剖切面颜色 
            ClipPlaneColor = GetColor(GetString(_sviewDesignerSetting, "ClipPlaneColor"));
            //剖切边线颜色 
            ClipLineColor = GetColor(GetString(_sviewDesignerSetting, "ClipLineColor"));
            //剖切加盖面颜色  
            CapColor = GetColor(GetString(_sviewDesignerSetting, "CapColor"));
            UseTsl = GetBool(_sviewDesignerSetting, "UseTsl");

            UseCullFace = GetInt(_sviewDesignerSetting, "UseCullFace");
            //自动更新
            strUpdate = GetBool(_sviewDesignerSetting, "strUpdate");

            // 用户名 
            UserName = GetString(_sviewDesignerSetting, "Username");
            // 单位 
            Department = GetString(_sviewDesignerSetting, "Department");
            // 角色 
            Role = GetString(_sviewDesignerSetting, "Role");
            //记录定制key文件
            KeyFile = GetString(_sviewDesignerSetting, "KeyFile");

            //笔记高亮颜色
            NoteHighlightColor = GetColor(GetString(_sviewDesignerSetting, "NoteHighlightColor"));
            //笔记显示颜色
            NoteDispColor = GetColor(GetString(_sviewDesignerSetting, "NoteDispColor"));
            SaveUserNoteToSVL = GetBool(_sviewDesignerSetting, "SaveUserNoteToSVL");

            RemoveMode = GetInt(_sviewDesignerSetting, "RemoveMode");
            RemoveSize = GetInt(_sviewDesignerSetting, "RemoveSize");

            // Parsed as floats in r g b a order. Any count other than four parts leaves the
            // current colour, and that includes a missing key, which splits into one empty part. A
            // part that float.Parse rejects throws.
            string[] colors = GetString(_sviewDesignerSetting, "BackgroundTopColor").Split(' ');
            if (colors.Count() == 4)
                BackgroudTopColor = new SyriNex.Color(float.Parse(colors.First()), float.Parse(colors[1]), float.Parse(colors[2]), float.Parse(colors.Last()));
            string[] colors2 = GetString(_sviewDesignerSetting, "BackgroundBottomColor").Split(' ');
            if (colors2.Count() == 4)
                BackgroudBottomColor = new SyriNex.Color(float.Parse(colors2.First()), float.Parse(colors2[1]), float.Parse(colors2[2]), float.Parse(colors2.Last()));

            VerticalAxis = GetString(_sviewDesignerSetting, "VerticalAxis");
            KeyBoard = GetString(_sviewDesignerSetting, "KeyBoard");

            // Each flag is set before its file name, so the flag's setter may find no name yet.
            // The image is then applied when the name is set, provided the file exists.
            UseWaterMark = GetBool(_sviewDesignerSetting, "UseWaterMark");
            WaterMarkFile = GetString(_sviewDesignerSetting, "WaterMarkFile");
            UseBackImage = GetBool(_sviewDesignerSetting, "UseBackImage");
            BackgroundImage = GetString(_sviewDesignerSetting, "BackgroundImage");
            UseSkybox = GetBool(_sviewDesignerSetting, "UseSkybox");
            SkyboxName = GetString(_sviewDesignerSetting, "SkyboxName");


            UsePrototypeProperty = GetBool(_sviewDesignerSetting, "UsePrototypeProperty");
            UseInstanceProperty = GetBool(_sviewDesignerSetting, "UseInstanceProperty");

            UsePickRadius = GetBool(_sviewDesignerSetting, "UsePickRadius");
            PickRadius = GetFloat(_sviewDesignerSetting, "PickRadius");

            AutoSaveType = GetInt(_sviewDesignerSetting, "AutoSaveType");
            AutoSaveTimeSpan = GetInt(_sviewDesignerSetting, "AutoSaveTimeSpan");

            //同步加载
            AsynLoadMesh = GetBool(_sviewDesignerSetting, "AsynLoadMesh");

            // The value is truncated to int before the test. A missing key (0) or a value below 1,
            // such as 0.5, keeps the current field size, while 45.5 passes and is applied.
            float viewsize = GetFloat(_sviewDesignerSetting, "FieldSize");
            if ((int)viewsize > 0)
                FieldSize = viewsize;
            DefaultSpecularity = GetInt(_sviewDesignerSetting, "DefaultSpecularity");
            // A missing key reads as 0, which the setter turns into 1.
            SelectionEffect = GetInt(_sviewDesignerSetting, "SelectionEffect");
            BackgroundTransparent = GetBool(_sviewDesignerSetting, "BackgroundTransparent");

            //拓扑检查
            CheckErrorPoint = GetBool(_sviewDesignerSetting, "IsCheckErrorPoint");
            IsUseLOD = GetBool(_sviewDesignerSetting, "IsUseLOD");
            LodMatchType = GetInt(_sviewDesignerSetting, "LodMatchType");
            LodLevel = GetInt(_sviewDesignerSetting, "LodLevel");

            IsUseMipMap = GetBool(_sviewDesignerSetting, "IsUseMipMap");
            LODRota = GetString(_sviewDesignerSetting, "LODRota");

            IsUseLoadOnDemand = GetBool(_sviewDesignerSetting, "IsUseLoadOnDemand");

            IsUseFileCache = GetBool(_sviewDesignerSetting, "IsUseFileCache");
            IsAutoClearFileCache = GetBool(_sviewDesignerSetting, "IsAutoClearFileCache");
            string strFileCachePath = GetString(_sviewDesignerSetting, "FileCachePath");
            // The cache path and cloud addresses are replaced only by non-empty file values, so
            // setDefault's addresses survive a file that lacks them. FileCachePath has no default
            // and stays null when its key is absent.
            if (strFileCachePath != "")
                FileCachePath = strFileCachePath;

            string strCloudServiceAddress = GetString(_sviewDesignerSetting, "CloudServiceAddress");
            if (strCloudServiceAddress != "")
                CloudServiceAddress = strCloudServiceAddress;

            // An empty or missing ProductType becomes '3', the same fallback as setDefault.
            ProductType = GetString(_sviewDesignerSetting, "ProductType");
            if (ProductType.Equals(""))
                ProductType = "3";

            string strDefaultCloudServiceAddress = GetString(_sviewDesignerSetting, "DefaultCloudServiceAddress");
            if (strDefaultCloudServiceAddress != "")
                DefaultCloudServiceAddress = strDefaultCloudServiceAddress;

            IsDownloadSVLXFile = GetBool(_sviewDesignerSetting, "IsDownloadSVLXFile");

        }
        /// <summary>
        /// Parses 'A R G B' bytes; for example, '255 235 0 0' gives A 255, R 235, G 0, B 0. Any
        /// other part count, including the empty string from a missing key, returns the default
        /// Color with all channels 0, which is fully transparent black. A part outside 0 to 255
        /// makes byte.Parse throw.
        /// </summary>
        private Color GetColor(string strColor)
        {
            var sviewcolor = new Color { };
            //before 255 235 0 0
            string[] colors = strColor.Split(' ');
            if (colors.Count() == 4)
            {
                sviewcolor.A = byte.Parse(colors.First());
                sviewcolor.R = byte.Parse(colors[1]);
                sviewcolor.G = byte.Parse(colors[2]);
                sviewcolor.B = byte.Parse(colors.Last());
            }
            return sviewcolor;
        }
        private SyriNex.Color GetSharpColor(string strColor)
        {
            SyriNex.Color sviewcolor = new SyriNex.Color { };
            //before 255 235 0 0
            string[] colors = strColor.Split(' ');
            if (colors.Count() == 4)
            {
                sviewcolor = new SyriNex.Color((float.Parse(colors.First())), (float.Parse(colors[1])), (float.Parse(colors[2])), (float.Parse(colors.Last())));
            }
            return sviewcolor;
        }
        /// <summary>
        /// Inverse of GetColor: writes A R G B as decimal bytes separated by single spaces.
        /// </summary>
        private string GetColorString(Color color)
        {
            return string.Format("{0} {1} {2} {3}", color.A, color.R, color.G, color.B);
        }

        /// <summary>
        /// Writes every option into the appSettings section that LoadParameters opened, so
        /// LoadParameters must have found the file; it returns early when there is no control.
        /// After the configuration is saved, it raises the signet callback and then rewrites the
        /// property file and both seal XML files.
        /// </summary>
        public void SaveBaseControlParameters()
        {
            /////保存颜色/////
            if (SViewControl == null)
            {
                return;
            }

            // strLanguage and Defaultlayout are static but are saved here with the instance
            // options. The static loaders read them back.
            WriteOptions(_sviewDesignerSetting, "strLanguage", strLanguage.ToString());
            WriteOptions(_sviewDesignerSetting, "DrawDataBufferType", DrawBufferType.ToString());
            WriteOptions(_sviewDesignerSetting, "GLES", OpenGlesVersion.ToString());
            WriteOptions(_sviewDesignerSetting, "UseSpacePointData", UseSpacePointData.ToString());
            WriteOptions(_sviewDesignerSetting, "MergeFaceLevel", MergeFaceLevel.ToString());
            WriteOptions(_sviewDesignerSetting, "bExampleFile", bExampleFile.ToString());
            WriteOptions(_sviewDesignerSetting, "bNetWorkDownLoad", bNetWorkDownLoad.ToString());
            WriteOptions(_sviewDesignerSetting, "strNetWorkDownLoadAddress", strNetWorkDownLoadAddress);
            WriteOptions(_sviewDesignerSetting, "IsPreview", IsPreview.ToString());
            WriteOptions(_sviewDesignerSetting, "IsMultiSelect", IsMultiSelect.ToString());
            WriteOptions(_sviewDesignerSetting, "Defaultlayout", Defaultlayout.ToString());

            // Colours go through GetColorString, so GetColor can parse them back in A R G B order.
            WriteOptions(_sviewDesignerSetting, "HighLightColor", GetColorString(HighLightColor)); //设置高亮颜色
            WriteOptions(_sviewDesignerSetting, "BackgroudColor", GetColorString(BackgroudColor)); //设置背景颜色
            WriteOptions(_sviewDesignerSetting, "Coordinate", Coordinate.ToString());
            WriteOptions(_sviewDesignerSetting, "Browseframe", Browseframe.ToString());
            WriteOptions(_sviewDesignerSetting, "ShowBoundingBox", ShowBoundingBox.ToString());
            WriteOptions(_sviewDesignerSetting, "RenderMode", RenderMode.ToString());
            //设计默认抗锯齿4
            WriteOptions(_sviewDesignerSetting, "Antialiasing", Antialiasing.ToString());

            WriteOptions(_sviewDesignerSetting, "IsSearchAllHighlight", IsSearchAllHighlight.ToString());
            WriteOptions(_sviewDesignerSetting, "IsShowPartsInside", IsShowPartsInside.ToString());
            WriteOptions(_sviewDesignerSetting, "IsSemiTrans", IsSemiTrans.ToString());

            WriteOptions(_sviewDesignerSetting, "strMouseStyle", strMouseStyle.ToString());

            WriteOptions(_sviewDesignerSetting, "LogOutputMode", LogOutputMode.ToString());
            WriteOptions(_sviewDesignerSetting, "LogLevel", LogLevel.ToString());

            WriteOptions(_sviewDesignerSetting, "OnlyLoadAssy", OnlyLoadAssy.ToString());
            WriteOptions(_sviewDesignerSetting, "LoadExternInfo", LoadExternInfo.ToString());
            WriteOptions(_sviewDesignerSetting, "LoadBoundaryLine", LoadBoundaryLine.ToString());
            WriteOptions(_sviewDesignerSetting, "LoadPMI", LoadPMI.ToString());
            WriteOptions(_sviewDesignerSetting, "LoadView", LoadView.ToString());

            WriteOptions(_sviewDesignerSetting, "PlaySpeed", PlaySpeed.ToString());
            WriteOptions(_sviewDesignerSetting, "CollisionDelay", CollisionDelay.ToString());
            WriteOptions(_sviewDesignerSetting, "IsStopPlayAfterCollision", IsStopPlayAfterCollision.ToString());

            WriteOptions(_sviewDesignerSetting, "IsPlayScene", IsPlayScene.ToString());
            WriteOptions(_sviewDesignerSetting, "IsPlayShowHide", IsPlayShowHide.ToString());
            WriteOptions(_sviewDesignerSetting, "IsPlayColor", IsPlayColor.ToString());
            WriteOptions(_sviewDesignerSetting, "IsPlaySound", IsPlaySound.ToString());
            WriteOptions(_sviewDesignerSetting, "IsPlayPic", IsPlayPic.ToString());
            WriteOptions(_sviewDesignerSetting, "IsPlayClipPlane", IsPlayClipPlane.ToString());
            WriteOptions(_sviewDesignerSetting, "IsPlayCollision", IsPlayCollision.ToString());
            WriteOptions(_sviewDesignerSetting, "IsPlayPosRot", IsPlayPosRot.ToString());
            WriteOptions(_sviewDesignerSetting, "IsClearClipPlane", IsClearClipPlane.ToString());
            WriteOptions(_sviewDesignerSetting, "IsAutoLoadChildAnimation", IsAutoLoadChildAnimation.ToString());
            WriteOptions(_sviewDesignerSetting, "AutoKeyFrameLength", AutoKeyFrameLength.ToString());
            WriteOptions(_sviewDesignerSetting, "IsAutoSave", IsAutoSave.ToString());
            WriteOptions(_sviewDesignerSetting, "IsSAAutoRecordInsState", IsSAAutoRecordInsState.ToString());
            WriteOptions(_sviewDesignerSetting, "PMIHighlightColor", GetColorString(PMIHighlightColor)); //PMI高亮颜色
            WriteOptions(_sviewDesignerSetting, "PMIDispColor", GetColorString(PMIDispColor)); //PMI显示颜色
            WriteOptions(_sviewDesignerSetting, "PMIEnvelopeBackColor", GetColorString(PMIEnvelopeBackColor));
            WriteOptions(_sviewDesignerSetting, "PMIEnvelopeFrameColor", GetColorString(PMIEnvelopeFrameColor));
            WriteOptions(_sviewDesignerSetting, "TagType", TagType.ToString());
            WriteOptions(_sviewDesignerSetting, "IsShowModelPMI", IsShowModelPMI.ToString());
            WriteOptions(_sviewDesignerSetting, "MagneticlineHighLight", GetColorString(MagneticlineHighLight)); //磁力线高亮颜色
            WriteOptions(_sviewDesignerSetting, "MagneticlineDisplay", GetColorString(MagneticlineDisplay)); //磁力线颜色
            WriteOptions(_sviewDesignerSetting, "IsShowHotSpot", IsShowHotSpot.ToString());
            WriteOptions(_sviewDesignerSetting, "IsShowTrochoid", IsShowTrochoid.ToString());
            WriteOptions(_sviewDesignerSetting, "IsShowLeader", IsShowLeader.ToString());
            WriteOptions(_sviewDesignerSetting, "ClipPlaneColor", GetColorString(ClipPlaneColor)); //剖切面颜色
            WriteOptions(_sviewDesignerSetting, "ClipLineColor", GetColorString(ClipLineColor)); //剖切边线颜色
            WriteOptions(_sviewDesignerSetting, "CapColor", GetColorString(CapColor)); //剖切加盖面颜色
            WriteOptions(_sviewDesignerSetting, "UseTsl", UseTsl.ToString());
            WriteOptions(_sviewDesignerSetting, "UseCullFace", UseCullFace.ToString());

            WriteOptions(_sviewDesignerSetting, "strUpdate", strUpdate.ToString());

            WriteOptions(_sviewDesignerSetting, "UserName", UserName);
            WriteOptions(_sviewDesignerSetting, "Department", Department);
            WriteOptions(_sviewDesignerSetting, "Role", Role);
            //定制文件
            WriteOptions(_sviewDesignerSetting, "KeyFile", KeyFile);
            WriteOptions(_sviewDesignerSetting, "NoteHighlightColor", GetColorString(NoteHighlightColor)); //笔记高亮颜色
            WriteOptions(_sviewDesignerSetting, "NoteDispColor", GetColorString(NoteDispColor)); //笔记显示颜色
            WriteOptions(_sviewDesignerSetting, "SaveUserNoteToSVL", SaveUserNoteToSVL.ToString());
            //删除模式和参数
            WriteOptions(_sviewDesignerSetting, "RemoveMode", RemoveMode.ToString());
            WriteOptions(_sviewDesignerSetting, "RemoveSize", RemoveSize.ToString());
            //记录视角
            WriteOptions(_sviewDesignerSetting, "UserCameraView1", UserCameraView1);
            WriteOptions(_sviewDesignerSetting, "UserCameraView2", UserCameraView2);
            WriteOptions(_sviewDesignerSetting, "UserCameraView3", UserCameraView3);
            WriteOptions(_sviewDesignerSetting, "UserCameraView4", UserCameraView4);
            //记录状态跟缩放
            WriteOptions(_sviewDesignerSetting, "UserCameraViewSavePosAndZoom", UserCameraViewSavePosAndZoom.ToString());
            //记录视角时间系数
            WriteOptions(_sviewDesignerSetting, "ChangeViewTimes", ChangeViewTimes.ToString());
            //agx或则通用版
            WriteOptions(_sviewDesignerSetting, "DesignerMode", DesignerMode.ToString());
            SyriNex.Color toporginColor = BackgroudTopColor;
            // Order is r g b a, unlike the A R G B of the WPF colours, because the loader above
            // rebuilds SyriNex.Color in its constructor order.
            string topDownColorString = toporginColor.m_r + " " + toporginColor.m_g + " " + toporginColor.m_b + " " + toporginColor.m_a;
            WriteOptions(_sviewDesignerSetting, "BackgroundTopColor", topDownColorString);

            SyriNex.Color downcolor = BackgroudBottomColor;
            string bottomUpColorString = downcolor.m_r + " " + downcolor.m_g + " " + downcolor.m_b + " " + downcolor.m_a;
            WriteOptions(_sviewDesignerSetting, "BackgroundBottomColor", bottomUpColorString);

            //竖轴
            WriteOptions(_sviewDesignerSetting, "VerticalAxis", VerticalAxis.ToString());
            //热键
            WriteOptions(_sviewDesignerSetting, "KeyBoard", KeyBoard.ToString());

            // 背景使用图片
            WriteOptions(_sviewDesignerSetting, "UseBackImage", UseBackImage.ToString());
            // 背景图片
            WriteOptions(_sviewDesignerSetting, "BackgroundImage", BackgroundImage);
            // 背景使用天空盒
            WriteOptions(_sviewDesignerSetting, "UseSkybox", UseSkybox.ToString());
            // 天空盒
            WriteOptions(_sviewDesignerSetting, "SkyboxName", SkyboxName);
            // 背景使用水印
            WriteOptions(_sviewDesignerSetting, "UseWaterMark", UseWaterMark.ToString());
            // 背景使用水印图片
            WriteOptions(_sviewDesignerSetting, "WaterMarkFile", WaterMarkFile);


            WriteOptions(_sviewDesignerSetting, "UsePrototypeProperty", UsePrototypeProperty.ToString());
            WriteOptions(_sviewDesignerSetting, "UseInstanceProperty", UseInstanceProperty.ToString());

            // These lines write the backing fields directly, which hold the same values the
            // properties return.
            WriteOptions(_sviewDesignerSetting, "UsePickRadius", usePickRadius.ToString());
            WriteOptions(_sviewDesignerSetting, "PickRadius", pickRadius.ToString());


            WriteOptions(_sviewDesignerSetting, "AutoSaveType", autoSaveType.ToString());
            WriteOptions(_sviewDesignerSetting, "AutoSaveTimeSpan", autoSaveTimeSpan.ToString());

            //同步加载
            WriteOptions(_sviewDesignerSetting, "AsynLoadMesh", _AsynLoadMesh.ToString());

            // Written with float.ToString in the current culture, matching GetFloat on load. A
            // stored value that truncates to 0 is ignored by the loader.
            WriteOptions(_sviewDesignerSetting, "FieldSize", _fieldSize.ToString());
            WriteOptions(_sviewDesignerSetting, "DefaultSpecularity", _defaultSpecularity.ToString());
            WriteOptions(_sviewDesignerSetting, "SelectionEffect", _selectionEffect.ToString());
            WriteOptions(_sviewDesignerSetting, "BackgroundTransparent", BackgroundTransparent.ToString());

            //拓扑检查
            WriteOptions(_sviewDesignerSetting, "IsCheckErrorPoint", CheckErrorPoint.ToString());

            WriteOptions(_sviewDesignerSetting, "IsUseLOD", IsUseLOD.ToString());
            WriteOptions(_sviewDesignerSetting, "LodMatchType", LodMatchType.ToString());
            WriteOptions(_sviewDesignerSetting, "LodLevel", LodLevel.ToString());

            WriteOptions(_sviewDesignerSetting, "IsUseMipMap", IsUseMipMap.ToString());
            WriteOptions(_sviewDesignerSetting, "LODRota", LODRota.ToString());

            WriteOptions(_sviewDesignerSetting, "IsUseLoadOnDemand", IsUseLoadOnDemand.ToString());

            WriteOptions(_sviewDesignerSetting, "IsUseFileCache", IsUseFileCache.ToString());
            WriteOptions(_sviewDesignerSetting, "IsAutoClearFileCache", IsAutoClearFileCache.ToString());
            // Written only when non-empty, mirroring the loader. An empty value leaves whatever
            // the file already holds for that key.
            if (FileCachePath != "")
            {
                WriteOptions(_sviewDesignerSetting, "FileCachePath", FileCachePath);
            }

            if (CloudServiceAddress != "")
            {
                WriteOptions(_sviewDesignerSetting, "CloudServiceAddress", CloudServiceAddress);
            }
            WriteOptions(_sviewDesignerSetting, "ProductType", ProductType);
            if (DefaultCloudServiceAddress != "")
            {
                WriteOptions(_sviewDesignerSetting, "DefaultCloudServiceAddress", DefaultCloudServiceAddress);
            }

            WriteOptions(_sviewDesignerSetting, "IsDownloadSVLXFile", IsDownloadSVLXFile.ToString());

            // Save writes back to the file that was opened. When ConfigPath now points elsewhere,
            // SaveAs writes the whole configuration to the new path instead.
            // ConfigurationSaveMode.Full writes every property, not only the changed ones.
            if (_sviewDesignerConfiguration.FilePath == ConfigPath)
            {
                _sviewDesignerConfiguration.Save(ConfigurationSaveMode.Full);
            }
            else
            {
                _sviewDesignerConfiguration.SaveAs(ConfigPath);
            }

            // Invoked with the control after the configuration file is written and before the
            // property and seal files.
            if (SignetUILoadedEvent != null)
            {
                SignetUILoadedEvent(SViewControl);
            }
            // The seal saves rely on the paths that setFilePath built during Load.
            SavePropertyConfig();
            SaveSealConfig();
            SaveSeal3DConfig();
        }

    }
}
