/*
 * Byte-backed enum with three members valued 0, 1 and 2.
 */
namespace ZalmeFen.Device
{
    public enum EnumerateType : byte
    {
        DfsDlr = 0,
        DfsLrd = 1,
        Bfs = 2,
    }
}
