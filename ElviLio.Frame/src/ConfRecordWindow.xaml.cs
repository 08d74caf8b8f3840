/*
 * Lists recorded meetings found under the history directory and opens the details window for the
 * one the user double-clicks. Window_Loaded scans each subfolder for a JSON file named after it
 * and deserializes it into a Meeting. For each one it adds a ConfRecordData row to listView and
 * keeps the Meeting in meetingList. The double-click handler matches the selected row's id back to
 * that list, closes this window and shows MeetingDetailsWindow modally with the same main frame.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Shapes;
using ElviLio.Frame.Utils;

namespace ElviLio.Frame
{
    /// <summary>
    ///  Conf History Window ,  show the meeting's name, host, id and start time.
    /// </summary>
    public partial class ConfRecordWindow : Window
    {

        /// <summary>
        /// Main frame passed on to MeetingDetailsWindow; when it is null the constructor stops
        /// before building the UI.
        /// </summary>
        private SViewFrame mainwin;

        /// <summary>
        /// Meetings parsed in Window_Loaded, in folder order; the double-click handler searches it
        /// by meeting id.
        /// </summary>
        private List<Meeting> meetingList;

        public ConfRecordWindow(SViewFrame sViewFrame)
        {
            mainwin = sViewFrame;
            if (null == mainwin)
            {
                return;
            }

            meetingList = new List<Meeting>();

            InitializeComponent();
        }

        /// <summary>
        ///  Loaded records list.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Starts the list empty; a missing history directory leaves it that way.
            listView.Items.Clear();

            string path = SViewUtility.HistoryDirectory;
            if (!System.IO.Directory.Exists(path))
            {
                return;
            }

            //Get history directory.
            DirectoryInfo TheFolder = new DirectoryInfo(path);
            DirectoryInfo[] dirInfo = TheFolder.GetDirectories();
            foreach (DirectoryInfo NextFolder in dirInfo)
            {
                ConfRecordData data = new ConfRecordData();
                // The folder name becomes the row's id, and it must equal info.meetingId for the
                // double-click lookup to find the meeting.
                data.strId = NextFolder.Name;

                string meetingPath = System.IO.Path.Combine(path, NextFolder.Name);
                // For a folder named 123 this reads <history>/123/123.json; folders without that
                // file are skipped.
                string jsonPath = System.IO.Path.Combine(meetingPath, NextFolder.Name + ".json");

                if (!File.Exists(jsonPath))
                {
                    continue;
                }

                string result = File.ReadAllText(jsonPath);

                Meeting meeting = new Meeting();
                try
                {
                    // JSON that cannot be parsed throws, and the folder is skipped without adding
                    // a row.
                    meeting = MeetingRecord.SerializerHelper.Deserialize<Meeting>(result);
                }
                catch (Exception)
                {
                    continue;
                }

                // A record without an info block gives no row, so every Meeting kept in
                // meetingList has info set.
                if (meeting.info == null)
                {
                    continue;
                }
                data.strName = meeting.info.theme;
                data.strHost = meeting.info.host;
                data.strStartTime = meeting.info.starttime;
                // A start time that cannot be parsed leaves StartTime unset, so the row sorts last.
                DateTime startTime;
                if (DateTime.TryParse(meeting.info.starttime, out startTime))
                {
                    data.StartTime = startTime;
                }

                listView.Items.Add(data);

                meetingList.Add(meeting);

                // The sort is reset and re-added for each row so listView stays ordered newest
                // first by the parsed StartTime.
                listView.Items.SortDescriptions.Clear();
                listView.Items.SortDescriptions.Add(new System.ComponentModel.SortDescription("StartTime", System.ComponentModel.ListSortDirection.Descending));

            }
        }

        /// <summary>
        /// Record Details (between) mouse double click.
        /// </summary>
        private void listView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (listView.SelectedItems.Count == 0)
            {
                return;
            }
            // Only the first selected row is used.
            ConfRecordData data = (ConfRecordData)listView.SelectedItems[0];

            foreach (Meeting meeting in meetingList)
            {
                // Each meeting whose id matches the row's folder name opens a details window; this
                // window closes before the modal dialog shows.
                if (data.strId == meeting.info.meetingId)
                {
                    MeetingDetailsWindow win = new MeetingDetailsWindow(mainwin, meeting);
                    this.Close();
                    win.ShowDialog();
                }
            }
            
        }
    }
}
