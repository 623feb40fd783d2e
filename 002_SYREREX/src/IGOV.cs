/*
 * Has the same member set as IGODS under its own GUID: the IAOBase members, and Connect with an
 * adapter string and two unit numbers, with MoveTo left to the IGoniometer declaration.
 */
using System;
using System.Runtime.InteropServices;

namespace SYREREX
{
    [Guid(GUIDs.COM_IGOV)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(true)]
    public interface IGOV : IGoniometer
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
        void Connect(string adapter, int GoniometerUnit, int ControlUnit);

        [DispId(101)]
        void Disconnect();
    }
}
