/*
 * Defines a general exception for device errors, carrying a message and, in the second
 * constructor, the exception that caused it.
 */
namespace ZalmeFen.Device
{
    using System;

    /// <summary>
    /// General purpose device exception.
    /// </summary>
    public class GeneralDeviceException : Exception
    {
        public GeneralDeviceException(string exceptionMessage) : base(exceptionMessage) { }

        public GeneralDeviceException(string exceptionMessage, Exception ex) : base(exceptionMessage, ex) { }
    }
}
