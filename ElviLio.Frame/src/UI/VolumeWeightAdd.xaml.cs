/*
 * Input panel for a new custom density. It hands the trimmed name and density text to the owning
 * VolumeWeightSet on confirm, or tells it to cancel.
 */
using System.Windows;
using System.Windows.Controls;

namespace ElviLio.Frame.UI
{
    /// <summary>
    /// VolumeWeightAdd.xaml 的交互逻辑
    /// </summary>
    public partial class VolumeWeightAdd : UserControl
    {
        private VolumeWeightSet volumeWeightSet = null;

        /// <summary>
        /// Both button handlers call the owner, so the VolumeWeightSet passed in must not be null.
        /// </summary>
        public VolumeWeightAdd(VolumeWeightSet vwTempSet)
        {
            InitializeComponent();
            volumeWeightSet = vwTempSet;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            volumeWeightSet.VolumeWeightAdd_Cancel();
        }

        private void btnConfirm_Click(object sender, RoutedEventArgs e)
        {
            volumeWeightSet.VolumeWeightAdd_Confirm(tbCustomizeName.Text.Trim(), tbDensity.Text.Trim());
        }
    }
}
