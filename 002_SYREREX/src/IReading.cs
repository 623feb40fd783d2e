/*
 * Read-only contract for one reading: duration, validity and has-value flags, and the result as
 * object, text and float. It is the type returned by GetReading, GetMeasurement and LastReading.
 */
using System;
using System.Runtime.InteropServices;

namespace SYREREX
{
    [Guid(GUIDs.COM_IReading)]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IReading:IAOBase
    {
        [DispId(1)]
        ErrCode LastError { get;}

        [DispId(2)]
        void ThrowException(string Message, ErrCode ErrNo);

        [DispId(3)]
        string[] Properties { get;}

        [DispId(4)]
        object GetProperty( string propertyName );

        [DispId(5)]
        void SetProperty( string propertyName, object propertyValue);

        [DispId(100)]
        float Duration { get; }

        [DispId(110)]
        bool IsValid { get; }

        [DispId(115)]
        bool HasValue { get; }

        /// <summary>
        /// Declared as object, so a late-bound caller receives it as a VARIANT of whatever type the
        /// implementation stores.
        /// </summary>
        [DispId(120)]
        object Data{ get;}

        [DispId(140)]
        string Text{ get;}

        [DispId(150)]
        float Value{ get;}
    }
}
