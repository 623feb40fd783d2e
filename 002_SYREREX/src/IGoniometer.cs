/*
 * Common base of IGOH, IGOV and IGODS: to IAOBase it adds a Connect taking an adapter string with
 * goniometer and control unit numbers, a Disconnect, and MoveTo with two float angles. The IAOBase
 * members are declared again so COM callers reach them at DispIds 1 to 5.
 */
using System;
using System.Runtime.InteropServices;
using ZALDEDEX;

namespace SYREREX
{
    [Guid(GUIDs.COM_IGoniometer)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(true)]
    public interface IGoniometer : IAOBase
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

        
        [DispId(110)]
        void MoveTo(float Angle1, float Angle2);

    }
}
