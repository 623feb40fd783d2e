using System;
using System.Runtime.InteropServices;
using ZALDEDEX.IO.ELVIFEN;
using ZALDEDEX;

namespace SYREREX
{
	/// <summary>
	/// AO Komponente für einen L1009 Sensor
	/// </summary>
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	[ComSourceInterfaces(typeof(ISensor), typeof(IL1009))]
	[Guid(GUIDs.COM_L1009)]
	public class L1009 : Sensor
	{
		public L1009()
		{
			// Sets a fixed device directly, without the type check that Sensor(string) performs.
			device = new ZALDEDEX.IO.ELVIFEN.L1009();
		}
	}
}
