/*
 * Dispatch contract for a range object holding two settable floats, Min and Max.
 */
using System;
using System.Runtime.InteropServices;

namespace SYREREX
{
    [Guid(GUIDs.COM_IRange)]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IRange:IAOBase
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

        /// <summary>
        /// The system interface's Range(Min, Max) method returns a Range and takes the same pair of
        /// floats as arguments.
        /// </summary>
        [DispId(100)]
        float Min
        {
            get; set;
        }

        [DispId(105)]
        float Max
        {
            get; set;
        }

    }
}
