using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Reflection;
using Microsoft.Win32;
using Microsoft.VisualBasic.Devices;

namespace SYREREX
{
	/// <summary>
	/// Helper Klasse zur ActiveX Anzeige
	/// </summary>
	public class ActiveX: AxHost
	{
		/// <summary>
		/// Name der Ressourcen-DLL mit den Toolbox-Icons
		/// </summary>
		protected static string resDll = "SYREREXWin32Res.dll";

		[DllImport("user32.dll", CharSet=CharSet.Auto, ExactSpelling=true)]
		private static extern short GetKeyState(int nVirtKey);

		private const int KEY_PRESSED = 0x8000;
		/// <summary>
		/// Konstruktor
		/// </summary>
		public ActiveX() : base(null)
		{
		}

		/// <summary>
		/// Registriert eine ELVIFEN ActiveX Komponente
		/// </summary>
		/// <param name="t">Typ der Komponente</param>
		/// <param name="resId">Nummer des Icons im Kompledresourcen</param>
		/// <param name="miscStatus">[hex to int without 0x]</param>
		public static void RegisterControl(Type t, ushort resId, int miscStatus)
		{
			CheckType(t);
			
			// The CLSID key is expected to exist already, written by the COM registration that
			// calls this function.
			using (RegistryKey clsKey = Registry.ClassesRoot.OpenSubKey("CLSID\\" + t.GUID.ToString("B"), true)) 
			{
				RegistryKey key = null;
				using (key = clsKey.OpenSubKey("InprocServer32", true)) 
				if (key != null) 
					key.SetValue(null, System.Environment.SystemDirectory + "\\mscoree.dll");

				// The empty "Control" key marks the class as an ActiveX control for hosts.
				using (key = clsKey.CreateSubKey("Control")) {}
				using (key = clsKey.CreateSubKey("MiscStatus")) 
				{ 
					// Stored as a decimal string, for example OLEMISC_icon as "1026".
					key.SetValue("", miscStatus.ToString(), RegistryValueKind.String);
				}
				
				using (key = clsKey.CreateSubKey("ToolBoxBitmap32")) 
				{ 
					if(string.IsNullOrEmpty(resDll)) resDll = Path.GetFileName(Assembly.GetCallingAssembly().Location);
					// Under the heat process, the value becomes an installer file reference
					// "[#name]". Otherwise it is the resource DLL next to this assembly. The
					// result is "path, resId".
					string resDLL = (System.Diagnostics.Process.GetCurrentProcess().ProcessName == "heat") 
						? "[#" + resDll + "]" : Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\" + resDll;
					key.SetValue("", resDLL + ", " + resId.ToString(), RegistryValueKind.String);
				}

				using (key = clsKey.CreateSubKey("TypeLib")) 
				{ 
					Guid libid = Marshal.GetTypeLibGuidForAssembly(t.Assembly);
					key.SetValue("", libid.ToString("B"), RegistryValueKind.String);
				}
				
				using (key = clsKey.CreateSubKey("Version")) 
				{
					int major, minor;
				    Marshal.GetTypeLibVersionForAssembly(t.Assembly, out major, out minor);
				    // Written as "major.minor" of the assembly's type library.
				    key.SetValue("", major.ToString() + "." + minor.ToString());
				}
			}
		}

		/// <summary>
		/// Gibt die Registrierung der ELVIFEN ActiveX Komponente wieder frei
		/// </summary>
		/// <param name="t">Typ der Komponente</param>
		public static void UnregisterControl(Type t)
		{
			CheckType(t);
			// Removes the whole CLSID tree, including the keys written by COM registration.
			Registry.ClassesRoot.DeleteSubKeyTree("CLSID\\" + t.GUID.ToString("B"));
		}

		private static void CheckType(Type t)
		{
			if (t == null)
			{
				throw new ArgumentException("The CLR type must be specified.");
			}
			
			if (!typeof(System.Windows.Forms.Control).IsAssignableFrom(t))
			{
				throw new ArgumentException("Type argument must be a Windows Forms control.");
			}
		}


		/// <summary>
		/// Wandelt .NET Color -> 32-Bit Farbe (OLE Colors) [BGR]
		/// </summary>
		/// <param name="color">.Net Color Objekt</param>
		public static int GetOleColorFromColor(Color color)
		{
			// Reinterprets the same 32 bits as signed.
			return CUIntToInt(AxHost.GetOleColorFromColor(color));
		}
		/// <summary>
		/// Wandelt 32-Bit Farbe [BGR] -> .NET Color
		/// </summary>
		/// <param name="oleColor">[BGR]</param>
		/// <returns>.Net Color Objekt</returns>
		public static Color GetColorFromOleColor(int oleColor)
		{
			return AxHost.GetColorFromOleColor(CIntToUInt(oleColor));
		}

		#region CUInt / CInt
		internal static int CUIntToInt(uint uiArg)
		{
			if (uiArg <= Int32.MaxValue)
			{
				return (Int32) uiArg;
			}
			return (Int32) uiArg;
		}

		internal static uint CIntToUInt(int iArg)
		{
			if(iArg < 0)
				return (uint) (((long) 0xFFFFFFFF) + iArg + 1);
			return ((uint) iArg);
		}
		#endregion CUInt / CInt

		#region ActiveX Focusing und Wirth-Tabfolge

