/*
 * Reads relative humidity from a humidity bricklet and presents it as a 0–100 percent sensor with
 * 0.1 resolution.
 */
using System;
using Tinkerforge;

namespace ZALDEDEX.IO.Tinkerforge
{
	public sealed class TFHumidity: TFBricklet<Reading<float>, BrickletHumidity>, ISensor
  {
    #region implementing ReadingDevice<Reading<float>>
    protected override void DoRead(ref Reading<float> reading)
    {
      // The raw value is in tenths of a percent, so a raw 456 is stored as 45.6.
      reading.SetData(bricklet.GetHumidity() / 10f);
    }
    #endregion

    #region implementing ISensor
		public Units DispUnit			   { get { return Units.percent; } }
    public Range<double> DispRange   { get { return new Range<double>(0, 100); } }
    public double DispResolution     { get { return 0.1; } }
    /// <summary>
    /// The unit argument is ignored, and the value is always in percent.
    /// </summary>
    public double ReadValue(Units unit) { return this.GetValidReading().Data; }
    #endregion
  }
}
