// The host's part for SYREREX, a COM library: no COM host runs here, so this program creates the
// objects and calls them as a script would, and prints what comes back.
// Usage: SyrerexExample <L1009 port> <PwmMux port> <GenericSerial port> <TF URI of a PTC bricklet>
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using SYREREX;

static class Example
{
    static void Show(string what, object value)
    {
        Console.WriteLine("{0,-28} {1}", what, value is Array ? string.Join(", ", (object[])ToObjects((Array)value)) : value);
    }

    static object[] ToObjects(Array a)
    {
        var o = new object[a.Length];
        Array.Copy(a, o, a.Length);
        return o;
    }

    static void ShowReading(string what, Reading r)
    {
        Show(what, string.Format("Text=[{0}] IsValid={1} HasValue={2} Value={3} Data={4} Duration={5:0.0} ms", r.Text, r.IsValid, r.HasValue, r.HasValue ? r.Value : float.NaN, r.Data, r.Duration));
    }

    static void ShowDevice(string what, Device d)
    {
        Show(what, string.Format("DeviceType={0} Model={1} SerialNo={2} Version={3}", d.DeviceType, d.Model, d.SerialNo, d.Version));
    }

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

        system.AddPluginDirectory(Path.GetDirectoryName(exe));
        Show("SupportedDevices", system.SupportedDevices);
        Show("SupportedSensors", system.SupportedSensors);
        Range range = system.Range(0.5f, 12f);
        Show("Range", range.Min + " .. " + range.Max);

        var l1009 = new L1009();
        l1009.Connect(args[0]);
        ShowDevice("L1009", l1009);
        ShowReading("L1009.GetReading", l1009.GetReading());
        ShowReading("L1009.GetMeasurement", l1009.GetMeasurement());
        ShowReading("L1009.LastReading", l1009.LastReading);

        var mux = new PwmMux();
        mux.Connect(args[1]);
        ShowDevice("PwmMux", mux);
        float[] frequencies = { 10, 20, 30, 40, 50, 60 }, duties = { 5, 10, 15, 20, 25, 30 };
        mux.SetFrequencies(ref frequencies);
        mux.SetFrequency(5, 66.6f);
        mux.SetDutyCycles(ref duties);
        mux.SetDutyCycle(0, 99.5f);
        float[] f = new float[6], d = new float[6];
        float temperature = 0;
        mux.GetParameters(ref f, ref d, ref temperature);
        Show("PwmMux frequencies", f);
        Show("PwmMux duty cycles", d);
        Show("PwmMux temperature", temperature + " / " + mux.GetTemperature());

        Device serial = system.CreateDevice("GenericSerial");
        serial.Connect(args[2]);
        serial.Send("hello device\r");
        Show("GenericSerial Receive", serial.Receive().TrimEnd('\r'));

        TemperatureSensor ptc = system.CreateTemperatureSensor("TFPTC");
        ptc.Connect(args[3]);
        ShowDevice("TFPTC", ptc);
        Show("TFPTC.GetTemperature", ptc.GetTemperature());
        Sensor humidity = system.CreateSensor("TFHumidity");
        Show("CreateSensor", humidity.DeviceType);

        try
        {
            system.CreateDevice("B520").Connect("ttyNOBODY");
        }
        catch (Exception e)
        {
            Show("failing Connect", e.Message);
        }
        Device failing = system.CreateDevice("B520");
        try { failing.Connect("ttyNOBODY"); } catch (Exception) { }
        Show("LastError", failing.LastError);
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
        system.ObjectTest("a string");
        Show("ObjectTest", "message box shown and closed");
        Thread.Sleep(500);
        return 0;
    }
}
