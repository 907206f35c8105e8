/*
 * Holds bindable state for one light controller: its channel list and selected channel, whether
 * the light is on and may be switched, its name, its IP and an intensity input. Each setter stores
 * the value and raises PropertyChanged with the literal property name even when the value is
 * unchanged, so bound controls refresh on every assignment. Subclasses can override
 * OnPropertyChanged and use the protected fields.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace ZalmeFen.Controls.UIControl.Lighter
{
    public class LightController : INotifyPropertyChanged
    {
        public LightController()
        {

        }

        /// <summary>
        /// Null until assigned. Replacing the collection raises a notification here, while adding
        /// items is reported by the collection itself.
        /// </summary>
        private ObservableCollection<LightChannel> channels;

        public ObservableCollection<LightChannel> Channels
        {
            get { return channels; }
            set
            {
                channels = value;
                OnPropertyChanged("Channels");
            }
        }

        private LightChannel currentChannel;

        public LightChannel CurrentChannel
        {
            get { return currentChannel; }
            set
            {
                currentChannel = value;
                OnPropertyChanged("CurrentChannel");
            }
        }

        // 是否已开灯
        protected bool _isTurnOn = false;

        public bool IsTurnOn
        {
            get { return _isTurnOn; }
            set
            {
                _isTurnOn = value;
                OnPropertyChanged("IsTurnOn");
            }
        }

        /// <summary>
        /// Starts true, so switching is allowed until something sets it false.
        /// </summary>
        private bool canSwitch = true;
        // 是否可进行开关
        public bool CanSwitch
        {
            get { return canSwitch; }
            set { canSwitch = value; OnPropertyChanged("CanSwitch"); }
        }

        /// <summary>
        /// Writing this protected field, _isTurnOn or ip directly skips PropertyChanged, so bound
        /// controls stay stale until the property is assigned.
        /// </summary>
        protected string controllerName = "";
        public string ControllerName
        {
            get { return controllerName; }
            set
            {
                controllerName = value;
                OnPropertyChanged("ControllerName");
            }
        }

        protected string ip;
        public string IP
        {
            get { return ip; }
            set
            {
                ip = value;
                OnPropertyChanged("IP");
            }
        }

        private int intensityInput;
        public int IntensityInput
        {
            get { return intensityInput; }
            set
            {
                intensityInput = value;
                OnPropertyChanged("IntensityInput");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        // 调用此方法的时候自动在参数处填入调用者的名称
        public virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
