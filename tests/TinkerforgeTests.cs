using System;
using ZALDEDEX.IO;
using ZALDEDEX.IO.Tinkerforge;
using Xunit;
using Device = ZALDEDEX.IO.Device;

namespace Tests
{
    public sealed class BrickDaemon : IDisposable
    {
        /// <summary>
        /// With "--port 0" the daemon picks its own port. Each entry gives bricklet kind, UID and
        /// raw value.
        /// </summary>
        public readonly Simulator Daemon = new Simulator("stubs/brickd/brickd.py",
            "--port 0 PTC:XYZab:2250 Thermocouple:tc1:-1234 Temperature:te1:2150 Humidity:hu1:456 RotaryPoti:rp1:-42 LCD20x4:LCd:0");

        /// <summary>
        /// Stops the daemon when xUnit disposes the fixture after the class's tests.
        /// </summary>
        public void Dispose() { Daemon.Dispose(); }
    }

    /// <summary>
    /// All through adapter TF1 (the program keeps one adapter per name) on one daemon.
    /// </summary>
    public class TinkerforgeTests : IClassFixture<BrickDaemon>
    {
        private readonly BrickDaemon brickd;

        public TinkerforgeTests(BrickDaemon brickd) { this.brickd = brickd; }

        private Device Connect(string device, string uid)
        {
            Device d = Device.Create(device);
            d.Connect("TF1://127.0.0.1:" + brickd.Daemon.Name + "/" + uid);
            return d;
        }

        [Theory]
        [InlineData("TFPTC", "XYZab", "PTC Bricklet", 22.5)]
        [InlineData("TFThermocouple", "tc1", "Thermocouple Bricklet", -12.34)]
        [InlineData("TFTemperature", "te1", "Temperature Bricklet", 21.5)]
        [InlineData("TFHumidity", "hu1", "Humidity Bricklet", 45.6)]
        [InlineData("TFRotaryPoti", "rp1", "Rotary Poti Bricklet", -42)]
        public void BrickletIdentifiesAndReadsItsScaledValue(string device, string uid, string model, double value)
        {
            Device d = Connect(device, uid);
            Assert.Equal(new[] { model, "2.0.3;1.1.0" }, new[] { d.Model, d.Version });
            // The raw values scale differently. 2250 gives 22.5 and -1234 gives -12.34 (divided by
            // 100), 2150 gives 21.5, 456 gives 45.6 (divided by 10), and the poti's -42 stays -42.
            Assert.Equal(value, ((ISensor)d).ReadValue(ZALDEDEX.Units.unknown), 4);
        }

        [Fact]
        public void LcdTextReachesTheDaemon()
        {
            var lcd = (TFLCD20x4)Connect("TFLCD20x4", "LCd");
            lcd.SetText(2, 3, "Hello bricklet");
            // The daemon prints one line per LCD write, with UID, line, position and text.
            Assert.Equal("LCD LCd line 2 position 3: Hello bricklet", brickd.Daemon.ReadLine());
        }

        [Fact]
        public void BrickletsOnOneDaemonShareOneAdapter()
        {
            // Two devices on the same adapter name and daemon must get the same Adapter object.
            Assert.Same(Connect("TFPTC", "XYZab").Connection.Adapter, Connect("TFHumidity", "hu1").Connection.Adapter);
        }

        [Fact]
        public void UidTheDaemonDoesNotHoldTimesOutAndAnInvalidOneIsRefused()
        {
            Device ptc = Connect("TFPTC", "XYZab");
            int timeout = ptc.Connection.Adapter.ReadTimeout;
            // The shorter timeout makes the unknown UID "zzz" fail within 300 ms. It is restored
            // in finally because the adapter is shared with the other tests.
            ptc.Connection.Adapter.ReadTimeout = 300;
            try
            {
                Assert.Throws<TimeoutException>(() => Connect("TFPTC", "zzz"));
                // The ArgumentException for this UID arrives wrapped in TargetInvocationException.
                var e = Assert.Throws<System.Reflection.TargetInvocationException>(() => Connect("TFPTC", "l0O"));
                Assert.IsType<ArgumentException>(e.InnerException);
            }
            finally
            {
                ptc.Connection.Adapter.ReadTimeout = timeout;
            }
        }
    }
}
