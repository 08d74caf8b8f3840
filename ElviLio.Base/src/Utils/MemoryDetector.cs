namespace ElviLio.Base.Utils
{
    /// <summary>
    /// The memory watch of one view; the view's memory state itself comes from the engine
    /// (SViewControl.GetMemoryRealTimeState).
    /// </summary>
    public class MemoryDetector
    {
        private readonly SViewControl _viewControl;

        public MemoryDetector(SViewControl viewControl)
        {
            _viewControl = viewControl;
        }
    }
}
