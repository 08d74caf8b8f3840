using ElviLio.Base;

namespace ElviLio.Frame.Command
{
    /// <summary>
    /// Command that opens one of the sample models shipped in the program's Sample folder, picked by the user (or given in FilePath), and then ends.
    /// </summary>
    public class OpenSampleFileCommand : SAsyncCommand
    {
        public string FilePath { get; set; }

        public override void OnExecute()
        {
            SViewControl sviewControl = GetManager().GetSView();
            SViewFrame sviewFrame = SViewFrame.FromView(sviewControl);

            if (sviewFrame != null)
            {
                if (FilePath == null)
                {
                    string[] files = OpenFileCommand.AskFiles(false, System.IO.Path.Combine(Utils.SViewUtility.AppDirectory, "Sample"));
                    FilePath = files != null ? files[0] : null;
                }
                if (FilePath != null)
                {
                    sviewFrame.OpenModelFile(new string[] { FilePath });
                }
            }
            this.Close();
        }
    }
}
