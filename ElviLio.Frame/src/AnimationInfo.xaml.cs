/*
 * A user control that opens and closes the frame's animation task list. Checking its toggle button
 * sets the frame's listViewAnimationTasks width to 200 and swaps the icon; unchecking sets the
 * width back to 0.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace ElviLio.Frame
{
    /// <summary>
    /// AnimationInfo.xaml 的交互逻辑
    /// </summary>
    public partial class AnimationInfo : UserControl
    {
        SViewFrame mainwin = null;
        
        public AnimationInfo(SViewFrame sViewFrame)
        {
            mainwin = sViewFrame;
            if (mainwin == null)
            {
                return;
            }
            InitializeComponent();
        }

        private void buttonAnilistOpen_Click(object sender, RoutedEventArgs e)
        {
            if (buttonAnilistOpen.IsChecked.Value)
            {
                imageAnilistOpen.Source = new BitmapImage(new Uri("pack://application:,,,/SViewFrame;Component/image/sview_ani_anilist_close.png", UriKind.Absolute));
                mainwin.listViewAnimationTasks.Width = 200.0;
            }
            else
            {
                CloseListViewAnimation(); 
            }
        }

        /// <summary>
        /// Can also be called from outside to force the list closed. It unchecks the button so that
        /// the button's state matches the zero width.
        /// </summary>
        public void CloseListViewAnimation()
        {
            buttonAnilistOpen.IsChecked = false;
            imageAnilistOpen.Source = new BitmapImage(new Uri("pack://application:,,,/SViewFrame;Component/image/sview_ani_anilist_open.png", UriKind.Absolute));
            mainwin.listViewAnimationTasks.Width = 0.0;
        }
    }
}
