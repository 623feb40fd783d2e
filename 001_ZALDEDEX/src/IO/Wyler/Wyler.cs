/*
 * Drives two kinds of inclination sensor over a serial link. Both build an ASCII hex frame of
 * address, a literal 1, opcode and 32-bit data, add a one-byte sum of the hex digit values, put
 * six '~' in front and end it with a carriage return. OnBeforeConnect sets the port, and
 * OnAfterConnect queries the sensor on broadcast address 0xff and stores its address, model,
 * firmware and serial number. DoRead then polls that stored address for the angle in degrees.
 * BlueClino reads a fixed-size reply after a pause, while ClinotronicPLUS reads an echo line and
 * then an answer line for each command.
 */
using ZALDEDEX;
using System;
using System.IO.Ports;

namespace ZALDEDEX.IO.Wyler
{
        /// <summary>
        /// Verwaltungscodes für die ClinotronicPLUS - und BlueClino - Sensoren
        /// </summary>
     public enum Opcode : byte
    {
        ReadEEPROM = 0x5,
        ReadFlash = 0x1,
        ReadId = 0x0,
        ReadSnAndAddr = 0xa,
        RegenerateConfig = 0xb,
        SelfIdResel = 0xf,
        SendNullChar = 0x2,
        SetAvgMode = 0x9,
        SetDeviceQuiet = 0xe,
        WriteEEProm = 0x7,
        WriteFlash = 0x3,
        /// <summary>
        /// Each opcode is written as a single hex digit of the frame, so values must stay within
        /// 0x0..0xF.
        /// </summary>
        ReadAngle = 0x4,
        SetStorageMemory = 0x6,
        SetWorkingMode = 0x8,
        DeviceIdRequest = 0xc,
        DeviceOrderInfo = 0xd,
    };  
    
    /// <summary>
    /// DoRead addresses the sensor through nDeviceAddress, which stays 0 until OnAfterConnect has
    /// run, so that call must come first.
    /// </summary>
    public sealed class BlueClino: ReadingDevice<Reading<float>, ISERIAL>, IInclinationSensor
    {
        byte nDeviceAddress = 0;

        /// <summary>
        /// The checksum adds each character's hex digit value: digits subtract '0' (48), and
        /// letters subtract '7' (55) so that 'A' counts as 10. Only the low byte is sent, as two
        /// hex digits. Example: "0000000000FF1055AA55AA" sums to 15+15+1+0+60 = 91, which gives
        /// "~~~~~~0000000000FF1055AA55AA5B\r".
        /// </summary>
        static string MakeSendString(string cmd) {
            int nChecksum = 0;
            for (int i = 0;i < cmd.Length;i++) {
                nChecksum += Convert.ToByte(cmd[i]) - ((cmd[i] <= '9') ? '0' : '7');
            }
            return string.Format("~~~~~~{0}{1:X2}\r", cmd, nChecksum & 0xff);
        }
        
        void SendCommand(byte adr, Opcode opcode, long data) {
              // Stale bytes from earlier replies are dropped first, so the Read in
              // TransferMessageOk sees only the answer to this command.
              Connection.Adapter.DiscardInBuffer();
              // The frame is ten zeros, then two hex digits of address, the literal 1, one digit
              // of opcode and at least eight digits of data; a data value above 0xFFFFFFFF would
              // make the frame longer.
              string cmd0 = string.Format("0000000000"+"{0:X2}{1:X1}{2:X1}{3:X8}",adr,1,(byte)opcode,data);
              string cmd = MakeSendString(cmd0);
              Send(cmd);
              // The pause gives the sensor time to answer, because Read is called straight
              // afterwards without waiting for a terminator.
              System.Threading.Thread.Sleep(120);
        }

        void TransferMessageOk(byte _nDeviceAddress, Opcode _nOpcode, long _nOutputData, out long _nInputData) {
              SendCommand(_nDeviceAddress, _nOpcode, _nOutputData);
              _nInputData = 0;
              int idx;
              byte[] b= new byte[40];
              int n = Connection.Read(b,b.Length);
              // A reply shorter than 24 bytes is treated as incomplete and raised as an
              // IOException, which also logs it.
              if (n < 24) throw new IOException("BlueClino problem");
              // The value is the eight hex characters that end three bytes before the end of the
              // data read. Each one shifts the result left by one digit, so "0001002A" yields
              // 0x1002A.
              for (idx = n-11;idx < n-3;idx++) {
                  _nInputData = _nInputData << 4;
                  _nInputData += b[idx] - ((b[idx]>='A') ? 'A'-10 : '0');
              }
        }

