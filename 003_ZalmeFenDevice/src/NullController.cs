using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Model;
using ZalmeFen.Device.Motion;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;

namespace ZalmeFen.Device
{
    public class NullController : IMotionController
    {
        /// <summary>
        /// Keeps the AxisCardPO from the last successful Open, while PO re-reads ConnectId on each
        /// access.
        /// </summary>
        private AxisCardPO _card = null;
        private List<IAxis> _axises = null;
        public event Action<long, bool> DeviceAlarmStateChanged;
        public virtual bool InitAlarm() => true;
        public string ControllerName => "NullController";

        public PersistenceObject ConnectId { get; set; }

        public short DeviceId { get; private set; }

        public bool IsOpen { get; set; }
        public List<IAxis> Axises { get => _axises; }
        public IDIO DIO { get; set; }
        /// <summary>
        /// Casts on every read, so it yields null whenever ConnectId is unset or holds another
        /// PersistenceObject type.
        /// </summary>
        public AxisCardPO PO => ConnectId as AxisCardPO;

        public event DeviceErrorEvent ErrorEvent;

        public MotionErrorCode Close()
        {
            return MotionErrorCode.NoError;
        }

        public MotionErrorCode Open()
        {
            // Both guards return OpenFailed before anything is touched, so a failed Open leaves
            // Axises as it was, which is null on a fresh instance.
            if (ConnectId == null)
                return MotionErrorCode.OpenFailed;

            if (!(ConnectId is AxisCardPO))
                return MotionErrorCode.OpenFailed;
            _card = ConnectId as AxisCardPO;
            // Each successful Open replaces the list and drops the earlier NullAxis objects. For
            // example, a card with two parameter entries gives a new list of two axes.
            _axises = new List<IAxis>();
            foreach (AxisCardParaPO item in PO.ListAxisCardParaPO)
            {
                AxisMoveParaPO ap = ModelTypeNames.GetCardSettingPO(item);
                // Each axis is built from 0, the entry's AxisNum and this controller, and takes
                // its name from AxisName; the source entry is kept as AxisPO.
                NullAxis NA = new NullAxis(0, item.AxisNum, this)
                {
                    Name = item.AxisName,
                };
                NA.AxisPO = item;
                _axises.Add(NA);
            }
            return MotionErrorCode.NoError;
        }

        public object ReceiveCmd(string msg)
        {
            return null;
        }

        public void SendCmd(string val, object value)
        {
        }

        public void TriggerError(DeviceErrorEventArgs deviceErrorEventArgs)
        {
           
        }

        public void SendSingleCommand( string command,out string response)
        {
            response = null;
        }

        public void SendGroupCommand(  List<string> commands, out List<string> responses)
        {
            responses = null;
        }

        /// <summary>
        /// Returns NoError without comparing the array lengths, so mismatched axes and positions
        /// still report success.
        /// </summary>
        public MotionErrorCode MultipleAbsoluteMove(IAxis[] axises,  double[] pos)
        {
           return MotionErrorCode.NoError;
        }

        public MotionErrorCode MultipleRelativeMove(IAxis[] axises,  double[] dis)
        {
            return MotionErrorCode.NoError;
        }

        public bool WriteVariableBuffer(string variableName, int bufferId, object value)
        {
            return true;
        }

        /// <summary>
        /// No calibration is attached to the demo card.
        /// </summary>
        public IAxisCalib CalibInstance => null;

        public bool WriteVariableBuffer(int bufidx, string variableName, object value, int from1 = -1, int to1 = -1, int from2 = -1, int to2 = -1)
        {
            return true;
        }

        public bool WriteVariableBuffer(string variableName, int bufferId, object value, int i, int j)
        {
            return true;
        }

        /// <summary>
        /// No buffer holds a value, so every read gives null.
        /// </summary>
        public object ReadVariableBuffer(string variableName, int bufferId)
        {
            return null;
        }

        public object ReadVariableBuffer(string variableName, int bufferId, int i, int j)
        {
            return null;
        }

        /// <summary>
        /// Reports true while setting value to null, so a caller that reads true as "data present"
        /// must still check value for null.
        /// </summary>
        public bool ReadVariableBuffer(int bufidx, string variableName, out object value, int from1 = -1, int to1 = -1, int from2 = -1, int to2 = -1)
        {
            value = null;
            return true;
        }

        public BufferStates GetBufferSate(int bufidx)
        {
            return BufferStates.BufferC_NONE;
        }

        public int GetBufferError(int bufidx)
        {
            return 0;
        }

        public bool StopBuffer(int bufidx)
        {
            return true;
        }

        public void ClearAlarm()
        {
        }
        public bool RunBuffer(int bufidx, string bufname)
        {
            return true;
            
        }
        /// <summary>
        /// Returns at once whatever the timeout, so a wait on this controller never blocks.
        /// </summary>
        public bool WaitBufferEnd(int bufidx, int timeout = 90000)
        {
            return true;
            
        }
    }
}
