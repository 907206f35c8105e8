/*
 * Holds one axis's motion settings as doubles and notifies listeners through
 * INotifyPropertyChanged. Each property is virtual, so a subclass can route reads and writes
 * elsewhere; the calibrating subclass in ProxyAxis.cs does this and bypasses the fields here.
 * Every setter here stores the value first and then raises PropertyChanged with the property's own
 * name. No value is range-checked, and writing the same value again still raises the event.
 */
using System.ComponentModel;

namespace ZalmeFen.Device.Motion
{
    public class AxisParam : INotifyPropertyChanged
    {
        public virtual double StepLength
        {
            get
            {
                return stepLength;
            }
            set
            {
                // Storing before notifying matters because handlers often read the property back
                // inside PropertyChanged and would otherwise see the old value.
                stepLength = value;
                RaisePropertyChanged("StepLength");
            }
        }
        public virtual double IncPos
        {
            get
            {
                return incPos;
            }
            set
            {
                incPos = value;
                RaisePropertyChanged("IncPos");
            }
        }
        public virtual double AbsPos
        {
            get
            {
                return absPos;
            }
            set
            {
                absPos = value;
                RaisePropertyChanged("AbsPos");
            }
        }
        public virtual double IncVel
        {
            get
            {
                return incVel;
            }
            set
            {
                incVel = value;
                RaisePropertyChanged("IncVel");
            }
        }
        public virtual double AbsVel
        {
            get
            {
                return absVel;
            }
            set
            {
                absVel = value;
                RaisePropertyChanged("AbsVel");
            }
        }
        public virtual double HomePos
        {
            get
            {
                return homePos;
            }
            set
            {
                homePos = value;
                RaisePropertyChanged("HomePos");
            }
        }
        public virtual double Velocity
        {
            get
            {
                return velocity;
            }
            set
            {
                velocity = value;
                RaisePropertyChanged("Velocity");
            }
        }
        public virtual double Accelerate
        {
            get
            {
                return accelerate;
            }
            set
            {
                accelerate = value;
                RaisePropertyChanged("Accelerate");
            }
        }
        public virtual double Decelerate
        {
            get
            {
                return decelerate;
            }
            set
            {
                decelerate = value;
                RaisePropertyChanged("Decelerate");
            }
        }
        public virtual double Jerk
        {
            get
            {
                return jerk;
            }
            set
            {
                jerk = value;
                RaisePropertyChanged("Jerk");
            }
        }
        public virtual double Snap
        {
            get
            {
                return snap;
            }
            set
            {
                snap = value;
                RaisePropertyChanged("Snap");
            }
        }
        public virtual double JogVelocity
        {
            get
            {
                return jogVelocity;
            }
            set
            {
                jogVelocity = value;
                RaisePropertyChanged("JogVelocity");
            }
        }
        public virtual double JogAccDec
        {
            get
            {
                return jogAccDec;
            }
            set
            {
                jogAccDec = value;
                RaisePropertyChanged("JogAccDec");
            }
        }

        /// <summary>
        /// Raised only by RaisePropertyChanged; an overriding setter that does not call it leaves
        /// subscribers unaware of the change.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Protected so that overrides can notify with the same sender, and the name string must
        /// match the property name exactly or bindings keyed on that name will not refresh.
        /// </summary>
        protected void RaisePropertyChanged(string propName)
        {
            // The null check skips the call when there are no subscribers; invoking a null
            // delegate would throw NullReferenceException.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }

        /// <summary>
        /// Backing fields are used only by this class's own accessors, so an override that never
        /// calls base leaves them at 0.
        /// </summary>
        private double stepLength;
        private double incPos;
        private double absPos;
        private double incVel;
        private double absVel;
        private double homePos;
        private double velocity;
        public double accelerate;
        private double decelerate;
        private double jerk;
        private double snap;
        private double jogVelocity;
        private double jogAccDec;
    }
}
