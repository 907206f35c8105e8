/*
 * Status flags for one scan device identified by FridName and UniqueName; all flags start false.
 */
namespace ZalmeFen.Device.Scan
{
    public class ScanStatus
    {
        public string FridName { get; set; }
        public string UniqueName { get; set; }
        public bool IsConnect { get; set; }
        public bool IsScaning { get; set; }
        public bool IsPause { get; set; }
        public bool IsStopScaning { get; set; }
    }
}
