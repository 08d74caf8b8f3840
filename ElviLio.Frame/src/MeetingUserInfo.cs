/*
 * Holds the display state of one meeting participant for a WPF view bound through
 * INotifyPropertyChanged. The four show flags and the four image-URL properties raise
 * PropertyChanged with their own property name on every set, while the name, id, role and
 * forbidden flag are stored without notification. The public path fields hold pack URIs for the
 * enabled, disabled and forbidden image variants, which a caller can assign to the image-URL
 * properties.
 */
using System.Windows;
using System.ComponentModel;

namespace ElviLio.Frame
{
    public class MeetingUserInfo : INotifyPropertyChanged
    {
        /// <summary>
        /// Null until a view subscribes, which is why each notifying setter checks it before
        /// raising.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// All four show flags start false and change only when a caller sets the matching
        /// property.
        /// </summary>
        private bool _isFirstShow = false;
        private bool _isSecondShow = false;
        private bool _isThirdShow = false;
        private bool _isFourdShow = false;
        /// <summary>
        /// The initial image URLs equal the disabled control, voice and video paths, the open
        /// forbidden path and the apply path declared below, so a new instance reports those images
        /// before any setter runs.
        /// </summary>
        private string _operateImageUrl = @"pack://application:,,,/SViewFrame;Component/Image/ctrl_disable.png";
        private string _voiceImageUrl =  @"pack://application:,,,/SViewFrame;Component/Image/voice_disable.png";
        private string _videoImageUrl = @"pack://application:,,,/SViewFrame;Component/Image/video_disable.png";
        private string _forbiddenImageUrl = @"pack://application:,,,/SViewFrame;Component/Image/forbidden_open.png";
        private string _applyVideoImageUrl = @"pack://application:,,,/SViewFrame;Component/Image/vga_apply.png";
        private string _name;
        private uint userid;
        private bool hasForbidden = false;
        /// <summary>
        /// Kept as a raw number; nothing in this class interprets its value.
        /// </summary>
        private uint _role;    
        

        /// <summary>
		/// 视频按钮的图片
		/// </summary>
        public string videoAblePath = @"pack://application:,,,/SViewFrame;Component/Image/video_able.png";


        public string videoDisAblePath = @"pack://application:,,,/SViewFrame;Component/Image/video_disable.png";
		/// <summary>
		/// 声音按钮的图片
		/// </summary>
        public string voiceAblePath = @"pack://application:,,,/SViewFrame;Component/Image/voice_able.png";
        public string voiceDisAblePath = @"pack://application:,,,/SViewFrame;Component/Image/voice_disable.png";
        public string ctrlAblePath = @"pack://application:,,,/SViewFrame;Component/Image/ctrl_able.png";
        public string ctrlDisAblePath = @"pack://application:,,,/SViewFrame;Component/Image/ctrl_disable.png";
        /// <summary>
        /// The open and close pair gives the two states of the forbidden image; ForbiddenImageUrl
        /// starts with the open one.
        /// </summary>
        public string ctrlForbiddenOpenPath = @"pack://application:,,,/SViewFrame;Component/Image/forbidden_open.png";
        public string ctrlForbiddenClosePath = @"pack://application:,,,/SViewFrame;Component/Image/forbidden_close.png";
        public string ctrlApplyUnForbidPath = @"pack://application:,,,/SViewFrame;Component/Image/vga_apply.png";


        /// <summary>
        /// Plain property: setting it raises no PropertyChanged, so a bound view keeps showing the
        /// old value until it reads the property again.
        /// </summary>
        public bool HasForbidden
        {
            get { return hasForbidden; }
            set { hasForbidden = value; }
        }


        /// <summary>
        /// Stores the participant name without notification; it is null until set.
        /// </summary>
        public string strName
        {
            get { return _name; }
            set { _name = value; }
        }

        public bool IsFirstShow
        {
            get { return _isFirstShow; }
            set
            {
                _isFirstShow = value;
                if (PropertyChanged != null)
                {
                    // The string passed must match the property name exactly, because WPF bindings
                    // find the changed property by this name.
                    PropertyChanged(this, new PropertyChangedEventArgs("IsFirstShow"));
                }
            }
        }

        public bool IsSecondShow
        {
            get { return _isSecondShow; }
            set
            {
                _isSecondShow = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("IsSecondShow"));
                }
            }
        }

        public bool IsThirdShow
        {
            get { return _isThirdShow; }
            set
            {
                _isThirdShow = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("IsThirdShow"));
                }
            }
        }

        /// <summary>
        /// The backing field is _isFourdShow, but the event carries "IsFourthShow", the name
        /// bindings use.
        /// </summary>
        public bool IsFourthShow
        {
            get { return _isFourdShow; }
            set
            {
                _isFourdShow = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("IsFourthShow"));
                }
            }
        }


        /// <summary>
        /// Assigning the same URL again still raises the event, since the setter does not compare
        /// the old and new values.
        /// </summary>
        public string OperateImageUrl
        {
            get { return _operateImageUrl; }
            set
            {
                _operateImageUrl = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("OperateImageUrl"));
                }
            }
        }

        public string ForbiddenImageUrl
        {
            get { return _forbiddenImageUrl; }
            set
            {
                _forbiddenImageUrl = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("ForbiddenImageUrl"));
                }
            }
        }


        public string VoiceImageUrl
        {
            get { return _voiceImageUrl; }
            set
            {
                _voiceImageUrl = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("VoiceImageUrl"));
                }
            }
        }

        public string VideoImageUrl
        {
            get { return _videoImageUrl; }
            set
            {
                _videoImageUrl = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("VideoImageUrl"));
                }
            }
        }


        /// <summary>
        /// Role and UserId are plain storage with no notification; both are 0 until set.
        /// </summary>
        public uint Role
        {
            get { return _role; }
            set { _role = value; }
        }

        public uint UserId
        {
            get { return userid; }
            set { userid = value; }
        }
    }
}
