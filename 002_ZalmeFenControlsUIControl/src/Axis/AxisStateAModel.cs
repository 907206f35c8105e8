/*
 * Wraps one axis as a bindable row: it copies servo, home, position and limit flags from the axis
 * state and refreshes them whenever the axis raises StateChanged. Each property setter stores its
 * value and raises PropertyChanged under the property's name, so bound views update. Both
 * constructors go through the Axis setter, so state is read once at construction and then kept
 * current by the event handler. Direction and the image source are plain values with no change
 * notification.
 */
using ZalmeFen.Device;
using ZallavoFramework.Core.Common;
using ZalmeFen.Device.Drivers;
namespace ZalmeFen.Controls.UIControl.Axis
{
    public class AxisStateAModel: ViewModelBase
    {
        /// <summary>
        /// Backing field for Axis, written only through the Axis setter so the state copy and the
        /// event subscription happen together.
        /// </summary>
        IAxis axis;
        public AxisStateAModel(IAxis axs, AxisDirection direction)
        {
            Axis = axs;
            Direction = direction;
        }
        /// <summary>
        /// Same as the two-argument constructor, plus an image path stored without change
        /// notification.
        /// </summary>
        public AxisStateAModel(IAxis axs, AxisDirection direction, string imageSource)
        {
            Axis = axs;
            Direction = direction;
            AxisImageSource = imageSource;
        }
        /// <summary>
        /// Handler for StateChanged; the string argument is not used, and each call re-reads all
        /// five mirrored values from Axis.State.
        /// </summary>
        private void Axis_StateChanged(string obj)
        {

            Servo = Axis.State.Servo;
            HomeFinished = Axis.State.AlreadyHome;
            Position = Axis.State.ActualPos;
            PosLimit = Axis.State.PEL;
            NegLimit = Axis.State.MEL;
        }

        public IAxis Axis
        {
            get { return axis; }
            set
            {
                // Stores the axis and copies its current state so the row is filled before the
                // first StateChanged arrives. It then detaches and reattaches the handler, which
                // keeps a single subscription if the same axis is assigned again.
                axis = value;
                AxisName = axis.Name;
                HomeFinished = Axis.State.AlreadyHome;
                Position = Axis.State.ActualPos;
                Servo = Axis.State.Servo;
                NegLimit = Axis.State.MEL;
                PosLimit = Axis.State.PEL;
                ((IAxisEvent)axis).StateChanged -= Axis_StateChanged;
                ((IAxisEvent)axis).StateChanged += Axis_StateChanged;
            }
        }
        /// <summary>
        /// Plain value with no change notification; neither constructor sets it.
        /// </summary>
        public int AxisID { get; set; }
        string axisName;
        public string AxisName
        {
            get { return axisName; }
            set
            {
                axisName = value;
                RaisePropertyChanged("AxisName");
            }

        }

        double position;
        public double Position
        {
            get { return position; }
            set
            {
                position = value;
                RaisePropertyChanged("Position");
            }
        }

        bool servo;
        public bool Servo
        {
            get { return servo; }
            set
            {
                servo = value;
                RaisePropertyChanged("Servo");
            }
        }

        bool homeFinished;
        public bool HomeFinished
        {
            get { return homeFinished; }
            set
            {
                homeFinished = value;
                RaisePropertyChanged("HomeFinished");
            }
        }

        bool negLimit;
        public bool NegLimit
        {
            get { return negLimit; }
            set
            {
                negLimit = value;
                RaisePropertyChanged("NegLimit");
            }
        }

        bool posLimit;
        public bool PosLimit
        {
            get { return posLimit; }
            set
            {
                posLimit = value;
                RaisePropertyChanged("PosLimit");
            }
        }

        /// <summary>
        /// Velocity, Acceleration, Jerk and Deceleration notify like the other properties, but this
        /// class does not copy them from Axis.State.
        /// </summary>
        double velocity;
        public double Velocity
        {
            get { return velocity; }
            set
            {
                velocity = value;
                RaisePropertyChanged("Velocity");
            }
        }

        double acceleration;
        public double Acceleration
        {
            get { return acceleration; }
            set
            {
                acceleration = value;
                RaisePropertyChanged("Acceleration");
            }
        }

        double jerk;
        public double Jerk
        {
            get { return jerk; }
            set
            {
                jerk = value;
                RaisePropertyChanged("Jerk");
            }
        }

        double deceleration;
        public double Deceleration
        {
            get { return deceleration; }
            set
            {
                deceleration = value;
                RaisePropertyChanged("Deceleration");
            }

        }
        /// <summary>
        /// Supplied by the caller; AxisStateAViewModel looks it up from the card parameters.
        /// Changes raise no notification.
        /// </summary>
        public ZalmeFen.Device.Drivers.AxisDirection Direction { get; set; }

        public string AxisImageSource { get; set; }             
    }    

}
