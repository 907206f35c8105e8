/*
 * Declares an enum parameter as a string Value whose options can be enumerated. The string indexer
 * returns a bool for each option.
 */
namespace ZalmeFen.Device
{
    using System.Collections;
    using System.Collections.Generic;

    public interface IEnumDeviceParam : IBaseParam, IEnumerable<string>, IEnumerable
    {
        bool this[string value] { get; }

        bool CanSetValue(string value);

        string Value { get; set; }
    }
}
