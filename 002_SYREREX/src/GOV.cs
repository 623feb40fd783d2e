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
	[Guid("0E796EA8-ADC9-4861-8096-ADEE052136FC")]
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
