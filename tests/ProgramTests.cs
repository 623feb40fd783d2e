using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    public class ProgramTests
    {
        [Fact]
        public void HelpShowsTitleVersionProductAndOptions()
        {
            string output;
            Assert.Equal(0, ProgramRunner.Run("--help", out output));
            Assert.Contains("ZALDEDEX command line v1.0.0.0 (ZALDEDEX)", output);
            Assert.Contains("--connection=VALUE", output);
            Assert.Contains("--measure=VALUE", output);
        }

        [Fact]
        public void ListInterfacesShowsEachAdapterTypeWithWhatIsAvailable()
        {
            string output;
            Assert.Equal(0, ProgramRunner.Run("--li", out output));
            Assert.Matches(@"\nCAN +PCANUSB\r?\n", output);
            Assert.Matches(@"\nGPIB +", output);
            Assert.Matches(@"\nSERIAL +", output);
            Assert.Matches(@"\nTF +TF0 TF1 TF2 TF3 TF4 TF5 TF6 TF7\r?\n", output);
        }

        [Fact]
        public void ListDevicesShowsEachDeviceWithItsAdapterType()
        {
            string output;
            Assert.Equal(0, ProgramRunner.Run("--ld", out output));
            Assert.Matches(@"\nB520 +SERIAL\r?\n", output);
            Assert.Matches(@"\nControlUnit +GPIB\r?\n", output);
            Assert.Matches(@"\nPwmMux +SERIAL\r?\n", output);
            Assert.Matches(@"\nTFPTC +TF\r?\n", output);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void ConsoleWithoutConnectionOrDeviceIsRefused()
        {
            string output;
            Assert.Equal(255, ProgramRunner.Run("-c -D B520", out output));
            Assert.Contains("Missing connection and/or device", output);
        }

        private static string[] Readings(string output)
        {
            return output.Split('\n').Where(l => l.StartsWith("01 0 00 0 5 0 00 1 123.450 E+01")).ToArray();
        }

        [Fact]
        public void MeasureTakesTheGivenNumberOfReadings()
        {
            using (var sim = Simulator.Serial("B520", "--range 5"))
            {
                string output;
                Assert.Equal(0, ProgramRunner.Run("-m 3 -w 200 -C " + sim.Name + " -D B520", out output));
                Assert.Equal(3, Readings(output).Length);
            }
        }

        [Fact]
        public void MeasureStopsOnceTheTimeoutHasPassed()
        {
            using (var sim = Simulator.Serial("B520", "--range 5"))
            {
                string output;
                Assert.Equal(0, ProgramRunner.Run("-m 100 -w 100 -t 500 -C " + sim.Name + " -D B520", out output));
                Assert.InRange(Readings(output).Length, 4, 7);
            }
        }

        [Fact]
        public void MeasureNeedsAReadingDeviceAndAConnection()
        {
            string output;
            Assert.Equal(255, ProgramRunner.Run("-m 2 -D B520", out output));
            Assert.Contains("Missing connection and/or device", output);
            using (var sim = Simulator.Serial("GenericSerial"))
            {
                Assert.Equal(0, ProgramRunner.Run("-m 2 -C " + sim.Name + " -D GenericSerial", out output));
                Assert.Contains("* Device is not ReadingDevice", output);
            }
        }

        [Fact]
        public void PluginDirectoryAddsItsDeviceAndAdapterTypes()
        {
            string dir = Plugin.Build();
            string output;
            Assert.Equal(0, ProgramRunner.Run("--plugins \"" + dir + "\" --li --ld", out output));
            Assert.Matches(@"\nLOOP +LOOP0\r?\n", output);
            Assert.Matches(@"\nPluginMeter +LOOP\r?\n", output);
            Directory.Delete(dir, true);
        }
    }
}
