// The host's part for SYREREX, a COM library: no COM host runs here, so this program creates the
// objects and calls them as a script would, and prints what comes back.
// Usage: SyrerexExample <L1009 port> <PwmMux port> <GenericSerial port> <TF URI of a PTC bricklet>
//        <MCU2 port>
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using SYREREX;
using ColorScheme = ZALDEDEX.ColorScheme;
using Exponent = ZALDEDEX.Exponent;
using SignDrawing = ZALDEDEX.SignDrawing;
using Units = ZALDEDEX.Units;
using ZALDEDEX.Device;

static class Example
{
    /// <summary>
    /// Pads the label to 28 characters, left-aligned, and prints an array as its elements joined by
    /// ", " instead of its type name.
    /// </summary>
    static void Show(string what, object value)
    {
        Console.WriteLine("{0,-28} {1}", what, value is Array ? string.Join(", ", (object[])ToObjects((Array)value)) : value);
    }

    /// <summary>
    /// Array.Copy boxes each element, which lets a float[] or double[] be joined as objects; an
    /// array of a value type cannot be cast to object[] directly.
    /// </summary>
    static object[] ToObjects(Array a)
    {
        var o = new object[a.Length];
        Array.Copy(a, o, a.Length);
        return o;
    }

    static void ShowReading(string what, Reading r)
    {
        // Prints NaN in place of Value whenever HasValue is false, so Value is read only for
        // readings that have one.
        Show(what, string.Format("Text=[{0}] IsValid={1} HasValue={2} Value={3} Data={4} Duration={5:0.0} ms", r.Text, r.IsValid, r.HasValue, r.HasValue ? r.Value : float.NaN, r.Data, r.Duration));
    }

    static void ShowDevice(string what, Device d)
    {
        Show(what, string.Format("DeviceType={0} Model={1} SerialNo={2} Version={3}", d.DeviceType, d.Model, d.SerialNo, d.Version));
    }

    /// <summary>
    /// Builds a ValueDisplay, reads the text of its child controls named "number" and "E" (Find
    /// with true searches nested children too), then shows it in a window for four seconds.
    /// Find(...)[0] throws IndexOutOfRangeException if the display has no such control.
    /// </summary>
    static void ShowValueDisplay()
    {
        var display = new ValueDisplay { Dock = DockStyle.Fill };
        display.ColorScheme = ColorScheme.Green;
        display.Digits = 6;
        display.FixedDecimal = 2;
        display.ShowSign = SignDrawing.Always;
        display.Unit = Units.mcd_lx;
        display.ShowUnit = true;
        display.Value = 1234.567f;
        Show("ValueDisplay 1234.567", "[" + display.Controls.Find("number", true)[0].Text + "]");
        display.ShowExponent = Exponent.TwoDigitsWithSign;
        display.FixedDecimal = 3;
        display.Value = -0.000123f;
        Show("ValueDisplay -0.000123", "[" + display.Controls.Find("number", true)[0].Text + "] E [" + display.Controls.Find("E", true)[0].Text + "]");
        var form = new Form { Text = "ValueDisplay", Width = 520, Height = 200 };
        form.Controls.Add(display);
        // A WinForms timer ticks on the UI thread, so closing the form from Tick is allowed. The
        // timer starts only once the form is shown, and Application.Run returns when the form
        // closes.
        var timer = new System.Windows.Forms.Timer { Interval = 4000 };
        timer.Tick += (s, e) => form.Close();
        form.Shown += (s, e) => timer.Start();
        Application.Run(form);
    }

    /// <summary>
    /// An HTTP error such as 404 becomes the exception's message, so a missing file is printed
    /// rather than ending the program.
    /// </summary>
    static string Get(string url)
    {
        try { return new WebClient().DownloadString(url); }
        catch (WebException e) { return e.Message; }
    }

