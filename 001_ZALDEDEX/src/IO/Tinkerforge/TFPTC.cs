/*
 * Reads temperature from a PTC bricklet and presents it in °C over a range of −246 to 849 with a
 * resolution of 1/32.
 */
using System;
using Tinkerforge;

namespace ZALDEDEX.IO.Tinkerforge
{
	public sealed class TFPTC: TFBricklet<Reading<float>, BrickletPTC>, ITemperatureSensor
  {
    #region implementing ReadingDevice<Reading<float>>
    protected override void DoRead(ref Reading<float> reading)
    {
      // The raw value is in hundredths of a degree, so a raw 2345 is stored as 23.45 °C.
      reading.SetData(bricklet.GetTemperature()/100f);
    }
    #endregion

    #region implementing ISensor
		public Units DispUnit			    { get { return Units.degCelsius; } }
    public Range<double> DispRange  { get { return new Range<double>(-246, 849); } }
    public double DispResolution    { get { return 1.0/32.0; } }
    /// <summary>
    /// The unit argument is ignored, and the value is always in °C.
    /// </summary>
    public double ReadValue(Units unit) { return this.GetValidReading().Data; }
    #endregion
  }
}
