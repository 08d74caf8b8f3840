using System.Collections.Generic;
using M3DCLI;

namespace ElviLio.Base.NoteCommand
{
    /// <summary>
    /// Note command types the note panel starts; editing starts through ExecuteEditCommand.
    /// </summary>
    public enum NoteCommandType
    {
        Add, //添加批注
    }

    /// <summary>
    /// Command manager of the note commands of the view control. Keeps one add command per
    /// annotation type and tracks the active one; the edit command runs between notes and is
    /// never the current command.
    /// </summary>
    public class NoteCommandManager
    {
        //当前命令
        private SNoteCommand _currentCommand;
        private SNoteCommand _editCommand;
        private SViewControl _sviewControl;
        //添加命令集合 Key:批注类型 Value: 命令对象
        private readonly Dictionary<int, SNoteCommand> _addCommands = new Dictionary<int, SNoteCommand>();

        public NoteCommandManager(SViewControl sview)
        {
            _sviewControl = sview;
        }

        public SNoteCommand GetCurrentCommand()
        {
            return _currentCommand;
        }

        /// <summary>
        /// Closes the active note command and starts the edit command, which only picks the notes
        /// already there.
        /// </summary>
        public void ExecuteEditCommand()
        {
            CloseCurrentCommand();
            if (_editCommand == null)
            {
                _editCommand = new NoteEditCommand(_sviewControl);
            }
            _editCommand.NoteCommandManager = this;
            _sviewControl.GetCommandManager().AddCommand(_editCommand);
            _editCommand.Execute();
        }

        //退出当前执行的命令
        public void CloseCurrentCommand()
        {
            if (_currentCommand != null)
            {
                _currentCommand.Close();
                _currentCommand = null;
            }
        }

        /// <summary>
        /// Closes every cached command, the edit command too; they stay cached for reuse.
        /// </summary>
        public void CloseAllCommand()
        {
            _currentCommand = null;
            foreach (SNoteCommand command in _addCommands.Values)
            {
                command.Close();
            }
            _editCommand?.Close();
        }

        /// <summary>
        /// Starts adding notes of the given SAnnotation type: sequence numbers for
        /// ANNOTATION_TYPE_ORDER, text for the others.
        /// </summary>
        public void ExcuateCmmand(NoteCommandType noteCommandType, int annotationType)
        {
            if (!_addCommands.ContainsKey(annotationType))
            {
                _addCommands.Add(annotationType, annotationType == SAnnotation.ANNOTATION_TYPE_ORDER
                    ? new SequenceNumberNoteCommand(_sviewControl) : new NoteAddCommand(_sviewControl));
            }
            _currentCommand = _addCommands[annotationType];
            _sviewControl.GetCommandManager().AddCommand(_currentCommand);

            SAnnotation annotation = new SAnnotation();
            annotation.SetAnnotationType(annotationType);

            _currentCommand.CurAnnotation = annotation;
            _currentCommand.NoteCommandManager = this;
            _currentCommand.Execute();
        }

        public SViewControl GetSviewControl()
        {
            return _sviewControl;
        }
    }
}