		/// <summary>
		/// Muss jeweils in den GotFocus Event innerhalb der <see cref="AOControl"/> eingefügt werden
		/// </summary>
		/// <param name="ctrl">Handler des Controls, das den Focus erhalten hat</param>
		/// <param name="ValidationHandler">Delegate, der ValidationHandler aufruft</param>
		public static void WireUpHandlers(Control ctrl, EventHandler ValidationHandler)
		{
			if (ctrl != null)
			{
				// Each control present in the tree gets the Tab handler and the validation
				// handler.
				ctrl.KeyDown += new KeyEventHandler(TabHandler);
				ctrl.LostFocus += new EventHandler(ValidationHandler);
				if (ctrl.HasChildren)
				{
					foreach (Control childControl in ctrl.Controls)
					{
						WireUpHandlers(childControl, ValidationHandler);
					}
				}
			}
		}

		/// <summary>
		/// Manuell für den Wirth-Tab sorgen
		/// </summary>
		/// <param name="sender">Sender des Events</param>
		/// <param name="e">KeyEventArgumente</param>
		public static void TabHandler(object sender, KeyEventArgs e)
		{
			// Only the Tab key is handled; all other keys pass through.
			if(e.KeyCode != Keys.Tab) return;
			Control skr = sender as Control;
			UserControl usrCtrl = GetParentUserControl(skr);
			Control Next = usrCtrl.GetNextControl(null, true);
			do {
				Next = usrCtrl.GetNextControl(Next, true);
			} while (Next != null && !Next.CanSelect);
			Control Prev = usrCtrl.GetNextControl(null, false);
			do {
				Prev = usrCtrl.GetNextControl(Prev, false);
			} while (Prev != null && !Prev.CanSelect);
			if(skr.Equals(Prev) || skr.Equals(Next) || (Prev != null && Prev.Contains(skr)) || (Next != null && Next.Contains(skr)))
				usrCtrl.SelectNextControl((Control) sender, Prev != null && Prev.Equals(usrCtrl.ActiveControl), true, true, true);
		}

		private static UserControl GetParentUserControl(Control ctrl)
		{
			if(ctrl == null) return null;
			do ctrl = ctrl.Parent;
			while (ctrl != null && !(ctrl is UserControl));
			if(ctrl != null)
				return (UserControl) ctrl;
			return null;
		}

		/// <summary>
		/// Vor <paramref name="usrCtrl"/>.<c>Focus()</c> aufzurufen
		/// </summary>
		/// <param name="usrCtrl">Das <see cref="AOControl"/>, das Focus ist</param>
		/// <seealso cref="WireUpHandlers"/>
		public static void HandleFocus(UserControl usrCtrl)
		{
			Keyboard kb = new Keyboard();
			// With Alt held, focus follows a mnemonic. Otherwise the first enabled, selectable
			// control gets focus, searching backwards when Shift is held.
			if(kb.AltKeyDown)
			{
				ActiveX.HandleAccessorKey(usrCtrl.GetNextControl(null, true), usrCtrl);
			}
			else 
			{
				Control nextCtl = usrCtrl.GetNextControl(null, !kb.ShiftKeyDown);
				while (nextCtl != null)
				{
					if (nextCtl.Enabled == true && nextCtl.CanSelect == true)
					{
						nextCtl.Focus();
						break;
					}
					else
					{
						nextCtl = usrCtrl.GetNextControl(nextCtl, !kb.ShiftKeyDown);
					}
				} 
			}
		}



		private static int CheckForAccessorKey()
		{
			Keyboard kb = new Keyboard();
			if(kb.AltKeyDown)
			{
				// Letter virtual-key codes equal the uppercase ASCII codes 65 to 90, so the first
				// letter whose key is down (high bit of the key state) is returned.
				for (int i = Asc('A'); i <= Asc('Z'); i++)
				{
					if((GetKeyState(i) & KEY_PRESSED) != 0)
					{
						return i;
					}
				}
			}
			return -1;
		}


		private static void HandleAccessorKey(object sender, UserControl usrCtrl)
		{
			int intKeyCode = ActiveX.CheckForAccessorKey();
			// -1 means no letter key was found while Alt was held.
			if(intKeyCode == -1) return;
			Control ctrl = usrCtrl.GetNextControl((Control) sender, false);
			do 
			{
				ctrl = usrCtrl.GetNextControl(ctrl, true);
				if ((ctrl != null) && (Control.IsMnemonic(Convert.ToChar(intKeyCode), ctrl.Text)) 
					&& !KeyConflict(Convert.ToChar(intKeyCode), usrCtrl))
				{
					if (ctrl.CanSelect == true)
					{
						ctrl.Focus();
						break;
					}
					else
					{
						ctrl = usrCtrl.GetNextControl(ctrl, true);
						if (ctrl != null)
							if (ctrl.CanFocus == true) 
							{
								ctrl.Focus();
								break;
							}
						break;
					}
				}
			} 
			while (ctrl != null);
		}

		private static bool KeyConflict(char key, UserControl u)
		{
			bool b = false;
			foreach (Control c in u.Controls)
			{
				if(Control.IsMnemonic(key,  c.Text))
				{
					if(b) return true;
					b = true;
				}
					
			}
			return  false;
		}

		/// <summary>
		/// Wie BASIC
		/// </summary>
		/// <param name="Code">Zeichen</param>
		/// <returns>Zeichencode</returns>
		public static int Asc(char Code)
		{
			var intAsc = (int) Code;
			if(intAsc == 63)
			{
				if((int) "?".ToCharArray()[0] != 63)
				{
					intAsc = (int) Code;
				}
			}
			return intAsc;
		}
		#endregion ActiveX Focusing und Wirth-Tabfolge
	}
}
