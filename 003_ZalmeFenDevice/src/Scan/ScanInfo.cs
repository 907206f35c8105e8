/*
 * Holds only a FridName string, which is null until assigned.
 */
namespace ZalmeFen.Device.Scan
{
    public class ScanInfo 
    { 
        public string FridName { get; set; } 
    }
}
