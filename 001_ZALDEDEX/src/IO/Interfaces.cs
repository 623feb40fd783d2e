using System.IO.Ports;

namespace ZALDEDEX.IO
{
    public interface IDevice
    {
        Connection Connection { get; }
        string Model { get; }
        string Version { get; }
        string SerialNo { get; }
        void Connect(string ConnectionUri);
        void Disconnect();
        void Send(string Data);
        string Receive();
        void SendCommand(string command);
    }

    /// <summary>
    /// A device that connects through adapters of type A; the adapter calls the hooks.
    /// </summary>
    public interface IDevice<A> : IDevice where A : IAdapter
    {
        void OnBeforeConnect(A adapter, Connection connection);
        void OnAfterConnect(A adapter);
    }

    public interface IReadingDevice
    {
        Reading GetGenericReading();
        Reading GetValidGenericReading();
    }

    /// <summary>
    /// Framing of the data a device sends and receives over its connection.
    /// </summary>
    public interface IProtocol
    {
        void Send(Connection conn, byte[] data);
        int Receive(Connection conn, byte[] data);
    }

    public interface IAdapter
    {
        string Name { get; }
        void Open();
        void Close();
        bool IsOpen { get; }
        int ReadTimeout { get; set; }
        int WriteTimeout { get; set; }
        void DiscardInBuffer();
        void DiscardOutBuffer();
    }

    /// <summary>
    /// An adapter that is the connection of one device, such as a serial port.
    /// </summary>
    public interface IDirectAdapter<I> : IAdapter where I : IAdapter
    {
        void Write(byte[] buffer, int count);
        int Read(byte[] buffer, int count);
        int BytesToRead();
        int ReadByte();
        string ReadTo(string EOD);
    }

    /// <summary>
    /// The address of a device on a bus adapter.
    /// </summary>
    public interface IAddress
    {
    }

    public interface ISERIAL : IAdapter
    {
        int BaudRate { get; set; }
        Parity Parity { get; set; }
        int DataBits { get; set; }
        StopBits StopBits { get; set; }
        Handshake Handshake { get; set; }
        bool DtrEnable { get; set; }
        string ReadTo(string EOD);
        string ReadExisting();
        event DataReceivedDelegate OnDataReceivedHandler;
    }

    public interface ITF : IAdapter
    {
        object IPConnection { get; }
    }

    public interface IGPIB : IAdapter
    {
    }

    public interface ISensor
    {
        Units DispUnit { get; }
        Range<double> DispRange { get; }
        double DispResolution { get; }
        double ReadValue(Units unit);
    }

    public interface ITemperatureSensor : ISensor
    {
    }

    public interface IInclinationSensor : ISensor
    {
    }
}
