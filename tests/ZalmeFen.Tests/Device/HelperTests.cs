/*
 * Checks hex conversion both ways: either letter case parses, output is upper case, empty text
 * gives no bytes, and an odd-length string throws an ArgumentException.
 */
using ZalmeFen.Device.Helper;
using Xunit;

namespace ZalmeFen.Tests.Device
{
    public class HelperTests
    {
        [Fact]
        public void HexTextAndBytesConvertBothWays()
        {
            Assert.Equal(new byte[] { 0x0A, 0x1F, 0xFF }, "0a1FfF".ConvertToBytes());
            Assert.Equal("0A1FFF", new byte[] { 0x0A, 0x1F, 0xFF }.ConverToHexString());
            Assert.Empty("".ConvertToBytes());
            Assert.ThrowsAny<System.ArgumentException>(() => "ABC".ConvertToBytes());
        }
    }
}
