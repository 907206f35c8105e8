/*
 * Extension methods that convert between hexadecimal text and byte arrays.
 */
using System;
using System.Linq;
using System.Text;

namespace ZalmeFen.Device.Helper
{
    public static class HexformatHelper
    {
        public static byte[] ConvertToBytes(this string hexStr)
        {
            // Parses two characters at each even index, so "0AFF" gives {0x0A, 0xFF}. With an odd
            // length, Substring throws at the last index.
            return Enumerable.Range(0, hexStr.Length)
                    .Where(x => x % 2 == 0)
                    .Select(x => Convert.ToByte(hexStr.Substring(x, 2), 16))
                    .ToArray();
        }

        public static string ConverToHexString(this byte[] bytes)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < bytes.Length; i++)
            {
                // X2 writes two uppercase digits per byte, so {10, 255} becomes "0AFF".
                sb.Append(string.Format("{0:X2}", bytes[i]));
            }
            return sb.ToString();
        }
    }
}
