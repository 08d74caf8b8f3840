/*
 * Checks whether a newer version is available and, if the user agrees, opens a window that
 * downloads the installer. CheckVersion calls IsUpdate, which loads the local version from
 * SViewParameters.SViewVersion and the server version with its download URL. IsUpdate then
 * compares the two, one part at a time over four parts. Only a newer server version leads to the
 * prompt in UpdateRun. The version arrays are static, so every instance shares them.
 */
using System;
using System.Windows;
using ElviLio.Frame.Utils;
using ElviLio.Base.Utils;
using ElviLio.Frame;
using ElviLio.Base;
namespace ElviLio.Frame
{
    public class UpdateManger
    {
        /// <summary>
        /// Four version parts, most significant first; parts that are not filled keep their earlier
        /// values, which start at zero.
        /// </summary>
        static int[] localVersion = new int[4];
        static int[] serverVersion = new int[4];
        public string downLoadUrl = null; //更新文件的下载路径
        public string saveFilePath = null; //文件的下载到本地位置

        /// <summary>
        /// 版本检测；检测服务器端是否有高版本可以下载；
        /// </summary>
        /// <returns></returns>
        public bool CheckVersion()
        {
            if (IsUpdate())
            {
                UpdateRun();
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 提示用户是否更新，确认后打开下载窗口下载安装文件；
        /// </summary>
        /// <returns></returns>
        public void UpdateRun()
        {
            string context = ControlResource.FindString("UpdateYesOrNot");
            bool tishi = SViewUtility.MyMessageBoxOK(context);
            if (tishi == true)
            {
                //文件存放位置
                saveFilePath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + SViewUtility.WorkDirectory+"\\Install";
                if (!System.IO.Directory.Exists(saveFilePath))
                {
                    System.IO.Directory.CreateDirectory(saveFilePath);
                }
                saveFilePath += "\\Install.exe";
                UpdateWindow window = new UpdateWindow(downLoadUrl, saveFilePath); //打开下载窗口并开始下载
                window.Show();
            }
        }

        /// <summary>
        /// 检测本地安装的版本是否为最新版本
        /// </summary>
        /// <returns></returns>
        public bool IsUpdate()
        {
            GetLocalVersion();
            GetServerVersion();
            return IsNewer(localVersion, serverVersion);
        }

        /// <summary>
        /// 服务器版本是否高于本地版本：逐位比较，前面的位先定
        /// </summary>
        public static bool IsNewer(int[] localVersion, int[] serverVersion)
        {
            for (int i = 0; i < 4; i++)
            {
                if (localVersion[i] < serverVersion[i])
                {
                    return true;
                }
                if (localVersion[i] > serverVersion[i])
                {
                    return false;
                }
            }
            return false;
        }


        static void GetLocalVersion()
        {
            string[] strBytes = new string[4];
            strBytes = SViewParameters.SViewVersion.Split('.');
            for (int i = 0; i < strBytes.Length; i++)
            {
                // Split never yields null elements, so every part is parsed; a part that is not a
                // number makes int.Parse throw.
                if (strBytes[i] != null)
                {
                    localVersion[i] = int.Parse(strBytes[i]);
                }
            }
        }

        /// <summary>
        /// 获取服务端的版本信息及下载路径
        /// </summary>
        void GetServerVersion()
        {
            // The server values are set directly here, not read from any response; the fourth part
            // is never assigned, so it stays zero.
            serverVersion[0] = 4;
            serverVersion[1] = 2;
            serverVersion[2] = 42;
            downLoadUrl = "http://updates.example:80/uploadPath/data/models/C001BC232CAC4DC29AE8B7437FC3AA7C//C001BC232CAC4DC29AE8B7437FC3AA7C.svl";
        }

    }
}
