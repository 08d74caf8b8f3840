/*
 * Static helpers for configuration, service addresses, message boxes, QR images and user folders.
 * The private fields at the end first take their values from the running application's own
 * AppSettings when the class is initialized. InitSetting then overwrites them from the
 * QuickPass.appSettings section of a config file under the user's Documents folder, so GetUpUrl,
 * GetLanguage and the path getters only reflect that file after InitSetting has run. iniLanguage
 * writes Language to the same file. Service addresses are read through
 * SViewUserParameter.GetSettingString with a built-in fallback.
 */
using System;



using System.Text;



namespace ElviLio.SViewUser

{
    /// <summary>

    ///  实用方法类

    /// </summary>

    public class UserUtility

    {
        /// <summary>
        /// 初始化数据
        /// </summary>
        public static void  InitSetting()
        {
            LoginUserGlobal.OnlineId = "";

            System.Configuration.ExeConfigurationFileMap fileMap = new System.Configuration.ExeConfigurationFileMap();

            // The mapped file is opened directly by path, independent of the running executable's
            // own config file.
            fileMap.ExeConfigFilename = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + @"\HoteamSoft\SView\QuickPass.exe.config";

            System.Configuration.Configuration config =

                System.Configuration.ConfigurationManager.OpenMappedExeConfiguration(fileMap, System.Configuration.ConfigurationUserLevel.None);

            // The "as" cast gives null when the section is missing or of another type, and the
            // next line then throws NullReferenceException; a missing key also leaves
            // Settings[key] null and throws on Value.
            System.Configuration.AppSettingsSection appSet = config.GetSection("QuickPass.appSettings") as System.Configuration.AppSettingsSection;

            // These assignments replace the values set by the static field initializers.
            serverUrl = appSet.Settings["ServerUrl"].Value;

            uploadUrl = appSet.Settings["UploadUrl"].Value;

            qrCodeUrl = appSet.Settings["QRCodeUrlStr"].Value;

            DataPath = appSet.Settings["DataPath"].Value;

            CachePath = appSet.Settings["CachePath"].Value;

            TestSerPath = appSet.Settings["TestSerPath"].Value;

            language = appSet.Settings["Language"].Value;



            

        }
        public static void iniLanguage(string iLanguage)
        {

            System.Configuration.ExeConfigurationFileMap fileMap = new System.Configuration.ExeConfigurationFileMap();

            fileMap.ExeConfigFilename = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + @"\HoteamSoft\SView\QuickPass.exe.config";

            System.Configuration.Configuration config =

                System.Configuration.ConfigurationManager.OpenMappedExeConfiguration(fileMap, System.Configuration.ConfigurationUserLevel.None);

            System.Configuration.AppSettingsSection appSet = config.GetSection("QuickPass.appSettings") as System.Configuration.AppSettingsSection;



            // Only the file changes; the cached language field keeps its old value until
            // InitSetting runs again.
            appSet.Settings["Language"].Value = iLanguage;

            // Save writes the changed section back into the mapped file under Documents.
            config.Save();

            

        }
        public  static string GetLanguage()
        {
            return language;
            
        }
        public static string GetUpUrl()

        {

            // Plain concatenation: "srv/" and "up" give "srv/up", but "srv" and "up" give "srvup";
            // no slash is added or removed.
            return serverUrl + uploadUrl;
        }
        public static string GetServicePath()
        {
            // Same address as GetServiceSimplePath plus a trailing slash; use whichever avoids a
            // doubled or missing slash when appending a path. Setting "servicePath" points it elsewhere.
            return SViewUserParameter.GetSettingString("servicePath", "https://modelservice.example/");
        }
        public static string GetServiceSimplePath()
        {
            // TrimEnd strips every trailing slash, so "x/" and "x//" both become "x".
            return GetServicePath().TrimEnd('/');
        }
        /// <summary>
        /// The portal (user-centre pages, account service, user info); setting "portalPath".
        /// </summary>
        public static string GetPortalPath()
        {
            return SViewUserParameter.GetSettingString("portalPath", "http://portal.example:8004");
        }
        /// <summary>
        /// The portal's public pages opened in the browser (VIP centre, screen page); setting
        /// "portalWebPath".
        /// </summary>
        public static string GetPortalWebPath()
        {
            return SViewUserParameter.GetSettingString("portalWebPath", "https://portal.example");
        }
        /// <summary>
        /// The model hub (model list, share list); setting "modelhubPath".
        /// </summary>
        public static string GetModelhubPath()
        {
            return SViewUserParameter.GetSettingString("modelhubPath", "https://modelhub.example");
        }
        /// <summary>
        /// The enterprise server of the Enterprise modes; setting "enterpriseServicePath", the
        /// portal when it is not set.
        /// </summary>
        public static string enteripiseServicePath
        {
            // The setting is read again on every access, and the portal fallback is evaluated each
            // time, so a changed setting shows on the next read.
            get { return SViewUserParameter.GetSettingString("enterpriseServicePath", GetPortalPath()); }
        }
        /// <summary>
        /// Where models from the cloud space and shares are saved.
        /// </summary>
        public static string DownloadDirectory = GetUserDataPath();
        /// <summary>
        /// Where models from the cloud model library are saved.
        /// </summary>
        public static string CloundModelDir = GetUserCachePath();
        public static void MyMessageBox(string message)
        {
            System.Windows.MessageBox.Show(message);
        }
        /// <summary>
        /// Asks with OK and Cancel; true when OK is chosen.
        /// </summary>
        public static bool MyMessageBoxOK(string message)
        {
            return System.Windows.MessageBox.Show(message, "", System.Windows.MessageBoxButton.OKCancel) == System.Windows.MessageBoxResult.OK;
        }
        public static string GetModelDownlaodUrl(string modelID)
        {

            // The setting is a format string whose {0} receives modelID; a value without {0} drops
            // the id, and stray braces make string.Format throw FormatException.
            string qrText = string.Format(SViewUserParameter.GetSettingString("modelPreviewUrl", "http://modelservice.example/model/preview/{0}"), modelID);

            return qrText;
        }

