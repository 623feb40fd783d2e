using System;
using System.Collections.Generic;
using ZALDEDEX.IO;
using ZALDEDEX.IO.ELVIFEN;
using Xunit;
using Device = ZALDEDEX.IO.Device;

namespace Tests
{
    public class SerialDeviceTests
    {
        private static T Connect<T>(Simulator sim, string device) where T : Device
        {
            Device d = Device.Create(device);
            d.Connect(sim.Name);
            return (T)d;
        }

        [Fact]
        public void B520IdentifiesAndMeasures()
        {
            using (var sim = Simulator.Serial("B520", "--value 1234.5 --range 5 --serial 4711"))
            {
                var b520 = Connect<B520>(sim, "B520");
                Assert.Equal(new[] { "ELVIFEN B520", "V2", "4711" }, new[] { b520.Model, b520.Version, b520.SerialNo });
                Assert.Equal(1234.5, b520.ReadValue(ZALDEDEX.Units.mcd_lx), 3);
            }
        }

        [Fact]
        public void B520OverRangeStepsItsRangeUntilTheReadingIsValid()
        {
            using (var sim = Simulator.Serial("B520", "--value 5000 --range 3"))
            {
                var b520 = Connect<B520>(sim, "B520");
                var ranges = new List<byte>();
                BisyncReading r;
                while (!(r = b520.GetReading()).IsValid && ranges.Count < 5)
                    ranges.Add(r.Range);
                Assert.Equal(new byte[] { 3, 4 }, ranges);
                Assert.Equal(5, r.Range);
                Assert.Equal(5000f, r.Value);
            }
        }

        [Fact]
        public void L1009StartsInRangeOne()
        {
            using (var sim = Simulator.Serial("L1009", "--value 0.5"))
            {
                var l1009 = Connect<L1009>(sim, "L1009");
                Assert.Equal("ELVIFEN L1009", l1009.Model);
                BisyncReading r = l1009.GetValidReading();
                Assert.Equal(new object[] { (byte)1, 0.5f }, new object[] { r.Range, r.Value });
            }
        }

        [Fact]
        public void SilentBisyncDeviceTimesOut()
        {
            using (var sim = Simulator.Serial("B520", "--range 5"))
            {
                var b520 = Connect<B520>(sim, "B520");
                sim.Signal("USR1");
                Assert.Throws<TimeoutException>(() => b520.GetReading());
            }
        }

        [Fact]
        public void PwmMuxSettingsShowInItsReadings()
        {
            using (var sim = Simulator.Serial("PwmMux", "--value 31.5"))
            {
                var mux = Connect<PwmMux>(sim, "PwmMux");
                Assert.Equal("PMS", mux.Model);
                mux.SetFrequency(new[] { 1f, 2f, 3f, 4f, 5f, 6.5f });
                mux.SetDutyCycle(2, 12.5f);
                PwmMuxData data = mux.GetValidReading().Data;
                Assert.Equal(new[] { 1f, 2f, 3f, 4f, 5f, 6.5f }, data.Frequencies);
                Assert.Equal(new[] { 50f, 50f, 12.5f, 50f, 50f, 50f }, data.Dutycycles);
                Assert.Equal(31.5f, data.Temperature);
                Assert.Throws<ArgumentOutOfRangeException>(() => mux.SetFrequency(6, 10));
            }
        }

        [Theory]
        [InlineData("FlickerUnit", "FlickerUnit", "3")]
        [InlineData("FlashUnit", null, null)]
        public void FlickerAndFlashUnitsConnectButRefuseReadings(string device, string model, string version)
        {
            using (var sim = Simulator.Serial(device, "--version 3"))
            {
                var unit = (IReadingDevice)Connect<Device>(sim, device);
                Assert.Equal(model, ((Device)unit).Model);
                Assert.Equal(version, ((Device)unit).Version);
                Assert.Throws<NotSupportedException>(() => unit.GetGenericReading());
            }
        }

        [Fact]
        public void MCU2Identifies()
        {
            using (var sim = Simulator.Serial("MCU2", "--version 1.4"))
            {
                var mcu = Connect<MCU2>(sim, "MCU2");
                Assert.Equal(new[] { "ELVIFEN-MCU2", "1.4" }, new[] { mcu.Model, mcu.Version });
            }
        }

        [Fact]
        public void PceThermometerReadsCelsius()
        {
            using (var sim = Simulator.Serial("PCE_HPT1", "--value 1234.56"))
                Assert.Equal(1234.56, Connect<ZALDEDEX.IO.PCE.PCE_HPT1>(sim, "PCE_HPT1").ReadValue(ZALDEDEX.Units.degCelsius), 2);
        }

        [Theory]
        [InlineData("BlueClino", "BlueClino 1 Addr.33", 1.5)]
        [InlineData("ClinotronicPLUS", "Wyler Typ 86 Adr.33", -2.25)]
        public void WylerInclinometersIdentifyAndMeasure(string device, string model, double angle)
        {
            using (var sim = Simulator.Serial(device, "--value " + angle.ToString(System.Globalization.CultureInfo.InvariantCulture) + " --serial 23456 --version 7"))
            {
                var clino = (ISensor)Connect<Device>(sim, device);
                Assert.Equal(new[] { model, "7", "B3456" }, new[] { ((Device)clino).Model, ((Device)clino).Version, ((Device)clino).SerialNo });
                Assert.Equal(angle, clino.ReadValue(ZALDEDEX.Units.degree), 4);
            }
        }

        [Fact]
        public void GenericSerialSendsAndReceivesRawText()
        {
            using (var sim = Simulator.Serial("GenericSerial"))
            {
                var d = Connect<GenericSerial>(sim, "GenericSerial");
                d.Send("ping\r");
                Assert.Equal("ping\r", d.Receive());
            }
        }
    }
}
