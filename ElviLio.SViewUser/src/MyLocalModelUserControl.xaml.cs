/*
 * Lists every file in the samples folder under the application base directory as LocalModelInfo
 * rows in a list box, and opens the double-clicked file through the owning main window.
 * InitializeData builds the rows again on each call and replaces ItemsSource. The double-click
 * handler passes the row's full path to OpenFile, so SetMainWindow must be called first.
 * LocalModelInfo holds raw strings, and its SvlSize property turns the stored byte count into a
 * short size label.
 */
using ElviLio.SViewUser.Resources;
using ElviLio.SViewUser.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ElviLio.SViewUser
{
    public partial class LocalModelLibrary : UserControl
    {
        //是否已经加载
        public bool IsLoad = false;
        private UserMainWindow mainWindow;

        public void SetMainWindow(UserMainWindow window)
        {
            mainWindow = window;
        }

        string modelDirPath = AppDomain.CurrentDomain.BaseDirectory + "\\samples\\";

        public LocalModelLibrary()
        {
            InitializeComponent();
        }

        public void InitializeData()
        {
            List<LocalModelInfo> reslist = new List<LocalModelInfo>();
            System.IO.DirectoryInfo TheFolder = new System.IO.DirectoryInfo(modelDirPath);

            //遍历文件
            System.IO.FileInfo[] files;
            // GetFiles runs outside the try, so a missing or unreadable samples folder throws to
            // the caller and ItemsSource is left unchanged.
            files = TheFolder.GetFiles();
            try
            {
                for (int i = 0; i < files.Count(); i++)
                {
                    LocalModelInfo newitem = new LocalModelInfo();
                    // The id is the file's position in the GetFiles result (0, 1, 2, ...), so ids
                    // shift whenever files are added or removed.
                    newitem.id = i.ToString();
                    newitem.name = files[i].Name;
                    // Stores the size in bytes as text; the SvlSize getter parses it back to
                    // format it.
                    newitem.svlSize = files[i].Length.ToString();
                    newitem.localPath = files[i].FullName;
                    reslist.Add(newitem);
                }
            }
            catch (Exception ex)
            {
                // An exception inside the loop is swallowed, and the rows built before it are
                // still bound below.
                ex.ToString();
            }
            this.listbox.ItemsSource = reslist;
        }

        private void listbox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ListBox thisList = sender as ListBox;
            if (thisList != null && thisList.SelectedItem != null)
            {
                //这个只是给用户库看
                LocalModelInfo SelectModel = thisList.SelectedItem as LocalModelInfo;
                string[] modelFileNames = new string[1] { SelectModel.localPath };
                mainWindow.OpenFile(modelFileNames);
            }
        }

    }

    public class LocalModelInfo
    {
        public string id;
        public string name;
        public string createtime;
        public string imagefilepathX;
        public string svlSize;
        public string localPath;
        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }
        public string Createtime
        {
            get
            {
                return this.createtime;
            }
            set
            {
                this.createtime = value;
            }
        }

        public string SvlSize
        {
            get
            {
                // Worked values: 512 bytes is below 1000, giving 512/1024 = 0.50K; 5,242,880 bytes
                // gives 5,242,880/1,048,576 = 5.00M. float.Parse throws if svlSize is null or is
                // not a number in the current culture, and N2 formatting also follows the current
                // culture.
                float isize = float.Parse(this.svlSize);
                string sizestr = this.svlSize;
                if (isize < 1000)
                {
                    sizestr = string.Format("{0:N2}", (isize / 1024));
                    sizestr += "K";
                }
                else
                {
                    sizestr = string.Format("{0:N2}", isize / (1024 * 1024));
                    sizestr += "M";
                }
                return sizestr;
            }
            set
            {
                this.svlSize = value;
            }
        }

        public string ImagefilepathX
        {
            get
            {
                return this.imagefilepathX;
            }
            set
            {
                this.imagefilepathX = value;
            }
        }

    }
}
