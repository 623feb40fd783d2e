/*
 * Dispatch contract for a sensor: error state, a name-keyed property bag, model, serial and
 * version strings, Connect by URI string and Disconnect, readings, and raw text Send and Receive.
 */
using System;
using System.Runtime.InteropServices;

namespace SYREREX
{
    [Guid(GUIDs.COM_ISensor)]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ISensor:IDevice
    {
        /// <summary>
        /// COM interop exposes only the members an interface declares itself, not inherited ones,
        /// so all sensor members are listed here, and ITemperatureSensor lists them again.
        /// </summary>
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

        [DispId(90)]
        string Model{get;}

        [DispId(92)]
        string SerialNo{get;}

        [DispId(94)]
        string Version{get;}

        [DispId(100)]
        void Connect(string uriString);

        [DispId(101)]
        void Disconnect();

        [DispId(102)]
        string DeviceType{get;}

        [DispId(110)]
        Reading GetReading();

        [DispId(112)]
        Reading GetMeasurement();

        [DispId(115)]
        Reading LastReading{get;}

        [DispId(120)]
        void Send(string text);

        [DispId(121)]
        string Receive();
    }
}
