/*
 * Reads a Tinkerforge thermocouple bricklet as a temperature sensor. DoRead stores the bricklet's
 * value divided by 100 in a float reading, and ReadValue returns the data of a valid reading.
 * TFUid just carries a bricklet UID string as a bus address.
 */
using ZALDEDEX;
using System;
using System.IO.Ports;

using Tinkerforge;

namespace ZALDEDEX.IO.Tinkerforge
{
    public sealed class TFThermocouple : TFBricklet<Reading<float>,global::Tinkerforge.BrickletThermocouple>, ITemperatureSensor
    {
        protected override void DoRead(ref Reading<float> reading)
        {
            // GetTemperature gives hundredths of °C, e.g. 2315 becomes 23.15f.
            reading.SetData(bricklet.GetTemperature() / 100f);
        }

        #region ISensor Members

        public Units DispUnit
        {
            get { return Units.degCelsius; }
        }

        public Range<double> DispRange
        {
            get { return new Range<double>(-210, 1800); }
        }
        public double DispResolution
        {
            get { return 0.01; }
        }

        public double ReadValue(Units unit)
        {
            return GetValidReading().Data;
        }

        #endregion    
    }

    public sealed class TFUid
        : IAddress
    {
        public readonly string Uid;
        
        public TFUid(string Uid)
        {
            this.Uid = Uid;
        }

        public override string ToString()
        {
            return this.Uid;
        }
    }
}
