namespace ElviLio.Frame.Actions
{
    /// <summary>
    /// Holds the numbered list of action types the viewer understands.
    /// </summary>
    public class ActionName
    {
        /// <summary>
        /// Each member's number is its fixed code; keep existing numbers unchanged when adding
        /// types so stored or sent codes keep their meaning.
        /// </summary>
        public enum ActionType
        {
            /// <summary>
            ///  多方剖切
            /// </summary>
            ACTION_MULTICLIP = 0,
            /// <summary>
            /// 多方剖切
            /// </summary>
            ACTION_CLIP = 1,
            /// <summary>
            /// 取消剖切
            /// </summary>
            ACTION_CANCELCLIP = 2,
            /// <summary>
            /// 爆炸
            /// </summary>
            ACTION_EXPLODE = 3,
            /// <summary>
            /// 取消爆炸
            /// </summary>
            ACTION_CANCELEXPLOSION = 4,
            /// <summary>
            /// 漫游
            /// </summary>
            ACTION_SETWALKTHROUGH = 5,
            /// <summary>
            /// 漫游速度
            /// </summary>
            ACTION_SETWALKTHROUGHSPEED = 6,
            /// <summary>
            /// 环绕速度
            /// </summary>
            ACTION_SETSURROUNDSPEED = 7,
            /// <summary>
            /// 定点停留速度
            /// </summary>
            ACTION_SETFIXEDPOINTSPEED = 8,
            /// <summary>
            /// 镜头方向
            /// </summary>
            ACTION_SETUPDIRECTION = 9,
            /// <summary>
            /// 设置相机视野角度
            /// </summary>
            ACTION_SETCAMERAFOV = 10,
            /// <summary>
            /// 设置相机位置
            /// </summary>
            ACTION_SETVIEWPOINT = 11,
            /// <summary>
            /// 取消漫游
            /// </summary>
            ACTION_CANCELWALKTHROUGH = 12,
            /// <summary>
            /// 创建批注
            /// </summary>
            ACTION_CREATEANNOTATION = 13,
            /// <summary>
            /// 删除所有批注
            /// </summary>
            ACTION_REMOVEANNOTATION = 14,
            /// <summary>
            /// 编辑批注文本
            /// </summary>
            ACTION_EDITANNOTATIONTEXT = 15,
            /// <summary>
            /// 编辑批注线框颜色
            /// </summary>
            ACTION_EDITANNOTATIONFRAMECOLOR = 16,
            /// <summary>
            /// 编辑批注填充颜色
            /// </summary>
            ACTION_EDITANNOTATIONFILLCOLOR = 17,
            /// <summary>
            /// 创建测量信息
            /// </summary>
            ACTION_CREATEMEASURE = 18,
            /// <summary>
            /// 播放动画
            /// </summary>
            ACTION_PLAYANIMATION = 19,
            /// <summary>
            /// 暂停动画
            /// </summary>
            ACTION_PAUSEANIMATION = 20,
            /// <summary>
            /// 停止动画
            /// </summary>
            ACTION_STOPANIMATION = 21,
            /// <summary>
            /// 继续动画
            /// </summary>
            ACTION_CONTINUEANIMATION = 22,
            /// <summary>
            /// 激活动画
            /// </summary>
            ACTION_ACTIVEANIMATION = 23,
            /// <summary>
            /// 动画的单次时间
            /// </summary>
            ACTION_SETANIMATIONSPEED = 24,
            /// <summary>
            /// 动画是否使用摄像机
            /// </summary>
            ACTION_SETANIMATIONUSECAMERA = 25,
            /// <summary>
            /// 动画是否单个播放
            /// </summary>
            ACTION_SETANIMATIONSINGLEPLAY = 26,
            /// <summary>
            /// 动画重复的次数
            /// </summary>
            ACTION_SETANIMATIONLOOP = 27,
            /// <summary>
            /// 动画的当前时间点
            /// </summary>
            ACTION_SETANIMATIONTICK = 28,
            /// <summary>
            /// 保存为外部模型
            /// </summary>
            ACTION_SAVE = 29,
            /// <summary>
            /// 设置透视摄像机视图类型
            /// </summary>
            ACTION_SETPERSPECTIVEVIEWTYPE = 30,
            /// <summary>
            /// 设置轨迹球模式
            /// </summary>
            ACTION_SETORBITMODE = 31,
            /// <summary>
            /// 恢复到视图前状态
            /// </summary>
            ACTION_RESTOREVIEW = 32,
            /// <summary>
            /// 刷新视图
            /// </summary>
            ACTION_REFRESHWINDOW = 33,
            /// <summary>
            /// 模型聚焦
            /// </summary>
            ACTION_FOCUSMODEL = 34,
            /// <summary>
            /// 设置模型自动旋转
            /// </summary>
            ACTION_AUTOROTATE = 35,
            /// <summary>
            /// 设置绘制模式
            /// </summary>
            ACTION_SETDRAWMODE = 36,
            /// <summary>
            /// 设置pick模式
            /// </summary>
            ACTION_SETPICKSHAPETYPE = 37,
            /// <summary>
            /// 设置多选模式
            /// </summary>
            ACTION_SETMULTISELECT = 38,
            /// <summary>
            /// 设置自动聚焦
            /// </summary>
            ACTION_SETAUTOSELECTCENTER = 39,
            /// <summary>
            /// 设置写结停止转动视图
            /// </summary>
            ACTION_SETKEEPROTATESTATE = 40,
            /// <summary>
            /// 设置显示实时帧率
            /// </summary>
            ACTION_SETSHOWFPSSTATE = 41,
            /// <summary>
            /// 设置平滑法线
            /// </summary>
            ACTION_SETMERGEFACESTATE = 42,
            /// <summary>
            /// 设置自动模式
            /// </summary>
            ACTION_SETHIGHPERFORMANCEMODE = 43,
            /// <summary>
            /// 设置视距
            /// </summary>
            ACTION_SETLOD = 44,
            /// <summary>
            /// 设置视锥剔除类型
            /// </summary>
            ACTION_SETCULLERSTYLE = 45,
            /// <summary>
            /// 设置视锥体大小
            /// </summary>
            ACTION_SETCULLERSIZE = 46,
            /// <summary>
            /// 设置显示度量
            /// </summary>
            ACTION_SETMEASUREUNIT = 47,
            /// <summary>
            /// 设置hundlepmi状态
            /// </summary>
            ACTION_SETSHOWPMISTATE = 48,
            /// <summary>
            /// 设置GlesVersion状态
            /// </summary>
            ACTION_SETGLESVERSION = 49,
            /// <summary>
            /// 设置坐标轴状态
            /// </summary>
            ACTION_SETSHOWAXISSTATE = 50,
            /// <summary>
            /// 设置坐标轴显示文字状态
            /// </summary>
            ACTION_SETSHOWAXISSYMBOLSTATE = 51,
            /// <summary>
            /// 设置热点显示状态
            /// </summary>
            ACTION_SETSHOWHOTSPOTSTATE = 52,
            /// <summary>
            /// 设置Upward
            /// </summary>
            ACTION_SETUPWARD = 53,
            /// <summary>
            /// 设置默认OrbitMode
            /// </summary>
            ACTION_SETDEFAULTORBITMODE = 54,
            /// <summary>
            /// 选中形体样式设置
            /// </summary>
            ACTION_SETSELECTIONSTYLE = 55,
            /// <summary>
            /// 选中形体边缘颜色设置
            /// </summary>
            ACTION_SETSELECTIONCOLOR = 56,
            /// <summary>
            /// 鼠标左击选中
            /// </summary>
            ACTION_PICKSHAPE = 57,
            /// <summary>
            /// 选中某形体
            /// </summary>
            ACTION_SELECTSHAPE = 58,
            /// <summary>
            /// 选中多个形体
            /// </summary>
            ACTION_SELECTSHAPES = 59,
            /// <summary>
            /// 获取模型信息
            /// </summary>
            ACTION_GETMODEL = 60,
            /// <summary>
            /// 设置模型名称
            /// </summary>
            ACTION_SETMODELNAME = 61,
            /// <summary>
            /// 设置模型世界坐标
            /// </summary>
            ACTION_SETMODELWORLDPOSITION = 62,
            /// <summary>
            /// 设置模型可见性
            /// </summary>
            ACTION_SETMODELVISIBLE = 63,
            /// <summary>
            /// 设置模型颜色
            /// </summary>
            ACTION_SETMODELCOLOR = 64,
            /// <summary>
            /// 重置模型颜色
            /// </summary>
            ACTION_RESETMODELCOLOR = 65,
            /// <summary>
            /// 设置模型选择状态
            /// </summary>
            ACTION_SETMODELSELECTED = 66,
            /// <summary>
            /// 设置模型透明度
            /// </summary>
            ACTION_SETMODELALPHA = 67,
            /// <summary>
            /// 重置模型透明度
            /// </summary>
            ACTION_RESETMODELALPHA = 68,
            /// <summary>
            /// 构件随机换色
            /// </summary>
            ACTION_RANDOMCOLOR = 69,
            /// <summary>
            /// 创建新的视图窗口
            /// </summary>
            ACTION_CREATEMODELVIEW = 70,
            /// <summary>
            /// 移除视图窗口
            /// </summary>
            ACTION_REMOVEMODELVIEW = 71,
            /// <summary>
            /// 显示视图窗口
            /// </summary>
            ACTION_SHOWMODELVIEW = 72,
            /// <summary>
            /// 设置背景显示类型
            /// </summary>
            ACTION_SETBACKGROUNDTYPE = 73,
            /// <summary>
            /// 获取背景显示类型
            /// </summary>
            ACTION_GETBACKGROUNDTYPE = 74,
            /// <summary>
            /// 设置背景颜色
            /// </summary>
            ACTION_SETBACKGROUNDCOLOR = 75,
            /// <summary>
            /// 设置背景图片
            /// </summary>
            ACTION_SETBACKGROUNDIMAGE = 76,
            /// <summary>
            /// 设置背景天空盒
            /// </summary>
            ACTION_SETBACKGROUNDSKYBOX = 77,
            /// <summary>
            /// 设置背景水印图片
            /// </summary>
            ACTION_SETBACKGROUNDWATERMARKIMAGE = 78,
            /// <summary>
            /// 设置背景水印文字
            /// </summary>
            ACTION_SETBACKGROUNDWATERMARKTEXT = 79,
            /// <summary>
            /// 2D转3D
            /// </summary>
            ACTION_SCREENTOWORLDPOINT = 80,
        }

    }
}
