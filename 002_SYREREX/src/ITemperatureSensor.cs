using System;
using System.Runtime.InteropServices;

namespace SYREREX
{
    /// <summary>
    /// The TemperatureSensor represents a virtual thermometer. It inherits from the Sensor class. It’s only function is to read the temperature.
    /// </summary>
    [Guid(GUIDs.COM_ITemperatureSensor)]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ITemperatureSensor : ISensor
    {
        /// <summary>
        /// These members repeat ISensor because IDispatch clients see only the members declared on
        /// this interface. The DispIds must stay the same as in ISensor.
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

        /// <summary>
        /// Returns the last read temperature value.
        /// </summary>
        [DispId(300)]
        double GetTemperature();
    }
}
