using System;
using System.Runtime.InteropServices;

namespace SYREREX
{
	/// <summary>
	/// AO Komponente für allgemeine Sensoren
	/// </summary>
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	[ComSourceInterfaces(typeof(IAOBase), typeof(IDevice), typeof(ISensor))]
	[Guid(GUIDs.COM_Sensor)]
	public class Sensor : Device, ISensor
	{
		/// <summary>
		/// interne Methode
		/// </summary>
		protected Sensor() : base() { }

		/// <summary>
		/// interner Konstruktor
		/// </summary>
		internal Sensor(string sensorTypeName)
		{
			// CreateDevice throws unless the created device implements ZALDEDEX.IO.ISensor. The
			// protected constructor leaves device null.
			device = CreateDevice<ZALDEDEX.IO.ISensor>(sensorTypeName);
		}
	}
}
