namespace ElviLio.Base
{
    /// <summary>
    /// Receives the view control's camera and selection changes while a meeting records macros.
    /// The view control calls it only when one is set (SViewControl.MacroRecorder); the meeting
    /// side derives from it and turns each change into a TeamWorkCLI macro.
    /// </summary>
    public abstract class MacroRecorder
    {
        public abstract void RecordCameraState(SViewControl view);

        public abstract void RecordSelectShape(SViewControl view, M3DCLI.SShape shape);

        public abstract void RecordPreSelectShape(SViewControl view, M3DCLI.SShape shape);

        public abstract void RecordClearSelect(SViewControl view);

        public abstract void RecordSelectShapeTransform(SViewControl view, Selector selector);
    }
}
