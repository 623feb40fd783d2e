/*
 * Reads a temperature bricklet and presents the value in °C over a range of −40 to 125 with a
 * resolution of 0.1.
 */
using System;
using Tinkerforge;

namespace ZALDEDEX.IO.Tinkerforge
{
	public sealed class TFTemperature : TFBricklet<Reading<float>, BrickletTemperature>, ITemperatureSensor, ISensor
  {
    #region implementing ReadingDevice<Reading<float>>
    protected override void DoRead(ref Reading<float> reading)
    {
      // The raw value is in hundredths of a degree and is converted to float before dividing. For
      // example, a raw −512 becomes −5.12 °C.
      reading.SetData((float)bricklet.GetTemperature()/100);
    }

    #endregion

    #region implementing ISensor
		public Units DispUnit			    { get { return Units.degCelsius; } }
    public Range<double> DispRange  { get { return new Range<double>(-40, 125); } }
    public double DispResolution    { get { return 0.1; } }
    /// <summary>
    /// The unit argument is ignored, and the value is always in °C.
    /// </summary>
    public double ReadValue(Units unit) { return this.GetValidReading().Data; }
    #endregion
  }
}
