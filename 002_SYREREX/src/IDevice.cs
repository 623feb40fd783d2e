/*
 * Dispatch interface for a connected instrument: Connect takes a URI string and Disconnect ends
 * the link, identity comes from Model, SerialNo, Version and DeviceType, readings come back as
 * Reading objects, and Send and Receive give raw text access.
 */
using System;
using System.Runtime.InteropServices;
using ZALDEDEX;

namespace SYREREX
{
    [Guid(GUIDs.COM_IDevice)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(true)]
    public interface IDevice : IAOBase
    {
        /// <summary>
        /// COM interop does not carry interface inheritance into the exported interface, so the
        /// IAOBase members are declared again under the same DispIds to keep them callable through
        /// IDevice.
        /// </summary>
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

        [DispId(90)]
        string Model { get; }

        [DispId(92)]
        string SerialNo { get; }

        [DispId(94)]
        string Version { get; }

        [DispId(100)]
        void Connect(string uriString);

        [DispId(101)]
        void Disconnect();

        [DispId(102)]
        string DeviceType { get; }


        [DispId(110)]
        Reading GetReading();

        [DispId(112)]
        Reading GetMeasurement();

        [DispId(115)]
        Reading LastReading { get; }

        [DispId(120)]
        void Send(string text);

        [DispId(121)]
        string Receive();

    }
}
