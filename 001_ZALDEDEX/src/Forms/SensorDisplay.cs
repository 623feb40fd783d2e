/*
 * Wraps one LuminousValue. When a sensor is attached, it derives the display's digit count,
 * decimals, exponent mode, sign and unit from the sensor's display range and resolution. Each
 * reading is converted to float and passed to the display's Value, and connection changes toggle
 * Enabled.
 */
using System;
using System.Windows.Forms;
using ZALDEDEX.IO;
using System.ComponentModel;
using System.Drawing;

namespace ZALDEDEX.Forms
{
    /// <summary>
    /// Show measured values from the linked sensor.
    /// </summary>
    public class SensorDisplay : DeviceControl
    {
        private IContainer components;
        public LuminousValue Display;

        public SensorDisplay()
        {
            InitializeComponent();
        }

        public ISensor Sensor { get { return (ISensor)Device; } set { Device = (IDevice)value; } }

        protected override void DeviceAttached()
        {
            // Integer digits for the larger magnitude of the range: 1500 gives floor(3.176) + 1 =
            // 4. Rounding to four places first keeps an exact power of ten from falling just below
            // its integer.
            int digits = 1 + (int)Math.Floor(Math.Round(Math.Log10(Math.Max(Math.Abs(Sensor.DispRange.Min), Math.Abs(Sensor.DispRange.Max))), 4));
            // Power of ten of the resolution, clamped to 0 or below: 0.01 gives -2, and 0.05 gives
            // floor(-1.301) = -2.
            int fixedDec = (int)Math.Floor(Math.Round(Math.Log10(Sensor.DispResolution), 4));
            if (fixedDec > 0)
                fixedDec = 0;

            int mantissaDigits = digits - fixedDec; ;
            // The high nibble allows negative exponents when decimals exist, and two exponent
            // digits are used when either side exceeds nine. With fixedDec 0, Digits = 0 is
            // clamped to 1.
            if (mantissaDigits > 6)
            {
                Display.ShowExponent = (Exponent)(
                    (fixedDec < 0 ? 0x10 : 0x0) +
                    (fixedDec < -9 || digits > 9 ? 2 : 1));
                Display.FixedDecimal = -1;
                Display.Digits = -fixedDec;
            }
            else
            {
                Display.ShowExponent = Exponent.None;
                // Digits is set before FixedDecimal because FixedDecimal is clamped to the current
                // digit count.
                Display.Digits = mantissaDigits;
                Display.FixedDecimal = -fixedDec;
            }

            Display.ShowSign = Sensor.DispRange.Min < 0 ? SignDrawing.OnlyNegative : SignDrawing.Never;
            Display.Unit = Sensor.DispUnit;
            Display.ShowUnit = Display.Unit == Units.unknown ? false : true;
            Display.Enabled = Device != null && Device.Connection != null;
        }

        /// <summary>
        /// Shows the reading's number: Value where the reading has one (BisyncReading), else Data.
        /// </summary>
        protected override void OnReading(Reading reading)
        {
            var number = reading.GetType().GetProperty("Value") ?? reading.GetType().GetProperty("Data");
            float value = Convert.ToSingle(number.GetValue(reading, null));
            this.LMT42Invoke(() => Display.Value = value);
        }

        protected override void OnConnectChanged()
        { 
            Display.Enabled = Device != null && Device.Connection != null; 
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.Display = new LuminousValue();
            this.SuspendLayout();
            // 
            // Display
            // 
            this.Display.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.Display.Dock = DockStyle.Fill;
            this.Display.Enabled = false;
            this.Display.Location = new Point(0, 0);
            this.Display.Margin = new Padding(0);
            this.Display.Name = "Display";
            this.Display.Size = new Size(420, 148);
            this.Display.TabIndex = 0;
            // 
            // SensorDisplay
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Control;
            this.Controls.Add(this.Display);
            this.Margin = new Padding(0);
            this.Name = "SensorDisplay";
            this.Size = new Size(420, 148);
            this.ResumeLayout(false);
        }
    }
}
