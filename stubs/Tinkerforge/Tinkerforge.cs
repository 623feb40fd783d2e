// Stand-in for the Tinkerforge C# bindings (not served by NuGet): the members that ZALDEDEX
// calls. Compiled into ZALDEDEX, since it uses ZALDEDEX's internal SocketWrapper and BlockingQueue.
using System;

namespace Tinkerforge
{
    internal interface ISocketWrapper
    {
        void Close();
        int Read(byte[] buffer, int offset, int count);
        void Write(byte[] buffer, int offset, int count);
    }

    public class IPConnection
    {
        public const byte CONNECTION_STATE_DISCONNECTED = 0;
        public const byte CONNECTION_STATE_CONNECTED = 1;

        private int timeout = 2500;

        public void Connect(string host, int port) { throw new NotSupportedException("Tinkerforge stand-in"); }
        public void Disconnect() { }
        public byte GetConnectionState() { return CONNECTION_STATE_DISCONNECTED; }
        public int GetTimeout() { return timeout; }
        public void SetTimeout(int timeout) { this.timeout = timeout; }
        public void SetAutoReconnect(bool autoReconnect) { }
    }

    public abstract class Device
    {
        protected readonly string uid;
        protected readonly IPConnection ipcon;

        protected Device(string uid, IPConnection ipcon)
        {
            this.uid = uid;
            this.ipcon = ipcon;
        }

        public void GetIdentity(out string uid, out string connectedUid, out char position, out byte[] hardwareVersion, out byte[] firmwareVersion, out int deviceIdentifier)
        {
            throw new NotSupportedException("Tinkerforge stand-in");
        }
    }

    public class BrickletPTC : Device
    {
        public const string DEVICE_DISPLAY_NAME = "PTC Bricklet";
        public BrickletPTC(string uid, IPConnection ipcon) : base(uid, ipcon) { }
        public int GetTemperature() { throw new NotSupportedException("Tinkerforge stand-in"); }
    }

    public class BrickletThermocouple : Device
    {
        public const string DEVICE_DISPLAY_NAME = "Thermocouple Bricklet";
        public BrickletThermocouple(string uid, IPConnection ipcon) : base(uid, ipcon) { }
        public int GetTemperature() { throw new NotSupportedException("Tinkerforge stand-in"); }
    }

    public class BrickletTemperature : Device
    {
        public const string DEVICE_DISPLAY_NAME = "Temperature Bricklet";
        public BrickletTemperature(string uid, IPConnection ipcon) : base(uid, ipcon) { }
        public short GetTemperature() { throw new NotSupportedException("Tinkerforge stand-in"); }
    }

    public class BrickletHumidity : Device
    {
        public const string DEVICE_DISPLAY_NAME = "Humidity Bricklet";
        public BrickletHumidity(string uid, IPConnection ipcon) : base(uid, ipcon) { }
        public int GetHumidity() { throw new NotSupportedException("Tinkerforge stand-in"); }
    }

    public class BrickletRotaryPoti : Device
    {
        public const string DEVICE_DISPLAY_NAME = "Rotary Poti Bricklet";
        public BrickletRotaryPoti(string uid, IPConnection ipcon) : base(uid, ipcon) { }
        public short GetPosition() { throw new NotSupportedException("Tinkerforge stand-in"); }
    }

    public class BrickletLCD20x4 : Device
    {
        public const string DEVICE_DISPLAY_NAME = "LCD 20x4 Bricklet";
        public BrickletLCD20x4(string uid, IPConnection ipcon) : base(uid, ipcon) { }
        public void WriteLine(byte line, byte position, string text) { throw new NotSupportedException("Tinkerforge stand-in"); }
    }
}
