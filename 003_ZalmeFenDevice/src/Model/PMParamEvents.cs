/*
 * Delegates for a changed parameter value and for a value paired with an integer.
 */
namespace ZalmeFen.Device.Model
{
    public delegate void PMParamChangedEvent(double param);

    public delegate void PMFrequencyChannleParamChangedEvent(double param, int param2);
}
