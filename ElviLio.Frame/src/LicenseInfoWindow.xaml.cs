/*
 * Shows the installed license's details in a WPF window and lets the user import a new license
 * file. On load, LoadLicenseData first needs License.InitCheckLicense to succeed. It then passes
 * the comma-joined adapter addresses from GetMacByWMI to the native GetInfo call, which fills a
 * buffer with JSON that is parsed into the labels. GetMacAddress separately reads one adapter
 * through WMI for the address label. Importing copies the chosen file over License.licPath and
 * rechecks it, then either reloads the labels or releases the license and closes the window.
 */
using ElviLio.Base.Utils;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;

namespace ElviLio.Frame
{
    /// <summary>
    /// LicenseInfoWindow.xaml 的交互逻辑
    /// </summary>
    public partial class LicenseInfoWindow : Window
    {
        /// <summary>
        /// Frame handed to every License call, taken from the constructor argument.
        /// </summary>
        private SViewFrame sviewFrame;
        /// <summary>
        /// Native call that writes the license details for the given product and device list into
        /// ret, so the caller must give ret enough capacity beforehand.
        /// </summary>
        [DllImport("LicenseCheckLib.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetInfo( string productName, string device, StringBuilder ret );

        /// <summary>
        /// Stores the frame for later License calls before the XAML controls are built.
        /// </summary>
        public LicenseInfoWindow(SViewFrame frame)
        {
            if (sviewFrame == null)
            {
                sviewFrame = frame;
            }
            InitializeComponent();
        }

        /// <summary>
        /// 官方网站
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            // Opens the vendor site with the system's default handler for the address.
            System.Diagnostics.Process.Start("http://www.vendor.example"); 
        }

        /// <summary>
        /// Load Lic Data
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            LoadLicenseData(); 
        }

        /// <summary>
        /// Fills the labels from the license; it runs on load and again after a successful import,
        /// overwriting every label it sets.
        /// </summary>
        private void LoadLicenseData()
        {
            License.ImportState result = License.InitCheckLicense(sviewFrame);
            // When the license cannot be initialised, the method stops here and the labels keep
            // their XAML values.
            if (result != License.ImportState.Success)
            {
                return;
            }

            // "all" is passed as the product name, and device becomes the comma-separated address
            // list from GetMacByWMI.
            string productName = "all";
            string device = "";
            device = GetMacByWMI();

            // A capacity of 102400 characters is reserved up front because the native side writes
            // straight into this buffer.
            StringBuilder productId = new StringBuilder(102400);             
            int retValue = GetInfo( productName, device, productId);
            string productId_str = productId.ToString();
            string macAddress = GetMacAddress();
            // WMI reports the address with colons, and these become dashes to match the form
            // GetMacByWMI produces.
            macLabel.Text = macAddress.Replace(":", "-"); 

            if (productId_str == "")
            {
                 
            }
            else
            {
                // The buffer holds a JSON object, and Value<string> returns null for any field it
                // lacks.
                JObject root = JObject.Parse(productId_str);

                string endDate = root.Value<string>("EndDate");
                // A null or empty EndDate is shown as a permanent license.
                if (endDate == "" || endDate == null)
                {
                    string temp1 = ControlResource.FindString("Lic_Permanent");
                    endTimeLabel.Content = temp1;
                }
                else
                {
                    string temp2 =  ControlResource.FindString("Lic_Expires");
                    endTimeLabel.Content = endDate + " " + temp2;
                    //判断是否已过期
                    if(endDate.Contains("-"))
                    {
                        DateTime time = DateTime.Now;
                        // EndDate is split on dashes and read as year, month and day from the
                        // first, second and last pieces, so overDate is midnight at the start of
                        // the end day.
                        string[] s = Regex.Split(endDate, "-", RegexOptions.IgnoreCase);
                        DateTime overDate = new DateTime(Convert.ToInt32(s.First()), Convert.ToInt32(s[1]), Convert.ToInt32(s.Last()));
                        // Compare is positive once now is later than that midnight, so the expired
                        // tip already shows during the end day itself; before then the tip is
                        // hidden but keeps its layout space.
                        if (DateTime.Compare(time, overDate) > 0)
                        {
                            //过期ing
                            TipOverDateLabel.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            //未过期
                            TipOverDateLabel.Visibility = Visibility.Hidden;
                        }
                    }
                }
                string id = root.Value<string>("ID");
                string prdouctName = root.Value<string>("ProductName");
                string prdouctVersion = root.Value<string>("ProductVersion");
                string customer = root.Value<string>("Customer");
                string CustomerEmail = root.Value<string>("CustomerEmail");
                string createDate = root.Value<string>("CreateDate");
                string copyRight = root.Value<string>("CopyRight");
                string creator = root.Value<string>("Creator");

                // Caption labels are reloaded from localized resource strings.
                label1.Content = ControlResource.FindString("Lic_Production_Time");
                label1_Copy.Content = ControlResource.FindString("Lic_Production_Tool");
                label8.Content = ControlResource.FindString("Lic_Copyright");
                label10.Content = ControlResource.FindString("Lic_Contact_Us");
 
                versionLabel.Content = prdouctName + " V" + prdouctVersion;
                // WPF labels treat a single underscore as an access-key marker, so doubling it
                // makes the underscore display literally.
                if (CustomerEmail.Contains("_"))
                {
                    CustomerEmail = CustomerEmail.Replace("_", "__");
                }
                userNameLabel.Content = customer;
                emailLabel.Content = CustomerEmail;
                IDLabel.Content = id;
                startTimeLabel.Content = createDate;
                toolLabel.Content = creator;
            }  
        }


