/*
 * Internal contract for alarm view state: UnresolvedAlarmTop, PLCContinue with its read-only
 * state, and a settable UpdateBackStage callback.
 */
using ZalmeFen.AlarmManager.Enums;

using System;

namespace ZalmeFen.AlarmManager
{
    interface IAlarmViewManager
    {
       
        long UnresolvedAlarmTop { get; set; }
        void PLCContinue();
        bool PLCContinueState { get; }
        System.Action UpdateBackStage { get; set; }
    }
}
