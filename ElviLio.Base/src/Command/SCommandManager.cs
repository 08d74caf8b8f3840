using System;
using System.Collections.Generic;

namespace ElviLio.Base
{
    /// <summary>
    /// The commands of one view: command classes registered under a name, and the commands added,
    /// oldest first. The current command is the newest one still running. Whether a running
    /// command closes when another starts is the caller's rule (PluginManager's StopOther and
    /// DoOther, the measure and hot-spot managers closing their own).
    /// </summary>
    public class SCommandManager
    {
        private readonly SViewControl _sview;
        private readonly Dictionary<string, Type> _commandTypes = new Dictionary<string, Type>();
        private readonly List<SCommand> _commands = new List<SCommand>();

        public SCommandManager(SViewControl sview)
        {
            _sview = sview;
        }

        public SViewControl GetSView()
        {
            return _sview;
        }

        /// <summary>
        /// A null type or one that is no SCommand is not registered.
        /// </summary>
        public void RegisterCommand(string name, Type type)
        {
            if (name != null && type != null && typeof(SCommand).IsAssignableFrom(type))
            {
                _commandTypes[name] = type;
            }
        }

        /// <summary>
        /// Returns a new command of the class registered under the name, or null.
        /// </summary>
        public SCommand CreateCommand(string name)
        {
            Type type;
            if (name == null || !_commandTypes.TryGetValue(name, out type))
            {
                return null;
            }
            SCommand command = (SCommand)Activator.CreateInstance(type);
            command.SetManager(this);
            return command;
        }

        public void AddCommand(SCommand command)
        {
            if (command == null)
            {
                return;
            }
            _commands.Remove(command);
            _commands.Add(command);
            command.SetManager(this);
        }

        public SCommand GetCurCommand()
        {
            for (int i = _commands.Count - 1; i >= 0; i--)
            {
                if (_commands[i].IsRunning())
                {
                    return _commands[i];
                }
            }
            return null;
        }

        /// <summary>
        /// The newest command added under the name, running or not.
        /// </summary>
        public SCommand FindCommandByName(string name)
        {
            return _commands.FindLast(command => command.GetName() == name);
        }

        /// <summary>
        /// Closes every running command, newest first.
        /// </summary>
        public void CloseAll()
        {
            SCommand[] commands = _commands.ToArray();
            for (int i = commands.Length - 1; i >= 0; i--)
            {
                commands[i].Close();
            }
        }

        /// <summary>
        /// Forgets the commands that have ended; running ones stay.
        /// </summary>
        public void ClearHistories()
        {
            _commands.RemoveAll(command => !command.IsRunning());
        }
    }
}
