/*
 * An empty class with no state; it has only a parameterless constructor.
 */
using System;

namespace ZalmeFen.Controls.UIControl.Converter
{
    class PlcIOConverter
    {
        public PlcIOConverter()
        {
        }
    }
}
