/*
 * Lists past meetings stored under the history directory and opens the details of a chosen one.
 * Window_Loaded reads each meeting subfolder's JSON file, adds a summary row to listView and keeps
 * the full Meeting in meetingList, with rows sorted newest first. Double-clicking a row, or the
 * join button, looks the matching Meeting up by id, closes this window and shows its details as a
 * modal dialog owned by the main frame's window. The context menu can remove one row or all rows
 * from the view.
 */
using ElviLio.Base;
using ElviLio.Base.Utils;
using ElviLio.Frame.Utils;
using static ElviLio.Frame.MeetingRecord;
using netoaster;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace ElviLio.Frame
{
    /// <summary>
    /// MeetingRecordWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MeetingRecordWindow : Window
    {
        private SViewFrame mainwin;
        /// <summary>
        /// Full meetings parsed in Window_Loaded, in the same order the rows were added;
        /// DobuleClick finds a selected row's meeting here by id.
        /// </summary>
        private List<Meeting> meetingList;
        public MeetingRecordWindow(SViewFrame sViewFrame)
        {
            mainwin = sViewFrame;
            if (mainwin == null)
                return;
            meetingList = new List<Meeting>();
         
            InitializeComponent();
        }
        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        private void buttonJoin_Click(object sender, RoutedEventArgs e)
        {
            DobuleClick();
        }
        /// <summary>
        /// Opens details for the first selected row; nothing happens when no row is selected or no
        /// meeting in meetingList has a matching id.
        /// </summary>
        void DobuleClick()
        {
            if (listView.SelectedItems.Count == 0)
                return;
            MeetingRecInfoWindow infoWindow = null;
            ConfRecordData confRecordData = (ConfRecordData)listView.SelectedItems[0];
            foreach (var item in meetingList)
            {
                // strId comes from the folder name and meetingId from the JSON inside it, so a
                // folder whose name differs from its stored meetingId lists a row but opens
                // nothing.
                if (confRecordData.strId == item.info.meetingId)
                {
                    infoWindow = new MeetingRecInfoWindow(mainwin, item);
                    break;
                }
            }
            if (infoWindow != null)
            {
                // This window closes first, so the info dialog is owned by the main frame's window
                // rather than by a closed window.
                Close();
                infoWindow.Owner = Window.GetWindow(mainwin);
                infoWindow.ShowDialog();
            }
        }
        private void listView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            DobuleClick();
        }
        /// <summary>
        /// Rebuilds the list from disk each time the window loads; when the history directory does
        /// not exist the list stays empty.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            listView.Items.Clear();
            string documentsPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            string strMeetingRecordPath = SViewUtility.HistoryDirectory;
            if (!System.IO.Directory.Exists(strMeetingRecordPath))
                return;
            try
            {
                System.IO.DirectoryInfo folder = new System.IO.DirectoryInfo(strMeetingRecordPath);
                System.IO.DirectoryInfo[] directories = folder.GetDirectories();
                foreach (System.IO.DirectoryInfo dir in directories)
                {
                    string value = dir.Name;
                    ConfRecordData confRecordData = new ConfRecordData();
                    confRecordData.strId = dir.Name;
                    string strPath = System.IO.Path.Combine(strMeetingRecordPath, dir.Name);
                    // Each meeting lives in a folder named by its id with a JSON file of the same
                    // name, e.g. folder "abc" is read from "abc/abc.json".
                    string threeDInfo = System.IO.Path.Combine(strPath, dir.Name + ".json");
                    if (!System.IO.File.Exists(threeDInfo))
                        continue;
                    string jsonString = System.IO.File.ReadAllText(threeDInfo);
                    Meeting meeting = new Meeting();
                    try
                    {
                        meeting = SerializerHelper.Deserialize<Meeting>(jsonString);
                    }
                    catch (Exception ex)
                    {
                        // A file that fails to deserialize skips only that folder; the scan goes
                        // on with the next one.
                        continue;
                    }
                    // Files without an info section give no row, since every column and the id
                    // match depend on it.
                    if (null == meeting.info)
                        continue;
                  
                    confRecordData.strName = meeting.info.theme;
                    confRecordData.strHost = meeting.info.host;
                    confRecordData.strStartTime = meeting.info.starttime;
                    DateTime startTime;
                    // Only parseable start times set StartTime; the raw string is still shown in
                    // strStartTime either way.
                    if (DateTime.TryParse(meeting.info.starttime, out startTime))
                        confRecordData.StartTime = startTime;      //排序用
                  
                    listView.Items.Add(confRecordData);
                    meetingList.Add(meeting);
                    // Sorting newest first needs the DateTime field; rows with no readable start
                    // time keep the default value and sort last.
                    listView.Items.SortDescriptions.Clear();
                    listView.Items.SortDescriptions.Add(
                        new SortDescription("StartTime", ListSortDirection.Descending));
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Removes only the row from the view; the matching entry in meetingList and the files on
        /// disk stay as they are.
        /// </summary>
        private void menuDelete_Click(object sender, RoutedEventArgs e)
        {
            if (listView.SelectedItems.Count == 0)
                return;
            else
            {
                if (listView.SelectedItems[0] != null)
                {
                    listView.Items.Remove(listView.SelectedItem);
                }
            }
        }
        /// <summary>
        /// Clears only the displayed rows; meetingList and the history folders are left unchanged.
        /// </summary>
        private void menuDelete_Clear(object sender, RoutedEventArgs e)
        {
            listView.Items.Clear();
        }
    }
}
