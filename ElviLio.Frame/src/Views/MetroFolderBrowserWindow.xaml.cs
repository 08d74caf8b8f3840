/*
 * Dialog for saving a screenshot of the frame's view. The user picks a folder in the embedded
 * browser tree, types a name and may tick a transparent background; Confirm saves the image as
 * name.png in that folder. BackTransparent on the view parameters is set by the checkbox and reset
 * after a save or on closing, and each change is followed by Refresh so the view redraws.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ElviLio.Frame.Views
{
    /// <summary>
    ///  资源管理 弹出框
    /// </summary>
    public partial class MetroFolderBrowserWindow : Window
    {
        /// <summary>
        /// The frame is needed for the view parameters, as the owner of the message boxes and as
        /// the source of the screenshot.
        /// </summary>
        private SViewFrame sviewFrame = null;
        public MetroFolderBrowserWindow(SViewFrame sviewFrame)
        {
            // Stored before InitializeComponent, so any handler that fires while the XAML loads
            // already has the frame.
            this.sviewFrame = sviewFrame;
            InitializeComponent();
        }

        /// <summary>
        /// 关闭控件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CloseWindowButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();

        }
        /// <summary>
        /// 拖动标题栏
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnMouseLeftButtonDownAtTitlee(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // DragMove works only while the left mouse button is pressed, which is why it is
            // called from the left-button-down handler on the title bar.
            this.DragMove();
        }
        /// <summary>
        /// MetroFolderBrowserWindow选择结果属性
        /// </summary>
        public string SelectedPath
        {
            get
            {
                // The cast gives null for anything that is not a browser model; the computer entry
                // is a model but has a null FullName, so it also yields null.
                var selectedModel = this.metroFolderBrowserControl.treeview.SelectedValue as Models.MetroFolderBrowserControlModel;
                if (selectedModel != null)
                {
                    return selectedModel.FullName;
                }
                return null;
            }
        }
        /// <summary>
        /// 窗口关闭时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Runs on every close, including after Confirm and Cancel, and refreshes only when
            // transparency was still on.
            if (sviewFrame.viewControl.GetParameters().BackTransparent == true)
            {
                sviewFrame.viewControl.GetParameters().BackTransparent = false;
                sviewFrame.viewControl.Refresh();
            }
        }

        /// <summary>
        /// 真实的保存逻辑
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Confirm_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult ends a dialog opened with ShowDialog, so choosing no folder
            // closes the window instead of letting the user try again.
            if (SelectedPath == null)
            {
                Base.Utils.UIHelper.ShowInfo(sviewFrame, System.Windows.Application.Current.FindResource("MsgInfo") as string, "请先选择您要存储的路径！");
                this.DialogResult = false;
            }
            else
            {
                // An empty name returns before DialogResult is set or Close is called, so the
                // dialog stays open; a name of only spaces passes this test.
                if (this.textBox.Text == "")
                {
                    Base.Utils.UIHelper.ShowInfo(sviewFrame, System.Windows.Application.Current.FindResource("MsgInfo") as string, "图片名称不能为空！");
                    return;
                }
                else
                {
                    // For example, folder Pics and name part give the path Pics\part.png.
                    string fileName = this.textBox.Text + ".png";
                    string savePath = SelectedPath + @"\" + fileName;

                    //截屏方法
                    Utils.SViewUtility.SaveScreenShot(savePath, this.sviewFrame);
                    // The confirmation text comes from the SaveFastPic string resource.
                    string text = Base.Utils.ControlResource.FindString("SaveFastPic");
                    Base.Utils.UIHelper.ShowInfo(sviewFrame, System.Windows.Application.Current.FindResource("MsgInfo") as string, text);
                    // Transparency is reset right after saving, so Window_Closing finds it already
                    // off and does not refresh again.
                    sviewFrame.viewControl.GetParameters().BackTransparent = false;
                    sviewFrame.viewControl.Refresh();
                }
                this.DialogResult = true;
            }
            this.Close();
        }
        /// <summary>
        /// 取消按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        /// <summary>
        /// Check控件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBox_Checked(object sender, RoutedEventArgs e)
        {
            // Reads IsChecked instead of assuming the box is checked, so the same handler also
            // gives the right value if it is wired to Unchecked.
            if (checkBox.IsChecked == true)
            {
                sviewFrame.viewControl.GetParameters().BackTransparent = true;
            }
            else
            {
                sviewFrame.viewControl.GetParameters().BackTransparent = false;
            }
            // The view is refreshed after either change, so the user sees the background that the
            // screenshot will use.
            sviewFrame.viewControl.Refresh();

        }
        /// <summary>
        /// 下拉框控件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void metroFolderBrowserControl_Loaded(object sender, RoutedEventArgs e)
        {

        }
    }
}
