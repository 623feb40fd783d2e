/*
 * COM-visible goniometer component that adds no members to Goniometer.
 */
using System;
using System.Runtime.InteropServices;
using ZALDEDEX.IO.ELVIFEN;

namespace SYREREX
{
	/// <summary>
	/// AO Komponente für ein GODS
	/// </summary>
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	[ComSourceInterfaces(typeof(IGoniometer), typeof(IGODS))]
	[Guid(GUIDs.COM_GODS)]
	public class GODS : Goniometer, IGODS
	{
		public GODS() : base()
		{
		}
	}
}
