// The host's part for TELRALIO, a COM library: no COM host runs here, so this program creates the
// objects and calls them as a script would, and prints what comes back.
// Usage: TelralioExample <serial port> <brick daemon host:port> <PTC uid> <Thermocouple uid>
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.Win32;
using TELRALIO;
using TELRALIO.IO;

static class Example
{
    /// <summary>
    /// Pads the label to 32 characters. Only string[] and double[] are joined element by element,
    /// so any other array prints as its type name.
    /// </summary>
    static void Show(string what, object value)
    {
        Console.WriteLine("{0,-32} {1}", what, value is string[] ? string.Join(", ", (string[])value) : value is double[] ? string.Join(", ", (double[])value) : value);
    }

    static int Main(string[] args)
    {
        var system = new AOSystem();
        AOVersion v = system.Version;
        // Joins the four version parts with dots, e.g. 1.2.3.4.
        Show("Version", v.Major + "." + v.Minor + "." + v.Build + "." + v.Revision);
        string exe = typeof(Example).Assembly.Location;
        system.LoggerSetup(exe + ".config");
        TELRALIO.Logger logger = system.LoggerCreate("Example");
        logger.Debug("a debug line");
        logger.Info("an info line");
        logger.Warn("a warning");
        logger.Error("an error");
        Show("Logger " + logger.Name, "four lines to " + Path.Combine(Path.GetDirectoryName(exe), "TelralioExample.log"));

        WindowsServiceController service = system.WindowsServiceControllerCreate("Spooler");
        // Only IsRunning is wrapped, so an exception there is printed with its type name; Start
        // and Stop print what they return, and an exception from either ends the program.
        try { Show("Service IsRunning", service.IsRunning); }
        catch (Exception e) { Show("Service IsRunning", e.GetType().Name + ": " + e.Message); }
        Show("Service Start", service.Start());
        Show("Service Stop", service.Stop());

        var io = new IOSystem();
        Show("GetAdapterTypes", io.GetAdapterTypes());
        foreach (string type in io.GetAdapterTypes())
            Show("GetAvailableAdapter(" + type + ")", io.GetAvailableAdapter(type));
        foreach (var sensor in new[] { Tuple.Create("TFPTC", args[2]), Tuple.Create("TFThermocouple", args[3]) })
        {
            // The cast needs CreateDevice to return a TemperatureSensor for both names; otherwise
            // it throws InvalidCastException.
            var device = (TemperatureSensor)io.CreateDevice(sensor.Item1);
            device.Connect("TF0://" + args[1] + "/" + sensor.Item2);
            Show(sensor.Item1 + " GetValue", device.GetValue());
            Show(sensor.Item1 + " GetTemperature", device.GetTemperature());
        }
        try { io.CreateAdapter("TF0"); }
        catch (NotImplementedException) { Show("CreateAdapter", "not implemented"); }

        var serial = new SerialAdapter(args[0]);
        serial.BaudRate = 19200;
        Show("SerialAdapter.BaudRate", serial.BaudRate);
        var tf = new TF("TF0");
        // IsOpen is printed right after construction, without any Open call.
        Show("TF", tf.Name + ", IsOpen " + tf.IsOpen);

        // The host's part on Mono: the registry entry that gnuplot's installer makes on Windows.
        using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Uninstall\gnuplot_is1"))
        {
            key.SetValue("DisplayName", "gnuplot 5.4 patchlevel 4");
            key.SetValue("Inno Setup: App Path", "/usr");
        }
        var plot = new GnuPlot();
        Show("GnuPlot.WinBinary found", plot.WinBinary);
        string png = Path.Combine(Path.GetTempPath(), "telralio-plot.png");
        File.Delete(png);
        plot.WinBinary = "/usr/bin/gnuplot";
        plot.Terminal = "png size 640,480";
        // The script path is the PNG path with .plt in place of .png.
        plot.PltOutFile = Path.ChangeExtension(png, "plt");
        // GnuPlot fills in the placeholders; by the script, {0} is the title, and {2} and {1} are
        // the low and high ends of zrange.
        plot.PltScript = "set output '" + png + "'\nset title '{0}'\nset zrange [{2}:{1}]\nsplot $DATA with lines";
        float[] c = { 0, 90, 180, 270 }, g = { 0, 45, 90 };
        // Four rows, one per C angle, and three columns, one per G angle.
        var values = new float[,] { { 100, 70, 0 }, { 90, 60, 5 }, { 100, 75, 10 }, { 95, 65, 5 } };
        plot.Plot3d_CG("TELRALIO", ref c, ref g, ref values);
        // Polls up to 100 × 100 ms = 10 s for the PNG to appear, then waits 300 ms more before
        // reading its size.
        for (int i = 0; i < 100 && !File.Exists(png); i++) Thread.Sleep(100);
        Thread.Sleep(300);
        Show("GnuPlot.Plot3d_CG", png + (File.Exists(png) ? " (" + new FileInfo(png).Length + " bytes)" : " missing"));
        double[] wavelengths = { 450, 550, 650 }, spectrum = { 0.5, 1, 0.6 };
        Show("Colorimetry.CalculateCQS901", new Colorimetry().CalculateCQS901(ref wavelengths, ref spectrum));

        var list = new InteropArrayList();
        list.Add("first");
        list.Add(42);
        // The indexer is reached through IMyCollectionInterface, so [1] gives 42, the second item
        // added; Cast<object> enumerates both items.
        Show("InteropArrayList", ((IMyCollectionInterface)list)[1] + "; " + string.Join(", ", list.Cast<object>()));
        var o = new MyObject();
        o.Value2 = "set";
        Show("MyObject", o.Value1 + ", " + o.Value2);
        Show("GenericObj.KleinerTest(21)", new SYREREX.GenericObj().KleinerTest(21));
        return 0;
    }
}