    static void ShowWebControl()
    {
        // Port 0 makes the system pick a free port; the listener is started and stopped only to
        // learn that number, which WebControl then binds.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        // The root holds an index.html, so "/" has a page to return while "/missing.txt" has none.
        string root = Path.Combine(Path.GetTempPath(), "syrerex-www");
        Directory.CreateDirectory(root);
        File.WriteAllText(Path.Combine(root, "index.html"), "<h1>SYREREX WebControl</h1>");
        var web = new WebControl { HttpPort = port, Prefix = "127.0.0.1", DocumentRoot = root };
        string url = "http://127.0.0.1:" + port;
        web.Run();
        Show("WebControl /", Get(url + "/"));
        Show("WebControl /missing.txt", Get(url + "/missing.txt"));
        // This request runs before any VBAXTestResponse handler is added, and the brackets make an
        // empty reply visible.
        Show("WebControl /AXTest/ (none)", "[" + Get(url + "/AXTest/x?a=1") + "]");
        // The handler appends each key=value pair and a semicolon to response, so keys device and
        // value with B520 and 12.5 would give "device=B520;value=12.5;".
        web.VBAXTestResponse += (ref string[] keys, ref string[] values, ref string response) =>
        {
            for (int i = 0; i < keys.Length; i++) response += keys[i] + "=" + values[i] + ";";
        };
        Show("WebControl /AXTest/", Get(url + "/AXTest/x?device=B520&value=12.5"));
        web.Stop();
    }

    static void PlotWithGnuPlot()
    {
        // The host's part on Mono: the registry entry that gnuplot's installer makes on Windows.
        using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Uninstall\gnuplot_is1"))
        {
            key.SetValue("DisplayName", "gnuplot 5.4 patchlevel 4");
            key.SetValue("Inno Setup: App Path", "/usr");
        }
        var plot = new GnuPlot();
        // Shows the binary GnuPlot located by itself after the registry entry above was written,
        // before the path is set by hand.
        Show("GnuPlot.WinBinary found", plot.WinBinary);
        plot.WinBinary = "/usr/bin/gnuplot";
        plot.Terminal = "png size 640,480";
        float[] c = { 0, 90, 180, 270 }, g = { 0, 30, 60, 90 };
        var values = new float[4, 4];
        for (int i = 0; i < 4; i++)
            for (int j = 0; j < 4; j++)
                values[i, j] = 100 * (float)Math.Cos(g[j] * Math.PI / 180) + 10 * i;
        foreach (string name in new[] { "Plot3d_CG", "Plot3d_CG_manualMax" })
        {
            string png = Path.Combine(Path.GetTempPath(), "syrerex-" + name + ".png");
            // The old PNG is deleted first, so the wait below succeeds only on this run's output.
            File.Delete(png);
            plot.PltOutFile = Path.Combine(Path.GetTempPath(), "syrerex-" + name + ".plt");
            // GnuPlot fills in the {0}, {1} and {2} placeholders; by the script, {0} is the title,
            // {2} is the low end of zrange and {1} is the high end.
            plot.PltScript = "set output '" + png + "'\nset title '{0}'\nset zrange [{2}:{1}]\nsplot $DATA with lines title 'I(C,G)'";
            if (name == "Plot3d_CG")
                plot.Plot3d_CG("Intensity", ref c, ref g, ref values);
            else
                plot.Plot3d_CG_manualMax("Intensity", ref c, ref g, ref values, -50, 200);
            // Polls at most 100 × 100 ms = 10 s for a non-empty PNG, then waits 300 ms more; if
            // none appears, "missing" is printed rather than an error.
            for (int i = 0; i < 100 && !(File.Exists(png) && new FileInfo(png).Length > 0); i++) Thread.Sleep(100);
            Thread.Sleep(300);
            Show("GnuPlot " + name, png + " (" + (File.Exists(png) ? new FileInfo(png).Length + " bytes" : "missing") + ")");
        }
    }

