/*
 * Declares the error codes and the base dispatch interface that devices, controls and goniometers
 * derive from: the last error, a call that raises an exception with a code, and property access by
 * string name.
 */
using System;
using System.Runtime.InteropServices;

namespace SYREREX
{
    /// <summary>
    /// Flag values: bits 6 to 14 name an error category (64 up to 16384) and the low bits add
    /// detail, so DeviceTimeout is 256 + 1 = 257.
    /// </summary>
    [Flags]
    [ComVisible(true)]
    [Guid(GUIDs.COM_ErrCode)]
    public enum ErrCode : short
    {
        NoError = 0,
        FileIO = 64,
        Arg = 128,
        DeviceIO = 256,
        NA9 = 512,
        NA10 = 1024,
        NA11 = 2048,
        NA12 = 4096,
        NA13 = 8192,
        NA14 = 16384,
        /// <summary>
        /// Masking keeps bits 5 to 14 and drops the detail bits: 257 &amp; 0x7FE0 gives 256, which
        /// is DeviceIO.
        /// </summary>
        CategoryMask = 0x7FE0,
        Timeout = 1,
        Socket = 2,
        DeviceTimeout = DeviceIO + Timeout,
        DeviceSocket = DeviceIO + Socket,
    }

    [Guid(GUIDs.COM_IAOBase)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(true)]
    public interface IAOBase
    {
        [DispId(1)]
        ErrCode LastError { get; }

        [DispId(2)]
        void ThrowException(string Message, ErrCode ErrNo);


        [DispId(3)]
        string[] Properties { get; }

        [DispId(4)]
        Object GetProperty(string propertyName);

        [DispId(5)]
        void SetProperty(string propertyName, object propertyValue);
    }
}
