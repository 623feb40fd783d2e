/*
 * Dispatch interface for a control that holds a Device, which can be set or read. Its Connect and
 * Disconnect sit at DispIds 110 and 120, not at IDevice's 100 and 101, so late-bound callers must
 * use these numbers.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace SYREREX
{
    [Guid(GUIDs.COM_IDeviceControl)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(true)]
    public interface IDeviceControl : IAOBase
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

        [DispId(100)]
        Device Device { get; set; }

        [DispId(110)]
        void Connect(string uriString);

        [DispId(120)]
        void Disconnect();
    }
}
