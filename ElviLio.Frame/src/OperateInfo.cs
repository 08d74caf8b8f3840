/*
 * Carries one row of operation details as strings: name, data type, size, operator and time. It
 * implements INotifyPropertyChanged, but none of its setters raise PropertyChanged, so a bound
 * view reads each value when it binds and is not told of later assignments.
 */
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

namespace ElviLio.Frame
{
    public class OperateInfo : INotifyPropertyChanged
    {
        private string _name;
        private string _dataType;
        /// <summary>
        /// Size is held as text, so any unit or number format comes from whoever sets it.
        /// </summary>
        private string _size;
        private string _operatePerson;
        private string _operateTime;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
            }
        }

        public string DataType
        {
            get { return _dataType; }
            set { _dataType = value; }
        }

        public string Size
        {
            get { return _size;}
            set { _size = value; }
        }

        public string OperatePerson
        {
            get { return _operatePerson;}
            set { _operatePerson = value;}
        }

        public string OperateTime
        {
            get { return _operateTime; }
            set { _operateTime = value;}
        }
    }
}