        //生成二维码图片
        public static System.Drawing.Bitmap GenQRCodeImg(string text,int width)

        {

            System.Drawing.Bitmap qrImg = null;



            // Level L uses the least error-correction redundancy, giving the fewest modules for a
            // given text.
            Gma.QrCodeNet.Encoding.QrEncoder encoder = new Gma.QrCodeNet.Encoding.QrEncoder(Gma.QrCodeNet.Encoding.ErrorCorrectionLevel.L);

            Gma.QrCodeNet.Encoding.QrCode code = new Gma.QrCodeNet.Encoding.QrCode();

            // The out parameter replaces the QrCode created on the line above.
            encoder.TryEncode(text, out code);

            // The code is rendered at a fixed size given by width, with no quiet-zone margin
            // around the modules.
            Gma.QrCodeNet.Encoding.Windows.Render.GraphicsRenderer gcr =

                new Gma.QrCodeNet.Encoding.Windows.Render.GraphicsRenderer(new Gma.QrCodeNet.Encoding.Windows.Render.FixedCodeSize(width, Gma.QrCodeNet.Encoding.Windows.Render.QuietZoneModules.Zero));

            System.IO.MemoryStream msImg=new System.IO.MemoryStream();

            gcr.WriteToStream(code.Matrix, System.Drawing.Imaging.ImageFormat.Png, msImg);

            // The Bitmap is loaded from the PNG written into msImg; GDI+ needs such a stream to
            // stay open while the image is in use, so msImg is not disposed here.
            qrImg = new System.Drawing.Bitmap(msImg);



            return qrImg;

        }
        public static System.Drawing.Image GetImage(string filePath)
        {
            // A missing file gives null instead of an exception.
            if (!System.IO.File.Exists(filePath))
            {

                return null;
            }
            //创建Image图片
            using (System.IO.FileStream inFile = new System.IO.FileStream(filePath, System.IO.FileMode.Open))
            {
                // The file is copied into memory and closed by the using block, so the returned
                // image depends only on the in-memory stream and leaves the file unlocked.
                byte[] imageBytes = new byte[inFile.Length];

                //读取文件到字节组

                inFile.Read(imageBytes, 0, imageBytes.Length);

                System.IO.MemoryStream ms = new System.IO.MemoryStream(imageBytes);
                if (ms != null)
                {

                    return System.Drawing.Image.FromStream(ms);

                }
            }
            return null;
        }

        public static string GetAppDataPath()

        {
            // Returns whatever DataPath currently holds: the static initializer's value, or the
            // file's value after InitSetting.
            string dataPath = DataPath;

            return dataPath;
        }

        public static string GetAppCachePath()

        {

            string cachePath = CachePath;

            return cachePath;
        }



        public static string GetUserPath()

        {
            // Personal is the user's Documents folder.
            string userPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            if (string.IsNullOrEmpty(userPath))
            {

                System.Windows.Forms.MessageBox.Show("无法获取用户文件夹目录！");

                return null;
            }else return userPath;
        }

        public static string GetUserDataPath()

        {

            // If GetUserPath returned null, the concatenation yields just the suffix, a path
            // rooted at the current drive.
            string dataPath = GetUserPath() + @"\HoteamSoft\QuickPass\Data\";



            return dataPath;

        }



        public static string GetUserCachePath()

        {

            string cachePath = GetUserPath() + @"\HoteamSoft\QuickPass\Cache\";



            return cachePath;

        }


        /// <summary>
        /// These initializers read the running application's own AppSettings and are null for
        /// missing keys; InitSetting replaces all seven fields.
        /// </summary>
        private static string serverUrl = System.Configuration.ConfigurationManager.AppSettings["ServerUrl"];

        private static string uploadUrl = System.Configuration.ConfigurationManager.AppSettings["UploadUrl"];

        private static string qrCodeUrl = System.Configuration.ConfigurationManager.AppSettings["QRCodeUrlStr"];

        private static string DataPath = System.Configuration.ConfigurationManager.AppSettings["DataPath"];

        private static string CachePath = System.Configuration.ConfigurationManager.AppSettings["CachePath"];

        private static string TestSerPath = System.Configuration.ConfigurationManager.AppSettings["TestSerPath"];

        private static string language = System.Configuration.ConfigurationManager.AppSettings["Language"];

    }
}
