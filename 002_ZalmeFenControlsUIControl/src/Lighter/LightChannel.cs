/*
 * Holds one light-source channel's name, ID, on/off state and intensity for data binding. Each
 * property setter stores the value and then raises PropertyChanged with the property's name, so a
 * bound view refreshes after each assignment.
 */
namespace ZalmeFen.Controls.UIControl.Lighter
{
    /// <summary>
    /// 光源通道
    /// </summary>
    public class LightChannel : System.ComponentModel.INotifyPropertyChanged
    {
        private string name;
        /// <summary>
        /// 通道名称
        /// </summary>
        public string Name
        {
            get { return name; }
            // Raises PropertyChanged on every assignment, even when the new value equals the old
            // one. The same holds for the other three setters.
            set { 
                name = value;
                OnPropertyChanged("Name");
            }
        }

        private int channelID;
        /// <summary>
        /// 通道ID
        /// </summary>
        public int ChannelID
        {
            get { return channelID; }
            set { 
                channelID = value;
                OnPropertyChanged("ChannelID");
            }
        }

        private bool isOpen;
        /// <summary>
        /// 是否打开
        /// </summary>
        public bool IsOpen
        {
            get { return isOpen; }
            set { 
                isOpen = value;
                OnPropertyChanged("IsOpen");
            }
        }

        private int intensity;
        /// <summary>
        /// 光强
        /// </summary>
        public int Intensity
        {
            get { return intensity; }
            set { 
                intensity = value;
                OnPropertyChanged("Intensity");
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The setters pass the property name explicitly. If this is called with no argument from
        /// inside a property setter, CallerMemberName fills in that property's name. It is virtual,
        /// so a subclass can override it to react to any property change. It does nothing while no
        /// handler is attached.
        /// </summary>
        public virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
