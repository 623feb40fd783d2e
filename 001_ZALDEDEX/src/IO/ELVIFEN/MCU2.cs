/*
 * Talks to a serial controller at 9600 8N1 with DTR, appending a carriage return to every command
 * it sends. After identification it subscribes to the adapter's data-received event. Incoming text
 * builds up in receivedBuffer and is split at carriage returns, and each complete line is raised
 * through CommandReceived.
 */
using System;
using System.IO.Ports;

namespace ZALDEDEX.IO.ELVIFEN
{
    public class MCU2 : IO.Device<ISERIAL>
    {
		public delegate void CommandReceivedHandler(string command);
		public event CommandReceivedHandler CommandReceived;

		/// <summary>
		/// Holds text received after the last carriage return until the rest of that line arrives.
		/// </summary>
		String receivedBuffer = String.Empty;


		public override void OnBeforeConnect(ISERIAL adapter, Connection connection)
		{
			adapter.BaudRate = 9600;
			adapter.DataBits = 8;
			adapter.Parity = Parity.None;
			adapter.StopBits = StopBits.One;
			adapter.Handshake = Handshake.None;
			adapter.DtrEnable = true;
			adapter.ReadTimeout = 1500;
		}

		/// <summary>
		/// The reply is split on spaces. Token 1 must be ELVIFEN-MCU2 and token 2 is the version.
		/// A reply with fewer than two tokens throws outside the try.
		/// </summary>
		public override void OnAfterConnect(ISERIAL adapter)
		{
			String[] s;
			try
			{
				SendCommand("IDN?");
	            s = this.Connection.ReadTo("\r").Split(' ');
			}
			catch(Exception e)
			{
		        throw new ZALDEDEX.IO.IOException("No MCU2 found." + e.Message);
			}

            if (s[1] != "ELVIFEN-MCU2")
            {
                throw new ZALDEDEX.IO.IOException("No MCU2 found.");
            }

            this.m_model   = s[1];
            // The version is the third space-separated token, so a two-token reply throws
            // IndexOutOfRangeException here, outside the try.
            this.m_version = s[2];

            // The handler is added only after identification, so the IDN? reply is read directly
            // and never raised as a command.
            adapter.OnDataReceivedHandler += new DataReceivedDelegate(DataReceived);
        }

        protected override void OnBeforeSendCommand(ref String command)
        {
           command += '\r';
        }

		/// <summary>
		/// One chunk may hold several lines; for example, "A\rB\rC" raises A and then B and keeps C
		/// buffered.
		/// </summary>
		private void DataReceived(Object sender, DataReceivedEventArgs args)
		{
			receivedBuffer += ((ISERIAL) sender).ReadExisting();

			Logger.IO.Debug("ZALDEDEX DataReceived start");

			int pos;
			while((pos = receivedBuffer.IndexOf('\r')) >= 0)
			{
				String command = receivedBuffer.Substring(0, pos);
				receivedBuffer = receivedBuffer.Substring(pos + 1);

				Logger.IO.Debug("MCU2->["+command+"]");
				// Lines are consumed even when nothing is subscribed.
				if(CommandReceived != null)
				{
					CommandReceived(command);
				}
			}
			Logger.IO.Debug("ZALDEDEX DataReceived stop");
		}
    }
}
