namespace ElviLio.Base
{
    /// <summary>
    /// The modes SViewControl.SetWalkThrough takes: 0 walks through the model, 1 is the plain view.
    /// </summary>
    public static class SViewControlModelTypes
    {
        public const int Walkthrough = 0;
        public const int ViewMode = 1;
    }

    /// <summary>
    /// Tool states of the view: ViewController is the operation type of plain viewing (the move
    /// types follow it), whiteModel the draw mode between transparent and wire.
    /// </summary>
    public enum SViewToolStates
    {
        ViewController = 0,
        whiteModel = 2,
    }
}
