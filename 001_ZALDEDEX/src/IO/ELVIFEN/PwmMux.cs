/*
 * Controls a six-channel serial device at 9600 baud with two stop bits. Setters validate their
 * arguments and send PM<1-6>:<FRQ|PRO> <value to one decimal>. DoRead requests PMS:DAT? and parses
 * a frequency/duty pair per channel plus a trailing temperature into a PwmMuxData. Connect checks
 * the PMS:IDN? reply prefix and takes the version from what follows it. Every command gets a
 * carriage return appended.
 */
using System;
using System.Globalization;
using System.IO.Ports;

namespace ZALDEDEX.IO.ELVIFEN
{
	/// <summary>
	/// Snapshot of one PMS:DAT? reply; DoRead fills each array with NoOfChannels entries.
	/// </summary>
	public struct PwmMuxData
	{
		public Single[] Frequencies;
        public Single[] Dutycycles;
		public Single   Temperature;

		public override String ToString()
		{
			return String.Format("[Freq={0}; Dutycycles={1}; Temp={2}]", 
			                                  String.Join(",", Frequencies),
			                                  String.Join(",", Dutycycles),
			                                  Temperature);
		}
	}

	public sealed class PwmMux : ReadingDevice<Reading<PwmMuxData>, ISERIAL>
    {
        /// <summary>
        /// Channels are 0–5 in calls and sent as 1–6.
        /// </summary>
        public readonly int NoOfChannels = 6;

        private void SetParameter(int channel, string param, float val)
        {
            // Rejects channels outside 0–5 before anything is sent.
            if (channel < 0 || channel >= NoOfChannels)
                throw new ArgumentOutOfRangeException("Channel must be [0...5]");

            // Invariant culture keeps a dot as the decimal separator; for example, channel 2, FRQ,
            // 12.34 gives "PM3:FRQ 12.3".
            string cmd = String.Format(CultureInfo.InvariantCulture, "PM{0}:{1} {2:0.0}", (channel == -1)?"S":(channel+1).ToString(), param, val);

            SendCommand(cmd);
        }

        public void SetFrequency(int channel, float freq)
		{
			if(freq < 0.1f || freq > 1000)
				throw new ArgumentOutOfRangeException("Frequency must be [0.1...1000]");

			SetParameter(channel, "FRQ", freq);
		}

        /// <summary>
        /// Requires exactly six values and sends one command per channel in order, so a bad value
        /// partway through throws after the earlier channels were already set.
        /// </summary>
        public void SetFrequency(float[] frequencies)
        {
            if(frequencies.Length != NoOfChannels)
                throw new ArgumentException("This device supports "+NoOfChannels+" channels");

            for (int i = 0; i < frequencies.Length; i++)
            {
                SetFrequency(i, frequencies[i]);
            }
        }

        public void SetDutyCycle(int channel, float dutyCycle)
        {
            if (dutyCycle < 0f || dutyCycle > 100f)
                throw new ArgumentOutOfRangeException("Duty cycle must be [0...100]");

            SetParameter(channel, "PRO", dutyCycle);
        }

        public void SetDutyCycle(float[] dutyCycles)
        {
            if (dutyCycles.Length != NoOfChannels)
                throw new ArgumentException("This device supports " + NoOfChannels + " channels");

            for (int i = 0; i < dutyCycles.Length; i++)
            {
                SetDutyCycle(i, dutyCycles[i]);
            }
        }

		#region Device overrides
		public override void OnBeforeConnect(ISERIAL adapter, Connection connection)
		{
			adapter.BaudRate = 9600;
			adapter.DataBits = 8;
			adapter.Parity = Parity.None;
			adapter.StopBits = StopBits.Two;
			adapter.Handshake = Handshake.None;
			adapter.ReadTimeout = 1000;
			adapter.WriteTimeout = 1000;
		}

		public override void OnAfterConnect(ISERIAL adapter)
		{
			SendCommand("PMS:IDN?");
			// The version is everything after the 20-character prefix.
			var answer = adapter.ReadTo("\r");

			if(!answer.StartsWith("PMS:IDN:ELVIFEN,PMS,"))
			{
				throw new IOException("No PwmMux on specified port");
			}

			m_model = "PMS";
			m_version = answer.Substring(20);
		}

		protected override void OnBeforeSendCommand(ref string command)
        {
            command += '\r';
        }
		#endregion

		#region Reading Device overrides

        protected override void DoRead(ref Reading<PwmMuxData> reading)
        {
			// Expects "PMS:DAT:" followed by semicolon-separated "freq,duty" fields for the six
			// channels, with the temperature as the last field.
			SendCommand("PMS:DAT?");
			var rspStr = this.Connection.ReadTo("\r");

			if(!rspStr.StartsWith("PMS:DAT:"))
			{
				throw new IOException("Wrong format");
			}

			var data = new PwmMuxData()
			{
				Frequencies = new Single[NoOfChannels],
				Dutycycles = new Single[NoOfChannels]
			};

			// Substring(8) skips the "PMS:DAT:" prefix; fewer than six fields, or a field with no
			// comma, throws IndexOutOfRangeException.
			var chValues = rspStr.Substring(8).Split(';');

			for(int i = 0; i < NoOfChannels; i++)
			{
				var values = chValues[i].Split(',');
				data.Frequencies[i] = StringUtil.Float(values[0]);
				data.Dutycycles[i] = StringUtil.Float(values[1]);
			}

			data.Temperature = StringUtil.Float(chValues[chValues.Length-1]);
			
			reading.SetData(data);
        }
		#endregion
    }
}
