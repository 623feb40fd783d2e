/*
 * Abstract COM-visible adapter base. In this class IsOpen returns false and Open and Close have
 * empty bodies. Constructing it runs AOBase initialization.
 */
using System;
using System.Runtime.InteropServices;
using ZALDEDEX.IO;

namespace SYREREX
{
	/// <summary>
	/// AO Komponente für einen Adapter
	/// </summary>
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	[ComSourceInterfaces(typeof(IAdapter))]
	[Guid(GUIDs.COM_Adapter)]
	public abstract class Adapter : AOBase, IAdapter
	{
		public bool IsOpen
		{
			get { return false; }
		}

		public void Open()
		{
		}

		public void Close()
		{
		}

		protected Adapter()
		{
		}
	}
}
