/*
 * Renders a float into a row of display fields laid out in a four-column table: the mantissa, a
 * times-ten glyph, a raised exponent and a unit. Each appearance property stores its value and
 * then either rebuilds the column widths through SetLayout or re-runs the Value setter. SetLayout
 * itself ends by re-running Value, so the last assigned value is redrawn with the current
 * settings. The Value setter splits the number into significant digits and a decimal exponent,
 * formats it for the chosen mode, and shows dashes when it does not fit.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;

namespace ZALDEDEX.Forms
{
    public class LuminousValue : LuminousPanel
    {
        private const int DEFAULT_Digits = 5;
        private int digits = DEFAULT_Digits;
        private int fixedDecimal = 2;

        private SignDrawing showSign;
        private Exponent showExponent;
        private bool showUnit;
        private float val;

        private IContainer components;
        /// <summary>
        /// Placed in the lower row of the exponent column, under E, so E only takes the upper half
        /// of that column.
        /// </summary>
        private LuminousField unused;
        private LuminousField unit;
        private LuminousField E;
        private LuminousField times10;
        private LuminousField number;
        internal TableLayoutPanel layoutPanel;

        public LuminousValue()
        {
            InitializeComponent();
            ColorScheme = ColorScheme.Red;
        }

        /// <summary>
        /// Sizes each column in proportion to the digit cells it holds: the mantissa plus its sign
        /// cell, one cell for times10, half a cell per exponent position, and a fixed weight for
        /// the unit. Hidden columns get absolute width 0. Example: 5 digits, sign shown, exponent
        /// 0x12, no unit gives 6 + 1 + 1.5 = 8.5, so the columns get about 70.6 %, 11.8 % and 17.6
        /// %.
        /// </summary>
        private void SetLayout()
        {
            layoutPanel.SuspendLayout();
            int digits = number.BackgroundDigits = this.digits + (showSign == SignDrawing.Never ? 0 : 1);
            // The Exponent value packs two counts: the high nibble adds positions for a minus sign
            // and the low nibble is the number of exponent digits, so 0x12 gives 3 background
            // digits.
            E.BackgroundDigits = showExponent == Exponent.None ? 0 : ((int)showExponent >> 4) + ((int)showExponent & 0xf);
            float expDigits = 0.5f * E.BackgroundDigits;
            float widthRefDigits = digits + (ShowExponent == Exponent.None ? 0 : 1) + expDigits + (showUnit ? 1.4432989f : 0);

            layoutPanel.ColumnStyles[0] = new ColumnStyle(SizeType.Percent, 100.0f * digits / widthRefDigits);
            times10.Visible = showExponent != Exponent.None;
            E.Visible = showExponent != Exponent.None;
            if (E.Visible)
            {
                layoutPanel.ColumnStyles[1] = new ColumnStyle(SizeType.Percent, 100.0f / widthRefDigits);
                layoutPanel.ColumnStyles[2] = new ColumnStyle(SizeType.Percent, 100.0f * expDigits / widthRefDigits);
            }
            else
            {
                layoutPanel.ColumnStyles[1] = new ColumnStyle(SizeType.Absolute, 0);
                layoutPanel.ColumnStyles[2] = new ColumnStyle(SizeType.Absolute, 0);
            }
            unit.Visible = showUnit;
            if (showUnit)
                layoutPanel.ColumnStyles[3] = new ColumnStyle(SizeType.Percent, 100.0f * 1.4432989f / widthRefDigits);
            else
                layoutPanel.ColumnStyles[3] = new ColumnStyle(SizeType.Absolute, 0);
            // Re-renders the stored value so the text matches the new cell counts before the
            // layout resumes.
            Value = val;
            layoutPanel.ResumeLayout(true);
        }

        #region Properties
        /* We don't want these properties to be seen */

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new Image BackgroundImage { get { return base.BackgroundImage; } set { base.BackgroundImage = value; } }
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new ImageLayout BackgroundImageLayout { get { return base.BackgroundImageLayout; } set { base.BackgroundImageLayout = value; } }
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new RightToLeft RightToLeft { get { return base.RightToLeft; } set { base.RightToLeft = value; } }


        [Category("Appearance")]
        [Description("Specifies the number of (significant) digits to be displayed (1 to 15)")]
        [DefaultValue(DEFAULT_Digits)]
        public int Digits
        {
            get { return digits; }
            set
            {
                // Out-of-range input is clamped rather than rejected, so 0 becomes 1 and 20
                // becomes 15.
                digits = value < 1 ? 1 : value > 15 ? 15 : value;
                SetLayout();
            }
        }

        [Category("Appearance")]
        [Description("The number of digits after decimal point (-1 if unknown)")]
        [DefaultValue(2)]
        public int FixedDecimal
        {
            get { return fixedDecimal; }
            set
            {
                // Clamped against the current digits. Only the text changes, so Value is re-run
                // without SetLayout.
                fixedDecimal = value < -1 ? -1 : value > digits ? digits : value;
                Value = val;
            }
        }

        [Category("Appearance")]
        [Description("Specifies wether an additional position/digit for \"-\" sign is shown or not")]
        [DefaultValue(SignDrawing.OnlyNegative)]
        public SignDrawing ShowSign
        {
            get { return showSign; }
            set
            {
                showSign = value;
                SetLayout();
            }
        }

        [Category("Appearance")]
        [Description("Value indicating how an exponent is shown or not")]
        [DefaultValue(Exponent.None)]
        public Exponent ShowExponent
        {
            get { return showExponent; }
            set
            {
                showExponent = value;
                SetLayout();
            }
        }

        [Category("Appearance")]
        [Description("Flag indicating wether the unit is shown or not")]
        [DefaultValue(false)]
        public bool ShowUnit
        {
            get { return showUnit; }
            set
            {
                showUnit = value;
                SetLayout();
            }
        }

        [Category("Appearance")]
        [Description("Unit to be displayed")]
        [DefaultValue(Units.unknown)]
        public Units Unit
        {
            // The unit is kept as a single Unicode character in the unit field. The Units enum
            // value is its code point, and unknown maps to empty text.
            get { return unit.Text == string.Empty ? Units.unknown : (Units)char.ConvertToUtf32(unit.Text, 0); }
            set
            {
                unit.Text = value == Units.unknown ? "" : char.ConvertFromUtf32((int)value);
            }
        }

        [DefaultValue(0.0f)]
        [Category("Appearance")]
        [Description("The Value to be displayed")]
        public float Value
        {
            get { return val; }
            set
            {
                /* Convert the absolute value to a string. Very large or very small
                 * values come in the form m.ddddE[+|-]xx, where "m" = first digit,
                 * "dddd" = further digits, "xx" = exponent.
                 */
                string s = Math.Abs(value).ToString(CultureInfo.InvariantCulture);

                // The index just after '.', or 0 when the string has no point.
                int pointpos = s.IndexOf('.') + 1;
                int epos = s.IndexOf('E');
                // Scientific form, e.g. "1.234E-05", keeps "1234" as s and -5 as epos. From here
                // on, s holds only significant digits and epos is the power of ten of the first
                // one.
                if (epos > 0)
                {
                    string mantissaDecimals = pointpos > 0 ? s.Substring(2, epos - 2) : "";
                    epos = int.Parse(s.Substring(epos + 1), CultureInfo.InvariantCulture);
                    s = s[0] + mantissaDecimals;
                }
                else
                {
                    // For an integer string such as "123" the first digit is at 10^(length-1), so
                    // epos is 2.
                    epos = s.Length - 1;
                    if (pointpos == 2 && s[0] == '0')
                    {
                        // 0.000122 => 1.22000E-4
                        for (; s[pointpos] == '0'; pointpos++)
                            ;
                        s = s.Substring(pointpos);
                        epos = -pointpos + 1;

                    }
                    else if (pointpos > 1)
                    {
                        // 12345.160 => 1.234516E4 
                        s = s.Substring(0, pointpos - 1) + s.Substring(pointpos);
                        epos = pointpos - 2;
                    }
                }

                // Excess digits are cut off, not rounded: with 5 digits, "1234516" becomes
                // "12345".
                if (s.Length > digits)
                    s = s.Substring(0, digits);

                // Any exception in this block, whether thrown on purpose or by a negative padding
                // count below, goes to the catch and shows dashes.
                try
                {
                    if (showSign == SignDrawing.Never && value < 0)
                        throw new ArgumentOutOfRangeException();
                    if (showExponent == Exponent.None)
                    {
                        // With 5 digits and 2 decimals, 12345.16 (epos 4) is rejected here, while
                        // 123.45 (epos 2) passes.
                        if (epos + fixedDecimal > digits)
                            throw new ArgumentOutOfRangeException();
                        // Zeros fill up to the point, e.g. "5" with epos -2 becomes "005" (0.05)
                        // and "2" with epos 7 becomes "20000000".
                        if (epos < 0) { s = new string('0', -epos) + s; epos = 0; }
                        s = s.PadRight(epos + 1, '0');
                        // Insert the decimal point after the integer digits
                        s = s.Substring(0, epos + 1) + '.' + s.Substring(epos + 1);
                        if (fixedDecimal >= 0)
                        {
                            // The "#" part drops a leading zero, so 0.05 formats as ".05", which
                            // the implicit-zero step below restores. ToString also rounds to
                            // fixedDecimal places.
                            string format = "#." + new string('0', fixedDecimal);
                            s = float.Parse(s, CultureInfo.InvariantCulture).ToString(format, CultureInfo.InvariantCulture);

                            // Special case: format has not decimal point because fixedDecimal = 0
                            if (fixedDecimal == 0)
                                s += '.';
                        }

                    }
                    else
                    {
                        // Exponent mode
                        if (fixedDecimal < 0)
                            s = s[0] + "." + s.Substring(1) + new string('0', digits - s.Length);
                        else
                        {
                            // Move the decimal point to the assigned position
                            int pos = s.Length - fixedDecimal;
                            // Puts fixedDecimal digits after the point and lowers epos by the
                            // digits moved in front of it: "12345" with epos 4 and 2 decimals
                            // becomes "123.45" with epos 2.
                            if (pos >= 1)
                            {
                                s = s.Substring(0, pos) + '.' + s.Substring(pos);
                                epos -= pos - 1;
                            }
                            else if (pos < 1)
                            {
                                // Fewer digits than decimals: "12" with 4 decimals becomes
                                // ".0012", and epos rises by 3.
                                s = '.' + new string('0', -pos) + s;
                                epos -= pos - 1;
                            }
                        }

                        // Determine if we need the exponent digits and the panel to show it
                        string sign = "";
                        if (epos < 0)
                        {
                            // A negative exponent needs the sign position from the high nibble of
                            // ShowExponent; without it the value is rejected.
                            if ((int)showExponent < 16)
                                throw new ArgumentOutOfRangeException();
                            epos *= -1;
                            sign = "-";
                        }
                        // For zero, the point shifting can still move epos (0 with 2 decimals ends
                        // at epos 2), so it is reset to show 0 without a sign.
                        if (value == 0)
                        {
                            epos = 0;
                            sign = "";
                        }
                        string exp = epos.ToString(CultureInfo.InvariantCulture);
                        // The exponent may not have more characters than the low nibble allows, so
                        // 12 fails with a one-digit setting.
                        if (exp.Length > ((int)showExponent & 0xf))
                            throw new ArgumentOutOfRangeException();
                        E.Text = sign + exp;
                    }
                    // Append implicit zero to make the number convertible
                    if (s[0] == '.' && s.Length <= digits)
                        s = '0' + s;

                    // Fill to get constant number of digits (with leading spaces)
                    s = new string(' ', digits - s.Length + 1) + s;

                    // Draw the sign wether negative (+/-/ /)
                    if (showSign != SignDrawing.Never)
                        s = (value < 0 ? '-' : showSign == SignDrawing.Always && value > 0 ? '+' : ' ') + s;

                    // The padding above leaves room for digits characters plus the point. A longer
                    // text makes the space count negative, so new string throws and the catch
                    // shows dashes; 1234.5 with 5 digits and 2 decimals gives "1234.50" and ends
                    // there.
                    number.Text = s;
                }
                catch (Exception)
                {
                    // Clear the mantissa to show user that the value does not fit into the current representation settings
                    E.Text = "--";
                    // Dashes fill every background cell of the mantissa, the sign position
                    // included.
                    number.Text = new string('-', number.BackgroundDigits);
                }
                // Stored after the try, so even a value that could not be shown is kept for the
                // next redraw.
                val = value;
            }
        }

        #endregion // Properties

        #region Overrides

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion // Overrides

        /// <summary>
        /// Builds the 4-column, 2-row table. number, times10 and unit span both rows in columns 0,
        /// 1 and 3, while E sits in the upper row of column 2 with unused below it. Columns 1 to 3
        /// start at zero width.
        /// </summary>
        private void InitializeComponent()
        {
            this.layoutPanel = new TableLayoutPanel();
            this.number = new LuminousField();
            this.times10 = new LuminousField();
            this.E = new LuminousField();
            this.unit = new LuminousField();
            this.unused = new LuminousField();
            this.layoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // layoutPanel
            // 
            this.layoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.layoutPanel.ColumnCount = 4;
            this.layoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.layoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 0F));
            this.layoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 0F));
            this.layoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 0F));
            this.layoutPanel.Controls.Add(this.number, 0, 0);
            this.layoutPanel.Controls.Add(this.times10, 1, 0);
            this.layoutPanel.Controls.Add(this.E, 2, 0);
            this.layoutPanel.Controls.Add(this.unit, 3, 0);
            this.layoutPanel.Controls.Add(this.unused, 2, 1);
            this.layoutPanel.Dock = DockStyle.Fill;
            this.layoutPanel.Location = new Point(0, 0);
            this.layoutPanel.Margin = new Padding(0);
            this.layoutPanel.Name = "layoutPanel";
            this.layoutPanel.RowCount = 2;
            this.layoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.layoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.layoutPanel.Size = new Size(435, 162);
            this.layoutPanel.TabIndex = 0;
            // 
            // number
            // 
            this.number.BackColor = Color.FromArgb(9, 0, 0);
            this.number.BackgroundDigits = 6;
            this.number.Dock = DockStyle.Fill;
            this.number.Font = new Font("ELVIFEN Display", 110.7098F, FontStyle.Italic);
            this.number.Location = new Point(0, 0);
            this.number.Margin = new Padding(0);
            this.number.Name = "number";
            this.layoutPanel.SetRowSpan(this.number, 2);
            this.number.Size = new Size(435, 162);
            this.number.TabIndex = 0;
            this.number.Text = "   0.00";
            // 
            // times10
            // 
            this.times10.BackColor = Color.FromArgb(9, 0, 0);
            this.times10.BackgroundDigits = 0;
            this.times10.Dock = DockStyle.Fill;
            this.times10.Font = new Font("ELVIFEN Display", 93.55495F, FontStyle.Italic);
            this.times10.Location = new Point(435, 0);
            this.times10.Margin = new Padding(0);
            this.times10.Name = "times10";
            this.layoutPanel.SetRowSpan(this.times10, 2);
            this.times10.Size = new Size(1, 162);
            this.times10.TabIndex = 1;
            this.times10.Text = "\uE090";
            this.times10.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // E
            // 
            this.E.BackColor = Color.FromArgb(9, 0, 0);
            this.E.BackgroundDigits = 3;
            this.E.Dock = DockStyle.Fill;
            this.E.Font = new Font("ELVIFEN Display", 29.14337F, FontStyle.Italic);
            this.E.Location = new Point(435, 0);
            this.E.Margin = new Padding(0);
            this.E.Name = "E";
            this.E.Size = new Size(1, 81);
            this.E.TabIndex = 2;
            this.E.TextAlign = ContentAlignment.BottomCenter;
            // 
            // unit
            // 
            this.unit.BackColor = Color.FromArgb(9, 0, 0);
            this.unit.BackgroundDigits = 0;
            this.unit.Dock = DockStyle.Fill;
            this.unit.Font = new Font("ELVIFEN Display", 87.44522F, FontStyle.Italic);
            this.unit.Location = new Point(435, 0);
            this.unit.Margin = new Padding(0);
            this.unit.Name = "unit";
            this.layoutPanel.SetRowSpan(this.unit, 2);
            this.unit.Size = new Size(1, 162);
            this.unit.TabIndex = 3;
            // 
            // unused
            // 
            this.unused.BackColor = Color.FromArgb(9, 0, 0);
            this.unused.BackgroundDigits = 0;
            this.unused.Dock = DockStyle.Fill;
            this.unused.Font = new Font("ELVIFEN Display", 1.867733E+19F, FontStyle.Italic);
            this.unused.Location = new Point(435, 81);
            this.unused.Margin = new Padding(0);
            this.unused.Name = "unused";
            this.unused.Size = new Size(1, 81);
            this.unused.TabIndex = 4;
            // 
            // LuminousValue
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Control;
            this.Controls.Add(this.layoutPanel);
            this.Name = "LuminousValue";
            this.Size = new Size(435, 162);
            this.layoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }

}
