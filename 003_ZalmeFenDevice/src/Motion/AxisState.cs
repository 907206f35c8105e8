/*
 * Holds a snapshot of one axis's live status: actual and reference position, velocity and torque,
 * a numeric error code, and a set of boolean flags. All members are virtual auto-properties, so a
 * subclass can override the getters to read live values from elsewhere, as the calibrating state
 * in ProxyAxis.cs does. The flags start false and the numbers at 0 until something sets them.
 */
namespace ZalmeFen.Device.Motion
{
    public class AxisState
    {
        public virtual double ActualPos
        {
            get;
            set;
        }
        public virtual double ActualVel
        {
            get;
            set;
        }
        public virtual double ActualTrq
        {
            get;
            set;
        }
        public virtual double RefPos
        {
            get;
            set;
        }
        public virtual double RefVel
        {
            get;
            set;
        }
        public virtual double RefTrq
        {
            get;
            set;
        }
        /// <summary>
        /// Unlike the other numeric members, this is a long, so an error code is kept as a whole
        /// number without floating-point rounding.
        /// </summary>
        public virtual long ErrCode
        {
            get;
            set;
        }
        /// <summary>
        /// The false initializers set the base backing field, which remains the storage behind the
        /// setter even when a subclass overrides only the getter.
        /// </summary>
        public virtual bool Servo
        {
            get;
            set;
        } = false;
        public virtual bool ServoFault
        {
            get;
            set;
        } = false;
        public virtual bool EMG
        {
            get;
            set;
        } = false;
        public virtual bool ALM
        {
            get;
            set;
        } = false;
        public virtual bool ORG
        {
            get;
            set;
        } = false;
        public virtual bool PEL
        {
            get;
            set;
        } = false;
        public virtual bool MEL
        {
            get;
            set;
        } = false;
        public virtual bool CanMove
        {
            get;
            set;
        } = false;
        public virtual bool Moving
        {
            get;
            set;
        } = false;
        public virtual bool Homing
        {
            get;
            set;
        } = false;
        public virtual bool AlreadyHome
        {
            get;
            set;
        } = false;
        public virtual bool Inpos
        {
            get;
            set;
        } = false;
    }
}
