// Stand-in for the Tinkerforge C# bindings (not served by NuGet): the members that ZALDEDEX calls,
// speaking the documented Tinkerforge TCP/IP protocol to a brick daemon. Compiled into ZALDEDEX,
// since it uses ZALDEDEX's internal SocketWrapper and BlockingQueue.
//
// Every packet starts with an 8-byte header: UID (uint32 LE), total length (uint8), function ID
// (uint8), sequence number << 4 | response-expected << 3, and a flags byte whose top two bits carry
// the error code. The payload is little-endian.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;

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
        /// <summary>
        /// The Tinkerforge bindings also define CONNECTION_STATE_PENDING (2) for a reconnect in
        /// progress; this stub never reports it.
        /// </summary>
        public const byte CONNECTION_STATE_DISCONNECTED = 0;
        public const byte CONNECTION_STATE_CONNECTED = 1;

        private readonly object sync = new object();
        private readonly Dictionary<long, BlockingQueue<byte[]>> waiting = new Dictionary<long, BlockingQueue<byte[]>>();
        private ISocketWrapper socket;
        private string host;
        private int port;
        private int timeout = 2500;
        private bool autoReconnect = true;
        private int sequenceNumber = 0;

        public void Connect(string host, int port)
        {
            lock (sync)
            {
                // Throws InvalidOperationException here, whereas the Tinkerforge bindings throw
                // their AlreadyConnectedException.
                if (socket != null) throw new InvalidOperationException("Already connected to " + this.host + ":" + this.port);
                var s = new SocketWrapper(host, port);
                this.host = host;
                this.port = port;
                socket = s;
                new Thread(() => Receive(s)) { IsBackground = true, Name = "Tinkerforge receive" }.Start();
            }
        }

        public void Disconnect()
        {
            lock (sync)
            {
                // Throws InvalidOperationException here, whereas the Tinkerforge bindings throw
                // their NotConnectedException.
                if (socket == null) throw new InvalidOperationException("Not connected");
                host = null;
                socket.Close();
                socket = null;
            }
        }

        public byte GetConnectionState() { return socket == null ? CONNECTION_STATE_DISCONNECTED : CONNECTION_STATE_CONNECTED; }
        public int GetTimeout() { return timeout; }
        public void SetTimeout(int timeout) { this.timeout = timeout; }
        public void SetAutoReconnect(bool autoReconnect) { this.autoReconnect = autoReconnect; }

        private static long Key(byte[] header) { return (long)BitConverter.ToUInt32(header, 0) << 16 | (long)header[5] << 8 | (long)(header[6] >> 4); }

        private static void ReadFully(ISocketWrapper s, byte[] buffer, int offset, int count)
        {
            for (int n; count > 0; offset += n, count -= n)
                if ((n = s.Read(buffer, offset, count)) <= 0) throw new IOException("Connection closed");
        }

        /// <summary>
        /// Hands each response to the request waiting for its UID, function ID and sequence
        /// number; callbacks (sequence number 0) and late responses are dropped.
        /// </summary>
        private void Receive(ISocketWrapper s)
        {
            try
            {
                var header = new byte[8];
                for (;;)
                {
                    ReadFully(s, header, 0, 8);
                    var packet = new byte[Math.Max((int)header[4], 8)];
                    Array.Copy(header, packet, 8);
                    ReadFully(s, packet, 8, packet.Length - 8);
                    BlockingQueue<byte[]> queue;
                    lock (waiting)
                        waiting.TryGetValue(Key(packet), out queue);
                    if (queue != null) queue.Enqueue(packet);
                }
            }
            catch (Exception)
            {
                // After a lost connection this stub only clears the socket and reconnects on the
                // next request, whereas the Tinkerforge bindings reconnect in the background by
                // themselves.
                lock (sync)
                    if (socket == s) socket = null;
            }
        }

        /// <summary>
        /// Sends a request; when a response is expected, waits up to the timeout for it and returns
        /// its payload.
        /// </summary>
        internal byte[] SendRequest(uint uid, byte functionId, byte[] payload, bool responseExpected)
        {
            var packet = new byte[8 + payload.Length];
            BitConverter.GetBytes(uid).CopyTo(packet, 0);
            packet[4] = (byte)packet.Length;
            packet[5] = functionId;
            Array.Copy(payload, 0, packet, 8, payload.Length);
            var queue = new BlockingQueue<byte[]>();
            long key;
            ISocketWrapper s;
            lock (sync)
            {
                if (socket == null && host != null && autoReconnect)
                {
                    string h = host;
                    host = null;
                    Connect(h, port);
                }
                if (socket == null) throw new IOException("Not connected");
                s = socket;
                sequenceNumber = sequenceNumber % 15 + 1;
                packet[6] = (byte)(sequenceNumber << 4 | (responseExpected ? 8 : 0));
                key = Key(packet);
                if (responseExpected)
                    lock (waiting) waiting[key] = queue;
            }
            try
            {
                s.Write(packet, 0, packet.Length);
                if (!responseExpected) return new byte[0];
                byte[] response;
                if (!queue.TryDequeue(out response, timeout))
                    throw new TimeoutException("Did not receive response in time for function ID " + functionId);
                switch (response[7] >> 6)
                {
                    case 0: break;
                    case 1: throw new ArgumentException("Got invalid parameter for function ID " + functionId);
                    case 2: throw new NotSupportedException("Function ID " + functionId + " is not supported");
                    default: throw new IOException("Unknown error for function ID " + functionId);
                }
                var result = new byte[response.Length - 8];
                Array.Copy(response, 8, result, 0, result.Length);
                return result;
            }
            finally
            {
                lock (waiting) waiting.Remove(key);
            }
        }
    }

    public abstract class Device
    {
        private const string Base58 = "123456789abcdefghijkmnopqrstuvwxyzABCDEFGHJKLMNPQRSTUVWXYZ";
        private const byte FUNCTION_GET_IDENTITY = 255;

        protected readonly uint uid;
        protected readonly IPConnection ipcon;

        protected Device(string uid, IPConnection ipcon)
        {
            this.uid = DecodeUid(uid);
            this.ipcon = ipcon;
        }

        /// <summary>
        /// A UID string is a number in base 58 (the alphabet above, no 0, O, I or l).
        /// </summary>
        internal static uint DecodeUid(string uid)
        {
            ulong value = 0;
            foreach (char c in uid)
            {
                int digit = Base58.IndexOf(c);
                if (digit < 0 || (value = value * 58 + (ulong)digit) > uint.MaxValue)
                    throw new ArgumentException("UID \"" + uid + "\" is invalid");
            }
            return (uint)value;
        }

        protected byte[] Request(byte functionId, byte[] payload, bool responseExpected = true)
        {
            return ipcon.SendRequest(uid, functionId, payload, responseExpected);
        }

        private static string Chars(byte[] data, int offset, int length)
        {
            return Encoding.ASCII.GetString(data, offset, length).TrimEnd('\0');
        }

        public void GetIdentity(out string uid, out string connectedUid, out char position, out byte[] hardwareVersion, out byte[] firmwareVersion, out int deviceIdentifier)
        {
            byte[] r = Request(FUNCTION_GET_IDENTITY, new byte[0]);
            uid = Chars(r, 0, 8);
            connectedUid = Chars(r, 8, 8);
            position = (char)r[16];
            hardwareVersion = new[] { r[17], r[18], r[19] };
            firmwareVersion = new[] { r[20], r[21], r[22] };
            deviceIdentifier = BitConverter.ToUInt16(r, 23);
        }
    }

    public class BrickletPTC : Device
    {
        public const string DEVICE_DISPLAY_NAME = "PTC Bricklet";
        public BrickletPTC(string uid, IPConnection ipcon) : base(uid, ipcon) { }
        /// <summary>Hundredths of a °C.</summary>
        public int GetTemperature() { return BitConverter.ToInt32(Request(1, new byte[0]), 0); }
    }

    public class BrickletThermocouple : Device
    {
        public const string DEVICE_DISPLAY_NAME = "Thermocouple Bricklet";
        public BrickletThermocouple(string uid, IPConnection ipcon) : base(uid, ipcon) { }
        /// <summary>Hundredths of a °C.</summary>
        public int GetTemperature() { return BitConverter.ToInt32(Request(1, new byte[0]), 0); }
    }

    public class BrickletTemperature : Device
    {
        public const string DEVICE_DISPLAY_NAME = "Temperature Bricklet";
        public BrickletTemperature(string uid, IPConnection ipcon) : base(uid, ipcon) { }
        /// <summary>Hundredths of a °C.</summary>
        public short GetTemperature() { return BitConverter.ToInt16(Request(1, new byte[0]), 0); }
    }

    public class BrickletHumidity : Device
    {
        public const string DEVICE_DISPLAY_NAME = "Humidity Bricklet";
        public BrickletHumidity(string uid, IPConnection ipcon) : base(uid, ipcon) { }
        /// <summary>Tenths of a %RH.</summary>
        public int GetHumidity() { return BitConverter.ToUInt16(Request(1, new byte[0]), 0); }
    }

    public class BrickletRotaryPoti : Device
    {
        public const string DEVICE_DISPLAY_NAME = "Rotary Poti Bricklet";
        public BrickletRotaryPoti(string uid, IPConnection ipcon) : base(uid, ipcon) { }
        public short GetPosition() { return BitConverter.ToInt16(Request(1, new byte[0]), 0); }
    }

    public class BrickletLCD20x4 : Device
    {
        public const string DEVICE_DISPLAY_NAME = "LCD 20x4 Bricklet";
        public BrickletLCD20x4(string uid, IPConnection ipcon) : base(uid, ipcon) { }

        /// <summary>
        /// Writes up to 20 characters at line (0-3) and position (0-19); a setter, so no response.
        /// </summary>
        public void WriteLine(byte line, byte position, string text)
        {
            var payload = new byte[22];
            payload[0] = line;
            payload[1] = position;
            Encoding.GetEncoding(28591).GetBytes(text, 0, Math.Min(text.Length, 20), payload, 2);
            Request(1, payload, false);
        }
    }
}
