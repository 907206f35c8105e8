/*
 * Result codes and a logging callback type for driver calls. Only the first two codes have
 * explicit values. Every later member takes the previous value plus one, so its number depends on
 * declaration order.
 */
using System;

namespace ZalmeFen.Device
{
    /// <summary>
    /// Callback signature taking a level, the device name, the calling function's name and the
    /// message text.
    /// </summary>
    public delegate void DriverLibLog(LogLevel logLevel, String deviceName, String funcName, String errorMessage);
    public enum DriverLibResult
    {
        DriverLibNoError = 0,
        DriverLibError = 1,
        /// <summary>
        /// Numbering continues from DriverLibError = 1, so this member is 2,
        /// DriverLibDeviceGrabTimeOut is 21 and the last member, DriverLibDeviceScanDeviceFailure,
        /// is 52. Inserting a member shifts every value after it and changes what any code
        /// comparing or saving the integers sees.
        /// </summary>
        DriverLibDeviceNotOpen,
        DriverLibNoDevice,
        DriverLibNotSupport,
        DriverLibInitializeFailed,
        DriverLibDeviceAlreadyOpen,
        DriverLibDeviceOpenFailed,
        DriverLibDeviceCloseFailed,
        DriverLibDeviceAlreadyClose,
        DriverLibParamsSaveFail,
        DriverLibParamsLoadFail,
        DriverLibParamsLoadNotWriteAble,
        DriverLibParamsLoadNotReadAble,
        DriverLibParamErrorOutOfRange,
        DriverLibParamErrorNotSupport,
        DriverLibParamNotWriteAble,
        DriverLibDeviceAlreadyGrabbing,
        DriverLibDeviceNotGrabbing,
        DriverLibDeviceGrabFailed,
        DriverLibDeviceGrabStopFailed,
        DriverLibDeviceGrabTimeOut,
        DriverLibDeviceGrabNoMoreNewFrame,
        DriverLibDeviceError,
        DriverLibDeviceNotFound,
        DriverLibDeviceErrorAbort,
        DriverLibDeviceErrorState,
        DriverLibDeviceErrorCommand,
        DriverLibDeviceErrorParam,
        DriverLibDeviceErrorUnimplemented,
        DriverLibDeviceErrorMemory,
        DriverLibDeviceErrorTimeout,
        DriverLibDeviceErrorIncomplete,
        DriverLibDeviceErrorStream,
        DriverLibDeviceErrorClosed,
        DriverLibDeviceErrorVersion,
        DriverLibDeviceErrorAlreadyExists,
        DriverLibDeviceErrorNetwork,
        DriverLibDeviceErrorHeap,
        DriverLibDeviceErrorFormat,
        DriverLibDeviceErrorReadOnly,
        DriverLibDeviceErrorWriteOnly,
        DriverLibDeviceErrorBusy,
        DriverLibDeviceErrorConflict,
        DriverLibDeviceErrorOs,
        DriverLibDeviceErrorDevice,
        DriverLibDeviceErrorFull,
        DriverLibDeviceErrorInProgress,
        DriverLibDeviceInSnap,
        DriverLibDeviceScanConfigurationException,
        DriverLibDeviceScanDisconnectError,
        DriverLibDeviceScanCommunicationFailure,
        DriverLibDeviceScanDeviceFailure,
    }
}
