/*
 * Dispatch interface for a device laid out like IDevice without deriving from it. It has the
 * IAOBase members at 1 to 5, and Connect, Disconnect, DeviceType, GetReading, GetMeasurement, Send
 * and Receive at IDevice's DispIds, so a late-bound script can call either by the same numbers. It
 * leaves out Model, SerialNo, Version and LastReading, and adds Accuracy, MeasurementsPerSecond
 * and GetTemperature from DispId 201 up.
 */
using System;
using System.Runtime.InteropServices;

namespace SYREREX
{
    [Guid(GUIDs.COM_IL1009)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(true)]
    public interface IL1009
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
        void Connect(string uriString);

        [DispId(101)]
        void Disconnect();

        [DispId(102)]
        string DeviceType { get; }

        [DispId(110)]
        Reading GetReading();

        [DispId(112)]
        Reading GetMeasurement();

        [DispId(120)]
        void Send(string text);

        [DispId(121)]
        string Receive();

        [DispId(201)]
        double Accuracy { get; }

        [DispId(202)]
        double MeasurementsPerSecond { get; }

        [DispId(300)]
        double GetTemperature();
    }
}
