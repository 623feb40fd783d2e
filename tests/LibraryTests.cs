using System;
using ZALDEDEX;
using ZALDEDEX.IO;
using Xunit;

namespace Tests
{
    public class LibraryTests
    {
        [Fact]
        public void FloatParsesDeviceNumbersWithPointAndBlanks()
        {
            Assert.Equal(1234.5f, StringUtil.Float(" +1234.50 "));
            Assert.Equal(-0.015f, StringUtil.Float("-1.5E-02"));
            Assert.Throws<FormatException>(() => StringUtil.Float("12,5x"));
        }

        [Fact]
        public void ParseQueryValueTurnsHexEscapesIntoCharacters()
        {
            Assert.Equal("PMS:IDN?\r", StringUtil.ParseQueryValue("PMS:IDN?%0D"));
            Assert.Equal("\u0010\u0002E%g", StringUtil.ParseQueryValue("%10%02E%g"));
        }

        [Fact]
        public void CreateWithUnknownDeviceNameIsRefused()
        {
            Assert.Throws<ArgumentException>(() => ZALDEDEX.IO.Device.Create("NoSuchDevice"));
            Assert.IsType<ZALDEDEX.IO.ELVIFEN.B520>(ZALDEDEX.IO.Device.Create("B520"));
        }

        [Fact]
        public void AdapterGetKeepsOneInstancePerNameWithItsCase()
        {
            Adapter tf = Adapter.Get("TF3://127.0.0.1:4223");
            Assert.IsType<ZALDEDEX.IO.Tinkerforge.TF>(tf);
            Assert.Equal("TF3", tf.Name);
            Assert.Same(tf, Adapter.Get("TF3"));
            Assert.Throws<ZALDEDEX.IO.IOException>(() => Adapter.Get("NOPE0"));
        }

        [Fact]
        public void ConnectWithAnAdapterNobodyOffersFails()
        {
            var device = ZALDEDEX.IO.Device.Create("GenericSerial");
            var e = Assert.Throws<ZALDEDEX.IO.IOException>(() => device.Connect("ttyNOPE"));
            Assert.Contains("ttyNOPE", e.Message);
            Assert.Null(device.Connection);
        }
    }
}
