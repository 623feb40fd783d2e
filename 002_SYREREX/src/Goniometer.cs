/*
 * COM-visible goniometer base. Connect, Disconnect and MoveTo each forward to the wrapped ZALDEDEX
 * goniometer.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ZALDEDEX.IO.ELVIFEN;

namespace SYREREX
{
	/// <summary>
	/// AO Komponente für ein Goniometer
	/// </summary>
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	[ComSourceInterfaces(typeof(IAOBase), typeof(IGoniometer))]
	[Guid(GUIDs.COM_Goniometer)]
	public class Goniometer : AOBase, IGoniometer
	{
		/// <summary>
		/// The constructor here leaves this null. A derived constructor, such as GOH's, assigns it
		/// before any method is called.
		/// </summary>
		protected ZALDEDEX.IO.ELVIFEN.Goniometer goniometer;

		public Goniometer() : base()
		{
		}

		public void Connect(string adapter, int GoniometerUnitAddr, int ControlUnitAddr)
		{
			goniometer.Connect(adapter, GoniometerUnitAddr, ControlUnitAddr);
		}

		public void Disconnect()
		{
			goniometer.Disconnect();
		}

		public void MoveTo(float Angle1, float Angle2)
		{
			goniometer.DoMoveTo(Angle1, Angle2);
		}
	}
}
