/*
 * Goniometer dispatch interface that, unlike IGODS and IGOV, declares MoveTo again at DispId 110
 * and names its angles AngleH and AngleV where IGoniometer uses Angle1 and Angle2. The signature
 * is the same, so this declaration hides the base one.
 */
using System;
using System.Runtime.InteropServices;

namespace SYREREX
{
    [Guid(GUIDs.COM_IGOH)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(true)]
    public interface IGOH : IGoniometer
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
        void MoveTo(float AngleH, float AngleV );
    }
}
