using System.Collections.Generic;
using System.ComponentModel;
using M3DCLI;

namespace ElviLio.Base.MeasureCommand
{
    /// <summary>
    /// Measure command types. The frame's measure panel names the same types in its own words
    /// (Distance, Angle, Attributes, ...); those names share the values of the MEASURE_ ones.
    /// </summary>
    public enum MeasureCommandType
    {
        [Description("Default")]
        MEASURE_NONE, //默认类型

        [Description("Edit measure mode")]
        MEASURE_EDIT, //编辑模式

        [Description("Property measure mode")]
        MEASURE_PROPERTY, //属性测量

        [Description("Distance measure mode")]
        MEASURE_DIST, //距离测量

        [Description("Angle measure mode")]
        MEASURE_ANGLE, //角度测量

        [Description("Circle measure mode")]
        MEASURE_CIRCULAR, //直径测量

        [Description("Radius measure mode")]
        MEASURE_RADIUS, //半径测量

        [Description("Voice note mode")]
        MEASURE_VOICE_NOTE, //语音批注

        MEASURE_ATTRIBUTE = MEASURE_PROPERTY,
        Distance = MEASURE_DIST,
        Angle = MEASURE_ANGLE,
        Attributes = MEASURE_PROPERTY,
        Circular = MEASURE_CIRCULAR,
        Radius = MEASURE_RADIUS,
        VoiceNote = MEASURE_VOICE_NOTE,
    }

    /// <summary>
    /// Keeps one command object per command type and tracks the active measure command. The edit
    /// command runs between measurements and is never the current command.
    /// </summary>
    public class MeasureCommandManager
    {
        //当前命令
        private SMeasureCommand _currentCommand;
        private SViewControl _sviewControl;
        //命令集合 Key:命令类型 Value: 命令对象
        private readonly Dictionary<MeasureCommandType, SMeasureCommand> _commandsMap = new Dictionary<MeasureCommandType, SMeasureCommand>();

        public MeasureCommandManager(SViewControl sview)
        {
            _sviewControl = sview;
        }

        public SMeasureCommand GetCurrentCommand()
        {
            return _currentCommand;
        }

        /// <summary>
        /// Closes the active measurement and starts the edit command, which only picks, drags and
        /// plays the notes already there.
        /// </summary>
        public void ExecuteEditCommand()
        {
            CloseCurrentCommand();
            SMeasureCommand command = GetCommand(MeasureCommandType.MEASURE_EDIT);
            command.MeasureCommandManager = this;
            _sviewControl.GetCommandManager().AddCommand(command);
            command.Execute();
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
        /// Closes every cached command, the edit command too. The cached commands stay in the map
        /// for later reuse.
        /// </summary>
        public void CloseAllCommand()
        {
            _currentCommand = null;
            foreach (SMeasureCommand command in _commandsMap.Values)
            {
                if (command != null)
                {
                    command.Close();
                }
            }
        }

        /// <summary>
        /// Starts a new measurement of the given SMeasure type, on a new measure of the command's
        /// kind over this view's viewer. MEASURE_NONE has no command: it leaves the current
        /// command unset and does nothing.
        /// </summary>
        public void ExcuateCmmand(MeasureCommandType measureCommandType, int measureType)
        {
            _currentCommand = GetCommand(measureCommandType);

            if (_currentCommand != null)
            {
                _sviewControl.GetCommandManager().AddCommand(_currentCommand);

                SMeasure measure = _currentCommand.NewMeasure();
                measure.SetView(_sviewControl.GetNViewer());
                measure.SetMeasureType(measureType);

                _currentCommand.Measure = measure;
                _currentCommand.MeasureCommandManager = this;
                _currentCommand.Execute();
            }
        }

        /// <summary>
        /// Each command is created once and then reused; MEASURE_NONE has no command and returns
        /// null.
        /// </summary>
        private SMeasureCommand GetCommand(MeasureCommandType type)
        {
            if (!_commandsMap.ContainsKey(type))
            {
                SMeasureCommand command = null;
                if (type == MeasureCommandType.MEASURE_PROPERTY)
                {
                    command = new MeasurePorpertyCommand(_sviewControl);
                }
                else if (type == MeasureCommandType.MEASURE_EDIT)
                {
                    command = new MeasureEditCommand(_sviewControl);
                }
                else if (type == MeasureCommandType.MEASURE_DIST)
                {
                    command = new MeasureDistanceCommand(_sviewControl);
                }
                else if (type == MeasureCommandType.MEASURE_ANGLE)
                {
                    command = new MeasureAngleCommand(_sviewControl);
                }
                else if (type == MeasureCommandType.MEASURE_CIRCULAR || type == MeasureCommandType.MEASURE_RADIUS)
                {
                    command = new MeasureDiametreCommand(_sviewControl, type);
                }
                else if (type == MeasureCommandType.MEASURE_VOICE_NOTE)
                {
                    command = new MeasureVoiceNoteCommand(_sviewControl);
                }
                _commandsMap.Add(type, command);
            }
            return _commandsMap[type];
        }

        public SViewControl GetSviewControl()
        {
            return _sviewControl;
        }
    }
}
