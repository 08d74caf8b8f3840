/*
 * Lets the user activate the viewer with a code. On opening, it fills a text box with a MAC
 * address read through WMI, which the user can copy to the clipboard. On confirming, it hands the
 * typed code to the main frame's view control. An accepted code is written to license.txt under
 * the engine's work path, where ActivateTipWindow reads it back; an empty or rejected code leaves
 * the file untouched and the window open.
 */
using System.Windows;
using ElviLio.Frame.Utils;
using System.Management;
using M3DCLI;
using System.IO;

namespace ElviLio.Frame
{
    /// <summary>
    /// ActivateSViewWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ActivateSViewWindow : Window
    {
        SViewFrame mainwin;
        public ActivateSViewWindow(SViewFrame sViewFrame)
        {
            mainwin = sViewFrame;
            InitializeComponent();
            // This must come after InitializeComponent because it writes into MacAddressTextBox,
            // which exists only once the XAML has been loaded.
            SetMacAddress();
        }
        /// <summary>
        /// 获取本机MAC地址
        /// </summary>
        private void SetMacAddress()
        {
            string useMac = string.Empty;
            ManagementClass managementClass = new ManagementClass("Win32_NetworkAdapterConfiguration");
            ManagementObjectCollection nics = managementClass.GetInstances();
            // Each IP-enabled adapter overwrites useMac, so the last one enumerated wins; if no
            // adapter is enabled, the box stays empty.
            foreach (ManagementObject mo in nics)
            {
                if ((bool)mo["IPEnabled"])
                {
                    useMac = mo["MacAddress"].ToString();
                }
            }
            nics = null;
            managementClass = null;
            MacAddressTextBox.Text = useMac;
        }

        /// <summary>
        /// 激活按钮
        /// </summary>
        private void ActivateButton_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(ActivateNumTextBox.Text))
            {
                SViewUtility.MyMessageBox("请输入激活码!");
                return;
            }
            // The code is passed on exactly as typed, and only a true result lets it be saved.
            bool bRlt = mainwin.viewControl.SetLicenseCode(ActivateNumTextBox.Text);
            if (!bRlt)
            {
                SViewUtility.MyMessageBox("激活失败!");
                return;
            }
            SViewUtility.MyMessageBox("激活成功!");
            //保存
            string strCommonDataAppPath = M3DCLI.SParameters.GetParameter("app_default_work_path") + "/data/license/";
            if (!Directory.Exists(strCommonDataAppPath))
            {
                DirectoryInfo dir = new DirectoryInfo(strCommonDataAppPath);
                dir.Create();
            }
            // WriteAllText replaces any earlier content, so the file holds only the most recently
            // accepted code.
            string fileName = strCommonDataAppPath + "license.txt";
            string text = ActivateNumTextBox.Text;
            File.WriteAllText(fileName, text);
            this.Close();
        }

        /// <summary>
        /// 复制
        /// </summary>
        private void CopyButton_Click(object sender, RoutedEventArgs e)
        {
            Clipboard.SetDataObject(MacAddressTextBox.Text);
        }
    }
}
