/*
 * Configures a serial device at 1000000 baud with RTS/CTS handshake and appends a carriage return
 * to every command. On connect it reads the FLI:IDN? reply up to a carriage return and takes the
 * model and version from it. DoRead always throws, so readings are not available.
 */
using System;
using System.Text.RegularExpressions;
using System.IO.Ports;

namespace ZALDEDEX.IO.ELVIFEN
{
    public sealed class FlickerUnit : ReadingDevice<Reading<byte[]>, ISERIAL>
    {
        public override void OnBeforeConnect(ISERIAL adapter, Connection connection)
        {
            adapter.BaudRate = 1000000;
            adapter.DataBits = 8;
            adapter.Parity = Parity.None; 
            adapter.StopBits = StopBits.One;
            adapter.Handshake = Handshake.RequestToSend;
            adapter.ReadTimeout = 1000;
        }

        public override void OnAfterConnect(ISERIAL adapter)
        {
            SendCommand("FLI:IDN?");

            string responseString = this.Connection.ReadTo("\r");
            // Group 1 is the text after "ELVIFEN" and whitespace, up to "; Version", and group 2
            // is the remainder; for example, "ELVIFEN X1; Version 2.0" gives X1 and 2.0. A reply
            // that does not match leaves both values empty.
            GroupCollection groups = m_format.Match(responseString).Groups;

            m_model = groups[1].Value;
            m_version = groups[2].Value;
        }

        protected override void OnBeforeSendCommand(ref string command)
        {
            command += '\r';  
        }

        private static readonly Regex m_format = new Regex(@"^.*ELVIFEN\s+(.+); Version\s+(.+)$");

        protected override void DoRead(ref Reading<byte[]> reading)
        {
            throw new NotSupportedException("Reading is not supported by this device.");
        }
    }
}
