/*
 * ActiveX control that hosts a WebServer and passes its events to COM clients. For test requests,
 * the query string is given to a client handler and the handler's reply is sent back. The server's
 * Connect event is raised again as a parameterless event. Port, prefix and document root are
 * forwarded to the server. Disposing stops the server.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using Microsoft.Win32;
using ZALDEDEX.Net;


namespace SYREREX
{
	/// <summary>
	/// AO Komponente für einen WebServer
	/// </summary>
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	[ComSourceInterfaces(typeof(IWebControlEvents), typeof(IWebControl))]
	[Guid(GUIDs.COM_WebControl)]
	public class WebControl : AOControl, IWebControl
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		[ComRegisterFunction]
		public static void Register(Type t)
		{
			// Registers with icon resource 103 and the same OLEMISC_icon flags as AOControl.
			ActiveX.RegisterControl(t, 103, OLEMISC_icon);
		}

		#region Delegates

		[ComVisible(false)]
		public delegate void AXTestResponseHandler(ref string[] Keys, 
			ref string[] Values, ref string Response);
		[ComVisible(false)]
		public delegate void ConnectHandler();
		#endregion
		#region Events
		public event AXTestResponseHandler VBAXTestResponse;

		/// <summary>
		/// Without a subscriber it returns at once and sends no response. Otherwise keys and first
		/// values are copied into parallel arrays. The handler may change them by reference, and
		/// the Response string it sets is sent back. Example: ?a=1&amp;a=2&amp;b=3 gives keys [a,
		/// b] and values [1, 3].
		/// </summary>
		protected void AXTestResponse(HttpListenerContext ctx, WebServer Server)
		{
			if(VBAXTestResponse == null)
				return;
			string[] keys = ctx.Request.QueryString.AllKeys;
			string[] values = new string[ctx.Request.QueryString.AllKeys.Length];
			string Response = string.Empty;
			// GetValues(i)[0] keeps only the first value of a repeated key.
			for(int i=0;i<values.Length;i++) values[i] = ctx.Request.QueryString.GetValues(i)[0];
			VBAXTestResponse(ref keys,ref values, ref Response);
			WebServer.SendString(ctx,Response);
		}
		#endregion Events
		/// <summary>
		/// Created with the field initializer, before the constructor body subscribes to its
		/// events.
		/// </summary>
		protected WebServer WebServer = new WebServer();
		protected int testInt = 21;

		public WebControl()
		{
			WebServer.AXTestResponse += new WebServer.AXTestResponseHandler(AXTestResponse);
			WebServer.Connect += new EventHandler(WebServer_Connect);
		}

		#region Properties
		public int HttpPort
		{
			get
			{
				return WebServer.Http;
			}
			set
			{
				WebServer.Http = value;
			}
		}

		public int HttpsPort
		{
			get
			{
				return WebServer.Https;
			}
			set
			{
				WebServer.Https = value;
			}
		}

		public int TestInt
		{
			get
			{
				return testInt;
			}
			set
			{
				testInt = value;
			}
		}

		public string Prefix
		{
			get
			{
				return WebServer.Prefix;
			}
			set
			{
				WebServer.Prefix = value;
			}
		}

		public string DocumentRoot
		{
			get
			{
				return WebServer.DocumentRoot;
			}
			set
			{
				WebServer.DocumentRoot = value;
			}
		}
		#endregion Properties
		#region Methods
		public void Run()
		{
			WebServer.Run();
		}

		public void Stop()
		{
			WebServer.Stop();
		}
		#endregion Methods
		#region Events
		public event ConnectHandler Connect;

		/// <summary>
		/// Raised with no arguments; sender and e are dropped.
		/// </summary>
		private void WebServer_Connect(object sender, EventArgs e)
		{
			if(Connect != null)
				Connect();
		}
		#endregion Events
		#region Misc

		private IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			// components stays null unless assigned. The server is stopped only on explicit
			// disposal, before the base class disposes.
			if(disposing && components != null)
				components.Dispose();
			if(disposing)
				WebServer.Stop();
			base.Dispose(disposing);
		}
		
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// WebServer
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6, 13);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "WebServer";
			this.Size = new System.Drawing.Size(269, 92);
			this.ResumeLayout(false);

		}
		#endregion Misc
	}
}
