using System;
using System.Runtime.InteropServices;
using ZALDEDEX.IO.ELVIFEN;

namespace SYREREX
{
	/// <summary>
	/// AO Komponente für ein GOV
	/// </summary>
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	[ComSourceInterfaces(typeof(IGOV), typeof(IGoniometer))]
	[Guid(GUIDs.COM_GOV)]
	public class GOV : Goniometer, IGOV
	{
		/// <summary>
		/// Adds no state; all behaviour comes from Goniometer.
		/// </summary>
		public GOV() : base()
		{
		}
	}
}
