/*
 * COM-visible goniometer component for the GOH device.
 */
using System;
using System.Runtime.InteropServices;
using ZALDEDEX.IO.ELVIFEN;

namespace SYREREX
{
	/// <summary>
	/// AO Komponente für ein GOH
	/// </summary>
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	[ComSourceInterfaces(typeof(IGOH), typeof(IGoniometer))]
	[Guid(GUIDs.COM_GOH)]
	public class GOH : Goniometer, IGOH
	{
		public GOH() : base()
		{
			// Supplies the device that all Goniometer methods forward to.
			goniometer = new ZALDEDEX.IO.ELVIFEN.GOH();
		}
	}
}
