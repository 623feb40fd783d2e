/*
 * Dispatch contract for a device with channel frequency and duty-cycle setters, a temperature
 * getter, and sensor-style identity, connection, reading and Send/Receive members. COM interop
 * exposes only the members an interface declares itself, not inherited ones, so every member a
 * client needs is listed here.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace SYREREX
{
    [Guid(GUIDs.COM_IPwmMux)]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IPwmMux:IDevice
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
        /// Returns nothing, so the frequencies, duty cycles and temperature reach the caller only
        /// through the three by-reference arguments.
        /// </summary>
        [DispId(301)]
        void GetParameters(ref float[] Frequencies, ref float[] DutyCycles, ref float Temperature);

        [DispId(310)]
        void SetFrequency(int channel, float freq);

        /// <summary>
        /// Takes a float array by reference instead of a channel index and one value. SetDutyCycles
        /// below has the same shape.
        /// </summary>
        [DispId(315)]
        void SetFrequencies(ref float[] freq);

        [DispId(320)]
        void SetDutyCycle(int channel, float dutyCycle);

        [DispId(325)]
        void SetDutyCycles(ref float[] dutyCycles);

        [DispId(340)]
        float GetTemperature();
    }
}