    static void Calculate(SYREREXSystem system)
    {
        double[] wavelengths = { 400, 450, 500, 550, 600, 650, 700 }, spectrum = { 0.2, 0.6, 0.9, 1.0, 0.8, 0.5, 0.3 };
        Show("CalculateCQS901", system.CalculateCQS901(ref wavelengths, ref spectrum));
        Show("Colorimetry.CalculateCQS901", new Colorimetry().CalculateCQS901(ref wavelengths, ref spectrum));
        CIEXYZVector v = system.CreateCIEXYZVector(-0.25, 0.5, 1.5);
        Show("CIEXYZVector", v.CIEX + ", " + v.CIEY + ", " + v.CIEZ);
        CIEXYZVector c = system.TristimulusGamutCorrectionOfVector(v, 0.1f);
        Show("...GamutCorrectionOfVector", c.CIEX + ", " + c.CIEY + ", " + c.CIEZ);
        c = system.TristimulusGamutCorrection(-0.25, 0.5, 1.5, 0);
        Show("TristimulusGamutCorrection", c.CIEX + ", " + c.CIEY + ", " + c.CIEZ);

        // Rows of grid follow azimuth and columns follow polar (3 × 5), e.g. grid[1,2] = 50 at
        // azimuth 90 and polar 60.
        double[] azimuth = { 0, 90, 180 }, polar = { 0, 30, 60, 90, 120 };
        double[,] grid = { { 100, 90, 60, 20, 5 }, { 100, 80, 50, 10, 0 }, { 100, 85, 55, 15, 2 } };
        IntensityDistribution d = system.CreateIntensityDistribution(PlaneSystemId.CGamma, ref azimuth, ref polar, ref grid, true);
        // The cast gives both tuples the type Tuple<string, AngleList>, so the implicitly typed
        // array has one element type.
        foreach (var list in new[] { Tuple.Create("AnglesAzimuth", (AngleList)d.AnglesAzimuth), Tuple.Create("AnglesPolar", d.AnglesPolar) })
            Show(list.Item1, string.Format("Count={0} Min={1} Max={2} Mean={3:0.###} Equidistant={4} StepSize={5} [{6}]", list.Item2.Count, list.Item2.Min, list.Item2.Max, list.Item2.Mean, list.Item2.Equidistant, list.Item2.StepSize, string.Join(" ", list.Item2.AngleArray)));
        Show("DIntensities[1,*]", Enumerable.Range(0, 5).Select(i => d.DIntensities[1, i]).ToArray());
        Show("CentroidVector", d.CentroidVector.Select(x => x.ToString("0.###")).ToArray());
        Show("CentroidAngles", d.CentroidAngles.Select(x => x.ToString("0.##")).ToArray());
        Show("CentroidIntensity", d.CentroidIntensity);
        Show("TotalFlux", d.TotalFlux.ToString("0.##"));
        // Unlike CreateIntensityDistribution, this call takes the polar angles before the azimuth
        // angles.
        double[,] converted = system.ConvertSystemOfPlanes(ref grid, PlaneSystemId.CGamma, ref polar, ref azimuth, PlaneSystemId.AAlpha, 30, 120, true);
        Show("ConvertSystemOfPlanes C-G>A-a", Enumerable.Range(0, converted.GetLength(1)).Select(i => converted[0, i].ToString("0.#")).ToArray());
        IntensityDistribution raw = system.RawConvertIntensityDistribution(ref grid, PlaneSystemId.BBeta, ref polar, ref azimuth, PlaneSystemId.BBeta);
        Show("RawConvert B-b>B-b flux", raw.TotalFlux.ToString("0.##"));
        // Each of these two conversions sits in its own try, so an exception is printed (the
        // message here, the type name below) and the program goes on.
        try { system.RawConvertIntensityDistribution(ref grid, PlaneSystemId.CGamma, ref polar, ref azimuth, PlaneSystemId.LV); }
        catch (Exception e) { Show("RawConvert C-G>LV", e.Message); }
        try { system.ConvertSystemOfPlanes(ref grid, PlaneSystemId.VH, ref polar, ref azimuth, PlaneSystemId.XY, 30, 120, false); }
        catch (Exception e) { Show("ConvertSystemOfPlanes VH>XY", e.GetType().Name); }
    }

