/*
 * Plain settings bag for opening a motion card: ids, axis count, config path, credentials and
 * port. Nothing is validated.
 */
namespace ZalmeFen.Device.Motion
{
    public class CardTag
    {
        public int DeviceId { get; set; }
        public int AxisCount { get; set; }
        public string ConfigFile { get; set; }
        public string ConnectId { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public int PortNo { get; set; }
    }
}
