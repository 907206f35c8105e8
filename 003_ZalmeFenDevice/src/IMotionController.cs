/*
 * Declares a motion controller that owns axes and an IDIO and opens and closes with
 * MotionErrorCode results. It moves several axes at once by absolute position or relative distance
 * and sends raw commands. It also reads, writes, runs, waits on, queries and stops numbered
 * buffers. Alarm changes and errors surface through DeviceAlarmStateChanged and ErrorEvent, and
 * ClearAlarm clears alarms.
 */
namespace ZalmeFen.Device
{
    using Device.Drivers;
    using Device.Model;
    using System;
    using System.Collections.Generic;

    public interface IMotionController
    {
        event Action<long, bool> DeviceAlarmStateChanged;

        Motion.IAxisCalib CalibInstance { get; }

        AxisCardPO PO { get; }

        event DeviceErrorEvent ErrorEvent;

        string ControllerName { get; }

        PersistenceObject ConnectId { get; set; }

        short DeviceId { get; }

        bool IsOpen { get; set; }

        List<IAxis> Axises { get; }

        IDIO DIO { get; set; }

        MotionErrorCode Open();

        MotionErrorCode Close();

        bool InitAlarm();

        MotionErrorCode MultipleAbsoluteMove(IAxis[] axises, double[] pos);

        MotionErrorCode MultipleRelativeMove(IAxis[] axises, double[] dis);

        void SendCmd(string val, object value);

        object ReceiveCmd(string val);

        void SendSingleCommand(string command, out string response);
        void SendGroupCommand(List<string> commands, out List<string> responses);

        /// <summary>
        /// The three WriteVariableBuffer overloads differ in argument order. This one takes the
        /// buffer index first with optional from/to pairs that default to -1. The others take the
        /// variable name first, with or without i and j.
        /// </summary>
        bool WriteVariableBuffer(int bufidx, string variableName, object value, int from1 = -1, int to1 = -1, int from2 = -1, int to2 = -1);

        bool WriteVariableBuffer(string variableName, int bufferId, object value, int i, int j);

        bool WriteVariableBuffer(string variableName, int bufferId, object value);

        object ReadVariableBuffer(string variableName, int bufferId);

        object ReadVariableBuffer(string variableName, int bufferId, int i, int j);

        /// <summary>
        /// This ReadVariableBuffer form returns success and passes the value out, unlike the two
        /// overloads that return an object.
        /// </summary>
        bool ReadVariableBuffer(int bufidx, string variableName, out object value, int from1 = -1, int to1 = -1, int from2 = -1, int to2 = -1);

        bool RunBuffer(int bufidx, string bufname);

        /// <summary>
        /// The timeout defaults to 90000 when it is left out.
        /// </summary>
        bool WaitBufferEnd(int bufidx, int timeout = 90000);

        BufferStates GetBufferSate(int bufidx);

        int GetBufferError(int bufidx);

        bool StopBuffer(int bufidx);

        void ClearAlarm();
    }
}
