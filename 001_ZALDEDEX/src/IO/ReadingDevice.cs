using System.Diagnostics;
using System.Threading;

namespace ZALDEDEX.IO
{
	/// <summary>
    /// Base class for reading devices.
	/// </summary>
	/// <typeparam name="READINGTYPE">typed reading</typeparam>
    /// <typeparam name="A">actual used adapter type. can be the interface only</typeparam>
	public abstract class ReadingDevice<READINGTYPE, A> :
		Device<A>, IReadingDevice
		where READINGTYPE : Reading, new()
		where A : IAdapter
	{
		/// <summary>
		/// Listeners receive the reading after DoRead has filled it and before it is stored as
		/// lastReading.
		/// </summary>
		public delegate void ReadingEventHandler(object source, ReadingEventArgs args);

		public event ReadingEventHandler OnReadingHandler;

		protected READINGTYPE lastReading;

		/// <summary>
		/// Fills the reading passed in; Read has already created it if it was null.
		/// </summary>
		protected abstract void DoRead(ref READINGTYPE reading);

		///<summary> Minimal delay between two successive readings. May be zero</summary>
		public virtual int DelayBetweenReadings
		{
			get { return 0; }
		}

		/// <summary>
		/// Allowed consecutive TimeoutExceptions during GetValidReading
		/// </summary>
		public virtual int AllowedNoOfTimeouts
		{
			get { return 0; }
		}

		/// <summary>
		/// Allowed consecutive incorrect (not valid) readings during GetValidReading
		/// </summary>
		public virtual int AllowedNoOfRetries
		{
			get { return 0; }
		}

		public Reading GetGenericReading()
		{
			return GetReading();
		}

		public Reading GetValidGenericReading()
		{
			return GetValidReading();
		}

		/// <summary>
		/// The reading passed in is reused, so state a subclass keeps on it carries over between
		/// retries.
		/// </summary>
		private READINGTYPE Read(READINGTYPE reading)
		{
			// No wait before the first reading or when DelayBetweenReadings is zero.
			if (this.lastReading != null && DelayBetweenReadings != 0)
			{
                int waitIntervall = DelayBetweenReadings - (int)((Stopwatch.GetTimestamp() - this.lastReading.LastSetTimestamp) * 1000 / Stopwatch.Frequency);
                if (waitIntervall > 0)
                {
				    Thread.Sleep(waitIntervall);
                }
			}

			if (reading == null)
			{
				reading = new READINGTYPE();
			}

			DoRead(ref reading);

			if (OnReadingHandler != null)
			{
				this.OnReadingHandler(this, new ReadingEventArgs(reading));
			}

			// lastReading is updated only after a successful DoRead; an exception leaves the
			// previous one.
			return this.lastReading = reading;
		}

		/// <summary>
		/// Perform single blocking measurement. 
		/// </summary>
		public READINGTYPE GetReading()
		{
			return Read(null);
		}

		/// <summary>
		/// Perform valid single blocking measurement. 
		/// </summary>
		public READINGTYPE GetValidReading()
		{
			READINGTYPE reading = null;

			int noOfRetries = 0;
			int noOfTimeouts = 0;

			while (noOfTimeouts <= AllowedNoOfTimeouts && noOfRetries <= AllowedNoOfRetries)
			{
				try
				{
					// The previous reading object is passed back in, so a retry can see what the
					// last attempt did.
					reading = Read(reading);
				}
				catch (System.TimeoutException)
				{
					noOfTimeouts++;
					continue;
				}

				if(reading.IsValid)
				{
					// Logs only when at least two invalid readings came before the valid one.
					if (noOfRetries > 1)
					{
						Logger.IO.Info(this.GetType().Name+" GetMeasurement after "+noOfRetries);
					}

					return reading;
				}

				noOfRetries++;
			}

			throw new IOException("Could not get valid reading.");
		}
	}
}
