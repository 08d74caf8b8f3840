/*
 * Ties the hotspot and maintenance-part features to one SViewFrame. Init must run before the other
 * methods, because it creates the hotspot manager, the popup control and the part manager they
 * use. Init also registers a selection listener. ReadHotSpotFile and ReadWearingPartFile take XML
 * from the viewer's user data, or else decode a UTF-8 item from the package, and pass it to the
 * managers. ShowHotSpotData finds the hotspots for a shape and positions the popup on the mouse
 * canvas, or hides it when there are none.
 */
using ElviLio.Base;
using M3DCLI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Controls;

namespace ElviLio.Frame.HotSpot
{
    public class SWearingManual
    {
        /// <summary>
        /// 热点管理
        /// </summary>
        SHotSpotManager hotSpotManager;
        /// <summary>
        /// 维护件管理
        /// </summary>
        SWearingPartManager wearingPartManager;
        /// <summary>
        /// SView主程序
        /// </summary>
        private SViewFrame _sViewFrame;
        /// <summary>
        /// 热点面板
        /// </summary>
        SHotSpotControl hotSPotControl = null;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="sViewFrame"></param>
        public SWearingManual(SViewFrame sViewFrame)
        {
            // Only stores the frame, and nothing else exists until Init runs.
            ViewFrame = sViewFrame;          
        }

        /// <summary>
        /// SView主程序
        /// </summary>
        public SViewFrame ViewFrame
        {
            get { return _sViewFrame; }
            set { _sViewFrame = value; }
        }


        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {
            // Each part is created only when missing, so Init can be called again without
            // replacing state.
            if (hotSpotManager == null)
            {
                hotSpotManager = new SHotSpotManager(ViewFrame);
            }
            if (hotSPotControl == null)
            {
                hotSPotControl = new SHotSpotControl();
            }

            // Runs on every Init, so a newly assigned ViewFrame reaches the existing control.
            hotSPotControl.SetSViewFrame(ViewFrame);
            // The listener is added only in the same step that first creates the part manager, so
            // repeated Init calls do not register it twice.
            if (wearingPartManager == null)
            {
                wearingPartManager = new SWearingPartManager(ViewFrame);

                HotSpotSelectListener selectListener = new HotSpotSelectListener();
                selectListener.WearingManual = this;
                //添加快捷选中监听器
                ViewFrame.viewControl.Selector.AddListener(selectListener);

            }

        }

        /// <summary>
        /// 根据零件展示热点
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public void ShowHotSpotData(SShape shape,float x ,float y)
        {

            //显示热点
            if (ViewFrame.viewControl.GetParameters().ShowHotSpot)
            {
                List<SHotSpot> hotlist = GetHotSpotList((int)shape.GetID());
                // The list is null when the shape is not a model, and empty when no hotspot links
                // to it. Either way the popup is hidden.
                if (hotSPotControl != null && hotlist != null && hotlist.Count > 0)
                {
                    hotSPotControl.SetHotSpotControlLayOut(hotlist);
                    hotSPotControl.Visibility = System.Windows.Visibility.Visible;
                    //向鼠标画布上添加热点控件
                    if (!ViewFrame.mouseCanvas.Children.Contains(hotSPotControl))
                    {
                        ViewFrame.mouseCanvas.Children.Add(hotSPotControl);
                    }


                    // For a point at x=400, y=300 the control's left edge lands at 300 and its top
                    // at 150, up and to the left of the point.
                    Canvas.SetLeft(hotSPotControl, x - 100);
                    Canvas.SetTop(hotSPotControl, y - 150);
                }
                else
                {
                    HideHotSpot();
                }
            }


        }

        /// <summary>
        /// 隐藏热点
        /// </summary>
        public void HideHotSpot()
        {
            if (hotSPotControl != null)
            {
                //隐藏动作面板
                hotSPotControl.Visibility = System.Windows.Visibility.Hidden;

                // The control is hidden first and then its content is cleared.
                hotSPotControl.ClearShow();
            }
        }

        /// <summary>
        /// 读热点文件
        /// </summary>
        public void ReadHotSpotFile()
        {
            //防止多次解析
            if (hotSpotManager.GetAllHotSpotList().Count == 0)
            {


                // The viewer's "HotSpot" user data is tried first, and the ".hotspot" package item
                // only if that is null or empty.
                string userData = _sViewFrame.viewControl.GetNViewer().GetUserData("HotSpot");
                if (string.IsNullOrEmpty(userData))
                {
                    byte[] bytes = _sViewFrame.viewControl.GetSVLXFileItem(".hotspot");
                    if (bytes != null)
                    {
                        // The bytes are decoded as UTF-8 before they reach the XML parser.
                        userData = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
                    }
                }
                // A source that parses to zero hotspots leaves the list empty, so it is read again
                // on the next call.
                if (!string.IsNullOrEmpty(userData))
                {
                    hotSpotManager.readFile(userData);
                }
            }

        }

        /// <summary>
        /// 读取维护件
        /// </summary>
        public void ReadWearingPartFile()
        {

            //防止多次解析
            if (_sViewFrame.swearingPartTree.NeedReadData())
            {

                // Same lookup order as hotspots, with "ServiceManual" user data first and the
                // ".manual" package item second.
                string userData = _sViewFrame.viewControl.GetNViewer().GetUserData("ServiceManual");
                if (string.IsNullOrEmpty(userData))
                {
                    byte[] bytes = _sViewFrame.viewControl.GetSVLXFileItem(".manual");
                    if (bytes != null)
                    {
                        userData = Encoding.UTF8.GetString(bytes, 0, bytes.Length);                       
                    }
                }
                if (!string.IsNullOrEmpty(userData))
                {
                    wearingPartManager.ReadFile(userData);
                    // The tree is loaded only after a non-empty source has been parsed, so it is
                    // built from the fresh part lists.
                    _sViewFrame.swearingPartTree.LoadSWearingPartList(_sViewFrame, _sViewFrame.viewControl.GetTopModel());
                }
                   
            }



        }

        /// <summary>
        /// 获取零件关联的热点
        /// </summary>
        /// <param name="shapeID"></param>
        /// <returns></returns>
        public List<SHotSpot> GetHotSpotList(int shapeID)
        {
            // Passes on null for shapes that are not models.
            List<SHotSpot> hotlist = hotSpotManager.ShowHotSpotOnPart(shapeID);

            return hotlist;
        }

        /// <summary>
        /// 获取所有维护件
        /// </summary>
        /// <returns></returns>
        public List<SWearingPart> GetSWearingPartList()
        {
            // Returns the reader's live list, which is cleared and refilled by each later read.
            List<SWearingPart> partList = wearingPartManager.GetAllSWearingPartList();


            return partList;
        }

        /// <summary>
        /// 获取所有零件
        /// </summary>
        /// <returns></returns>
        public List<SPart> GetPartList()
        {
            // Returns the reader's live list, as GetSWearingPartList does.
            List<SPart> partList = wearingPartManager.GetAllPartList();

            return partList;
        }

        /// <summary>
        /// 创建及添加新的读取器
        /// </summary>
        /// <returns>返回读取器是否创建成功</returns>
        public bool CreateSwearingData()
        {
           return _sViewFrame.viewControl.CreateNewReader();
        }
        /// <summary>
        /// 关闭数据
        /// </summary>
        public void CloseSwearingData()
        {
            _sViewFrame.viewControl.CloseReader();
        }
        /// <summary>
        /// 清除热点数据
        /// </summary>
        public void ClearHotSpotData()
        {
            //清除热点数据
            hotSpotManager.ClearData();


        }
    }
}