        //已添加多网卡获取Mac逻辑
        public static string GetMacByWMI()
        {
            // Despite its name, this enumerates adapters through NetworkInterface, not WMI.
            List<string> listMac = new List<string>();
            foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
            {
                    string temp = adapter.GetPhysicalAddress().ToString();
                    // Only 6-byte addresses, whose hex form is exactly 12 characters, are kept;
                    // empty and longer addresses are skipped.
                    if (temp.Length.Equals(12))
                    {
                        if (temp != "")
                        {
                            // Dashes go in from right to left so earlier insertions don't shift
                            // later positions: AABBCCDDEEFF becomes AA-BB-CC-DD-EE-FF.
                            temp = temp.Insert(10, "-");
                            temp = temp.Insert(8, "-");
                            temp = temp.Insert(6, "-");
                            temp = temp.Insert(4, "-");
                            temp = temp.Insert(2, "-");
                            listMac.Add(temp);
                        }
                    }
            }
            // The result is an empty string when no adapter qualified.
            string allMacStr = string.Join(",", listMac.ToArray());//通过逗号存储

            return allMacStr;
        }

        /// <summary>
        /// 授权导入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Importlink_Click(object sender, RoutedEventArgs e)
        {
            // Any exception, for example from the file copy, ends the handler without a message
            // and leaves the window open.
            try
            { 
                System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog();
                ofd.Filter = "Lic文件(*.lic)|*.lic";
                ofd.Multiselect = false;
                ofd.RestoreDirectory = true;
                ofd.FilterIndex = 1;

                // Any dialog result other than Cancel goes ahead with the import.
                if (ofd.ShowDialog() != System.Windows.Forms.DialogResult.Cancel)
                {
                    // Multiselect is off, so FileNames holds the single chosen path.
                    string path = ofd.FileNames.First();

                    //授权验证
                    System.IO.File.Copy(path, License.licPath, true);
                    // The chosen file has just overwritten License.licPath, and the license is
                    // initialised and checked again from that file.
                    if (License.InitCheckLicense(sviewFrame).Equals(License.ImportState.Success))
                    {
                        // A license that fails the check is released and the window closes; a
                        // passing one shows a toast and reloads the labels.
                        if (!License.CheckLicense("", sviewFrame))
                        {
                            License.Release();
                            this.Close();
                        }
                        else
                        {
                            UIHelper.ShowInfo(this, (string)Application.Current.FindResource("MsgInfo"), "导入授权文件成功!", netoaster.ToasterPosition.BottomCenter, netoaster.ToasterAnimation.FadeIn, 10);
                            LoadLicenseData();
                        }
                    }
                    else
                    {
                        License.Release();
                        this.Close();
                    }
                }
            }
            catch (Exception)
            {
            } 
        }

        /// <summary>
        /// 申请 License
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Applylink_Click(object sender, RoutedEventArgs e)
        {
            // Opens the license application page in the default handler.
            System.Diagnostics.Process.Start("https://service.vendor.example/web/licence/applypage");
        }

        /// <summary>
        /// 获取MAC
        /// </summary>
        /// <returns></returns>
        private string GetMacAddress()
        {
            string macAddress = string.Empty;

            try
            {
                // Queries WMI adapter configurations and takes the MacAddress of the first
                // IP-enabled one.
                ManagementClass MC = new ManagementClass("Win32_NetworkAdapterConfiguration");

                ManagementObjectCollection MOC = MC.GetInstances();

                foreach (ManagementObject MO in MOC)
                {
                    if ((bool)MO["IPEnabled"])
                    {
                        macAddress = MO["MacAddress"].ToString();
                        break;
                    }
                }

                MOC = null;
                MC = null;
            }
            catch
            {
                // A failing query returns the address as far as it was set, which is empty unless
                // an adapter was already read.
                return macAddress;
            }
            finally
            {

            }
            return macAddress;
        }
    }
}
