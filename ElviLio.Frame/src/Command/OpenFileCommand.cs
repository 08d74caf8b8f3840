using ElviLio.Base;
using ElviLio.SViewUser;

namespace ElviLio.Frame.Command
{
    /// <summary>
    /// Command that opens the model at FilePath (a path or a URL, given by the caller) in the hosting frame, or the file the user picks when no path is given, and then ends.
    /// A model opened from the user's space comes with the name it has there (RecentlyOpenName) and goes into the user's recent-files list.
    /// </summary>
    public class OpenFileCommand : SAsyncCommand
    {
        public string FilePath { get; set; }

        public string RecentlyOpenName { get; set; }

        public override void OnExecute()
        {
            SViewControl sviewControl = GetManager().GetSView();
            SViewFrame sviewFrame = SViewFrame.FromView(sviewControl);

            if (sviewFrame != null)
            {
                if (FilePath == null)
                {
                    string[] files = AskFiles(false, null);
                    FilePath = files != null ? files[0] : null;
                }
                if (FilePath != null)
                {
                    sviewFrame.OpenModelFile(new string[] { FilePath });
                    if (!string.IsNullOrEmpty(RecentlyOpenName))
                    {
                        RecentOpenManager.GetRecentOpenManager().AddRecentInfo(FilePath, RecentlyOpenName);
                    }
                }
            }
            this.Close();
        }

        /// <summary>
        /// Asks for model files of the kinds the frame opens; null when the user cancels.
        /// </summary>
        internal static string[] AskFiles(bool multiselect, string initialDirectory)
        {
            System.Windows.Forms.OpenFileDialog fileDialog = new System.Windows.Forms.OpenFileDialog();
            fileDialog.Filter = "Model|*" + string.Join(";*", Utils.SViewUtility.SupportFileExtensions);
            fileDialog.Multiselect = multiselect;
            fileDialog.RestoreDirectory = true;
            if (initialDirectory != null)
            {
                fileDialog.InitialDirectory = initialDirectory;
            }
            if (fileDialog.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
            {
                return null;
            }
            return fileDialog.FileNames;
        }
    }
}
