/*
 * Loads a license file through a native library, verifies it against this machine's network
 * adapter addresses and fixed product details, and reports each failure as a localized toast on
 * the given frame. InitCheckLicense must run first. It checks that licPath exists and has
 * CheckImportFile pass that path to the native Init along with tempLicPath, recording the outcome
 * in the static importState. CheckLicense then calls the native Verify only when importState is
 * Success, and VerifyLicense stores the mapped result in the static licenseState, which decides
 * the returned bool. Release forwards to the native Destroy, and ReadLicFile separately parses the
 * license file's text into key/value pairs.
 */
using ElviLio.Base.Utils;
using Ionic.Zip;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media.Animation;

namespace ElviLio.Frame
{
    /// <summary>
    /// All members are static, so importState and licenseState are shared by every caller in the
    /// process and keep their values between calls.
    /// </summary>
    public class License
    {
        /// <summary>验证许可</summary>
        /// <param name="productName">产品名称</param>
        /// <param name="productVersion">产品版本号</param>
        /// <param name="device">MAC地址</param>
        /// <param name="user">使用者</param>
        /// <param name="modules">功能模块</param>
        /// <returns>返回值为 0 表示验证失败，返回值为 1 表示验证通过</returns>
        [DllImport("LicenseCheckLib.dll", EntryPoint = "Verify",
              CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        //验证
        public static extern int Verify(string productName, string productVersion, string device, string user, string modules);

        /// <summary>
        /// Called only by Release. Like Init and Verify it is declared cdecl with SetLastError, so
        /// Marshal.GetLastWin32Error can be read after the call. No CharSet is given, so string
        /// arguments to these imports are marshaled with the default ANSI character set.
        /// </summary>
        [DllImport("LicenseCheckLib.dll", EntryPoint = "Destroy",
          CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        //解锁许可文件
        public static extern void Destroy();


        /// <summary>
        /// Returns a status code that CheckImportFile maps to ImportState: 1 is success, 2 to 5 and
        /// 29 are specific failures, and any other code falls to that method's default branch.
        /// </summary>
        [DllImport("LicenseCheckLib.dll", EntryPoint = "Init",
          CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        //导入许可文件，生成工作信息
        public static extern int Init(string strLicFilePath, string strTmpDirectory);

        /// <summary>
        /// Written only by VerifyLicense and read by CheckLicense. It starts as DefaultError, so
        /// CheckLicense fails until some Verify call has returned 1.
        /// </summary>
        public static CheckState licenseState = CheckState.DefaultError;

        /// <summary>
        /// Written by CheckImportFile and InitCheckLicense. CheckLicense refuses to call Verify
        /// unless this is Success, so InitCheckLicense must have succeeded beforehand.
        /// </summary>
        public static ImportState importState = ImportState.NotImportLicFile;
        /// <summary>
        /// Values 0 to 29 equal the codes returned by Verify, and VerifyLicense maps each of them
        /// to the member of the same number, except 5. The native code 100 maps to OtherError (45),
        /// and no member here has the value 35.
        /// </summary>
        public enum CheckState
        {
            DefaultError = 0,
            Success = 1,
            FileNotExist = 2,
            OpenFailure = 3,
            FileDecyptFailure = 4,
            /// <summary>
            /// No branch in VerifyLicense assigns this member. A Verify result of 5 leaves
            /// licenseState as it was.
            /// </summary>
            NullNo = 5,
            ProductNameNotRight =6,
            VersionNotRight = 7,
            MacAddressWrong = 8,
            SomeFunctionNoPerssion = 9,
            IncorrectUser =10,
            LicenseExpired = 11,
            InitFailure =12,
            GetTokenFailure =13,
            TokenError =14,
            NetCheckFailure =15,
            ConnectServiceFailure  =16,
            SendFailure = 17,  
            ReceiveFaliure = 18,
            TokenExpires = 19,
            LicenseNotStarted = 20,
            ParameterError = 21,
            AuthenticationModeMismatched = 22,
            MacAddressMatched = 23,
            LicenseVerifyFaliure = 24,
            LicenseSignMatched = 25,
            NoUsePoints = 26,
            licenseNotExists = 27,
            WriteFileError = 28,
            LicenseFileError =29,
            DismatchedTokenClient = 30,
            DismatchedTokenProduct =31,
            UnexistedLicenseApplicationInfo = 32,
            EmailSendFailure = 33,
            MaxiumLicenseNumber = 34,

            LicenseUploadRepeatedly = 36,
            FileUploadedFailure =37,
            LicenseNotExisted =38,
            LicenseBanned =39,
            NoAccess = 40,
            VersionFormatError =41,
            ProductExisted = 42,
            ProductAndVersionExisted =43,
            LicenseTypeError =44,
            OtherError = 45,
        }

        /// <summary>
        /// Values 1 to 5 and 29 match the Init return codes that CheckImportFile maps.
        /// NotImportLicFile (6) is the initial value and is set by this class itself when there is
        /// no path or no file. No shown code assigns LicenseTypeError (44), so an Init result of 44
        /// ends up as DefaultError.
        /// </summary>
        public enum ImportState
        {
            DefaultError = 0,
            Success = 1,
            FileNotExist = 2,
            OpenFailure = 3,
            FileDecyptFailure = 4,
            TempFileRedOrWriteFailure = 5,
            NotImportLicFile = 6,
            LicenseFileError = 29,
            LicenseTypeError = 44
        }
       

        /// <summary>
        /// Built by plain concatenation, so it relies on BaseDirectory ending in a separator, which
        /// it normally does. The field is public and writable, and InitCheckLicense and ReadLicFile
        /// both read it at call time, so reassigning it changes which file is imported and parsed.
        /// </summary>
        public static string licPath = AppDomain.CurrentDomain.BaseDirectory + "sview.lic";
        /// <summary>
        /// Passed to Init as the temporary directory argument, alongside the license file path.
        /// </summary>
        public static string tempLicPath = AppDomain.CurrentDomain.BaseDirectory + "tempLic";

        /// <summary>
        /// 许可验证方法， v4.0.0.1需求定制
        /// </summary>
        /// <param name="pszRegCode">本地许可文件路径</param>
        /// <param name="sviewFrame"></param>
        /// <returns></returns>
        public static bool CheckLicense(string pszRegCode,SViewFrame sviewFrame)
        {
            // Any exception from the native call, the MAC lookup or the resource lookups is
            // swallowed and yields false instead of propagating to the caller.
            try
            {
                if(importState.Equals(ImportState.Success))
                {
                    // Verify runs again on every call, so each call made with a bad license shows
                    // its failure toast again.
                    VerifyLicense(sviewFrame);
                    // VerifyLicense overwrites licenseState only for mapped codes. For code 5, or
                    // an unmapped code such as 30, the value from the previous call remains and
                    // decides this result.
                    if (licenseState.Equals(CheckState.Success))
                    {
                        return true;
                    }
                }
              
                // Reached when the import never succeeded, in which case no Verify call and no
                // toast happen here. Also reached when Verify returned anything other than 1.
                return false;
            }
            catch (Exception)
            {
                return false;
            }

        }

        /// <summary>
        /// 许可验证
        /// </summary>
        private static void VerifyLicense(SViewFrame sviewFrame)
        {
            // Product name, version, user and module are fixed literals, so the license must carry
            // exactly these values for Verify to return 1. Only the device string depends on the
            // machine.
            string productName = "SView for Windows";
            string productVersion = "7.1.1";
            string user = "用户名";
            string module = "Animation";
            // The device argument lists every 6-byte adapter address, joined by commas. For
            // example, two adapters give "00-11-22-33-44-55,66-77-88-99-AA-BB". How that list is
            // matched against the license is decided inside the native library.
            string device = GetMacByWMI();
           
            int iret = Verify(productName, productVersion, device, user, module);

            // Each mapped failure code follows the same pattern. It records the CheckState of the
            // same number, looks up a localized message, and shows it as a bottom-right toast
            // titled by the Lic_Prompt resource, with 10 as the last ShowInfo argument.
            switch (iret)
            {
                // Code 0 shows the generic unknown-error message rather than a license-specific
                // one.
                case 0: licenseState = CheckState.DefaultError;
                    string info3 = ControlResource.FindString("Error_UnKnown");
                    UIHelper.ShowInfo(sviewFrame, (string)Application.Current.FindResource("Lic_Prompt"), info3, netoaster.ToasterPosition.ApplicationBottomRight, netoaster.ToasterAnimation.SlideInFromRight, 10);
                    break; //验证失败
                case 1: licenseState = CheckState.Success; break;//验证通过

                case 2: licenseState = CheckState.FileNotExist;
                    string info = ControlResource.FindString("Lic_Not_Exist");
                    UIHelper.ShowInfo(sviewFrame, (string)Application.Current.FindResource("Lic_Prompt"), info, netoaster.ToasterPosition.ApplicationBottomRight, netoaster.ToasterAnimation.SlideInFromRight, 10);
                    break; //许可文件不存在
                case 3:
                    licenseState = CheckState.OpenFailure;
                    string info1 = ControlResource.FindString("Lic_Open_Failed");
                    UIHelper.ShowInfo(sviewFrame, (string)Application.Current.FindResource("Lic_Prompt"), info1, netoaster.ToasterPosition.ApplicationBottomRight, netoaster.ToasterAnimation.SlideInFromRight, 10);
                    break;//打开许可文件失败
                case 4:
                    licenseState = CheckState.FileDecyptFailure;
                    string info2 = ControlResource.FindString("Lic_Decryption_Failed");
                    UIHelper.ShowInfo(sviewFrame, (string)Application.Current.FindResource("Lic_Prompt"), info2, netoaster.ToasterPosition.ApplicationBottomRight, netoaster.ToasterAnimation.SlideInFromRight, 10);
                    break;//解密许可文件失败
                // Code 5 has no mapping: no toast is shown and licenseState keeps its previous
                // value.
                case 5:
                    break;//无此错误类型
                case 6:
                    licenseState = CheckState.ProductNameNotRight;
                    string info4 = ControlResource.FindString("Lic_Name_Not_Correspond");
                    UIHelper.ShowInfo(sviewFrame, (string)Application.Current.FindResource("Lic_Prompt"), info4, netoaster.ToasterPosition.ApplicationBottomRight, netoaster.ToasterAnimation.SlideInFromRight, 10);
                    break;//核对产品名字不对
                case 7:
                    licenseState = CheckState.VersionNotRight;
                    string info5 = ControlResource.FindString("Lic_Version_Not_Correspond");
                    UIHelper.ShowInfo(sviewFrame, (string)Application.Current.FindResource("Lic_Prompt"), info5, netoaster.ToasterPosition.ApplicationBottomRight, netoaster.ToasterAnimation.SlideInFromRight, 10);
                    break;//核对产品版本不正确
                case 8:
                    licenseState = CheckState.MacAddressWrong;
                    string info6 = ControlResource.FindString("Lic_Address_Incorrect");
                    UIHelper.ShowInfo(sviewFrame, (string)Application.Current.FindResource("Lic_Prompt"), info6, netoaster.ToasterPosition.ApplicationBottomRight, netoaster.ToasterAnimation.SlideInFromRight, 10);
                    break;//核对Mac地址不正确
                case 9:
                    licenseState = CheckState.SomeFunctionNoPerssion;
                    string info7 = ControlResource.FindString("Lic_Without_Permission");
                    UIHelper.ShowInfo(sviewFrame, (string)Application.Current.FindResource("Lic_Prompt"), info7, netoaster.ToasterPosition.ApplicationBottomRight, netoaster.ToasterAnimation.SlideInFromRight, 10);
                    break;//核对功能权限不正确
                // Records IncorrectUser but shows the same Lic_Without_Permission message as code
                // 9.
                case 10:
                    licenseState = CheckState.IncorrectUser;
                    string info8 = ControlResource.FindString("Lic_Without_Permission");
                    UIHelper.ShowInfo(sviewFrame, (string)Application.Current.FindResource("Lic_Prompt"), info8, netoaster.ToasterPosition.ApplicationBottomRight, netoaster.ToasterAnimation.SlideInFromRight, 10);
                    break;//核对使用者不正确
                case 11:
                    licenseState = CheckState.LicenseExpired;
                    string info9 = ControlResource.FindString("Lic_Expired");
                    UIHelper.ShowInfo(sviewFrame, (string)Application.Current.FindResource("Lic_Prompt"), info9, netoaster.ToasterPosition.ApplicationBottomRight, netoaster.ToasterAnimation.SlideInFromRight, 10);
                    break;//有效期已经过期
                case 12:
                    licenseState = CheckState.InitFailure;
                    string info10 = ControlResource.FindString("Lic_Init_Failure");
                    UIHelper.ShowInfo(sviewFrame, (string)Application.Current.FindResource("Lic_Prompt"), info10, netoaster.ToasterPosition.ApplicationBottomRight, netoaster.ToasterAnimation.SlideInFromRight, 10);
                    break;//初始化失败
                case 13:
                    licenseState = CheckState.GetTokenFailure;
                    string info12 = ControlResource.FindString("Lic_Get_Token_Failure");
                    UIHelper.ShowInfo(sviewFrame, (string)Application.Current.FindResource("Lic_Prompt"), info12, netoaster.ToasterPosition.ApplicationBottomRight, netoaster.ToasterAnimation.SlideInFromRight, 10);
                    break;//获取Token失败
                case 14:
                    licenseState = CheckState.TokenError;
                    string info13 = ControlResource.FindString("Lic_Token_Error");
                    UIHelper.ShowInfo(sviewFrame, (string)Application.Current.FindResource("Lic_Prompt"), info13, netoaster.ToasterPosition.ApplicationBottomRight, netoaster.ToasterAnimation.SlideInFromRight, 10);
                    break;//Token不对
                case 15:
                    licenseState = CheckState.NetCheckFailure;
                    string info14 = ControlResource.FindString("Lic_Net_Check_Failure");
                    UIHelper.ShowInfo(sviewFrame, (string)Application.Current.FindResource("Lic_Prompt"), info14, netoaster.ToasterPosition.ApplicationBottomRight, netoaster.ToasterAnimation.SlideInFromRight, 10);
                    break;//检查网络连接失败
                case 16:
                    licenseState = CheckState.ConnectServiceFailure;
                    string info11 = ControlResource.FindString("Lic_Connect_Failure");
                    UIHelper.ShowInfo(sviewFrame, (string)Application.Current.FindResource("Lic_Prompt"), info11, netoaster.ToasterPosition.ApplicationBottomRight, netoaster.ToasterAnimation.SlideInFromRight, 10);
                    break;//连接Token服务失败
                case 17:
                    licenseState = CheckState.SendFailure;
                    string info15 = ControlResource.FindString("Lic_Send_Faliure");
                    UIHelper.ShowInfo(sviewFrame, (string)Application.Current.FindResource("Lic_Prompt"), info15, netoaster.ToasterPosition.ApplicationBottomRight, netoaster.ToasterAnimation.SlideInFromRight, 10);
                    break;//发送请求失败
                case 18:
                    licenseState = CheckState.ReceiveFaliure;
                    string info16 = ControlResource.FindString("Lic_Receive_Failure");
                    UIHelper.ShowInfo(sviewFrame, (string)Application.Current.FindResource("Lic_Prompt"), info16, netoaster.ToasterPosition.ApplicationBottomRight, netoaster.ToasterAnimation.SlideInFromRight, 10);
                    break;//接收数据失败
                case 19:
                    licenseState = CheckState.TokenExpires;
                    string info17 = ControlResource.FindString("Lic_Token_Expires");
                    UIHelper.ShowInfo(sviewFrame, (string)Application.Current.FindResource("Lic_Prompt"), info17, netoaster.ToasterPosition.ApplicationBottomRight, netoaster.ToasterAnimation.SlideInFromRight, 10);
                    break;//Token过期
                case 20:
                    licenseState = CheckState.LicenseNotStarted;
                    string info18 = ControlResource.FindString("Lic_Not_Start");
                    UIHelper.ShowInfo(sviewFrame, (string)Application.Current.FindResource("Lic_Prompt"), info18, netoaster.ToasterPosition.ApplicationBottomRight, netoaster.ToasterAnimation.SlideInFromRight, 10);
                    break;//许可文件未开始
                case 21:
                    licenseState = CheckState.ParameterError;
                    string info19 = ControlResource.FindString("Lic_Parameter_Error");
                    UIHelper.ShowInfo(sviewFrame, (string)Application.Current.FindResource("Lic_Prompt"), info19, netoaster.ToasterPosition.ApplicationBottomRight, netoaster.ToasterAnimation.SlideInFromRight, 10);
                    break;//传入参数错误
                case 22:
                    licenseState = CheckState.AuthenticationModeMismatched;
                    string info20 = ControlResource.FindString("Lic_Mode_Matched");
                    UIHelper.ShowInfo(sviewFrame, (string)Application.Current.FindResource("Lic_Prompt"), info20, netoaster.ToasterPosition.ApplicationBottomRight, netoaster.ToasterAnimation.SlideInFromRight, 10);
                    break;//核对授权模式不匹配
                case 23:
                    licenseState = CheckState.MacAddressMatched;
                    string info21 = ControlResource.FindString("Lic_MacAddress_Error");
                    UIHelper.ShowInfo(sviewFrame, (string)Application.Current.FindResource("Lic_Prompt"), info21, netoaster.ToasterPosition.ApplicationBottomRight, netoaster.ToasterAnimation.SlideInFromRight, 10);
                    break;//核对Mac地址不匹配
                case 24:
                    licenseState = CheckState.LicenseVerifyFaliure;
                    string info22 = ControlResource.FindString("Lic_Verify_Failure");
                    UIHelper.ShowInfo(sviewFrame, (string)Application.Current.FindResource("Lic_Prompt"), info22, netoaster.ToasterPosition.ApplicationBottomRight, netoaster.ToasterAnimation.SlideInFromRight, 10);
                    break;//许可文件验证失败
                case 25:
                    licenseState = CheckState.LicenseSignMatched;
                    string info23 = ControlResource.FindString("Lic_Sign_Matched");
                    UIHelper.ShowInfo(sviewFrame, (string)Application.Current.FindResource("Lic_Prompt"), info23, netoaster.ToasterPosition.ApplicationBottomRight, netoaster.ToasterAnimation.SlideInFromRight, 10);
                    break;//核对数字签名不匹配
                case 26:
                    licenseState = CheckState.NoUsePoints;
                    string info24 = ControlResource.FindString("Lic_NoUse_Points");
                    UIHelper.ShowInfo(sviewFrame, (string)Application.Current.FindResource("Lic_Prompt"), info24, netoaster.ToasterPosition.ApplicationBottomRight, netoaster.ToasterAnimation.SlideInFromRight, 10);
                    break;//使用点数不够
                case 27:
                    licenseState = CheckState.licenseNotExists;
                    string info25 = ControlResource.FindString("Lic_Info_NotExists");
                    UIHelper.ShowInfo(sviewFrame, (string)Application.Current.FindResource("Lic_Prompt"), info25, netoaster.ToasterPosition.ApplicationBottomRight, netoaster.ToasterAnimation.SlideInFromRight, 10);
                    break;//Token信息不存在
                case 28:
                    licenseState = CheckState.WriteFileError;
                    string info26 = ControlResource.FindString("Lic_Write_Error");
                    UIHelper.ShowInfo(sviewFrame, (string)Application.Current.FindResource("Lic_Prompt"), info26, netoaster.ToasterPosition.ApplicationBottomRight, netoaster.ToasterAnimation.SlideInFromRight, 10);
                    break;//写许可文件失败
                case 29:
                    licenseState = CheckState.LicenseFileError;
                    string info27 = ControlResource.FindString("Lic_File_Error");
                    UIHelper.ShowInfo(sviewFrame, (string)Application.Current.FindResource("Lic_Prompt"), info27, netoaster.ToasterPosition.ApplicationBottomRight, netoaster.ToasterAnimation.SlideInFromRight, 10);
                    break;//许可文件错误
                // The native catch-all code 100 is the only one whose CheckState number differs;
                // it maps to OtherError (45).
                case 100:
                    licenseState = CheckState.OtherError;
                    string info28 = ControlResource.FindString("Lic_Other_Error");
                    UIHelper.ShowInfo(sviewFrame, (string)Application.Current.FindResource("Lic_Prompt"), info28, netoaster.ToasterPosition.ApplicationBottomRight, netoaster.ToasterAnimation.SlideInFromRight, 10);
                    break;//验证失败其他原因
                // Any other code, for example 30 to 99, is ignored without a toast, and
                // licenseState keeps its previous value.
                default: break;
            }
        }

        /// <summary>
        /// 获取Mac地址
        /// </summary>
        /// <returns></returns>
        public static string GetMacAddress()
        {
            // Queries WMI for every network adapter configuration and keeps the MAC of the last
            // one whose IPEnabled is true, in WMI's enumeration order. If no adapter is enabled,
            // the result is an empty string.
            try
            {
                string mac = "";

                //获取网卡属性
                ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
                ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    // The cast assumes IPEnabled holds a boolean. A null or non-bool value throws,
                    // and the catch then returns "unknow".
                    if ((bool)mo["IPEnabled"])
                    {
                        // WMI reports MAC addresses in colon-separated form, unlike the
                        // dash-separated strings built by the other two address methods.
                        mac = mo["MacAddress"].ToString();
                    }
                }
                moc = null;
                mc = null;
                return mac;
            }
            catch
            {
                // Any failure, including an error in the WMI query itself, returns the literal
                // "unknow" instead of throwing.
                return "unknow";
            }
            finally
            {
            }
        }
        /// <summary>
        /// 获取Mac地址
        /// </summary>
        /// <returns></returns>
        private static string GetMacAddress2()
        {
            // Walks adapters in the order NetworkInterface reports them and returns the first one
            // whose registry Connection key names a PCI or USB device instance. If none qualifies,
            // it returns the last adapter's formatted address, or an empty string when there are
            // no adapters.
            string physicalAddress = string.Empty;
            // 获取网卡优先级数
            long preValue = -1;

            foreach (NetworkInterface adaper in NetworkInterface.GetAllNetworkInterfaces())
            {
                string pa = adaper.GetPhysicalAddress().ToString();
                physicalAddress = pa;
                // Dashes are inserted from the highest index down, so each insert leaves the
                // earlier positions unshifted: "001122334455" becomes "00-11-22-33-44-55". An
                // address shorter than 10 characters, such as the empty one of a loopback adapter,
                // makes Insert(10) throw, and this method does not catch it.
                physicalAddress = physicalAddress.Insert(10, "-");
                physicalAddress = physicalAddress.Insert(8, "-");
                physicalAddress = physicalAddress.Insert(6, "-");
                physicalAddress = physicalAddress.Insert(4, "-");
                physicalAddress = physicalAddress.Insert(2, "-");
                string type = "未知网卡";

                // The adapter Id is used as a subkey under this network class key, and its
                // Connection subkey holds the PnpInstanceID that names the device's bus.
                string pnpDeviceId = "SYSTEM\\CurrentControlSet\\Control\\Network\\{4D36E972-E325-11CE-BFC1-08002BE10318}\\" + adaper.Id + "\\Connection";
                // Opened read-only. Adapters without this key return null and are skipped, but
                // their address still becomes the fallback result if no later adapter qualifies.
                RegistryKey rk = Registry.LocalMachine.OpenSubKey(pnpDeviceId, false);

                if (rk != null)
                {
                    string pnpInstanceID = rk.GetValue("PnpInstanceID", "").ToString();
                    int mediaSubType = Convert.ToInt32(rk.GetValue("MediaSubType", 0));
                    // A PnpInstanceID containing "PCI" or "USB" ends the search with this
                    // adapter's address. The type labels set further down do not affect the
                    // returned value.
                    if (pnpInstanceID.Contains("PCI"))
                    {
                        return physicalAddress;
                    }
                    if (pnpInstanceID.Contains("PCI") || pnpInstanceID.Contains("USB"))
                    {
                        return physicalAddress;
                    }
                    if (pnpInstanceID.Length > 3 && pnpInstanceID.Substring(0, 3) == "PCI")
                    {
                        type = "物理网卡";
                        return physicalAddress;
                    }
                    if (mediaSubType == 1)
                        type = "虚拟网卡";
                    else if (mediaSubType == 2)
                        type = "无线网卡";
                }
            }

            return physicalAddress;

        }

        /// <summary>
        /// 获取Mac地址
        /// </summary>
        /// <returns></returns>
        public static string GetMacByWMI()
        {
            // Reads adapters through NetworkInterface. It keeps only addresses of exactly 12 hex
            // digits (6 bytes), so adapters with empty or longer physical addresses are dropped.
            List<string> physicalAddress = new List<string>();
            foreach (NetworkInterface adaper in NetworkInterface.GetAllNetworkInterfaces())
            {
                string pa = adaper.GetPhysicalAddress().ToString();
                if (pa.Length.Equals(12))
                {
                    if (pa != "")
                    {
                        // Uses the same descending-index insertion as GetMacAddress2, producing
                        // the dash form such as "AA-BB-CC-DD-EE-FF".
                        pa = pa.Insert(10, "-");
                        pa = pa.Insert(8, "-");
                        pa = pa.Insert(6, "-");
                        pa = pa.Insert(4, "-");
                        pa = pa.Insert(2, "-");
                        physicalAddress.Add(pa);
                    }
                }
            }
            string macStr = "";
            // Addresses are joined in enumeration order with commas and no spaces. With no
            // qualifying adapter the result is an empty string, which VerifyLicense still passes
            // to Verify.
            macStr = string.Join(",", physicalAddress.ToArray());
            return macStr;
        }

        /// <summary>
        /// v4.0.0.1需求定制
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="sviewFrame"></param>
        private static void CheckImportFile(string filePath,SViewFrame sviewFrame)
        {
            // A null or empty path skips the native call entirely and just records
            // NotImportLicFile, without showing a toast.
            if (string.IsNullOrEmpty(filePath) == false)
            {
                // Init receives the license path and tempLicPath. Its return code alone decides
                // importState, and every code other than 1 also shows a toast.
                int iret = Init(filePath, tempLicPath);
                switch (iret)
                {
                    case 0:
                        importState = ImportState.DefaultError;
                        string info3 = ControlResource.FindString("Error_UnKnown");
                        UIHelper.ShowInfo(sviewFrame, (string)Application.Current.FindResource("Lic_Prompt"), info3, netoaster.ToasterPosition.ApplicationBottomRight, netoaster.ToasterAnimation.SlideInFromRight, 10);
                        break; //验证失败
                    case 1:
                        importState = ImportState.Success;
                       break;//验证通过
                    
                    case 2: importState = ImportState.FileNotExist;
                        string info = ControlResource.FindString("Lic_Not_Exist");
                        UIHelper.ShowInfo(sviewFrame, (string)Application.Current.FindResource("Lic_Prompt"), info, netoaster.ToasterPosition.ApplicationBottomRight, netoaster.ToasterAnimation.SlideInFromRight, 10);
                        break; //许可文件不存在
                    case 3:
                        importState = ImportState.OpenFailure;
                        string info1 = ControlResource.FindString("Lic_Open_Failed");
                        UIHelper.ShowInfo(sviewFrame, (string)Application.Current.FindResource("Lic_Prompt"), info1, netoaster.ToasterPosition.ApplicationBottomRight, netoaster.ToasterAnimation.SlideInFromRight, 10);
                        break;//打开许可文件失败
                    case 4:
                        importState = ImportState.FileDecyptFailure;
                        string info2 = ControlResource.FindString("Lic_Decryption_Failed");
                        UIHelper.ShowInfo(sviewFrame, (string)Application.Current.FindResource("Lic_Prompt"), info2, netoaster.ToasterPosition.ApplicationBottomRight, netoaster.ToasterAnimation.SlideInFromRight, 10);
                        break;//解密许可文件失败
                    // Code 5, a failure reading or writing the temporary file, reuses the
                    // file-not-exist message.
                    case 5:
                        importState = ImportState.TempFileRedOrWriteFailure;
                        string info4 = ControlResource.FindString("Lic_Not_Exist");
                        UIHelper.ShowInfo(sviewFrame, (string)Application.Current.FindResource("Lic_Prompt"), info4, netoaster.ToasterPosition.ApplicationBottomRight, netoaster.ToasterAnimation.SlideInFromRight, 10);
                        break;//读写临时文件失败
                    case 29:
                        importState = ImportState.LicenseFileError;
                        string info5 = ControlResource.FindString("Lic_File_Error");
                        UIHelper.ShowInfo(sviewFrame, (string)Application.Current.FindResource("Lic_Prompt"), info5, netoaster.ToasterPosition.ApplicationBottomRight, netoaster.ToasterAnimation.SlideInFromRight, 10);
                        break;//许可文件错误
                    // Unmapped codes, including 44, become DefaultError and show a fixed literal
                    // message instead of a resource string.
                    default:
                        importState = ImportState.DefaultError;
                        UIHelper.ShowInfo(sviewFrame, (string)Application.Current.FindResource("Lic_Prompt"), "初始化失败!", netoaster.ToasterPosition.ApplicationBottomRight, netoaster.ToasterAnimation.SlideInFromRight, 10);
                        break;
                }
            }
            else {
                importState = ImportState.NotImportLicFile;
            }

           
        }

        /// <summary>
        /// v4.0.0.1需求定制
        /// </summary>
        /// <returns></returns>
        public static ImportState InitCheckLicense(SViewFrame sviewFrame)
        {
            // Entry point of the license flow and must be called before CheckLicense. It returns
            // the static importState itself, so the caller sees the same value CheckLicense will
            // later test.
            try
            {
                if (File.Exists(licPath))
                {
                    CheckImportFile(licPath,sviewFrame);
                    return importState;
                }
                // A missing file resets importState even if an earlier import succeeded, so any
                // later CheckLicense returns false.
                importState = ImportState.NotImportLicFile;
                string info = ControlResource.FindString("Lic_Not_Exist");
                UIHelper.ShowInfo(sviewFrame, (string)Application.Current.FindResource("Lic_Prompt"), info, netoaster.ToasterPosition.ApplicationBottomRight, netoaster.ToasterAnimation.SlideInFromRight, 10);
                return importState;
            }
            catch (Exception)
            {
                // An exception returns whatever importState held before the failure, which on a
                // first call is NotImportLicFile. Such an exception could be, for instance, a
                // DllNotFoundException when Init is first invoked.
                return importState;
            }

        }

        /// <summary>
        /// Only forwards to the native Destroy. importState and licenseState keep their values, so
        /// a CheckLicense call after Release still attempts Verify.
        /// </summary>
        public static void Release()
        {
            Destroy();
        }

        /// <summary>
        /// v4.0.0.1需求定制 解析许可文件
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, string> ReadLicFile()
        {
            // Parses licPath without the native library. A missing file gives an empty dictionary.
            // The first line is stored under the key ToolSign, and each later line containing '='
            // becomes a key/value pair. Read and parse errors are not caught here.
            List<string> fileInfo = new List<string>();
            if (File.Exists(licPath))
            {
                using (StreamReader sr = new StreamReader(licPath, Encoding.UTF8))
                {
                    // Peek returns -1 at end of file. Because the test is greater than zero, the
                    // loop also stops early if the next character is U+0000.
                    while (sr.Peek() > 0)
                    {
                        string line = sr.ReadLine();
                        fileInfo.Add(line);
                    }
                }
            }
            Dictionary<string, string> dicInfo = new Dictionary<string, string>();
            if (fileInfo.Count > 0)
            {
                for (int i = 0; i < fileInfo.Count; i++)
                {
                    if (i == 0)
                    {
                        // The first line is stored as-is even when it contains '=' or is empty.
                        dicInfo.Add("ToolSign", fileInfo[0]);
                    }
                    else
                    {
                        string str = fileInfo[i];
                        if (str.Contains("="))
                        {
                            string[] infos = str.Split('=');
                            // Only the first and last '=' segments are kept, so "a=b=c" gives key
                            // "a" and value "c", and surrounding spaces stay in both. A repeated
                            // key, including a later line keyed ToolSign, makes Add throw
                            // ArgumentException.
                            dicInfo.Add(infos.First(), infos.Last());

                        }
                    }
                }
            }
            return dicInfo;
        }


    }
}