        public override void OnBeforeConnect(ISERIAL adapter, ZALDEDEX.Connection connection)
        {
            adapter.BaudRate = 9600;
            adapter.DataBits = 7;
            adapter.Parity = Parity.None;
            adapter.StopBits = StopBits.Two;
            adapter.Handshake = Handshake.None;
            adapter.ReadTimeout = 2000;
        }

        public override void OnAfterConnect(ISERIAL adapter)
        {
              SendCommand(0xff, Opcode.ReadId, 0);
              long nOutputData;
              TransferMessageOk(0xff, Opcode.ReadId, 0x55aa55aa, out nOutputData);
              // The upper 16 bits of the reply give the firmware number and the lower 16 bits the
              // hardware number used in the model text.
              int nSensorFw  = (int)((nOutputData >> 16) & 0xffff);
              int nSensorHw = (int)(nOutputData & 0xffff);
              SendCommand(0xff, Opcode.ReadSnAndAddr, 0);
              TransferMessageOk(0xff, Opcode.ReadId, 0x55aa55aa, out nOutputData);
              // The top byte is the device address that DoRead uses later; the low 19 bits are the
              // serial number.
              nDeviceAddress = (byte)((nOutputData>>24)&0xff);
              int nSerial =(int)(nOutputData & 0x0007ffff);
              // Example: serial 23456 gives 23456/10000 - 1 + 'A' = 'B' followed by "3456", so
              // m_serialNo becomes "B3456".
              char prefix = (char)((nSerial/10000)-1+'A');
              this.m_serialNo = "" + prefix + (nSerial%10000).ToString("0000");
              this.m_model = "BlueClino " + nSensorHw + " Addr." + nDeviceAddress;
              this.m_version = nSensorFw.ToString();
        }

        public override int DelayBetweenReadings
        {
            get { return 300; }
        }


        protected override void DoRead(ref Reading<float> reading)
        {
            SendCommand(this.nDeviceAddress, Opcode.ReadAngle, 0);
            long nInputData;
            TransferMessageOk(this.nDeviceAddress, Opcode.ReadId, 0x55aa55aa, out nInputData);
            // Keeps the 28-bit angle and sign-extends it from bit 27: 0x0FFFFFFF becomes
            // 0xFFFFFFFF, which the int cast below turns into -1.
            long nAngleData = nInputData & 0x0fffffff;
              if ((nAngleData & 0x8000000L) != 0) {
                  nAngleData = nAngleData | 0xf0000000;
              }
            // The int cast takes the low 32 bits and so makes the value signed; a raw count equal
            // to the divisor gives 180 degrees.
            reading.SetData((float)(((int)nAngleData) * 180.0f / 52707178.5332891343));
        }


        #region ISensor Members

        public Units DispUnit
        {
            get { return Units.degree; }
        }

        public Range<double> DispRange
        {
            get { return new Range<double>(-300, 300); }
        }

        public double DispResolution
        {
            get { return 0.001; }
        }

        /// <summary>
        /// The unit argument is not used; this returns GetValidReading().Data as DoRead stored it,
        /// in degrees.
        /// </summary>
        public double ReadValue(Units unit)
        {
            return GetValidReading().Data;
        }
        

        #endregion
    }

    /// <summary>
    /// The sensor echoes each command on its own line before the answer line. Every SendCommand
    /// must therefore be followed by exactly one ReadTo("\r") for the answer, or later reads fall
    /// out of step. myAddress stays 0 until OnAfterConnect has run.
    /// </summary>
    public sealed class ClinotronicPLUS:ReadingDevice<Reading<float>,ISERIAL>,IInclinationSensor
    {
        private byte myAddress = 0;

        void SendCommand(byte adr, Opcode opcode, int data) {
                string cmd;
                // Same frame as BlueClino but without the ten leading zeros; X8 prints a negative
                // int as its two's complement digits.
                cmd = string.Format("{0:X2}{1:X1}{2:X1}{3:X8}", adr, 1, (byte)opcode, data);
                int nChecksum = 0;
                for (int i = 0;i < cmd.Length;i++) {
                    nChecksum += Convert.ToByte(cmd[i]) - ((cmd[i] <= '9') ? '0' : '7');
                }
                cmd = string.Format("~~~~~~{0}{1:X2}", cmd, nChecksum & 0xff);
                Send(cmd+"\r");
                string response = connection.ReadTo("\r");

                // An echo passes when it ends with the frame minus its first '~', so extra leading
                // bytes or one lost tilde are accepted; any other difference throws.
                if (!response.EndsWith(cmd.Substring(1))) {
                    throw new IOException(string.Format("Wyler Response mismatch [{0}]->[{1}]", cmd, response));
                }
        }

