namespace ElviLio.Base
{
    /// <summary>
    /// The steps of a command's life that its event handlers are told of.
    /// </summary>
    public enum SCommandEvent
    {
        /// <summary>The command starts executing.</summary>
        SCommand_Begin,
        /// <summary>The command executes (told together with SCommand_Begin).</summary>
        Invoke,
        /// <summary>OnExecute has run.</summary>
        Happened,
        /// <summary>The command was closed.</summary>
        SCommand_End,
        /// <summary>The command was closed because another command was added to the manager.</summary>
        SCommand_Cancel,
        /// <summary>Told to a running command when another one executes beside it.</summary>
        COMMAND_ENABLEALL
    }

    public class SCommandEventArgs : System.EventArgs
    {
        public SCommandEventArgs(SCommandEvent commandEvent)
        {
            CommandEvent = commandEvent;
        }

        public SCommandEvent CommandEvent { get; }
    }

    public delegate void SCommandEventHandlerDelegate(SCommand sCommand, SCommandEventArgs commandEventArgs);

    /// <summary>
    /// Follows the life of the commands whose handler it is given (see SCommand.AddEventHandler).
    /// </summary>
    public interface ISCommandListener
    {
        void SCommandEventHandler(SCommand sCommand, SCommandEventArgs commandEventArgs);
    }

    /// <summary>
    /// Result of a command's edit step: 1 = the event was used by editing.
    /// </summary>
    public enum EditStatus
    {
        NotEditing = 0,
        Editing = 1
    }
}
