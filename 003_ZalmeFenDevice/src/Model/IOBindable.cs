/*
 * Mirrors one IO point's value into a bindable DeviceStatus for display. Assigning IO subscribes
 * to the IO's PropertyChanged event and computes the status at once; each later IO change
 * recomputes it. GroupName, Name and Status raise notifications on every set.
 */
using System.ComponentModel;

namespace ZalmeFen.Device.Model
{
    /// <summary>
    /// Binds one IO point to a UI status: for bool IO, true shows Idle and false shows UnConnected.
    /// </summary>
    public class IOBindable : INotifyPropertyChanged
    {
        /// <summary>
        /// 组名
        /// </summary>
        public string GroupName
        {
            get
            {
                return groupName;
            }
            set
            {
                groupName = value;
                RaisePropertyChanged("GroupName");
            }
        }

        private string groupName;

        /// <summary>
        /// IO
        /// </summary>
        public IOParam IO
        {
            get { return io; }
            set
            {
                io = value;
                // A null IO is accepted and leaves Status unchanged. The previous IO, if any,
                // stays subscribed.
                if (io != null)
                    io.PropertyChanged += IO_PropertyChanged;
                // Only boolean IO points update Status; for other IOParam types the status keeps
                // its earlier value, Idle by default.
                if (IO is IOParam<bool> dip)
                    Status = dip.Param ? DeviceStatus.Idle : DeviceStatus.UnConnected;
                RaisePropertyChanged("IO");
            }
        }
        ~IOBindable()
        {
            // Unsubscribes from the IO when this object is finalized.
            if (io != null)
                io.PropertyChanged -= IO_PropertyChanged;
        }
        private IOParam io;

        private void IO_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (IO is IOParam<bool> dip)
                Status = dip.Param ? DeviceStatus.Idle : DeviceStatus.UnConnected;
        }

        /// <summary>
        /// 状态
        /// </summary>
        public DeviceStatus Status
        {
            get
            {
                return status;
            }
            set
            {
                status = value;
                RaisePropertyChanged("Status");
            }
        }
        /// <summary>
        /// 名字
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
                RaisePropertyChanged("Name");
            }
        }
        private string name;

        /// <summary>
        /// Starts as Idle, so the status reads Idle before any IO is assigned.
        /// </summary>
        private DeviceStatus status = DeviceStatus.Idle;
        #region 属性更改信号
        public event PropertyChangedEventHandler PropertyChanged;
        public virtual void RaisePropertyChanged(string propName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propName));
        }
        #endregion
    }
}
