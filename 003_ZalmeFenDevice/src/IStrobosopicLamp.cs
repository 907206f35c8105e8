/*
 * Per-channel lamp trigger and trigger cycle calls, each returning DriverLibResult.
 */
namespace ZalmeFen.Device
{
    public interface IStrobosopicLamp
    {
        DriverLibResult TriggerLight(uint channel);

        DriverLibResult SetTriggerCycle(uint channel, int triggerCycle);

        DriverLibResult GetTriggerCycle(uint channel, ref int triggerCycle);
    }
}
