/*
 * Parameter set holding an environment object, ParamA, ParamB, a frequency and a ready flag, with
 * events for a changed parameter and for a frequency-channel change.
 */
using System;
using ZalmeFen.Device.Model;

namespace ZalmeFen.Device.Interface
{
    public interface IPMParamSet
    {
        object Environment { get; set; }
        double ParamA { get; set; }
        double ParamB { get; set; }
        int Frequency { get; set; }
        bool IsReadyWork { get; set; }
        event PMParamChangedEvent ParamChangedEvent;
        event PMFrequencyChannleParamChangedEvent FrequencyChannleParamChangedEvent;
    }
}
