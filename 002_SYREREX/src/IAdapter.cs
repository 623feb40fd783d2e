/*
 * Dispatch interface for an adapter that is opened and closed, with IsOpen reporting its state; it
 * repeats IAOBase's members under the same DispIds 1 to 5 without deriving from IAOBase.
 */
using System;
using System.Runtime.InteropServices;

namespace SYREREX
{
    [Guid(GUIDs.COM_IAdapter)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(true)]
    public interface IAdapter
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
        bool IsOpen { get; }

        [DispId(101)]
        void Open();

        [DispId(102)]
        void Close();
    }
}
