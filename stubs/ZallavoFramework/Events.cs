// Stand-in for the maker's application framework: the events the host and modules exchange.
namespace ZallavoFramework.Core.Events
{
    public class AlarmEvent
    {
        public long AlarmID { get; set; }

        public bool IsSolved { get; set; }
    }

    public enum EquipmentStatusType
    {
        Normal,
        Warning,
        Alarm,
        Idle,
    }

    public class EquipmentStatusChanged
    {
        public string Description { get; set; }

        public EquipmentStatusType Status { get; set; }
    }

    public class RecipeChanged
    {
        public string RecipeName { get; set; }
    }
}

namespace ZallavoFramework.Core.Data
{
    public enum StatusType
    {
        On,
        Off,
    }

    public class DeviceStatusEventArgs
    {
        public string DeviceName { get; set; }

        public StatusType Status { get; set; }
    }
}
