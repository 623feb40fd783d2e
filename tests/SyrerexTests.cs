/*
 * Checks the catalogue and factories of SYREREXSystem without hardware. It covers which names are
 * listed as devices or as sensors, that CreateTemperatureSensor refuses sensors that are not
 * temperature sensors, that Range keeps its bounds, and which error code a failed connect leaves.
 */
using System;
using SYREREX;
using Xunit;

namespace Tests
{
    public class SyrerexTests
    {
        [Fact]
        public void SupportedDevicesAndSensorsListZaldedexTypes()
        {
            var system = new SYREREXSystem();
            Assert.Contains("PwmMux", system.SupportedDevices);
            Assert.Contains("TFLCD20x4", system.SupportedDevices);
            Assert.Contains("B520", system.SupportedSensors);
            Assert.Contains("TFPTC", system.SupportedSensors);
            // Sensors form a separate list: PwmMux is a device but not a sensor.
            Assert.DoesNotContain("PwmMux", system.SupportedSensors);
        }

        [Fact]
        public void CreateTemperatureSensorTakesOnlyTemperatureSensors()
        {
            var system = new SYREREXSystem();
            Assert.Throws<ArgumentException>(() => system.CreateTemperatureSensor("B520"));
            Assert.Equal("TFPTC", system.CreateTemperatureSensor("TFPTC").DeviceType);
        }

        [Fact]
        public void RangeReadsBackMinAndMax()
        {
            var range = new SYREREXSystem().Range(1, 5);
            Assert.Equal(1f, range.Min);
            Assert.Equal(5f, range.Max);
        }

        [Fact]
        public void ConnectThroughAnAdapterNobodyOffersSetsLastError()
        {
            var device = new SYREREXSystem().CreateDevice("GenericSerial");
            // Connect through ttyNOBODY throws, and LastError becomes DeviceSocket.
            Assert.ThrowsAny<Exception>(() => device.Connect("ttyNOBODY"));
            Assert.Equal(ErrCode.DeviceSocket, device.LastError);
        }
    }
}
