using System;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using TELRALIO;
using TELRALIO.IO;
using Xunit;

namespace Tests
{
    [Collection("Registry")]
    public class TelralioTests : IClassFixture<BrickDaemon>
    {
        private readonly BrickDaemon brickd;

        public TelralioTests(BrickDaemon brickd) { this.brickd = brickd; }

        [Fact]
        public void IOSystemListsAdapterTypesAndAvailableAdapters()
        {
            var io = new IOSystem();
            // The adapter types come back in this order, and the TF family offers exactly TF0 to
            // TF7.
            Assert.Equal(new[] { "CAN", "GPIB", "SERIAL", "TF" }, io.GetAdapterTypes());
            Assert.Equal(Enumerable.Range(0, 8).Select(i => "TF" + i), io.GetAvailableAdapter("TF"));
        }

        [Fact]
        public void CreateDeviceWrapsTheZaldedexDeviceOfThatName()
        {
            var io = new IOSystem();
            var ptc = Assert.IsType<TFPTC>(io.CreateDevice("TFPTC"));
            // The wrapper holds the matching ZALDEDEX device in its device field; an unknown name
            // throws ArgumentException.
            Assert.IsType<ZALDEDEX.IO.Tinkerforge.TFPTC>(ptc.device);
            Assert.Throws<ArgumentException>(() => io.CreateDevice("NoSuchDevice"));
        }

        [Fact]
        public void VersionIsTheAssemblysVersion()
        {
            AOVersion v = new AOSystem().Version;
            // The four fields of AOVersion must rebuild the assembly version.
            Assert.Equal(typeof(AOSystem).Assembly.GetName().Version, new Version(v.Major, v.Minor, v.Build, v.Revision));
        }

        [Fact]
        public void LoggerAfterLoggerSetupWritesThroughLog4Net()
        {
            FreshDomain.Run(LogThroughAOSystem);
            string log = File.ReadAllText(Path.Combine(Path.GetTempPath(), "telralio-test.log"));
            foreach (string line in new[] { "DEBUG Script a debug line", "INFO Script hello from a script", "WARN Script a warning", "ERROR Script an error" })
                Assert.Contains(line, log);
        }

        private static void LogThroughAOSystem()
        {
            string log = Path.Combine(Path.GetTempPath(), "telralio-test.log");
            var system = new AOSystem();
            system.LoggerSetup(FreshDomain.Log4NetConfig(log));
            TELRALIO.Logger logger = system.LoggerCreate("Script");
            // This check throws rather than asserting because the method runs inside
            // FreshDomain.Run and not as the test body.
            if (logger.Name != "Script") throw new Exception(logger.Name);
            logger.Debug("a debug line");
            logger.Info("hello from a script");
            logger.Warn("a warning");
            logger.Error("an error");
            FreshDomain.WaitForLog(log, "an error");
        }

        [Fact]
        public void TemperatureSensorsConnectAndRead()
        {
            var io = new IOSystem();
            var ptc = (TemperatureSensor)io.CreateDevice("TFPTC");
            // The daemon holds 2250 for XYZab and -1234 for tc1, which read as 22.5 and -12.34;
            // the thermocouple is compared to four decimal places.
            ptc.Connect("TF4://127.0.0.1:" + brickd.Daemon.Name + "/XYZab");
            Assert.Equal(22.5, ptc.GetValue());
            var thermocouple = (TemperatureSensor)io.CreateDevice("TFThermocouple");
            thermocouple.Connect("TF4://127.0.0.1:" + brickd.Daemon.Name + "/tc1");
            Assert.Equal(-12.34, thermocouple.GetTemperature(), 4);
            Assert.Throws<NotImplementedException>(() => io.CreateAdapter("TF4"));
        }

        [Fact]
        public void SerialAdapterBaudRateAndTFAdapter()
        {
            using (var sim = Simulator.Serial("GenericSerial"))
            {
                var serial = new SerialAdapter(sim.Name);
                serial.BaudRate = 19200;
                Assert.Equal(19200, serial.BaudRate);
            }
            // Constructing with a name yields the same instance that ZALDEDEX.IO.Adapter.Get
            // returns for that name, and a GPIB name throws InvalidCastException.
            Assert.Same(ZALDEDEX.IO.Adapter.Get("TF5"), new TF("TF5").tf);
            Assert.Throws<InvalidCastException>(() => new TF("GPIB0"));
        }

        [Fact]
        public void WindowsServiceControllerAnswersFalseWithoutAServiceManager()
        {
            WindowsServiceController service = new AOSystem().WindowsServiceControllerCreate("Spooler");
            // Both calls must answer false rather than throw.
            Assert.False(service.Start());
            Assert.False(service.Stop());
        }

        [Fact]
        public void GnuPlotAndColorimetry()
        {
            // WinBinary comes from the entry's App Path: "/opt/gp" plus "\bin\wgnuplot.exe".
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Uninstall\gnuplot_is1"))
            {
                key.SetValue("DisplayName", "gnuplot 5.2");
                key.SetValue("Inno Setup: App Path", "/opt/gp");
            }
            var plot = new TELRALIO.GnuPlot();
            Assert.Equal(@"/opt/gp\bin\wgnuplot.exe", plot.WinBinary);
            string data = Path.Combine(Path.GetTempPath(), "telralio-test.plt"), png = Path.ChangeExtension(data, "png");
            File.Delete(png);
            // After the path check, WinBinary is replaced by "gnuplot" so that the plot can
            // actually run.
            plot.WinBinary = "gnuplot";
            plot.Terminal = "png";
            plot.PltOutFile = data;
            // {1} and {2} are format slots that the plot fills. For c = {0}, g = {0, 120} and
            // values {{150, 40}}, the written file must contain "set zrange [-150:200]".
            plot.PltScript = "set output '" + png + "'\nset zrange [{2}:{1}]\nsplot $DATA with lines";
            float[] c = { 0 }, g = { 0, 120 };
            var values = new float[,] { { 150, 40 } };
            plot.Plot3d_CG("t", ref c, ref g, ref values);
            // The image may appear after Plot3d_CG returns, so the test polls up to 100 times at
            // 100 ms intervals (ten seconds).
            for (int i = 0; i < 100 && !File.Exists(png); i++) System.Threading.Thread.Sleep(100);
            Assert.Contains("set zrange [-150:200]", File.ReadAllText(data));
            Assert.True(File.Exists(png));

            double[] wavelengths = { 450, 550, 650 }, spectrum = { 0.5, 1, 0.6 }, shorter = { 1 };
            // A three-point spectrum yields the single value 70. A spectrum whose length differs
            // from the wavelengths (one point against three) throws ArgumentException.
            Assert.Equal(new[] { 70.0 }, new Colorimetry().CalculateCQS901(ref wavelengths, ref spectrum));
            Assert.Throws<ArgumentException>(() => new Colorimetry().CalculateCQS901(ref wavelengths, ref shorter));
        }

        [Fact]
        public void InteropArrayListMyObjectAndGenericObjBehaveAsWritten()
        {
            var list = new InteropArrayList();
            list.Add("a");
            list.Add(2);
            // The interface indexer returns the item at that position, and enumeration yields the
            // items in insertion order.
            Assert.Equal(2, ((IMyCollectionInterface)list)[1]);
            Assert.Equal(new object[] { "a", 2 }, list.Cast<object>());
            var o = new MyObject();
            Assert.Equal("nulo", o.Value1);
            // Value1 starts as "nulo", and KleinerTest doubles its argument: 2.5 gives 5.0.
            Assert.Equal(5.0, new SYREREX.GenericObj().KleinerTest(2.5));
        }
    }
}
