/*
 * Bit flags for buffer states; members combine with OR, so COMPILED|RUN is 3, and ALL (-1) has
 * every bit set.
 */
using System;

namespace ZalmeFen.Device
{
    [Flags]
    public enum BufferStates
    {
        BufferC_ALL = -1,
        BufferC_NONE = 0,
        BufferC_PST_COMPILED = 1,
        BufferC_PST_RUN = 2,
        BufferC_PST_SUSPEND = 4,
        BufferC_PST_DEBUG = 32,
        BufferC_PST_AUTO = 128,
    }
}
