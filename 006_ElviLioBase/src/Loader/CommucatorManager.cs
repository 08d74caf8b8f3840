namespace ElviLio.Base.Loader
{
    /// <summary>
    /// Keeps the remote-model communicators of the view control.
    /// </summary>
    public class CommucatorManager
    {
        private SViewControl _sviewControl;

        public CommucatorManager(SViewControl sviewControl)
        {
            _sviewControl = sviewControl;
        }

        /// <summary>
        /// Called when the file closes. No communicator is opened in this part (the remote loads
        /// of the frame are left out), so there is nothing to close yet.
        /// </summary>
        public void CloseAllCommucator()
        {
        }
    }
}
