/*
 * Exercises the SYREREX layer: system metadata, logging, plugin loading, concrete meters against
 * serial simulators, a temperature sensor against the shared brick daemon, and the script-facing
 * helpers of the base object and controls. Tests that set up logging or plugins do that setup
 * inside FreshDomain.Run and make their final checks outside it. Simulators are disposed by using
 * blocks. Windows that the code under test opens are closed by a helper thread or a timer, so no
 * test waits forever on them.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using SYREREX;
using Xunit;

namespace Tests
{
    /// <summary>
    /// xUnit creates one BrickDaemon for this class and passes it to the constructor for every
    /// test; only the temperature-sensor test uses it.
    /// </summary>
    public class SyrerexDeviceTests : IClassFixture<BrickDaemon>
    {
        private readonly BrickDaemon brickd;

        public SyrerexDeviceTests(BrickDaemon brickd) { this.brickd = brickd; }

        [Fact]
        public void SystemReportsVersionAndProduct()
        {
            var system = new SYREREXSystem();
            // VersionStr must be the text of the assembly's version, and Version must have four
            // parts.
            Assert.Equal(typeof(SYREREXSystem).Assembly.GetName().Version.ToString(), system.VersionStr);
            Assert.Equal(4, system.Version.Length);
            Assert.Equal("SYREREX: COM objects for light-measurement devices", system.Product);
        }

        [Fact]
        public void LoggerLevelsReachLog4Net()
        {
            // The log file is read only after Run returns. Each level must appear as level, logger
            // name and message, e.g. "WARN Script warn line".
            FreshDomain.Run(LogThroughSyrerex);
            string log = File.ReadAllText(Path.Combine(Path.GetTempPath(), "syrerex-test.log"));
            foreach (string level in new[] { "DEBUG", "INFO", "WARN", "ERROR", "FATAL" })
                Assert.Contains(level + " Script " + level.ToLower() + " line", log);
        }

        private static void LogThroughSyrerex()
        {
            string log = Path.Combine(Path.GetTempPath(), "syrerex-test.log");
            var system = new SYREREXSystem();
            system.SetupLog4Net(FreshDomain.Log4NetConfig(log));
            SYREREX.Logger logger = system.CreateLogger("Script");
            logger.Debug("debug line");
            logger.Info("info line");
            logger.Warn("warn line");
            logger.Error("error line");
            logger.Fatal("fatal line");
            // Waits until the last message reaches the file before the run ends.
            FreshDomain.WaitForLog(log, "fatal line");
        }

        [Fact]
        public void PluginDirectoryAddsItsDevices()
        {
            // Plugin.Build returns a directory that holds Plugin.dll. The directory is passed to
            // AddPlugin through the run's domain data under "data".
            string plugin = Plugin.Build();
            FreshDomain.Run(AddPlugin, plugin);
            // A plugins folder beside SYREREX.dll joins at the first AO object of a process.
            string beside = Path.Combine(Path.GetDirectoryName(ProgramRunner.Exe), "plugins");
            // The plugins folder goes next to ProgramRunner.Exe and is deleted in finally, so
            // later tests start without PluginMeter.
            Directory.CreateDirectory(beside);
            File.Copy(Path.Combine(plugin, "Plugin.dll"), Path.Combine(beside, "Plugin.dll"), true);
            // A second fresh run must list PluginMeter without any call to AddPluginDirectory.
            try { FreshDomain.Run(() => Assert.Contains("PluginMeter", new SYREREXSystem().SupportedDevices)); }
            finally { Directory.Delete(beside, true); }
        }

        private static void AddPlugin()
        {
            var system = new SYREREXSystem();
            // This check comes before the call, so the later Contains shows that
            // AddPluginDirectory added PluginMeter.
            Assert.DoesNotContain("PluginMeter", system.SupportedDevices);
            system.AddPluginDirectory((string)AppDomain.CurrentDomain.GetData("data"));
            Assert.Contains("PluginMeter", system.SupportedDevices);
        }

        [Fact]
        public void L1009MeasuresAndKeepsItsLastReading()
        {
            // The simulator answers as an L1009 with value 0.45 and serial 815; sim.Name is the
            // port given to Connect.
            using (var sim = Simulator.Serial("L1009", "--value 0.45 --serial 815"))
            {
                var l1009 = new L1009();
                l1009.Connect(sim.Name);
                Assert.Equal(new[] { "L1009", "ELVIFEN L1009", "815", "V2" }, new[] { l1009.DeviceType, l1009.Model, l1009.SerialNo, l1009.Version });
                Reading r = l1009.GetMeasurement();
                // GetMeasurement returns the very Reading object it stores as LastReading.
                Assert.Same(r, l1009.LastReading);
                Assert.True(r.IsValid && r.HasValue);
                Assert.Equal(0.45f, r.Value);
                Assert.Equal("01 0 00 0 1 0 00 1 450.000 E-03", r.Text);
                // For this device Text and Data hold the same string; Duration must lie between
                // 0.001 and 1000.
                Assert.Equal(r.Text, r.Data);
                Assert.InRange(r.Duration, 0.001f, 1000f);
            }
        }

        [Fact]
        public void TemperatureSensorTakesTheOldTinkerforgeUriForm()
        {
            // The sensor is connected with the UID before the @ and host:port after it. The
            // daemon's XYZab entry holds 2250, which reads back as 22.5 both as a double and as
            // the Reading's float.
            TemperatureSensor ptc = new SYREREXSystem().CreateTemperatureSensor("TFPTC");
            ptc.Connect("TF2://XYZab@127.0.0.1:" + brickd.Daemon.Name);
            Assert.Equal("PTC Bricklet", ptc.Model);
            Assert.Equal(22.5, ptc.GetTemperature());
            Assert.Equal(22.5f, ptc.GetReading().Value);
        }

        [Fact]
        public void PwmMuxSetsAndReadsBackItsParameters()
        {
            using (var sim = Simulator.Serial("PwmMux", "--value 36.6"))
            {
                var mux = new PwmMux();
                mux.Connect(sim.Name);
                // The array setters take six channels by ref. The single-channel calls then
                // overwrite the frequency of channel 5 with 66.6 and the duty cycle of channel 0
                // with 99.5.
                float[] frequencies = { 10, 20, 30, 40, 50, 60 }, duties = { 5, 10, 15, 20, 25, 30 };
                mux.SetFrequencies(ref frequencies);
                mux.SetFrequency(5, 66.6f);
                mux.SetDutyCycles(ref duties);
                mux.SetDutyCycle(0, 99.5f);
                float[] f = new float[6], d = new float[6];
                float temperature = 0;
                // GetParameters fills the caller's six-element arrays. The expected arrays are the
                // originals with those two entries replaced, and the temperature is the
                // simulator's 36.6.
                mux.GetParameters(ref f, ref d, ref temperature);
                Assert.Equal(new[] { 10f, 20, 30, 40, 50, 66.6f }, f);
                Assert.Equal(new[] { 99.5f, 10, 15, 20, 25, 30 }, d);
                Assert.Equal(36.6f, temperature);
                Assert.Equal(36.6f, mux.GetTemperature());
            }
        }

        [Fact]
        public void DeviceSendsAndReceives()
        {
            using (var sim = Simulator.Serial("GenericSerial"))
            {
                // The simulator echoes, so "hello\r" comes back unchanged; this generic device has
                // no reading and throws NotImplementedException.
                SYREREX.Device d = new SYREREXSystem().CreateDevice("GenericSerial");
                d.Connect(sim.Name);
                d.Send("hello\r");
                Assert.Equal("hello\r", d.Receive());
                Assert.Throws<NotImplementedException>(() => d.GetReading());
            }
        }

        [Fact]
        public void AOBaseMembersAndObjectTest()
        {
            var system = new SYREREXSystem();
            // ThrowException throws a plain Exception with the given message and stores the code
            // in LastError.
            var e = Assert.Throws<Exception>(() => system.ThrowException("from a script", ErrCode.DeviceTimeout));
            Assert.Equal("from a script", e.Message);
            Assert.Equal(ErrCode.DeviceTimeout, system.LastError);
            Assert.Empty(system.Properties);
            // With no properties set, GetProperty("any") still returns 12.4.
            Assert.Equal(12.4f, system.GetProperty("any"));

            Form box = null;
            // ObjectTest shows a window, so this thread polls Application.OpenForms every 50 ms,
            // up to 100 times (about five seconds), and closes the first form it finds.
            var closer = new Thread(() =>
            {
                for (int i = 0; i < 100 && box == null; i++, Thread.Sleep(50))
                    box = Application.OpenForms.Cast<Form>().FirstOrDefault();
                // Invoke runs Close on the thread that owns the form rather than on this helper
                // thread.
                if (box != null) box.Invoke((Action)box.Close);
            });
            closer.Start();
            system.ObjectTest("a string");
            closer.Join();
            Assert.NotNull(box);
        }

        [Fact]
        public void TabInAChildOfAnAOControlOnAFormMovesOn()
        {
            var control = new AOControl();
            TextBox a = new TextBox(), b = new TextBox();
            control.Controls.Add(a);
            control.Controls.Add(b);
            var form = new Form();
            form.Controls.Add(control);
            // The form is closed in finally, so a failed assertion leaves no window open.
            form.Show();
            try
            {
                control.ActiveControl = a;
                // A Tab key pressed in child a must make b the AOControl's active control.
                ActiveX.TabHandler(a, new KeyEventArgs(Keys.Tab));
                Assert.Same(b, control.ActiveControl);
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void SetPropertyOfAControlTakesNothing()
        {
            // SetProperty shows message boxes; as a user would, the test closes them (the timer
            // ticks in their modal loop, on this thread).
            using (var closer = new System.Windows.Forms.Timer { Interval = 300 })
            {
                // ToArray takes a copy first, because closing a form removes it from
                // Application.OpenForms during the loop.
                closer.Tick += (s, a) => { foreach (Form f in Application.OpenForms.Cast<Form>().ToArray()) f.Close(); };
                closer.Start();
                // The test passes if SetProperty returns without throwing when the value is null.
                new ValueDisplay().SetProperty("x", null);
            }
        }
    }
}
