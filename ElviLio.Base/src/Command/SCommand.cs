namespace ElviLio.Base
{
    /// <summary>
    /// Base of every command. Execute tells its handlers SCommand_Begin and Invoke, runs OnExecute
    /// and tells Happened; Close tells SCommand_End. While running, the command is the manager's
    /// current command and gets the view's touch events.
    /// </summary>
    public class SCommand
    {
        private string _name;
        private SCommandManager _manager;
        private bool _running;
        private SCommandEventHandlerDelegate _eventHandlers;

        /// <summary>
        /// While a blocking command runs, no other command may start.
        /// </summary>
        public bool IsBlock { get; set; }

        public bool IsEnableUndo { get; set; }

        public string GetName()
        {
            return _name;
        }

        public void SetName(string name)
        {
            _name = name;
        }

        public SCommandManager GetManager()
        {
            return _manager;
        }

        internal void SetManager(SCommandManager manager)
        {
            _manager = manager;
        }

        /// <summary>
        /// True from Execute until Close.
        /// </summary>
        public bool IsRunning()
        {
            return _running;
        }

        public void AddEventHandler(SCommandEventHandlerDelegate handler)
        {
            _eventHandlers += handler;
        }

        public void Execute()
        {
            _running = true;
            FireEvent(SCommandEvent.SCommand_Begin);
            FireEvent(SCommandEvent.Invoke);
            OnExecute();
            FireEvent(SCommandEvent.Happened);
        }

        public virtual void OnExecute()
        {
        }

        /// <summary>
        /// Ends the command. Overrides free their own state and then call base.Close; a command
        /// that is not running is closed already and tells nothing.
        /// </summary>
        public virtual void Close()
        {
            if (!_running)
            {
                return;
            }
            _running = false;
            FireEvent(SCommandEvent.SCommand_End);
        }

        /// <summary>
        /// Called on the running command when another command executes beside it.
        /// </summary>
        public virtual void OnOtherExecute(SCommand other, SCommandEvent commandEvent)
        {
        }

        /// <summary>
        /// The view hands its mouse and touch events to the current command first; true means the
        /// command used the event.
        /// </summary>
        public virtual bool OnTouchHandle(object sender, SMotionEvent e)
        {
            return false;
        }

        protected void FireEvent(SCommandEvent commandEvent)
        {
            _eventHandlers?.Invoke(this, new SCommandEventArgs(commandEvent));
        }
    }
}
