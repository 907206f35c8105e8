/*
 * An electric energy meter built on AbstractSerialMeter that opens and closes without doing
 * anything and reports DeviceStatus UnConnected throughout. CreateComunicator returns null instead
 * of building a communicator. PO has no setter and no initializer, so it stays null.
 */
using System;
using ZalmeFen.Device.Communications;
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.ElectricEnergyMeter;
using ZalmeFen.Device.Model;

namespace ZalmeFen.Device.NullDevice
{
    /// <summary>
    /// 示空的电能表
    /// </summary>
    public class NullElectricEnergyMeter : AbstractSerialMeter
    {
        public override ElectricEnergyMeterPO PO
        {
            get;
        }

        public override event Action<string> EStateChanged;

        public override event EventHandler<DeviceStateChangedEventArgs> DeviceStateChanged;

        public override event Action<long, bool> DeviceAlarmStateChanged;

        public override DriverLibResult Close()
        {
            return DriverLibResult.DriverLibNoError;
        }

        public override DriverLibResult Open()
        {
            return DriverLibResult.DriverLibNoError;
        }
        
        protected override ICommunicationBase CreateComunicator()
        {
            return null;
        }

        /// <summary>
        /// Set once to UnConnected; Open and Close do not change it.
        /// </summary>
        public override DeviceStatus DeviceStatus { get; } = DeviceStatus.UnConnected;
    }
}
