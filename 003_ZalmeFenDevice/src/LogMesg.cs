/*
 * Carries one log line and an optional file-name stem; an empty FileName routes the line to the
 * default daily LogInfo file.
 */
namespace ZalmeFen.Device
{
    public class LogMesg
    {
        public string Mesg { get; set; }

        public string FileName { get; set; }

        public LogMesg(string mesg) : this(mesg, string.Empty)
        {
        }

        public LogMesg(string mesg, string filename)
        {
            this.Mesg = mesg;
            this.FileName = filename;
        }
    }
}
