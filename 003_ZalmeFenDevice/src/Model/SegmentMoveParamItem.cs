/*
 * Holds the velocity, acceleration, deceleration and jerk of a motion segment as bindable
 * properties. Each setter stores its value and then raises PropertyChanged with the property's
 * name, so listeners such as data bindings can refresh.
 */
using System.ComponentModel;

namespace ZalmeFen.Device.Model
{
    public class SegmentMoveParamItem:INotifyPropertyChanged
    {
        private double velocity;
        public double Velocity
        {
            set
            {
                this.velocity = value;
                // The event is raised on every set, even when the value is unchanged.
                this.OnPropertyChanged("Velocity");
            }
            get
            {
                return this.velocity;
            }
        }

        private double accelerate;
        public double Accelerate
        {
            set
            {
                this.accelerate = value;
                this.OnPropertyChanged("Accelerate");
            }
            get
            {
                return this.accelerate;
            }
        }

        private double decelerate;
        public double Decelerate
        {
            set
            {
                this.decelerate = value;
                this.OnPropertyChanged("Decelerate");
            }
            get
            {
                return this.decelerate;
            }
        }

        private double jerk;
        public double Jerk
        {
            set
            {
                this.jerk = value;
                this.OnPropertyChanged("Jerk");
            }
            get
            {
                return this.jerk;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The string name must exactly match the property name, or binding listeners will not
        /// recognize which property changed.
        /// </summary>
        private void OnPropertyChanged(string propName)
        {
            // The null check skips raising the event when there are no subscribers.
            if (PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }
    }
}
