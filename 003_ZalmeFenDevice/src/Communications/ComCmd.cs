/*
 * Pairs a command string with a regex that recognizes its reply and a TaskCompletionSource that
 * can carry the reply string.
 */
using System.Threading.Tasks;
using System.Text.RegularExpressions;

namespace ZalmeFen.Device.Communications
{
    public class ComCmd
    {
        public string Cmd { get; set; }

        public string Pattern { get; set; }

        public bool IsMatch(string rp) => Regex.IsMatch(rp, Pattern);

        public TaskCompletionSource<string> Tcs { get; } = new TaskCompletionSource<string>();
    }
}
