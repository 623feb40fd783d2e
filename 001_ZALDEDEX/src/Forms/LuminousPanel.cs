/*
 * A container that gives a background and a color scheme to the LuminousField controls inside it,
 * and can keep a fixed width-to-height ratio. Setting ColorScheme sets the panel's own BackColor
 * from the preset and pushes the scheme to each nested field. When AspectRatio is non-zero, Height
 * is derived from Width whenever the ratio is set or the size changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ZALDEDEX.Forms {
    public class LuminousPanel : UserControl {
        private ColorScheme colorScheme;

        public LuminousPanel() {
            // Starts with the red preset's background, whatever value the colorScheme field holds.
            BackColor = LuminousField.schemes[(int)ColorScheme.Red].Back;
            this.Invalidate();
        }

        [Description("Color scheme for embedded LuminousFields")]
        [Category("Appearance"), DefaultValue(ColorScheme.Red)]
        public ColorScheme ColorScheme {
            get { return colorScheme; }
            set {
                colorScheme = value;

                // None leaves the background and the child fields unchanged.
                if (colorScheme == ColorScheme.None) {
                    return;
                }

                BackColor = LuminousField.schemes[(int)colorScheme].Back;

                // Reaches every LuminousField among the controls returned by
                // Util.GetAllChildControls, not only direct children.
                foreach (var control in Util.GetAllChildControls(this.Controls)) {
                    LuminousField field = control as LuminousField;
                    if (field != null) {
                        field.ColorScheme = colorScheme;
                    }
                }
            }
        }

        float aspectRatio;
        [Category("Layout"), DefaultValue(0.0f), Description("Specifies the aspect ratio (width÷height) of the control - 0 if any.")]
        public float AspectRatio {
            get { return aspectRatio; }
            set {
                // Negative ratios become 0, which turns the ratio constraint off.
                aspectRatio = value < 0 ? 0 : value;
                if (aspectRatio != 0f) {
                    // Rounds to the nearest pixel. For example, a width of 100 with a ratio of 1.5
                    // gives 66.67 + 0.5, truncated to 67.
                    this.Height = (int)((this.Width / aspectRatio) + 0.5f);
                }
                this.Invalidate();
            }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public override Color ForeColor {
            get { return base.ForeColor; }
            set { base.ForeColor = value; }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public override Font Font {
            get { return base.Font; }
            set { base.Font = value; }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DefaultValue(typeof(Color), "9, 0, 0")]
        public override System.Drawing.Color BackColor {
            get { return base.BackColor; }
            set { base.BackColor = value; }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public new System.Windows.Forms.RightToLeft RightToLeft {
            get { return base.RightToLeft; }
            set { base.RightToLeft = value; }
        }

        protected override void OnSizeChanged(EventArgs e) {
            if (aspectRatio != 0f) {
                // Setting Height raises another size change, but that call computes the same
                // height again, so no further change follows. The height is adjusted before
                // base.OnSizeChanged notifies others.
                this.Height = (int)((this.Width / aspectRatio) + 0.5f);
            }
            base.OnSizeChanged(e);
        }
    }
}
