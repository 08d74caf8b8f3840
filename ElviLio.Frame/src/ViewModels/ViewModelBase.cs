/*
 * Base for view models; RaisePropertyChanged notifies bound views of a change to the named
 * property.
 */
using System.ComponentModel;

namespace ElviLio.Frame.ViewModels
{
    /// <summary>
    /// 视图模型基类，属性改变时通知视图
    /// </summary>
    class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
