/*
 * Base for AO components that are Windows Forms user controls registered as ActiveX controls. It
 * derives from UserControl rather than AOBase, so it calls AOBase.Initialize itself and implements
 * IAOBase on its own. Focus and validation are handled by hand. WndProc raises Enter. Each added
 * child, and its children recursively, gets a Tab key hook and a LostFocus hook to
 * ValidationHandler. When the control itself loses focus, ActiveX.HandleFocus takes over. The
 * IAOBase members keep no state: they return fixed values, throw, or show message boxes.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using System.ComponentModel;
using System.Security.Permissions;
using System.Runtime.InteropServices;

namespace SYREREX
{
	/// <summary>
	/// Basisklasse für alle AO Komponenten die ein Control benötigen
	/// </summary>
	public class AOControl : UserControl, IAOBase
	{
		#region Attributes
		/// <summary>
		/// Runs during COM registration and writes the CLSID subkeys for the type, with 104 as the
		/// toolbox icon resource id and OLEMISC_icon as the misc status.
		/// </summary>
		[ComRegisterFunction]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static void Register(Type t)
		{
			ActiveX.RegisterControl(t, 104, OLEMISC_icon);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		[ComUnregisterFunction]
		public static void Unregister(Type t)
		{
			// Deletes the type's whole CLSID key tree, including everything Register wrote.
			ActiveX.UnregisterControl(t);
		}
		#endregion Attributes
		#region Constructor
		public AOControl()
		{
			// Initialize returns at once after its first successful run, so creating many controls
			// repeats no work.
			AOBase.Initialize();
			LostFocus +=new EventHandler(this.AxUserControl_LostFocus);
			ControlAdded += new ControlEventHandler(AxUserControl_ControlAdded);
		}

		private void AxUserControl_ControlAdded(object sender, ControlEventArgs e)
		{
			// ControlAdded fires only for direct children, so WireUpHandlers walks the new
			// control's existing children itself. All of them get the Tab and LostFocus hooks.
			ActiveX.WireUpHandlers(e.Control,  new EventHandler(ValidationHandler));
		}

		/// <summary>
		/// Runs when any hooked child loses focus. If focus is still inside this control, nothing
		/// happens. Otherwise Leave is raised and, if CausesValidation is set, Validating. A cancel
		/// puts focus back on ActiveControl. Without a cancel, or with no active control, Validated
		/// is raised.
		/// </summary>
		internal void ValidationHandler(object sender, EventArgs e)
		{
			if (ContainsFocus)
				return;
			this.OnLeave(e);
			if (this.CausesValidation)
			{
				CancelEventArgs ev = new CancelEventArgs();
				this.OnValidating(ev);
				if (ev.Cancel && this.ActiveControl != null)
				{
					this.ActiveControl.Focus();
				}
				else
				{
					this.OnValidated(e);
				}
			}
		}
		[SecurityPermission(SecurityAction.LinkDemand, Flags=SecurityPermissionFlag.UnmanagedCode)]
		protected override void WndProc(ref Message m)
		{
			// Enter is raised by hand here. For WM_PARENTNOTIFY the whole WParam is compared
			// against the button-down codes.
			if(m.Msg == WM_SETFOCUS)
				this.OnEnter(EventArgs.Empty);
			// Control in den Fokus bringen, wenn ein Kind-Control angeklickt wird
			if(m.Msg == WM_PARENTNOTIFY)
				if(m.WParam.ToInt32() == WM_LBUTTONDOWN || m.WParam.ToInt32() == WM_RBUTTONDOWN)
					if(!ContainsFocus)
						this.OnEnter(EventArgs.Empty);
			// The control disposes itself on WM_DESTROY unless disposal is already done or under
			// way. base.WndProc still runs afterwards.
			if(m.Msg == WM_DESTROY)
				if(!this.IsDisposed && !this.Disposing) Dispose();
			base.WndProc(ref m);
		}

		private void AxUserControl_LostFocus(object sender, System.EventArgs e)
		{
			// HandleFocus picks the first enabled, selectable child, or the last one when Shift is
			// down. While Alt is down it looks for a mnemonic target instead.
			ActiveX.HandleFocus(this);
		}
		#endregion Constructor
		#region IAOBase
		/// <summary>
		/// Always reports ErrCode.NA10, because this class stores no error.
		/// </summary>
		public ErrCode LastError
		{
			get
			{
				return ErrCode.NA10;
			}
		}

		public void ThrowException(string Message, ErrCode ErrNo)
		{
			// ErrNo is neither stored nor used. Only the message reaches the caller.
			throw new NotImplementedException(Message);
		}

		public string[] Properties
		{
			get
			{
				return new string[]{}; 
			}
		}

		public object GetProperty(string propertyName)
		{
			return 12.4f;
		}

		public void SetProperty(string propertyName, object propertyValue)
		{
			// propertyName is ignored. The value's type name, or "null", is shown, and then
			// GenericEvent is raised.
			MessageBox.Show(string.Format("Habe {0}", propertyValue == null ? "null" : propertyValue.GetType().Name));
			Fire_GenericEvent(this, new EventArgs());
		}
		#endregion IAOBase
		#region IAOControl
		[ComVisible(false)]
		public delegate void GenericEventHandler(short id, string txt, object info);

		public event GenericEventHandler GenericEvent;

		private void Fire_GenericEvent(object sender, EventArgs e) 
		{ 
			MessageBox.Show("ARRGG [GenericObj_GenericEvent(object sender, EventArgs e)] und GenericEvent ist: " + ((GenericEvent == null) ? "null" : GenericEvent.ToString()));
			// The delegate is copied before the null check, so a handler removed in between cannot
			// lead to a null call. The arguments are fixed values.
			GenericEventHandler handlers = GenericEvent;
			if (handlers != null)
				handlers(23, "ÜÖ pp прима", this);
		}


		#endregion IAOControl

		#region Constants
		private const int WM_DESTROY = 0x2;
		private const int WM_SETFOCUS = 0x7;
		private const int WM_PARENTNOTIFY = 0x210;
		private const int WM_LBUTTONDOWN = 0x201;
		private const int WM_RBUTTONDOWN = 0x204;

		internal const int OLEMISC_RECOMPOSEONRESIZE         = 0x1;
		internal const int OLEMISC_ONLYICONIC                = 0x2;
		internal const int OLEMISC_INSERTNOTREPLACE          = 0x4;
		internal const int OLEMISC_STATIC                    = 0x8;
		internal const int OLEMISC_CANTLINKINSIDE            = 0x10;
		internal const int OLEMISC_CANLINKBYOLE1             = 0x20;
		internal const int OLEMISC_ISLINKOBJECT              = 0x40;
		internal const int OLEMISC_INSIDEOUT                 = 0x80;
		internal const int OLEMISC_ACTIVATEWHENVISIBLE       = 0x100;
		internal const int OLEMISC_RENDERINGISDEVICEINDEPENDENT  = 0x200;
		internal const int OLEMISC_INVISIBLEATRUNTIME        = 0x400;
		internal const int OLEMISC_ALWAYSRUN                 = 0x800;
		internal const int OLEMISC_ACTSLIKEBUTTON            = 0x1000;
		internal const int OLEMISC_ACTSLIKELABEL             = 0x2000;
		internal const int OLEMISC_NOUIACTIVATE              = 0x4000;
		internal const int OLEMISC_ALIGNABLE                 = 0x8000;
		internal const int OLEMISC_SIMPLEFRAME               = 0x10000;
		internal const int OLEMISC_SETCLIENTSITEFIRST        = 0x20000;
		internal const int OLEMISC_IMEMODE                 = 0x40000;
		internal const int OLEMISC_IGNOREACTIVATEWHENVISIBLE = 0x80000;
		internal const int OLEMISC_WANTSTOMENUMERGE          = 0x100000;
		internal const int OLEMISC_SUPPORTSMULTILEVELUNDO    = 0x200000;
		/// <summary>
		/// 0x20000 | 0x100 | 0x80 | 0x10 | 0x1 = 0x20191, decimal 131473.
		/// </summary>
		internal const int OLEMISC_normal = OLEMISC_SETCLIENTSITEFIRST | OLEMISC_ACTIVATEWHENVISIBLE | OLEMISC_INSIDEOUT | OLEMISC_CANTLINKINSIDE | OLEMISC_RECOMPOSEONRESIZE;
		/// <summary>
		/// 0x400 | 0x2 = 0x402. RegisterControl writes it as the decimal string "1026".
		/// </summary>
		internal const int OLEMISC_icon =  OLEMISC_INVISIBLEATRUNTIME | OLEMISC_ONLYICONIC;
		#endregion
	}
}
