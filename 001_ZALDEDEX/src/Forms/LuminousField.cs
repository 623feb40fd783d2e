/*
 * Draws a segment-display style field. Behind the Text it shows a row of '░' glyphs whose length
 * is BackgroundDigits. DisplayColor bundles the four colors the painter uses, and schemes holds
 * one preset per ColorScheme value. Setting ColorScheme copies a preset into the color properties,
 * and setting any single color to a value that differs from the active preset switches the scheme
 * to None. OnPaint rescales the font until the measured string fits the control, caches that fit
 * per width and height, and positions it by TextAlign. On creation the field takes the scheme of
 * its nearest LuminousPanel ancestor.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZALDEDEX.Util;

namespace ZALDEDEX.Forms {
    /// <summary>
    /// Back fills the whole control, SegmentBack fills the rectangle behind the digits, Segment
    /// draws the '░' glyphs and the disabled text, and Fore draws enabled text.
    /// </summary>
    public struct DisplayColor {
        public Color Back;
        public Color SegmentBack;
        public Color Segment;
        public Color Fore;

        public DisplayColor(Color Back, Color SegmentBack, Color Segment, Color Fore) {
            this.Back = Back;
            this.SegmentBack = SegmentBack;
            this.Segment = Segment;
            this.Fore = Fore;
        }

        public static DisplayColor Red = new DisplayColor(Color.FromArgb(9, 0, 0), Color.FromArgb(30, 0, 5), Color.FromArgb(60, 0, 5), Color.FromArgb(211, 0, 11));
        public static DisplayColor Green = new DisplayColor(Color.FromArgb(0, 15, 0), Color.FromArgb(5, 25, 5), Color.FromArgb(11, 50, 11), Color.FromArgb(0, 255, 9));
        public static DisplayColor Amber = new DisplayColor(Color.FromArgb(8, 7, 0), Color.FromArgb(25, 20, 0), Color.FromArgb(53, 35, 0), Color.FromArgb(255, 165, 0));
        public static DisplayColor Grey = new DisplayColor(Color.FromArgb(3, 3, 3), Color.FromArgb(10, 10, 10), Color.FromArgb(40, 40, 40), Color.FromArgb(245, 245, 245));
    }

    public class LuminousField : Control {
        /// <summary>
        /// Indexed by the ColorScheme value cast to int, so its order must match the enum's
        /// numbering; ColorScheme.None is never used as an index because every lookup checks for it
        /// first.
        /// </summary>
        public static DisplayColor[] schemes = new DisplayColor[] {
            DisplayColor.Red,
            DisplayColor.Green,
            DisplayColor.Amber,
            DisplayColor.Grey
        };

        private ColorScheme colorScheme;
        private Point origin = new Point();
        private Size size;
        /// <summary>
        /// A value of -1 in last_width marks the cached fit as stale, so the next paint measures
        /// again.
        /// </summary>
        private int last_width = -1;
        private int last_height = -1;
        private ContentAlignment textAlign = ContentAlignment.MiddleRight;
        private int backgroundDigits = 5;
        private Color segmentBackColor;
        private Color segmentColor;

        public LuminousField() {
            // Double buffering is switched off when App.IsLinux reports a Unix-like platform.
            DoubleBuffered = !App.IsLinux;

            BackgroundDigits = 5;
            // The 24pt size is only a starting point; OnPaint scales it to the control.
            Font = new Font("ELVIFEN Display", 24f, FontStyle.Italic);
            // Goes through the ColorScheme setter, which assigns all four preset colors.
            this.ColorScheme = ColorScheme.Red;
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public new System.Drawing.Image BackgroundImage {
            get { return base.BackgroundImage; }
            set { base.BackgroundImage = value; }
        }
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public new System.Windows.Forms.ImageLayout BackgroundImageLayout {
            get { return base.BackgroundImageLayout; }
            set { base.BackgroundImageLayout = value; }
        }
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public new System.Windows.Forms.RightToLeft RightToLeft {
            get { return base.RightToLeft; }
            set { base.RightToLeft = value; }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public new Font Font {
            get { return base.Font; }
            set {
                base.Font = value;
                // A new font invalidates the cached fit, so the next paint measures again.
                last_width = -1;
                this.Invalidate();
            }
        }

        [DefaultValue(typeof(Color), "211,  0, 11")]
        public override Color ForeColor {
            get { return base.ForeColor; }
            set {
                base.ForeColor = value;
                // A value matching the preset keeps the scheme. For example, setting ForeColor to
                // white while the scheme is Red turns the scheme to None, but the other colors
                // keep their values.
                if (this.ColorScheme != ColorScheme.None && schemes[(int)this.ColorScheme].Fore != value) {
                    this.ColorScheme = ColorScheme.None;
                }
            }
        }

        [DefaultValue(typeof(Color), "9, 0, 0")]
        public override Color BackColor {
            get { return base.BackColor; }
            set {
                base.BackColor = value;
                if (this.ColorScheme != ColorScheme.None && schemes[(int)this.ColorScheme].Back != value) {
                    this.ColorScheme = ColorScheme.None;
                }
            }
        }

        [Description("Pre-set Fore-, Digit-, DigitSegment- and BackColor")]
        [Category("Appearance"), DefaultValue(ColorScheme.Red)]
        public ColorScheme ColorScheme {
            get { return colorScheme; }
            set {
                // None is stored first, and the return then leaves every color as it is.
                colorScheme = value;
                if (colorScheme == ColorScheme.None) {
                    return;
                }

                // Each assigned value equals the preset's entry, so none of these setters switches
                // the scheme to None.
                BackColor = schemes[(int)value].Back;
                SegmentColor = schemes[(int)value].Segment;
                SegmentBackColor = schemes[(int)value].SegmentBack;
                ForeColor = schemes[(int)value].Fore;
            }
        }

        [Description("Color of digit background.")]
        [Category("Appearance"), DefaultValue(typeof(Color), "30, 0, 5")]
        public Color SegmentBackColor {
            get { return segmentBackColor; }
            set {
                segmentBackColor = value;
                if (this.ColorScheme != ColorScheme.None && schemes[(int)this.ColorScheme].SegmentBack != value) {
                    this.ColorScheme = ColorScheme.None;
                }
                this.Invalidate();
            }
        }

        [Description("Color of the background segments.")]
        [Category("Appearance"), DefaultValue(typeof(Color), "60, 0, 5")]
        public Color SegmentColor {
            get { return segmentColor; }
            set {
                segmentColor = value;
                if (this.ColorScheme != ColorScheme.None && schemes[(int)this.ColorScheme].Segment != value) {
                    this.ColorScheme = ColorScheme.None;
                }
                this.Invalidate();
            }
        }

        [Category("Appearance"), DefaultValue(ContentAlignment.MiddleRight), Description("Determines the position of the Text within the control.")]
        public ContentAlignment TextAlign {
            get { return textAlign; }
            set {
                textAlign = value;
                last_width = -1;
                this.Invalidate();
            }
        }

        [Category("Appearance"), DefaultValue(5), Description("Specifies the number of digits to be displayed.")]
        public int BackgroundDigits {
            get { return backgroundDigits; }
            set {
                // Negative counts become 0. With 0 no glyphs are drawn, and the font is fitted to
                // Text.
                backgroundDigits = Math.Max(0, value);
                last_width = -1;
                this.Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e) {
            Graphics graphics = e.Graphics;
            using (var brush = new SolidBrush(this.BackColor))
                graphics.FillRectangle(brush, e.ClipRectangle);

            // Nothing is drawn below 5 pixels in either direction, or when there are neither
            // glyphs nor text.
            if ((Width < 5 || Height < 5) || (backgroundDigits == 0 && string.IsNullOrEmpty(Text))) {
                return;
            }

            Size constraints = new Size(int.MaxValue, int.MaxValue);
            // With 5 digits this is five '░' plus a trailing '\x2008', six characters. The same
            // trailing character is appended to Text when drawing, so both strings end alike.
            string background = backgroundDigits > 0 ? new string('░', backgroundDigits) + '\x2008' : Text;
            // The font is refitted only when the size differs from the cache or a setter has reset
            // it.
            if (Width != last_width || Height != last_height) {
                bool foundOne = false;
                // The font is divided by factor while the text is too large and multiplied while
                // either side has more than 2 pixels spare. On the first step of each new
                // direction after the first, the excess of factor over 1 is halved. Traced from
                // 24pt: too large gives 12; then room gives factor 1.5 and 18; then too large
                // gives factor 1.25 and 14.4.
                float factor = 2f;
                int i = 0;
                while (true) {
                    size = TextRenderer.MeasureText(graphics, background, Font, constraints, TextFormatFlags.NoPadding | TextFormatFlags.NoPrefix);
                    float pt = Font.SizeInPoints;
                    // Shrinking stops at 3pt, so a tiny control cannot drive the size toward zero.
                    if ((size.Width > Width || size.Height > Height) && pt > 3f) { // too large
                        if (!foundOne && i != 0) {
                            factor = 1 + (factor - 1) / 2; // half factor once per group
                        }
                        pt /= factor;
                        foundOne = true;
                    } else if ((size.Width - Width < -2 || size.Height - Height < -2)
                            && (i < 20 && factor >= 1.005f)) { // too small, enough steps, good precision
                        if (foundOne && i != 0) {
                            factor = 1 + (factor - 1) / 2; // half factor once per group
                        }
                        pt *= factor;
                        foundOne = false;
                    } else {
                        break; // good font-size
                    }
                    // The Font setter resets last_width. The cache is written only after the loop,
                    // so it still holds afterwards. A font that an earlier step made is released;
                    // the one the control had before stays with whoever set it.
                    Font old = Font;
                    Font = new Font(Font.FontFamily, pt, Font.Style, Font.Unit);
                    if (i != 0) old.Dispose();
                    ++i;
                }

                last_width = Width;
                last_height = Height;

                // The masks select the column of ContentAlignment. Left gives 0, right gives all
                // the spare width, centre gives half. For example, a width of 100 with a measured
                // width of 60 and MiddleCenter gives 20.
                origin.X = (((ushort)textAlign & (ushort)(ContentAlignment.TopLeft | ContentAlignment.MiddleLeft | ContentAlignment.BottomLeft)) != 0 ?
                    0 : (Width - size.Width) / (((ushort)textAlign & (ushort)(ContentAlignment.TopRight | ContentAlignment.MiddleRight | ContentAlignment.BottomRight)) != 0 ? 1 : 2));
                // The same rule for rows: top gives 0, bottom gives all the spare height, middle
                // gives half.
                origin.Y = (((ushort)textAlign & (ushort)(ContentAlignment.TopLeft | ContentAlignment.TopCenter | ContentAlignment.TopRight)) != 0 ?
                    0 : (Height - size.Height) / (((ushort)textAlign & (ushort)(ContentAlignment.BottomLeft | ContentAlignment.BottomCenter | ContentAlignment.BottomRight)) != 0 ? 1 : 2));
            }


            if (Enabled) {
                // The segment rectangle and the glyphs are drawn first, at the same origin, so the
                // Text in ForeColor lies on top of them.
                if (backgroundDigits > 0) {
                    using (var brush = new SolidBrush(this.SegmentBackColor))
                        graphics.FillRectangle(brush, origin.X, origin.Y, size.Width, size.Height);
                    TextRenderer.DrawText(graphics, background, Font, origin, segmentColor, TextFormatFlags.NoPadding | TextFormatFlags.NoPrefix);
                }
                TextRenderer.DrawText(graphics, Text + (backgroundDigits > 0 ? "\x2008" : ""), Font, origin, ForeColor, TextFormatFlags.NoPadding | TextFormatFlags.NoPrefix);
            } else {
                // A disabled field draws only its Text in SegmentColor, with no glyph row or
                // segment rectangle.
                TextRenderer.DrawText(graphics, Text + (backgroundDigits > 0 ? "\x2008" : ""), Font, origin, this.SegmentColor, TextFormatFlags.NoPadding | TextFormatFlags.NoPrefix);
            }
        }

        protected override void OnSizeChanged(EventArgs e) {
            base.OnSizeChanged(e);
            // A repaint after resizing refits the font, because Width or Height no longer match
            // the cache.
            this.Invalidate();
        }

        protected override void OnTextChanged(EventArgs e) {
            base.OnTextChanged(e);
            // With no background digits the fit measures Text, so a new text refits the font.
            if (backgroundDigits == 0) last_width = -1;
            this.Invalidate();
        }

        protected override void OnCreateControl() {
            base.OnCreateControl();
            var parent = this.Parent;
            // The search stops at the nearest LuminousPanel ancestor. If that panel's scheme is
            // None, the field's scheme becomes None and its colors stay.
            while (parent != null) {
                var lpanel = parent as LuminousPanel;
                if (lpanel != null) {
                    this.ColorScheme = lpanel.ColorScheme;
                    break;
                }
                parent = parent.Parent;
            }
        }
    }
}
