using System;
using ZALDEDEX.IO;
using ZALDEDEX.IO.ELVIFEN;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The goniometer on GPIB0 of the GPIB-32 stand-in (unit 16, control unit 17).
    /// </summary>
    public class GoniometerTests
    {
        private static GOH Connect()
        {
            var g = new GOH();
            g.Connect("GPIB0", 16, 17);
            return g;
        }

        [Fact]
        public void MoveToEndsExactlyOnTargetsOnEitherSide()
        {
            GOH g = Connect();
            GoniometerUnitReading start = g.GUnit.GetReading();
            foreach (var target in new[] { new[] { start.AngleH + 12.34f, start.AngleV + 7.5f }, new[] { start.AngleH - 3.21f, start.AngleV - 4.05f } })
            {
                g.DoMoveTo(target[0], target[1]);
                GoniometerUnitReading r = g.GUnit.GetReading();
                Assert.Equal((float)Math.Round(target[0], 2), r.AngleH);
                Assert.Equal((float)Math.Round(target[1], 2), r.AngleV);
            }
        }

        [Fact]
        public void SyrerexGohMovesTheGoniometer()
        {
            var goh = new SYREREX.GOH();
            goh.Connect("GPIB0", 16, 17);
            goh.MoveTo(7.77f, -8.88f);
            goh.Disconnect();
            GoniometerUnitReading r = Connect().GUnit.GetReading();
            Assert.Equal(new[] { 7.77f, -8.88f }, new[] { r.AngleH, r.AngleV });
        }

        [Fact]
        public void MoveWithAutoSwitchOffStopsTheAxesAndFails()
        {
            GOH g = Connect();
            Environment.SetEnvironmentVariable("GPIB_AUTO", "0");
            try
            {
                Assert.False(g.CUnit.GetReading().AutoSwitch);
                var e = Assert.Throws<ZALDEDEX.IO.IOException>(() => g.DoMoveTo(g.GUnit.GetReading().AngleH + 20, 0));
                Assert.Contains("Gonio", e.Message);
                Assert.Equal((GonioStatus)0, g.GUnit.GetReading().Status);
            }
            finally
            {
                Environment.SetEnvironmentVariable("GPIB_AUTO", null);
            }
        }

        [Fact]
        public void ReadTimeoutGoesThroughTheDriversTimeoutCodes()
        {
            IAdapter gpib = Connect().GUnit.Connection.Adapter;
            foreach (var ms in new[] { new[] { 1000, 1000 }, new[] { 3000, 3000 }, new[] { 2, 1 }, new[] { 5, 3 }, new[] { int.MaxValue, 1000000 } })
            {
                gpib.ReadTimeout = ms[0];
                Assert.Equal(ms[1], gpib.ReadTimeout);
            }
        }

        [Fact]
        public void NoGoniometerUnitAtTheAddressFailsOnConnect()
        {
            var e = Assert.Throws<ZALDEDEX.IO.IOException>(() => new GOH().Connect("GPIB0", 5, 17));
            Assert.Equal("No GoniometerUnit connected", e.Message);
        }
    }
}
