using System;
using System.Windows.Input;

namespace ElviLio.ControlDataLibrary
{
    /// <summary>
    /// 委托命令：把控件的 CommandParameter 作为 T 交给委托
    /// </summary>
    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> _execute;

        public DelegateCommand(Action<T> execute)
        {
            _execute = execute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// A control without a CommandParameter passes null, which becomes default(T).
        /// </summary>
        public void Execute(object parameter)
        {
            _execute(parameter == null ? default(T) : (T)parameter);
        }
    }
}
