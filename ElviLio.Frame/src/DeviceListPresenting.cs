/*
 * Defines two data-item classes for WPF binding: OperateInfo2 carries five text values, and
 * ApplyUserInfo carries a user's name, role, id, a forbidden flag and two image pack URIs. Only
 * ApplyUserInfo's two image URL setters raise PropertyChanged, so those are the only values a
 * bound view picks up when they change after binding.
 */
using System;
using System.ComponentModel;
using System.Windows.Controls;

namespace ElviLio.Frame
{
    #region 辅助

    /// <summary>
    /// OperateInfo(状态、操作信息)
    /// </summary>
    public class OperateInfo2 : INotifyPropertyChanged
    {
        String _name;
        String _dataType;
        String _size;
        String _operatePerson;
        String _operateTime;
        public String Name
        {
            set { _name = value; }
            get { return _name; }
        }
        public String DataType
        {
            set { _dataType = value; }
            get { return _dataType; }
        }
        public String Size
        {
            set { _size = value; }
            get { return _size; }
        }
        public String OperatePerson
        {
            set { _operatePerson = value; }
            get { return _operatePerson; }
        }
        public String OperateTime
        {
            set { _operateTime = value; }
            get { return _operateTime; }
        }
        #region INotifyPropertyChanged 成员


        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }

    /// <summary>
    /// SignApply(签入、签出申请)
    /// </summary>
    public class ApplyUserInfo : INotifyPropertyChanged
    {
        /// <summary>
        /// These pack URIs point to image resources in the SViewFrame assembly; because they are
        /// public fields rather than properties, WPF binding cannot target them directly.
        /// </summary>
        public String ctrlAblePath = "pack://application:,,,/SViewFrame;Component/Image/ctrl_able.png";
        public String ctrlDisAblePath = "pack://application:,,,/SViewFrame;Component/Image/ctrl_disable.png";
        public String ctrlForbiddenOpenPath = "pack://application:,,,/SViewFrame;Component/Image/forbidden_open.png";
        public String ctrlForbiddenClosePath = "pack://application:,,,/SViewFrame;Component/Image/forbidden_close.png";

        String _name;
        /// <summary>
        /// The initial values equal ctrlDisAblePath and ctrlForbiddenOpenPath, so a new instance
        /// starts with the disabled control image and the open forbidden image.
        /// </summary>
        String _operateImageUrl = "pack://application:,,,/SViewFrame;Component/Image/ctrl_disable.png";
        String _forbiddenImageUrl = "pack://application:,,,/SViewFrame;Component/Image/forbidden_open.png";

        private bool hasForbidden = false;
        /// <summary>
        /// HasForbidden, strName, Role and UserId store their values without notification.
        /// </summary>
        public bool HasForbidden
        {
            get { return hasForbidden; }
            set { hasForbidden = value; }
        }
        public String strName
        {
            set
            {
                _name = value;
            }
            get
            {
                return _name;
            }
        }
        public String OperateImageUrl
        {
            set
            {
                _operateImageUrl = value;
                // The null check skips raising when nothing is subscribed; the name string must
                // match the property name exactly, or the bound image does not refresh.
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("OperateImageUrl"));
            }
            get
            {
                return _operateImageUrl;
            }
        }
        public String ForbiddenImageUrl
        {
            set
            {
                // Notifies in the same way as OperateImageUrl, under its own property name.
                _forbiddenImageUrl = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("ForbiddenImageUrl"));
            }
            get
            {
                return _forbiddenImageUrl;
            }
        }
        private uint _role;
        public uint Role
        {
            set { _role = value; }
            get { return _role; }
        }
        private uint userid;
        public uint UserId
        {
            set { userid = value; }
            get { return userid; }
        }
        #region INotifyPropertyChanged 成员

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
    #endregion
}
