/*
 * Light controller contract with open and close plus per-channel switching, intensity and state;
 * getters fill ref arguments and return success.
 */
namespace ZalmeFen.Device.Interface
{
    public interface ILightAPI
    {
      bool Open();
      bool Close();
      bool TurnOnOff(uint chanel, bool value);
      bool SetIntensity(uint channel, int value);
      bool GetIntensity(uint chanel, ref int value);
      bool IsConnect { get; }
      bool GetState(uint channel, ref bool onOff);
    }
}
