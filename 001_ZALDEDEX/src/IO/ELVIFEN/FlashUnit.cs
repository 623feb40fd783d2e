/*
 * Configures a serial device at 500000 baud, 8N1, with RTS/CTS handshake and a 1 s read timeout.
 * DoRead always throws NotSupportedException, so GetReading and GetValidReading fail on it and it
 * works only through commands.
 */
using System;
using System.IO.Ports;

namespace ZALDEDEX.IO.ELVIFEN
{
    public sealed class FlashUnit : ReadingDevice<Reading<byte[]>, ISERIAL>
    {
        public override void OnBeforeConnect(ISERIAL adapter, Connection connection)
        {
            adapter.BaudRate = 500000;
            adapter.DataBits = 8;
            adapter.Parity = Parity.None;
            adapter.StopBits = StopBits.One;
            adapter.Handshake = Handshake.RequestToSend;
            adapter.ReadTimeout = 1000;
        }

        protected override void DoRead(ref Reading<byte[]> reading)
        {
            throw new NotSupportedException("Reading is not supported by this device.");
        }
    }
}