    /// <summary>
    /// Marks the main thread as a single-threaded apartment, which the WinForms windows and message
    /// box used below expect.
    /// </summary>
    [STAThread]
    static int Main(string[] args)
    {
        var system = new SYREREXSystem();
        string exe = typeof(Example).Assembly.Location;
        system.SetupLog4Net(exe + ".config");
        Show("Version", system.Version);
        Show("VersionStr", system.VersionStr);
        Show("Product", system.Product);

        Logger logger = system.CreateLogger("Example");
        logger.Debug("a debug line");
        logger.Info("an info line");
        logger.Warn("a warning");
        logger.Error("an error");
        logger.Fatal("a fatal error");
        Show("Logger", "five lines to " + Path.Combine(Path.GetDirectoryName(exe), "SyrerexExample.log"));

        // The directory is added before SupportedDevices and SupportedSensors are read, so both
        // lists are taken with the program's own directory already known as a plugin directory.
        system.AddPluginDirectory(Path.GetDirectoryName(exe));
        Show("SupportedDevices", system.SupportedDevices);
        Show("SupportedSensors", system.SupportedSensors);
        Range range = system.Range(0.5f, 12f);
        Show("Range", range.Min + " .. " + range.Max);

        var l1009 = new L1009();
        // args[0] to args[4] are read without checks, so fewer than five arguments ends the
        // program with IndexOutOfRangeException at the first missing one.
        l1009.Connect(args[0]);
        ShowDevice("L1009", l1009);
        ShowReading("L1009.GetReading", l1009.GetReading());
        ShowReading("L1009.GetMeasurement", l1009.GetMeasurement());
        ShowReading("L1009.LastReading", l1009.LastReading);

        var mux = new PwmMux();
        mux.Connect(args[1]);
        ShowDevice("PwmMux", mux);
        // There are six channels, indexes 0 to 5. After the bulk calls, SetFrequency replaces only
        // channel 5's frequency and SetDutyCycle only channel 0's duty cycle.
        float[] frequencies = { 10, 20, 30, 40, 50, 60 }, duties = { 5, 10, 15, 20, 25, 30 };
        mux.SetFrequencies(ref frequencies);
        mux.SetFrequency(5, 66.6f);
        mux.SetDutyCycles(ref duties);
        mux.SetDutyCycle(0, 99.5f);
        // The arrays are sized to six beforehand and passed by ref for GetParameters to fill.
        float[] f = new float[6], d = new float[6];
        float temperature = 0;
        mux.GetParameters(ref f, ref d, ref temperature);
        Show("PwmMux frequencies", f);
        Show("PwmMux duty cycles", d);
        Show("PwmMux temperature", temperature + " / " + mux.GetTemperature());

        Device serial = system.CreateDevice("GenericSerial");
        serial.Connect(args[2]);
        // The message ends in a carriage return, and TrimEnd strips any trailing ones from the
        // reply before printing.
        serial.Send("hello device\r");
        Show("GenericSerial Receive", serial.Receive().TrimEnd('\r'));

        TemperatureSensor ptc = system.CreateTemperatureSensor("TFPTC");
        ptc.Connect(args[3]);
        ShowDevice("TFPTC", ptc);
        Show("TFPTC.GetTemperature", ptc.GetTemperature());
        // The sensor is created but never connected; only its DeviceType is printed.
        Sensor humidity = system.CreateSensor("TFHumidity");
        Show("CreateSensor", humidity.DeviceType);

        try
        {
            // Connect cannot open "ttyNOBODY". The first attempt prints the exception's message,
            // and the second swallows it so LastError can show what the device kept.
            system.CreateDevice("B520").Connect("ttyNOBODY");
        }
        catch (Exception e)
        {
            Show("failing Connect", e.Message);
        }
        Device failing = system.CreateDevice("B520");
        try { failing.Connect("ttyNOBODY"); } catch (Exception) { }
        Show("LastError", failing.LastError);
        // Caught here so that both the message and the LastError it leaves behind can be printed.
        try { failing.ThrowException("thrown by the script", ErrCode.Arg); } catch (Exception e) { Show("ThrowException", e.Message + ", LastError " + failing.LastError); }
        failing.HelpLink = "help.chm";
        Show("HelpLink", failing.HelpLink);
        Show("Properties", failing.Properties.Length + " properties, GetProperty(x) = " + failing.GetProperty("x"));
        failing.SetProperty("x", 1);

        var goh = new GOH();
        goh.Connect("GPIB0", 16, 17);
        goh.MoveTo(12.5f, 33.25f);
        Show("GOH.MoveTo", "at 12.5, 33.25");
        goh.Disconnect();

        // ObjectTest shows a message box; as a user would, this host closes it after a moment.
        new Thread(() => { Thread.Sleep(1500); foreach (Form form in Application.OpenForms.Cast<Form>().ToArray()) form.Invoke((Action)form.Close); }) { IsBackground = true }.Start();
        // ObjectTest blocks until its box closes. The thread started just above closes every open
        // form after 1.5 s; it copies OpenForms first, since closing a form changes that
        // collection, and calls Close through Invoke on each form's own thread. As a background
        // thread it does not keep the process alive.
        system.ObjectTest("a string");
        Show("ObjectTest", "message box shown and closed");
        Thread.Sleep(500);

        ShowValueDisplay();
        ShowWebControl();

        var mcu = new MCUControl();
        mcu.Connect(args[4]);
        foreach (string text in new[] { "DIS:CLR", "\x1b=  H1s  255,128,050 090 045", "\x1b= !H=   12,50  V=   -3,25 ", "\x1b= !Hello", "\x1b= \x1aMessage", "\x1bX" })
        {
            mcu.SendTeleControlStr(text);
            // ESC and SUB are written as <ESC> and <SUB> so the printed line shows the control
            // characters.
            Show("MCUControl sent", "[" + text.Replace("\x1b", "<ESC>").Replace("\x1a", "<SUB>") + "]");
        }
        mcu.Disconnect();

        PlotWithGnuPlot();
        Calculate(system);
        return 0;
    }
}