        byte SensorAddress() {
              SendCommand(0xff, Opcode.ReadEEPROM, 0);
              string response = connection.ReadTo("\r");
              // Status and data sit at fixed offsets from the end of the line. A reply shorter
              // than 11 characters makes Substring throw ArgumentOutOfRangeException rather than
              // IOException.
              int p = response.Length-11;

              // The reply is rejected unless the character 11 from the end is '0', and also when
              // the two characters seven places after it are "00".
              if (response.Substring(p,1) != "0" || (response.Substring(p+7,2)=="00")) {
                    throw new IOException("Wyler problem");
              }

              string xx = response.Substring(response.Length-4, 2);
              // Example: a reply ending in "3C7E" gives address 0x3C = 60.
              return byte.Parse(xx, System.Globalization.NumberStyles.AllowHexSpecifier);
        }
        
        // Serial-Port-Initialisierung

        public override void OnBeforeConnect(ISERIAL adapter, ZALDEDEX.Connection connection)
        {
            adapter.BaudRate = 9600;
            adapter.DataBits = 7;
            adapter.Parity = Parity.None;
            adapter.StopBits = StopBits.Two;
            adapter.Handshake = Handshake.None;
            adapter.ReadTimeout = 1000;
        }

        public override void OnAfterConnect(ISERIAL adapter)
        {
            base.OnAfterConnect(adapter);
            // The address is read before anything else and is used by DoRead; the queries in this
            // method still go to broadcast 0xff.
            myAddress = SensorAddress();

            SendCommand(0xff, Opcode.ReadId, 0);
            string response = connection.ReadTo("\r");
            int p = response.Length-11;
            if (response.Substring(p,1) != "0") {
                  throw new IOException("Wyler-Problem");
            }
            // The three hex digits nine from the end are the firmware number, and the three digits
            // five from the end are the type; for example "01A" gives 26.
            int fw = int.Parse(response.Substring(response.Length-9, 3), System.Globalization.NumberStyles.AllowHexSpecifier);
            int  type = int.Parse(response.Substring(response.Length-5, 3), System.Globalization.NumberStyles.AllowHexSpecifier);

            // Three EEPROM reads, with data 0xa00, 0xb00 and 0xc00, each return one byte of the
            // serial number.
            SendCommand(0xff, Opcode.ReadEEPROM, 0xa00);
            response = connection.ReadTo("\r");
            string xx2 = response.Substring(response.Length-4, 2);
            SendCommand(0xff, Opcode.ReadEEPROM, 0xb00);
            response = connection.ReadTo("\r");
            string xx1 = response.Substring(response.Length-4, 2);
            SendCommand(0xff, Opcode.ReadEEPROM, 0xc00);
            response = connection.ReadTo("\r");
            string xx0 = response.Substring(response.Length-4, 2);

            // The 0xc00 byte is the most significant. For bytes "00", "5B" and "A0" the value is
            // 0x005BA0 = 23456, and the serial becomes 23456/10000 + 64 = 'B' followed by "3456",
            // so "B3456". Serials of 259999 or more get '?'.
            int serial = int.Parse(xx0+xx1+xx2, System.Globalization.NumberStyles.AllowHexSpecifier);
            m_model = "Wyler Typ "+type+" Adr."+myAddress;
            m_version = fw.ToString();
            m_serialNo = string.Format("{0}{1:0000}", (serial < 259999) ? Convert.ToChar(serial/10000+64) : '?', serial%10000);
        }

        public override int DelayBetweenReadings
        {
            get { return 300; }
        }



        protected override void DoRead(ref Reading<float> reading)
        {
            SendCommand(myAddress, Opcode.ReadAngle, 0);
            string response = connection.ReadTo("\r");
            int p = response.Length-9;
            // The angle is the seven hex digits nine from the end; all zeros is rejected as an
            // invalid reading.
            if (response.Substring(p,7)=="0000000") {
                throw new IOException("Winkel, Winkel an der Wand ...");
            }
            // Shifting the 28-bit value left by 4 moves its bit 27 into the int sign bit:
            // "FFFFFFF" becomes 0xFFFFFFF0, which is -16.
            int d = int.Parse(response.Substring(p,7), System.Globalization.NumberStyles.HexNumber)<<4;

            // The divisor is 16 times BlueClino's, which cancels the shift, so the same raw count
            // gives the same angle on both sensors.
            reading.SetData((float)(d*180.0/843314856.5326262));
        }


        #region ISensor Members

        public Units DispUnit
        {
            get { return Units.degree; }
        }

        public Range<double> DispRange
        {
            get { return new Range<double>(-300, 300); }
        }

        public double DispResolution
        {
            get { return 0.001; }
        }

        public double ReadValue(Units unit)
        {
            return GetValidReading().Data;
        }
        
        #endregion
        
    }
}
