/*
 * Exposes a 20x4 LCD bricklet for writing text only. Its reading hook throws
 * NotSupportedException.
 */
using System;
using Tinkerforge;

namespace ZALDEDEX.IO.Tinkerforge
{
	public class TFLCD20x4: TFBricklet<Reading, BrickletLCD20x4>
	{
    #region implementing ReadingDevice<Reading>
    protected override void DoRead(ref Reading reading)
    {
      throw new NotSupportedException();
    }
    #endregion

    public void SetText(byte line, byte position, string text)
    {
      // Passes the line, column and text unchanged to the bricklet's WriteLine.
      bricklet.WriteLine(line, position, text);
    }
  }
}
