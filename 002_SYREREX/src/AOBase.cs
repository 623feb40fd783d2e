using System;
using System.IO;
using System.Reflection;
using ZALDEDEX;
using MathNet.Numerics;

namespace SYREREX
{
	/// <summary>
	/// Basis-Klasse für alle AO Komponenten
	/// </summary>
	public abstract class AOBase : IAOBase
	{

		/// <summary>
		/// Initialisiert alle Klassen in dieser DLL
		/// </summary>
		/// <remarks>
		/// <para>Liest die app.config Datei, fügt alle PluginRoots und ProbingPaths hinzu</para>
		/// </remarks>
		static public void Initialize()
		{
			// Setup runs once per process. The flag is set only after the plugin directory has
			// been added, so if reading the config throws, the flag stays false and the next
			// constructor tries again.
			if (initialized) return;
			ReflectionUtil.AddPathAndProbingFromConfig(null);
			string path = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "plugins");
			// The plugins directory is optional. Nothing is added when it does not exist.
			if (Directory.Exists(path)) ReflectionUtil.AddPluginDirectory(path);
			initialized = true;
		}
		private static bool initialized = false;

		/// <summary>
		/// Fehlercode des letzten Fehlers
		/// </summary>
		protected ErrCode lastError;
		/// <summary>
		/// Help-LinkDateiname die bei einer Exeption kommt.
		/// Die Datei muß im selben Pfad wie die DLL liegen.
		/// </summary>
		protected string helpLink = string.Empty;

		/// <summary>
		/// Konstruktor, der zuerst <see cref="SYREREX.AOBase.Initialize">Initialize</see> aufruft.
		/// </summary>
		public AOBase()
		{
			// Every AO object calls this. Only the first one reads the config; later calls stop at
			// the flag.
			Initialize();
		}

		/// <summary>
		/// LinkDateiname die bei einer Exeption kommt.
		/// Die Datei muß im selben Pfad wie die DLL liegen.
		/// </summary>
		public string HelpLink
		{
			get 
			{ 
				return helpLink;
			}
			set 
			{ 
				helpLink = value; 
			}
		}

		/// <summary>
		/// Fehlercode des letzten aufgetretenen Fehlers.
		/// </summary>
		public ErrCode LastError
		{
			// Holds the code from the last ThrowException. Nothing here resets it after a
			// successful call.
			get { return lastError;}
		}

		/// <summary>
		/// Wirft eine <see cref="System.Exception">Exception</see>
		/// </summary>
		/// <param name="Message">Text, der beim Abfangen der Exception 
		/// in Visual Basic mit <b>err.description</b> ausgelesen werden kann.</param>
		/// <param name="ErrNo">Fehlercode, der in Visual Basic mit
		/// <b>err.number [- vbObject_Error (-2147221504)]</b> ausgelesen
		/// werden kann.</param>
		public void ThrowException(string Message, ErrCode ErrNo)
		{
			Exception ex = new Exception(Message);
			// The code is stored before the throw. The exception carries only the message, so VB
			// callers read the code back through LastError after catching.
			lastError = ErrNo;
			ex.HelpLink = helpLink;
			throw ex;
		}

		/// <summary>
		/// Eigenschaften dieser Klasse die über 
		/// <see cref="SYREREX.IAOBase.GetProperty">GetProperty</see> abgefragt 
		/// oder mit <see cref="SYREREX.IAOBase.SetProperty">SetProperty</see> 
		/// verändert werden können. Default ist, daß eine leere Liste 
		/// zurückgegeben wird.
		/// </summary>
		public string[] Properties
		{
			get
			{
				// A new empty array is returned on each call.
				return new string[] {}; 
			}
		}

		/// <summary>
		/// Eine von <see cref="SYREREX.IAOBase.Properties">Properties</see> 
		/// aufgeführte Eigenschaft der Klasse auslesen.
		/// </summary>
		/// <param name="propertyName">Bezeichner der Eigenschaft, ein Element 
		/// von <see cref="SYREREX.IAOBase.Properties">Properties</see>.</param>
		/// <returns>Wert der Eigenschaft</returns>
		/// <remarks>
		/// Nur für COM Kompatibilität, von VB.NET sollte die Eigenschaft
		/// direkt ausgelesen werden. Diese Methode gibt einen Wert 12.4f
		/// zurück.
		/// </remarks>
		public object GetProperty(string propertyName)
		{
			return 12.4f;
		}

		/// <summary>
		/// Eine von <see cref="SYREREX.IAOBase.Properties">Properties</see> 
		/// aufgeführte Eigenschaft der Klasse ändern.
		/// </summary>
		/// <param name="propertyName">Bezeichner der Eigenschaft, ein Element 
		/// von <see cref="SYREREX.IAOBase.Properties">Properties</see>.</param>
		/// <param name="propertyValue">Neuer Wert der Eigenschaft</param>
		/// <remarks>
		/// Nur für COM Kompatibilität, von VB.NET sollte die Eigenschaft
		/// direkt zugewiesen werden. Diese Methode tut nichts.
		/// </remarks>
		public void SetProperty(string propertyName, object propertyValue)
		{
		}
	}
}
