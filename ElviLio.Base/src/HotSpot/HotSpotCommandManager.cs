/*
 * Keeps one hot-spot command object per command type and tracks which one is active for a view
 * control. A caller runs a type through ExcuateCmmand or ExcuteCommand. That fetches the cached
 * command, records the type, registers the command with the control's own command manager,
 * attaches the hot-spot image and calls Execute. Only NOTE_ADD ever gets a command object, built
 * on first use; other types cache null and leave the current command null. CloseCurrentCommand and
 * CloseAllCommand close commands and clear the active state, while the cached objects stay in the
 * map for reuse.
 */
using System.Collections.Generic;
using System.ComponentModel;
using M3DCLI;

namespace ElviLio.Base.HotSpot
{
    /// <summary>
    /// Modes a hot-spot command can run in; the integer value of each member is the key used in the
    /// manager's command map.
    /// </summary>
    public enum HotSpotCommandType
    {
        [Description("Default")]

        NOTE_NONE, //默认类型

        [Description("Create hot spot mode")]
        NOTE_ADD, //新建模式

        [Description("Edit hot spot mode")]
        NOTE_EDIT, //编辑模式
    }

    public class HotSpotCommandManager
    {
        //当前命令
        private SHotSpotCommand _currentCommand;
        //当前命令类型
        private HotSpotCommandType _hotSpotCommandType;
        private SViewControl _sviewControl;
        //命令集合 Key:命令类型 Value: 命令对象
        private readonly Dictionary<int, SHotSpotCommand> _commandsMap = new Dictionary<int, SHotSpotCommand>(); 

        public HotSpotCommandManager(SViewControl sview)
        {
            this.SetSviewControl(sview);
        }

        public SHotSpotCommand GetCurrentCommand()
        {
            return _currentCommand;
        }

        public void SetCurrentCommand(SHotSpotCommand currentCommand)
        {
            _currentCommand = currentCommand;
        }

        public void ExecuteEditCommand()
        {
            // The active command's Close resets the viewer's selection type to 4, so closing it
            // first lets the 200 set on the next line stay in effect.
            CloseCurrentCommand();
            _sviewControl.GetNViewer().SetSelectType(200); 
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
        /// Clears the active command and mode, then closes every non-null cached command; the map
        /// keeps its entries, so GetCommand hands back the same objects later.
        /// </summary>
        public void CloseAllCommand()
        {
            _currentCommand = null;
            _hotSpotCommandType = HotSpotCommandType.NOTE_NONE;
            foreach (SHotSpotCommand command in _commandsMap.Values)
            {
                if (command != null)
                {
                    command.Close();
                }
            }
        }
        public void ExcuateCmmand(HotSpotCommandType hotSpotCommandType, int noteTypw)
        {
            // For NOTE_EDIT or NOTE_NONE this is null, so nothing below runs and the previous
            // current command is replaced by null without being closed.
            _currentCommand = this.GetCommand(hotSpotCommandType);

            if (_currentCommand != null)
            {
                _hotSpotCommandType = hotSpotCommandType;
                GetSviewControl().GetCommandManager().AddCommand(_currentCommand);

                // For NOTE_ADD this is a new, empty image from the model manager, which the create
                // command positions and names on a later touch.
                SImage note = CreateSImage(hotSpotCommandType);

                _currentCommand.CurHotSpot = note;
                // The back-reference is set before Execute, so it is already in place while the
                // command runs.
                _currentCommand.HotSpotCommandManager = this;
                _currentCommand.Execute();
            }
        }

        private SImage CreateSImage(HotSpotCommandType hotSpotCommandType)
        {
            SImage result = null;
            if (hotSpotCommandType == HotSpotCommandType.NOTE_ADD)
            {
                result = GetSviewControl().ModelManager.CreateImage(); //创建一个Note
            }
            return result;
        }

        //执行命令 传入Note类， 修改时用此方法
        public void ExcuteCommand(HotSpotCommandType hotSpotCommandType, SImage note)
        {
            // Unlike ExcuateCmmand, the caller supplies the image to work on, and the command's
            // HotSpotCommandManager reference is left as it was.
            this._currentCommand = this.GetCommand(hotSpotCommandType);

            if (this._currentCommand != null)
            {
                this._hotSpotCommandType = hotSpotCommandType;
                this._sviewControl.GetCommandManager().AddCommand(this._currentCommand);
                this._currentCommand.CurHotSpot = note;
                this._currentCommand.Execute();
            }
        }

        public HotSpotCommandType GetNoteCommandType()
        {
            return _hotSpotCommandType;
        }

        public void undo()
        {
        }

        private SHotSpotCommand GetCommand(HotSpotCommandType type)
        {
            // Every requested type gets a map entry, null until a command is built, so the indexer
            // below never throws for a missing key.
            if (!this._commandsMap.ContainsKey((int) type))
            {
                this._commandsMap.Add((int) type, null);
            }

            // Only NOTE_ADD builds a command; after the first call the same HotSpotCreateCommand
            // is returned on each later call.
            if (type == HotSpotCommandType.NOTE_ADD)
            {
                if (this._commandsMap.Count == 0 || this._commandsMap[(int) type] == null)
                {
                    this._commandsMap[(int) type] = new HotSpotCreateCommand(_sviewControl);
                }
            }

            return this._commandsMap[(int) type];
        }

        public SViewControl GetSviewControl()
        {
            return _sviewControl;
        }

        public void SetSviewControl(SViewControl sviewControl)
        {
            _sviewControl = sviewControl;
        }
    }
}
