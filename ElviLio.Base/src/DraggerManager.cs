namespace ElviLio.Base
{
    /// <summary>
    /// Transform dragger of the view control. The dragger itself is driven through
    /// SViewControl.SetDraggerMode/SetDraggerAxis and M3DCLI.SDraggerHandler.
    /// </summary>
    public class DraggerManager
    {
        private SViewControl _sviewControl;

        public DraggerManager(SViewControl sviewControl)
        {
            _sviewControl = sviewControl;
        }
    }
}
