/*
 * Declares a boolean-array device parameter, exposed as a settable list together with its length.
 */
using System;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace ZalmeFen.Device
{
    using System;
    using System.Collections.Generic;

    public interface IBoolArrayDeviceParam : IBaseParam
    {
        int Length { get; }

        IList<bool> Array { get; set; }
    }
}
