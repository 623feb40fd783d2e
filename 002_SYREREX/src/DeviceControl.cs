using System;
using System.Runtime.InteropServices;

namespace SYREREX
{
	/// <summary>
	/// Bildet eine AO Komponente für generische Messgeräte
	/// </summary>
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	[ComSourceInterfaces(typeof(IDeviceControl), typeof(IAOBase))]
	[Guid(GUIDs.COM_DeviceControl)]
	public class DeviceControl : AOControl, IDeviceControl
	{
		private Device m_device;

		/// <summary>
		/// Setzt die Adresse eines Geräte-Objekts, am Besten mit 
		/// der dem Methodenaufruf <see cref="SYREREX.DeviceFactory.Create">Factory.Create</see>
		/// </summary>
		public virtual Device Device
		{
			set
			{
				m_device = value;
			}
			get
			{
				return m_device;
			}
		}

		public virtual void Connect(string uriString)
		{
			// Device must be set before Connect or Disconnect. Errors and LastError belong to that
			// Device object, not to this control.
			m_device.Connect(uriString);
		}

		public virtual void Disconnect()
		{
			m_device.Disconnect();
		}
	}
}
