/*
 * Command-line front end that parses options into static fields and then runs the requested
 * actions in a fixed order: help (which exits at once), plugin loading, interface and device
 * listings, an interactive console session, a counted measurement run and a goniometer move test.
 * The actions are not exclusive, so one call can list, open a console and then measure. Devices
 * are created by name and connected with a connection string, and readings also need
 * IReadingDevice. Main returns -1 when a needed option is missing or a step fails, otherwise 0.
 */
namespace ZALDEDEX
{
	using System;
	using System.IO;
	using System.Reflection;

	using Mono.Options;

	using IO;

	internal sealed class Program
	{
		/// <summary>
		/// Each handler writes one static field. Flags store whether a value arrived, and numeric
		/// options go through int.Parse, so a value such as -m=abc throws out of Options.Parse in
		/// Main.
		/// </summary>
		static OptionSet Options =
			new OptionSet()
			{
				{"h|?|help"   , "Show Help/Options",                                                v => oHelp        = v != null },
				{"plugins="   , "plugin-directory",                                                  v => oPluginDir   = v         },
				{"li"         , "List Interfaces",                                                   v => oListIfc     = v != null },
				{"ld"         , "List implemented Devices",                                          v => oListDev     = v != null },
				{"C|connection=", "Interface to use (\"COM3\", \"TF0://...\")",                v => oConnection  = v         },
				{"D|device="  , "Device to use (\"TFPTC\", \"B520\" ...)",                      v => oDevice      = v         },
				{"m|measure=" , "Continuous measurement (VALUE=number of tests)",                   v => oMeasureCount= int.Parse(v) },
				{"t|timeout=" , "Timeout (ms)",                                                     v => oTimeout     = int.Parse(v) },
				{"w|wait="    , "Delay between actions/ops (ms)",                                   v => oWait        = int.Parse(v) },
				{"test="      , "Zuck",                                                             v => oTest        = v         },
				{"c|console"  , "Console/Terminal-mode for a ReadingDevice",                        v => oConsole     = v != null },
			};

		static bool   oHelp       = false;
		static string oPluginDir  = null;
		static bool   oListIfc    = false;
		static bool   oListDev    = false;
		static bool   oConsole    = false;
		static string oConnection = null;
		static string oDevice     = null;
		static int    oMeasureCount = 0;
		/// <summary>
		/// At Int32.MaxValue the timeout never cuts a measurement run short in practice.
		/// </summary>
		static int    oTimeout    = Int32.MaxValue;
		static int    oWait       = 0;
		static string oTest       = null;

		public static void Help(TextWriter o)
		{
			// Main calls Help from this assembly, so GetCallingAssembly yields the program's own
			// assembly, whose attributes and file name fill the banner line.
			var a = Assembly.GetCallingAssembly();
			o.WriteLine("{0} v{1} ({2})\nUsage: {3} [Options]\n\n",
				ReflectionUtil.GetAiTitle(a), ReflectionUtil.GetAiVersion(a), ReflectionUtil.GetAiProduct(a),
				Path.GetFileName(a.Location));
			Options.WriteOptionDescriptions(o);
		}

		public static void ConsoleTest(string connection, string device)
		{
			// Creation and connection sit outside the loop's try, so a bad device name or
			// connection ends the session with the exception instead of a printed error.
			var d = (IDevice) IO.Device.Create(device);

			d.Connect(connection);

			var helptext =
				">   send data — use %xx notation for hex byte\n" +
				"<   receive data\n" +
				"c   send command — use %xx notation for hex byte\n" +
				"\n" +
				"r   get reading\n" +
				"R   get a valid reading\n" +
				"\n" +
				"i   show device info\n" +
				"q   quit\n";

			Console.WriteLine(helptext);

			for (;;)
			{
				var s = Console.ReadLine();

				// The end of the input ends the session, as 'q' does.
				if (s == null)
					return;

				if (s.Length == 0)
				{
					Console.WriteLine(helptext);
					continue;
				}

				// The first character picks the command and the rest of the line is its argument,
				// so ">abc" passes "abc" to ParseQueryValue. Characters not handled below fall
				// through the switch with no output.
				char cmd = Convert.ToChar(s.Substring(0, 1));
				s = s.Substring(1);

				try
				{
					switch (cmd)
					{
					case 'q': // Quit
					case 'Q':
						return;

					case '>': // Send Data
						d.Send(StringUtil.ParseQueryValue(s));
						break;

					case '<': // Receive Data
						Console.WriteLine("[" + d.Receive() + "]");
						break;

					case 'c': // Send Command
						d.SendCommand(StringUtil.ParseQueryValue(s));
						break;

					case 'i': // Info (Model, Version, Serial)
						Console.WriteLine("[{0}] [{1}] [{2}]", d.Model, d.Version, d.SerialNo);
						break;

					case 'r': // Get reading
						if (d is IReadingDevice)
						{
							var r = ((IReadingDevice) d).GetGenericReading();
							Console.WriteLine(r);
						}
						else
						{
							Console.WriteLine("* Device is not ReadingDevice");
						}
						break;

					case 'R': // Get valid reading
						if (d is IReadingDevice)
						{
							var r = ((IReadingDevice) d).GetValidGenericReading();
							Console.WriteLine(r);
						}
						else
						{
							Console.WriteLine("* Device is not ReadingDevice");
						}
						break;
					}
				}
				catch (Exception e)
				{
					// A failing command prints "*", the exception type name and its message, and
					// the loop keeps reading.
					Console.WriteLine("*" + e.GetType().Name + " " + e.Message);
				}
			}

			// not reached
		}

