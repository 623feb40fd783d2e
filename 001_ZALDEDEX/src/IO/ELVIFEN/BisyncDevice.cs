/*
 * Drives a serial instrument over BiSync framing. OnBeforeConnect sets 9600 baud 8N1 with DTR and
 * installs a BisyncProtocol if none is set. OnAfterConnect reads the identification and issues E,
 * v and F2, then splits the ID at its first comma into model and serial number. OnAfterSendCommand
 * runs after each SendCommand and checks for an OK reply unless the command is V in either case.
 * DoRead measures with E and, on an invalid reading, moves the range by one step between
 * m_minRange and 7. The lastAdjustment field on the reading object keeps that step from reversing
 * while GetValidReading reuses the same object.
 */
using System;
using System.Diagnostics;
using System.IO.Ports;
using System.Threading;

namespace ZALDEDEX.IO.ELVIFEN
{
	public abstract class BisyncDevice : ReadingDevice<BisyncReading, ISERIAL>, ISensor
	{
		/// <summary>
		/// Lowest range DoRead steps down to; L100X sets it to 1 when the device accepts R1.
		/// </summary>
		protected int m_minRange = 2;

		#region Sensor implementation

		public abstract Units DispUnit { get; }

		public abstract Range<double> DispRange { get; }

		public abstract double DispResolution { get; }
		#endregion

		public override void OnBeforeConnect(ISERIAL adapter, Connection connection)
		{
		    if(Protocol == null)
			{
				Protocol = new BisyncProtocol();
			}

			adapter.BaudRate = 9600;
			adapter.DataBits = 8;
			adapter.Parity = Parity.None;
			adapter.StopBits = StopBits.One;
			adapter.Handshake = Handshake.None;
			adapter.DtrEnable = true;
			// Allows 3 s during the identification exchange; OnAfterConnect cuts this to 500 ms at
			// its end.
			adapter.ReadTimeout = 3000;
		}

		public override void OnAfterConnect(ISERIAL adapter)
		{
			string idn;
			try
			{
				// The first frame is read before any command is sent; if that fails, V requests
				// the ID, and V is exempt from the OK check.
				idn = Receive();
			}
			catch(System.Exception)
			{
				Logger.IO.Warn("BiSync ID 2nd try");
				SendCommand("V");
				idn = Receive();
			}

			Logger.IO.Debug("BiSync OnAfterConnect FirstResponse="+idn);

            try
            {
				// E's OK is checked in OnAfterSendCommand; if that check throws, one more frame is
				// read and must be OK, or connecting fails.
				SendCommand("E");
			}
			catch(System.Exception ex)
			{
				Console.WriteLine("FEHLA "+ex.GetType().Name+": "+ex.Message);

				if(Receive().ToUpperInvariant() != "OK")
				{
					throw new IOException("BiSync Problem ...");
				}
			}

			// Discards the measurement frame that E produces after its OK.
			Receive();

			// Lowercase v skips both the ACK wait in BisyncProtocol.Send and the OK check, so the
			// next frame is the version text.
			SendCommand("v");
			m_version = Receive();

			// formating identification string
			SendCommand("F2");
			// When the first frame lacked the "ELVIFEN " prefix, the ID is requested again after
			// F2.
			if(!idn.StartsWith("ELVIFEN "))
			{
				SendCommand("V");
				idn = Receive();
			}

			// Model is the text before the first comma and serial number the rest; an ID with no
			// comma makes IndexOf return -1 and the first Substring throw.
			m_model = idn.Substring(0, idn.IndexOf(','));
			m_serialNo = idn.Substring(idn.IndexOf(',') + 1);

			// Once the device is identified, routine reads use the shorter timeout.
			adapter.ReadTimeout = 500;
		}

		/// <summary>
		/// Every command except V or v must get an OK frame back, otherwise an IOException names
		/// the command and the reply.
		/// </summary>
		protected override void OnAfterSendCommand(string command)
		{
			if(command.ToUpperInvariant() == "V")
			{
				return;
			}

			string c = Receive();
			if(c.ToUpperInvariant() != "OK")
			{
				throw new IOException(String.Format("BiSy \"{0}\" response \"{1}\"", command, c));
			}

			if(command.StartsWith("R"))
			{
				// settlingtime after changed range
				Thread.Sleep(500);
			}
		}

		/// <summary>
		/// Makes at most one range change per call; GetValidReading then reads again with the new
		/// range, up to its retry limit.
		/// </summary>
		protected override void DoRead(ref BisyncReading reading)
		{
			SendCommand("E");
			reading.SetData(Receive());

			if(!reading.IsValid)
			{
				// Status 0 steps the range down, though not below m_minRange and not after an
				// upward step on this reading; range 9 jumps straight to m_minRange. Example:
				// range 5, status 0, lastAdjustment 0 sends R4 and sets -1.
				if(reading.Status == 0)
				{
					if(reading.Range == 9)
					{
						SendCommand("R" + m_minRange);
					}
					else if(reading.Range > m_minRange && reading.lastAdjustment <= 0)
					{
						SendCommand("R" + (reading.Range - 1));
						reading.lastAdjustment = -1;

						Logger.IO.Debug("Range-");
					}
				}
				else if(reading.Status == 2 || reading.Status == 3)
				{
					// Status 2 or 3 steps the range up to at most 7, unless this reading already
					// stepped down; range 9 jumps to 7. Any other status leaves the range as it
					// is.
					if(reading.Range == 9)
					{
						SendCommand("R7");
					}
					else if(reading.Range < 7 && reading.lastAdjustment >= 0)
					{
						SendCommand("R" + (reading.Range + 1));
						reading.lastAdjustment = 1;

						Logger.IO.Debug("Range+");
					}
				}
			}
		}

		/// <summary>
		/// Compares the model parsed in OnAfterConnect with the expected name and throws, naming
		/// the adapter and, when known, the model found.
		/// </summary>
		protected void CheckDevice(string dvc)
		{
			if(m_model != dvc)
			{
				throw new IOException("No " + dvc + " at " + this.Connection.Adapter.Name + (string.IsNullOrEmpty(Model)?"":". Got " + Model));
			}
		}

		/// <summary>
		/// Returns the Value of a reading accepted by GetValidReading, so invalid readings are
		/// retried within the base class limits.
		/// </summary>
		public double ReadValue(Units unit)
		{
			return GetValidReading().Value;
		}
	}
}
