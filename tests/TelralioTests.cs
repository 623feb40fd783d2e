using System;
using System.IO;
using System.Linq;
using TELRALIO;
using TELRALIO.IO;
using Xunit;

namespace Tests
{
    public class TelralioTests
    {
        [Fact]
        public void IOSystemListsAdapterTypesAndAvailableAdapters()
        {
            var io = new IOSystem();
            Assert.Equal(new[] { "CAN", "GPIB", "SERIAL", "TF" }, io.GetAdapterTypes());
            Assert.Equal(Enumerable.Range(0, 8).Select(i => "TF" + i), io.GetAvailableAdapter("TF"));
        }

        [Fact]
        public void CreateDeviceWrapsTheZaldedexDeviceOfThatName()
        {
            var io = new IOSystem();
            var ptc = Assert.IsType<TFPTC>(io.CreateDevice("TFPTC"));
            Assert.IsType<ZALDEDEX.IO.Tinkerforge.TFPTC>(ptc.device);
            Assert.Throws<ArgumentException>(() => io.CreateDevice("NoSuchDevice"));
        }

        [Fact]
        public void VersionIsTheAssemblysVersion()
        {
            AOVersion v = new AOSystem().Version;
            Assert.Equal(typeof(AOSystem).Assembly.GetName().Version, new Version(v.Major, v.Minor, v.Build, v.Revision));
        }

        [Fact]
        public void LoggerAfterLoggerSetupWritesThroughLog4Net()
        {
            FreshDomain.Run(LogThroughAOSystem);
            Assert.Contains("INFO Script hello from a script", File.ReadAllText(Path.Combine(Path.GetTempPath(), "telralio-test.log")));
        }

        private static void LogThroughAOSystem()
        {
            string log = Path.Combine(Path.GetTempPath(), "telralio-test.log");
            var system = new AOSystem();
            system.LoggerSetup(FreshDomain.Log4NetConfig(log));
            TELRALIO.Logger logger = system.LoggerCreate("Script");
            logger.Info("hello from a script");
            FreshDomain.WaitForLog(log, "hello from a script");
        }

        [Fact]
        public void InteropArrayListMyObjectAndGenericObjBehaveAsWritten()
        {
            var list = new InteropArrayList();
            list.Add("a");
            list.Add(2);
            Assert.Equal(2, ((IMyCollectionInterface)list)[1]);
            Assert.Equal(new object[] { "a", 2 }, list.Cast<object>());
            var o = new MyObject();
            Assert.Equal("nulo", o.Value1);
            Assert.Equal(5.0, new SYREREX.GenericObj().KleinerTest(2.5));
        }
    }
}
