/*
 * Lists the supported lights in the system as names through an out list, and sets the light type
 * from a string.
 */
using System.Collections.Generic;
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Model;

namespace ZalmeFen.Device.Interface
{
    public interface ILightFactory
    {
        void GetAllSupportLightsInSystem(out List<string> lightInfos);

        void SetLightType(string lightType);
    }
}