		public static int TestGonio()
		{
			// oTest must look like "r,a" and is split at the first comma, so "10,45" moves to r 10
			// and a 45.
			int i = oTest.IndexOf(',');
			if (i < 0)
			{
				Console.WriteLine("--test needs r,a");
				return -1;
			}

			float r = StringUtil.Float(oTest.Substring(0, i));
			float a = StringUtil.Float(oTest.Substring(i + 1));

			var g = new IO.ELVIFEN.GOH();

			g.Connect("GPIB0", 16, 17);

			g.DoMoveTo(r, a);
			return 0;
		}

		public static int Measure()
		{
			if (oMeasureCount <= 0)
				return 0;

			// Like console mode, measuring needs both a connection and a device.
			if (String.IsNullOrEmpty(oConnection) || String.IsNullOrEmpty(oDevice))
			{
				Console.WriteLine("Missing connection and/or device");
				return -1;
			}

			var d = (IDevice) IO.Device.Create(oDevice);

			d.Connect(oConnection);

			// This case is reported but returns 0, so Main does not count it as a failure.
			if (!(d is IReadingDevice))
			{
				Console.WriteLine("* Device is not ReadingDevice");
				return 0;
			}

			// oMeasureCount valid readings, oWait ms apart; no further reading once oTimeout ms
			// have passed since the first. A failed reading is printed as in console mode.
			var sinceFirst = new System.Diagnostics.Stopwatch();
			// The stopwatch starts only after the first reading, and Start on a running stopwatch
			// does nothing, so the timeout counts from the end of the first reading. It is checked
			// before the wait. With count 5, wait 1000, timeout 2500 and instant readings, the
			// checks at 0, 1000 and 2000 ms pass and the check at 3000 fails, giving four
			// readings.
			for (int n = 0; n < oMeasureCount && sinceFirst.ElapsedMilliseconds < oTimeout; n++)
			{
				if (n > 0)
					System.Threading.Thread.Sleep(oWait);
				try
				{
					Console.WriteLine(((IReadingDevice) d).GetValidGenericReading());
				}
				catch (Exception e)
				{
					Console.WriteLine("*" + e.GetType().Name + " " + e.Message);
				}
				sinceFirst.Start();
			}
			return 0;
		}

		public static int Main(string[] args)
		{
			var app = Assembly.GetExecutingAssembly();

			// Probing paths are set up before parsing and plugin loading. The logger reads its
			// settings from the .config file beside the executable.
			ReflectionUtil.AddPathAndProbingFromConfig(app);
			Logger.Setup(app.Location + ".config");

			// Arguments that Options does not recognise are returned by Parse and dropped here.
			Options.Parse(args);

			if (oHelp)
			{
				// Help goes to standard error, and no other option is acted on.
				Help(Console.Error);
				return 0;
			}

			if (!String.IsNullOrEmpty(oPluginDir))
			{
				// The directory is registered before the listings and any device creation below.
				ReflectionUtil.AddPluginDirectory(oPluginDir);
			}

			if (oListIfc)
			{
				Console.WriteLine("Interfacetype             available\n" +
				                  "---------------------------------------------------------------------------");
				foreach (var n in Adapter.TypeNames)
				{
					// Each adapter type name is followed by its available interfaces, separated by
					// spaces.
					Console.WriteLine("{0,-25} {1}", n, String.Join(" ", Adapter.GetAvailable(n)));
				}
				Console.WriteLine();
			}

			if (oListDev)
			{
				Console.WriteLine("Device                    supported Adaptertypes\n" +
				                  "---------------------------------------------------------------------------");
				foreach (var t in IO.Device.Types)
				{
					Console.WriteLine("{0,-25} {1}", t.Name, String.Join(" ", IO.Device.GetSupportedAdaptertypeNames(t)));

				}
				Console.WriteLine();
			}

			if (oConsole)
			{
				if (String.IsNullOrEmpty(oConnection) || String.IsNullOrEmpty(oDevice))
				{
					Console.WriteLine("Missing connection and/or device");
					return -1;
				}
				// When the session ends, Main carries on into Measure and the test instead of
				// returning.
				ConsoleTest(oConnection, oDevice);
			}

			// Measure returns 0 when -m was not given, so this fails only for a measurement run
			// without a connection or device.
			if (Measure() != 0)
				return -1;

			if (!String.IsNullOrEmpty(oTest))
			{
				if (TestGonio() != 0)
					return -1;
			}

			return 0;
		}
	}
}
