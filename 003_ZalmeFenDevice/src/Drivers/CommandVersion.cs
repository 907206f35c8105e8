/*
 * Instruction-set versions, numbered 0 to 2 in declaration order.
 */
namespace ZalmeFen.Device.Drivers
{
    /// <summary>
    /// 指令版本
    /// </summary>
    public enum CommandVersion
    {
        Version0,
        Version1,
        Version2
    }
}
