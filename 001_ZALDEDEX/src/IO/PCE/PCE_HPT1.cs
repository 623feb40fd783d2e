/*
 * Reads a temperature from a serial-connected unit. OnBeforeConnect sets the port to 9600 baud, 8
 * data bits, one stop bit, no handshake and 1000 ms timeouts. DoRead sends a framed command
 * through PCE_Command and decodes the fixed-length reply into a float, and ReadValue returns the
 * data of GetValidReading.
 */
using System;
using System.IO.Ports;

namespace ZALDEDEX.IO.PCE
{
    public sealed class PCE_HPT1: ReadingDevice<Reading<float>, ISERIAL>, ITemperatureSensor
    {
        /// <summary>
        /// Issues a command to the PCE-HPT1 unit.
        /// </summary>
        /// http://www.pce-instruments.com/download/HPT1.pdf
        /// <param name="cmd">Command to issue</param>
        /// <param name="responseLength">The length of the response to expect</param>
        /// <returns><b>byte[]</b> of length <paramref name="responseLength"/>; containing the response from the unit.</returns>
        private byte[] PCE_Command(byte cmd, int responseLength)
        {
            // An eight-byte frame: 0x02, the command byte, five zero bytes, then 0x03.
            byte[] cmd_data = // build command
            {
                0x02,
                cmd,
                0x00, 0x00, 0x00, 0x00, 0x00,
                0x03,
            };
            // The reply buffer is sized to exactly responseLength, and Receive is called only
            // after Send.
            var response = new byte[responseLength];
            Send(cmd_data);
            Receive(response);
            return response;
        }

        #region ITemperatureSensor
        public Units DispUnit
        {
            get { return Units.degCelsius; }
        }

        public Range<double> DispRange
        {
            get { return new Range<double>(-100, 400); }
        }

        public double DispResolution
        {
            get { return 0.01; }
        }

        public double ReadValue(Units unit)
        { return GetValidReading().Data; }
        #endregion

        public override int DelayBetweenReadings
        {
            get { return 100; }
        }

        protected override void DoRead(ref Reading<float> reading)
        {
            try
            {

                byte[] buf = PCE_Command(0x41, 16);
                // Bit 0 of buf[3] is the top bit of a 17-bit value in hundredths, so buf[4]=0x09
                // and buf[5]=0xC4 give 2500/100 = 25.00. The other bits of buf[3] are masked off,
                // so the result is never negative.
                reading.SetData((float)((buf[3] & 0x01) * 256 * 256 + buf[4] * 256 + buf[5]) / 100);
            }
            catch (Exception ex)
            {
                Logger.IO.Error("PCE " + ex.GetType().Name + ": " + ex.Message);
                // Rethrows after logging, so the caller still sees the failure.
                throw;
            }
        }

        public override void OnBeforeConnect(ISERIAL adapter, Connection connection)
        {
            adapter.BaudRate = 9600;
            adapter.DataBits = 8;
            adapter.Handshake = Handshake.None;
            adapter.StopBits = StopBits.One;
            adapter.ReadTimeout = 1000;
            adapter.WriteTimeout = 1000;
        }
    }
}
