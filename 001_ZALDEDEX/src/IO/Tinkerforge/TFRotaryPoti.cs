/*
 * Reads a rotary potentiometer bricklet's position and presents it as a degree sensor with a range
 * of −150 to 150 and a resolution of 0.1.
 */
using System;
using Tinkerforge;

namespace ZALDEDEX.IO.Tinkerforge
{
	public sealed class TFRotaryPoti: TFBricklet<Reading<float>, BrickletRotaryPoti>, ISensor
  {
    #region implementing ReadingDevice<Reading<float>>

    // 0.1 degree resolution
    protected override void DoRead(ref Reading<float> reading)
    {
      // The raw position is stored without any scaling, unlike the other bricklets, which divide
      // their raw values.
      reading.SetData(bricklet.GetPosition());
    }
    #endregion

    #region implementing ISensor
    public Units DispUnit { get { return Units.degree; } }
    public Range<double> DispRange { get { return new Range<double>(-150, 150); } }
    public double DispResolution { get { return 0.1; } }
    /// <summary>
    /// The unit argument is ignored, and the stored position is returned as a double.
    /// </summary>
    public double ReadValue(Units unit) { return this.GetValidReading().Data; }
    #endregion
  }
}
