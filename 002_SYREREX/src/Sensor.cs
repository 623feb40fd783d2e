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
	[Guid("E61CCB9A-C806-44C2-8DB4-B919E4DC32BA")]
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
