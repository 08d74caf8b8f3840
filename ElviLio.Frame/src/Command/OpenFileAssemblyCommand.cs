using ElviLio.Base;

namespace ElviLio.Frame.Command
{
    /// <summary>
    /// Command that opens several model files picked by the user (or given in FilePaths) together as one assembly, and then ends.
    /// </summary>
    public class OpenFileAssemblyCommand : SAsyncCommand
    {
        public string[] FilePaths { get; set; }

        public override void OnExecute()
        {
            SViewControl sviewControl = GetManager().GetSView();
            SViewFrame sviewFrame = SViewFrame.FromView(sviewControl);

            if (sviewFrame != null)
            {
                if (FilePaths == null)
                {
                    FilePaths = OpenFileCommand.AskFiles(true, null);
                }
                if (FilePaths != null)
                {
                    sviewFrame.OpenModelFile(FilePaths);
                }
            }
            this.Close();
        }
    }
}
