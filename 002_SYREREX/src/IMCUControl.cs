/*
 * Late-bound COM contract for a control object that holds a Device, connects to and disconnects
 * from a URI string, and sends tele-control strings. Clients reach every member through IDispatch
 * by its DispId.
 */
using System;
using System.Runtime.InteropServices;

namespace SYREREX
{
    [Guid(GUIDs.COM_IMCUControl)]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IMCUControl:IDeviceControl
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
        /// Device can be both read and set, unlike the read-only members above it.
        /// </summary>
        [DispId(100)]
        Device Device
        {
            get;
            set;
        }
        
        [DispId(110)]
        void Connect(string uriString);

        [DispId(120)]
        void Disconnect();

        [DispId(300)]
        void SendTeleControlStr(string Data);
    }
}
