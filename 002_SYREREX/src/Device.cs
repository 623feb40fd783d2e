/*
 * COM-visible wrapper around a ZALDEDEX.IO.Device. Most members forward to the wrapped device, and
 * connection errors are turned into AOBase exceptions with an error code. Readings work only on
 * devices that implement IReadingDevice, and the most recent one is kept for LastReading. The
 * protected constructor leaves device null; subclasses or the internal constructor must supply it.
 */
using System;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;
using System.Net.Sockets;
using ZALDEDEX.IO;

namespace SYREREX
{
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	[ComSourceInterfaces(typeof(IDevice),typeof(IAOBase))]
	[Guid(GUIDs.COM_Device)]
	public class Device : AOBase, IDevice, IAOBase
	{
		internal ZALDEDEX.IO.Device device;
		internal Reading lastReading;

		/// <summary>
		/// Builds the device from its type name and throws ArgumentException unless the result
		/// implements T. Sensor uses this with ISensor.
		/// </summary>
		protected static ZALDEDEX.IO.Device CreateDevice<T>(string devTypeName)
		{
			ZALDEDEX.IO.Device d = ZALDEDEX.IO.Device.Create(devTypeName);
			if (!(d is T))
				throw new ArgumentException("Wrong/illegal device type");
			return d;
		}

		static Regex TFOldFormat = new Regex(@"^(TF\d+)\://(\S+)@(.+\:\d+)(\?.*)?$");

		protected Device()
		{
		}
		internal Device(ZALDEDEX.IO.Device device)
		{
			this.device = device;
		}
		public string Model
		{
			get
			{
				return device.Model;
			}
		}

		public string SerialNo
		{
			get
			{
				return device.SerialNo;
			}
		}

		public string Version
		{
			get
			{
				return device.Version;
			}
		}

		public string DeviceType
		{
			get
			{
				if(device != null) return device.GetType().Name;
				else return string.Empty;
			}
		}

		public void Connect(string uriString)
		{
			GroupCollection groups = TFOldFormat.Match(uriString).Groups;
			if (groups.Count == 5)
				uriString = string.Format("{0}://{1}/{2}{3}", groups[1].Value, groups[3].Value, groups[2].Value, groups[4].Value);
			// Both branches go through ThrowException with ErrCode.DeviceSocket. That sets
			// LastError and throws a new Exception that carries HelpLink.
			try
			{
				device.Connect(uriString);
			}
			catch (SocketException e)
			{
				ThrowException(e.Message + " [ELVIFEN Test]", ErrCode.DeviceSocket);
			}
			catch (Exception e)
			{
				ThrowException(e.Message + "[" + e.GetType().FullName + "]", ErrCode.DeviceSocket);
			}
		}

		public void Disconnect()
		{
			device.Disconnect();
		}

		public Reading GetReading()
		{
			// The reading replaces lastReading only on success. If the device cannot read, the
			// previous value stays.
			if(device is ZALDEDEX.IO.IReadingDevice)
				return lastReading = new Reading(((ZALDEDEX.IO.IReadingDevice)device).GetGenericReading());
			throw new NotImplementedException("GetReading not implemented by Device");
		}

		public Reading GetMeasurement()
		{
			// Same as GetReading, but it asks the device for a valid reading.
			if(device is ZALDEDEX.IO.IReadingDevice)
				return lastReading = new Reading(((ZALDEDEX.IO.IReadingDevice)device).GetValidGenericReading());
			throw new NotImplementedException("GetReading not implemented by Device");
		}

		public Reading LastReading
		{
			get
			{
				return lastReading;
			}
		}

		public void Send(string text)
		{
			device.Send(text);
		}

		public string Receive()
		{
			return device.Receive();
		}
	}
}
