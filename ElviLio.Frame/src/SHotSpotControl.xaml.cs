/*
 * Builds a row of hotspot buttons for the current model and runs the first action of a hotspot
 * when its button is clicked. SetHotSpotControlLayOut adds one panel per hotspot, with an optional
 * description label and an icon picked from the first action's type. It stores the list so the
 * click handler can map a button back to its hotspot by index. HotSpotResponse then opens an
 * embedded or nearby image, launches a web page, plays animation tasks via DoAnimation, or shows a
 * description panel in the frame's left grid. SetSViewFrame must be called before layout, since
 * layout and DoAnimation use the frame without a null check.
 */
using ElviLio.Frame.HotSpot;
using ElviLio.Frame.Utils;
using M3DCLI;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ElviLio.Frame
{
    /// <summary>
    /// SHotSpotControl.xaml 的交互逻辑
    /// </summary>
    public partial class SHotSpotControl : UserControl
    {
        #region 变量

        private SViewFrame sViewFrame = null;
        /// <summary>
        /// Kept in the same order as the buttons; each button's Tag is an index into this list.
        /// </summary>
        private List<SHotSpot> hotSpotList = new List<SHotSpot>();
        /// <summary>
        /// Description panel created on the first ShowDescription action and reused until ClearShow
        /// removes it.
        /// </summary>
        private DescriptionInfo descriptionInfo = null;
        #endregion 变量

        #region 构造函数

        public SHotSpotControl()
        {
            InitializeComponent();
        }

        #endregion 构造函数

        /// <summary>
        /// 设置热点控件布局
        /// </summary>
        /// <param name="hotSpotList"></param>
        public void SetHotSpotControlLayOut(List<SHotSpot> hotSpotList)
        {
            // Clearing first removes the old buttons, so calling this again replaces the row
            // instead of appending to it; the fresh list assigned there is then replaced by the
            // argument.
            ClearStackPanel();
            this.hotSpotList = hotSpotList;
            for (int i = 0; i < hotSpotList.Count; i++)
            {
                SHotSpot hotSpot = hotSpotList[i];

                StackPanel tempStackPanel = new StackPanel();
                // The fixed 70-unit height fits the 25-unit label plus the 40-unit button and its
                // 15 units of vertical margin; the right margin of 60 spaces the hotspots apart.
                tempStackPanel.Height = 70;
                tempStackPanel.VerticalAlignment = VerticalAlignment.Top;
                tempStackPanel.Orientation = Orientation.Vertical;
                tempStackPanel.Margin = new Thickness(0, 0, 60, 0);
                stackStackPanel.Children.Add(tempStackPanel);
                //显示热点描述信息
                if (sViewFrame.viewControl.GetParameters().ShowHotSpot)
                {
                    Label hotSpotLabel = new Label();
                    hotSpotLabel.HorizontalAlignment = HorizontalAlignment.Center;
                    hotSpotLabel.Height = 25;
                    hotSpotLabel.Content = hotSpot.GetDescribe();
                    hotSpotLabel.Background = Brushes.White;
                    tempStackPanel.Children.Add(hotSpotLabel);
                }
                //热点按钮
                Button hotSpotButton = new Button();
                hotSpotButton.Height = 40;
                hotSpotButton.Width = 40;
                hotSpotButton.Margin = new Thickness(10, 5, 10, 10);
                hotSpotButton.HorizontalAlignment = HorizontalAlignment.Center;
                hotSpotButton.BorderBrush = (SolidColorBrush)new BrushConverter().ConvertFrom("#FFF");
                hotSpotButton.Background = Brushes.White;
                // HotSpotButtonClick uses this loop index to find the hotspot, so the indexes stay
                // valid only while hotSpotList keeps this order.
                hotSpotButton.Tag = i;
                // Default icon for a hotspot with no actions, or whose first action type is not
                // matched below; OpenFtp shares the web icon, and ShowNote shares the description
                // icon.
                string imagePath = "button_type_desc";
                if (hotSpot.GetActionList().Count > 0)
                {
                    SHotSpotAction action = hotSpot.GetActionList().First();
                    if ("OpenFile".Equals(action.GetActionType()))
                    {
                        imagePath = "button_type_image";
                    }
                    else if ("OpenWeb".Equals(action.GetActionType()))
                    {
                        imagePath = "button_type_web";
                    }
                    else if ("OpenFtp".Equals(action.GetActionType()))
                    {
                        imagePath = "button_type_web";
                    }
                    else if ("OpenView".Equals(action.GetActionType()))
                    {
                        imagePath = "button_type_openview";
                    }
                    else if ("PlayAnimation".Equals(action.GetActionType()))
                    {
                        imagePath = "button_type_animation";
                    }
                    else if ("HighlightParts".Equals(action.GetActionType()))
                    {
                        imagePath = "button_type_highlight";
                    }
                    else if ("ShowNote".Equals(action.GetActionType()))
                    {
                        imagePath = "button_type_description";
                    }
                    else if ("ShowDescription".Equals(action.GetActionType()))
                    {
                        imagePath = "button_type_description";
                    }
                }
                Image image = new Image();
                // The pack URI loads the icon from the SViewFrame assembly's image folder, so
                // every name chosen above needs a matching png resource there.
                image.Source = new BitmapImage(new Uri("pack://application:,,,/SViewFrame;Component/image/" + imagePath + ".png", UriKind.Absolute));
                hotSpotButton.Content = image;
                hotSpotButton.SetResourceReference(StyleProperty, "RoundButtonTemplate");
                hotSpotButton.Click += HotSpotButtonClick;
                tempStackPanel.Children.Add(hotSpotButton);
            }
        }

        /// <summary>
        /// 热点按钮点击处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void HotSpotButtonClick(object sender, EventArgs e)
        {
            Button button = sender as Button;
            // Tag was set as an int during layout, so this unboxing cast matches it.
            HotSpotResponse(hotSpotList[(int)button.Tag]);
        }

        /// <summary>
        /// 热点响应
        /// </summary>
        /// <param name="hotSpot"></param>
        void HotSpotResponse(SHotSpot hotSpot)
        {
            // Only the first action runs, and only OpenFile, OpenWeb, PlayAnimation and
            // ShowDescription are handled; a hotspot with no actions or with any other type does
            // nothing on click.
            if (hotSpot.GetActionList().Count > 0)
            {
                SHotSpotAction action = hotSpot.GetActionList().First();
                if ("OpenFile".Equals(action.GetActionType()))
                {
                    SHotSpotOpenUrlAction openFileAction = (SHotSpotOpenUrlAction)action;
                    byte[] result = openFileAction.GetByte();
                    // Image bytes embedded in the action take precedence over a file on disk.
                    if (result != null && result.Length > 0)
                    {
                        RelationImagesDisplay disPlay = new RelationImagesDisplay(result);
                        disPlay.ShowDialog();
                    }
                    else
                    {
                        //二进制取本地svl文件路径
                        if (sViewFrame?.readPaths.Length == 1)
                        {
                            string svlpath = sViewFrame?.readPaths[0];
                            if (svlpath.ToLower().EndsWith(".svl"))
                            {
                                string fileName = openFileAction.GetUrl();
                                // The file name must contain "png" in all lower or all upper case
                                // somewhere; other names are ignored.
                                if (fileName.IndexOf("png") > -1 || fileName.IndexOf("PNG") > -1)
                                {
                                    string folerName = "";
                                    int idx = svlpath.LastIndexOf("\\");
                                    int idx2 = svlpath.LastIndexOf(".");
                                    // Example: for D:\m\car.svl, idx is the last backslash and
                                    // idx2 the dot, giving the folder name car and the directory
                                    // D:\m\, so the image is looked for at D:\m\car_hotspotres\
                                    // plus the file name. Without a backslash before the dot, the
                                    // folder name stays empty and the suffix is appended to the
                                    // whole .svl path.
                                    if (idx > 0 && idx2 > idx)
                                    {
                                        folerName = svlpath.Substring(idx + 1, idx2 - idx - 1);
                                        svlpath = svlpath.Substring(0, idx + 1);
                                    }
                                    svlpath = svlpath + folerName + "_hotspotres\\" + fileName;
                                    // If the file does not exist, nothing is shown and no message
                                    // appears.
                                    if (System.IO.File.Exists(svlpath))
                                    {
                                        RelationImagesDisplay disPlay = new RelationImagesDisplay(svlpath);
                                        disPlay.ShowDialog();
                                    }
                                }
                            }
                        }
                    }
                }
                else if ("OpenWeb".Equals(action.GetActionType()))
                {
                    SHotSpotOpenUrlAction openWebAction = (SHotSpotOpenUrlAction)action;
                    string webUrl = openWebAction.GetUrl();
                    if (!string.IsNullOrEmpty(webUrl) && webUrl.IndexOf("://") < 0)
                    {
                        webUrl = "http://" + webUrl;
                    }
                    Uri webUri;
                    // Only absolute http or https URIs are handed to the system's default handler;
                    // any other scheme, or a string that does not parse, is dropped without a
                    // message.
                    if (Uri.TryCreate(webUrl, UriKind.Absolute, out webUri)
                        && (webUri.Scheme == Uri.UriSchemeHttp || webUri.Scheme == Uri.UriSchemeHttps))
                    {
                        Process.Start(webUri.AbsoluteUri);
                    }
                }
                else if ("PlayAnimation".Equals(action.GetActionType()))
                {
                    SHotSpotOpenAniAction openAniAction = (SHotSpotOpenAniAction)action;
                    // DoAnimation reads this list in pairs, process ID then step ID; int.Parse
                    // throws FormatException if either ID is not a number.
                    List<int> a = new List<int>();
                    a.Add(int.Parse(openAniAction.GetProcessID()));
                    a.Add(int.Parse(openAniAction.GetStepID()));
                    DoAnimation(a, 0, openAniAction.GetPlayMode());
                }
                else if ("ShowDescription".Equals(action.GetActionType()))
                {
                    // Closes the property panel, the measurement tip and the problem info first,
                    // so the description panel is the only one shown.
                    ClearOtherShow();
                    if (descriptionInfo == null)
                    {
                        descriptionInfo = new DescriptionInfo();
                        // Placed in column 5 of the frame's left grid; if the frame is not set,
                        // the panel is created but never added.
                        descriptionInfo.SetValue(Grid.ColumnProperty, 5);

                        sViewFrame?.gridLeftTree.Children.Add(descriptionInfo);
                    }
                    SHotSpotDescriptionAction descriptionAction = action as SHotSpotDescriptionAction;
                    // If the action is not a SHotSpotDescriptionAction, null is passed as the
                    // description text.
                    descriptionInfo.SetDescriptionInfo(hotSpot.GetName(), hotSpot.GetDescribe(), descriptionAction?.getDescriptionStr());
                }
            }
        }

        /// <summary>
        /// Collects animation tasks from the pairs in aniStepList according to playModel, then
        /// shows the bottom animation control and plays them. "Process" takes every task of the
        /// process named by each pair's first value, and "Step" takes the single step named by each
        /// (process, step) pair. Any other mode adds every task of every process once per pair. If
        /// the animation file cannot be opened, a message is shown and nothing plays.
        /// </summary>
        public void DoAnimation(List<int> aniStepList, int curPos, string playModel)
        {
            if (!sViewFrame.viewControl.GetAnimationPlayerManager().OpenFile())
            {
                string value = (string)Application.Current.FindResource("NoAnimationFile");
                SViewUtility.MyMessageBox(value);
                return;
            }

            List<SAnimationTask> animationTask = new List<SAnimationTask>();
            // Stepping by 2 treats the list as (process, step) pairs; for example, [3, 7] runs one
            // iteration with process 3 and step 7.
            for (int i = 0; i < aniStepList.Count(); i += 2)
            {
                if (playModel.Equals("Process"))
                {
                    SAnimationProcess process = sViewFrame.viewControl.GetAnimationPlayerManager().GetProcess(aniStepList[i]);
                    List<SAnimationTask> list = sViewFrame.viewControl.GetAnimationPlayerManager().FilterTasks(process.GetId());
                    foreach (SAnimationTask task in list)
                    {
                        animationTask.Add(task);
                    }
                }
                else if (playModel.Equals("Step"))
                {
                    SAnimationStep step = sViewFrame.viewControl.GetAnimationPlayerManager().GetAniStep(aniStepList[i], aniStepList[i + 1]);
                    animationTask.Add(step);//传进去的id是tarsk id
                }
                else
                {
                    //全部
                    List<SAnimationProcess> processList = sViewFrame.viewControl.GetAnimationPlayerManager().GetAllProcess();
                    foreach (SAnimationProcess process in processList)
                    {
                        List<SAnimationTask> list = sViewFrame.viewControl.GetAnimationPlayerManager().FilterTasks(process.GetId());
                        foreach (SAnimationTask task in list)
                        {
                            animationTask.Add(task);
                        }
                    }
                }
            }
            // The control is inserted and shown, and the task list and flag are set on the player
            // manager, before Play is called, so the tasks are in place when playback starts.
            ToolBarBottom.InsertControl(sViewFrame.toolbarBottom.GetAnimationControl(), sViewFrame);
            sViewFrame.toolbarBottom.GetAnimationControl().Show();
            sViewFrame.viewControl.GetAnimationPlayerManager().SetsWearingPartAnimationTaskList(animationTask);
            sViewFrame.viewControl.GetAnimationPlayerManager().SetSWearingPartAni(true);
            sViewFrame.toolbarBottom.GetAnimationControl().Play();
        }


        /// <summary>
        /// 清空StackPanel
        /// </summary>
        private void ClearStackPanel()
        {
            // Assigns a new list rather than clearing the old one, so a list passed in by a caller
            // is not emptied.
            hotSpotList = new List<SHotSpot>();
            stackStackPanel.Children.Clear();
        }

        /// <summary>
        /// 设置SViewFrame
        /// </summary>
        /// <param name="sViewFrame"></param>
        public void SetSViewFrame(SViewFrame sViewFrame)
        {
            this.sViewFrame = sViewFrame;
        }
        public void ClearShow()
        {
            // Removing and nulling the panel makes the next ShowDescription create a new one.
            if (descriptionInfo != null)
            {
                sViewFrame?.gridLeftTree.Children.Remove(descriptionInfo);
                descriptionInfo = null;
            }
        }
        private void ClearOtherShow()
        {
            // Unchecks the property toggle and closes its panel only when the toggle is currently
            // checked.
            if (sViewFrame?.GetAssemblyViewControl().buttonPorperty.IsChecked == true)
            {
                sViewFrame.GetAssemblyViewControl().buttonPorperty.IsChecked = false;
                sViewFrame.GetAssemblyViewControl().CloseShowPorperty();
            }
            sViewFrame?.GetToolbarBottom().measureControl?.HideMeasureTip();
            sViewFrame?.CloseProblemInfo();
        }
    }
}
