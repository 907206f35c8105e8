/*
 * Declares an int-array device parameter, exposed as a settable list with its length.
 */
using System;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace ZalmeFen.Device
{
    using System.Collections.Generic;

    public interface IIntArrayDeviceParam : IBaseParam
    {
        int Length { get; }

        IList<int> Array { get; set; }
    }
}
