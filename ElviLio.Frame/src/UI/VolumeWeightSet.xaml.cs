/*
 * Runs the volume-weight settings panel, where the user adds, edits and deletes custom material
 * densities stored in CustomDensity.bin in the application folder. Each line of that file holds
 * id|name|density. Confirm, cancel and both selection changes are passed on to the
 * VolumeWeightInfo given at construction, and after each change to the file its getDensityInfo
 * reloads the data. Adding and editing share one VolumeWeightAdd panel, created once inside the
 * frame's bottom callout grid; an empty custom id on that panel means add, and a filled one means
 * edit.
 */
using ElviLio.Base;
using ElviLio.Base.Native;
using ElviLio.Frame.Manager;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace ElviLio.Frame.UI
{
    /// <summary>
    /// VolumeWeightSet.xaml 的交互逻辑
    /// </summary>
    public partial class VolumeWeightSet : UserControl
    {
        /// <summary>
        /// This panel is created lazily by VolumeWeightAdd_Initialize and reused for both adding
        /// and editing.
        /// </summary>
        public VolumeWeightAdd volumeWeightAdd = null;
        private VolumeWeightInfo volumeWeightInfo = null;
        private SViewFrame sviewFrame = null;

        public VolumeWeightSet(SViewFrame sview,VolumeWeightInfo vwTempInfo)
        {
            InitializeComponent();
            sviewFrame = sview;
            volumeWeightInfo = vwTempInfo;
        }

        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            VolumeWeightAdd_Initialize();
            volumeWeightAdd.tbTitle.Text = "添加自定义密度";
            volumeWeightAdd.Visibility = Visibility.Visible;
        }

        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            // An empty custom category has no material to edit.
            if (cbxDensityChild.SelectedValue == null)
            {
                return;
            }
            VolumeWeightAdd_Initialize();
            volumeWeightAdd.tbTitle.Text = "编辑自定义密度";
            volumeWeightAdd.Visibility = Visibility.Visible;

            // Filling tbCustomId is what makes VolumeWeightAdd_Confirm treat the later confirm as
            // an edit of this entry.
            string customId = cbxDensityChild.SelectedValue.ToString();
            string customizeName = ((VolumeWeightChildClass)cbxDensityChild.SelectedItem).DensityChildName;
            string desity = ((VolumeWeightChildClass)cbxDensityChild.SelectedItem).DensityValue.ToString();
            volumeWeightAdd.tbCustomId.Text = customId;
            volumeWeightAdd.tbCustomizeName.Text = customizeName;
            volumeWeightAdd.tbDensity.Text = desity;
        }

        private void btnDel_Click(object sender, RoutedEventArgs e)
        {
            if (cbxDensityChild.SelectedValue == null)
            {
                return;
            }
            if (SViewMessageBox.Show("确定删除该材质密度吗?", ElviLio.Base.Utils.ControlResource.FindString("MsgTip"), SViewMessageBox.MessageBoxButton.YesNo) ==
           SViewMessageBox.MessageBoxResult.Yes)
            {
                //1.找到要删除的那一行
                string customId = cbxDensityChild.SelectedValue.ToString();
                string customizeName = ((VolumeWeightChildClass)cbxDensityChild.SelectedItem).DensityChildName;
                string desity = ((VolumeWeightChildClass)cbxDensityChild.SelectedItem).DensityValue.ToString();
                // The line is rebuilt from the selected item, so the removal works only if the
                // value's ToString gives back the same text the file holds; List.Remove takes out
                // the first exact match and leaves the list unchanged when none matches.
                string sourceValue = customId + "|" + customizeName + "|" + desity;
                //2.删除目标行
                string commonPath = AppDomain.CurrentDomain.BaseDirectory + "CustomDensity.bin";
                List<string> list = new List<string>(File.ReadAllLines(commonPath));
                list.Remove(sourceValue);
                if (list.Count == 0)//当数据源全部删除时，把文件也删除掉
                {
                    // Deleting the file instead of leaving it empty makes the next add start again
                    // at id 1, because the add path reads the last line only when the file exists.
                    File.Delete(commonPath);
                }
                else
                {
                    File.WriteAllLines(commonPath, list.ToArray());
                }
                volumeWeightInfo.getDensityInfo();
            }
        }

        private void btnConfirm_Click(object sender, RoutedEventArgs e)
        {
            volumeWeightInfo.VolumeWeightSet_Confirm();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            volumeWeightInfo.VolumeWeightSet_Cancel();
        }
        private void cbxDensity_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            volumeWeightInfo.VolumeWeightSet_cbxDensity_SelectionChanged();           
        }

        private void cbxDensityChild_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            volumeWeightInfo.VolumeWeightSet_cbxDensityChild_SelectionChanged();            
        }

        #region 事件响应函数
        /// <summary>
        /// 体积重量设置子界面-添加自定义密度初始化
        /// </summary>
        private void VolumeWeightAdd_Initialize()
        {
            if (volumeWeightAdd == null)
            {
                volumeWeightAdd = new VolumeWeightAdd(this);
                // The panel is added to the frame's grid only once and starts hidden; callers make
                // it visible after setting its title.
                sviewFrame.gridBottomCallout.Children.Add(volumeWeightAdd);
                volumeWeightAdd.Margin = new Thickness(0, 5, 0, 0);
                volumeWeightAdd.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// 体积重量设置子界面-添加自定义密度界面-添加界面取消
        /// </summary>
        public void VolumeWeightAdd_Cancel()
        {
            volumeWeightAdd.Visibility = Visibility.Hidden;
            // Clearing tbCustomId puts the panel back in add mode for the next time it is shown.
            volumeWeightAdd.tbCustomizeName.Text = "";
            volumeWeightAdd.tbDensity.Text = "";
            volumeWeightAdd.tbCustomId.Text = "";
        }

        /// <summary>
        /// 体积重量设置子界面-添加自定义密度界面-添加界面确定
        /// </summary>
        /// <param name="strCustomizeName"></param>
        /// <param name="strDensity"></param>
        public void VolumeWeightAdd_Confirm(string strCustomizeName, string strDensity)
        {
            string commonPath = AppDomain.CurrentDomain.BaseDirectory + "CustomDensity.bin";
            //添加
            if (volumeWeightAdd.tbCustomId.Text.Equals(""))
            {
                // New ids continue from the last line: if that line is 3|Steel|7.85, the new entry
                // gets id 4, and when there is no file the first id is 1.
                int iNo = 1;
                if (File.Exists(commonPath))
                {
                    //读取时，先去取最后一行数据,识别出当前是第几个自定义的条目
                    var strLastVals = File.ReadLines(commonPath).Last();
                    var strCell = strLastVals.Split('|');
                    iNo = Convert.ToInt32(strCell[0]) + 1;
                }
                // Append mode also creates the file when it is missing, and the new line goes at
                // the end.
                FileStream fs = new FileStream(commonPath, FileMode.Append); //append追加方式
                StreamWriter writer = new StreamWriter(fs);
                var strAddVal = iNo.ToString()+"|"+strCustomizeName + "|" + strDensity;
                writer.WriteLine(strAddVal);
                writer.Close();
                fs.Close();
            }
            else//编辑
            {
                #region 先找对应的行 editDensity
                // The old line is rebuilt from the current selection, so the selection must still
                // be the entry that was opened for editing.
                string customId = cbxDensityChild.SelectedValue.ToString();
                string customizeName = ((VolumeWeightChildClass)cbxDensityChild.SelectedItem).DensityChildName;
                string desity = ((VolumeWeightChildClass)cbxDensityChild.SelectedItem).DensityValue.ToString();
                var editDensity = customId + "|" + customizeName + "|" + desity;
                #endregion

                #region 替换数据源中的新值 strUpdateValue
                var strUpdateValue = volumeWeightAdd.tbCustomId.Text.ToString() + "|" + strCustomizeName + "|" + strDensity;
                #endregion

                #region 替换
                List<string> list = new List<string>(File.ReadAllLines(commonPath));
                //将修改后的数据写入CustomDensity.bin文件
                File.WriteAllLines(commonPath, list.Select(a => a.Trim().Equals(editDensity) ? strUpdateValue : a.Trim()).ToArray());
                #endregion
            }

            // Hiding and clearing the panel before the reload leaves it in add mode, whichever
            // path ran.
            VolumeWeightAdd_Cancel();
            //重新获取密度数据
            volumeWeightInfo.getDensityInfo();           
       }
        #endregion
    }
}
