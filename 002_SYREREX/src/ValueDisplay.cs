using ZALDEDEX;
using ZALDEDEX.Forms;

using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace SYREREX
{

    // let's make it ActiveX-compatible
    [Guid(GUIDs.COM_ValueDisplay)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [ComSourceInterfaces(typeof(IValueDisplay), typeof(IAOBase))]
    public class ValueDisplay : AOControl, IValueDisplay, IAOBase
    {
        #region winform code

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Holds all display settings; this wrapper stores none itself, so every property reads and
        /// writes straight through to it.
        /// </summary>
        private LuminousValue vd42;

        public ValueDisplay()
        {
            // Must run before any property is used, since every property dereferences vd42, which
            // is created here.
            InitializeComponent();
        }


        [EditorBrowsable(EditorBrowsableState.Never),  ComRegisterFunction()]
        public static void Register(Type t)
        {
            // Runs when the assembly is registered for COM, because of ComRegisterFunction, and
            // adds the ActiveX registration entries for this control type.
            ActiveX.RegisterControl(t, 105, OLEMISC_normal);
        }  // Register

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // Base disposal also disposes child controls, which includes vd42.
            base.Dispose(disposing);
        }
        #endregion


        #region component code

        /// <summary>
        /// Gets or sets the current value.
        /// </summary>
        public float Value { 
            get { return vd42.Value;}
            // Refresh repaints at once, so a host sees each change without calling anything else.
            set { vd42.Value = value; this.Refresh(); } 
        } // Value


        /// <summary>
        /// Gets or sets the color scheme.
        /// </summary>
        public ColorScheme ColorScheme
        {
            get { return vd42.ColorScheme;}
            set { vd42.ColorScheme = value; this.Refresh(); }
        }  // ColorScheme


        /// <summary>
        /// Gets or sets the digits.
        /// </summary>
        public int Digits {
            get { return vd42.Digits;}
            set { vd42.Digits = value; this.Refresh(); } 
        } // digits


        /// <summary>
        /// Gets or sets the fixed decimal place.
        /// </summary>
        public int FixedDecimal {
            get { return vd42.FixedDecimal;}
            set { vd42.FixedDecimal = value; this.Refresh(); } 
        } // FixedDecimal

        
        /// <summary>
        /// Gets or sets the unit.
        /// </summary>
        public Units Unit { 
            get { return vd42.Unit;}
            set { vd42.Unit = value; this.Refresh(); } 
        } // Unit

        
        /// <summary>
        /// Gets or sets a value indicating whether to [show unit].
        /// </summary>
        public bool ShowUnit { 
            get { return vd42.ShowUnit;}
            set { vd42.ShowUnit = value; this.Refresh(); } 
        } // ShowUnit

        
        /// <summary>
        /// Gets or sets the exponent.
        /// </summary>
        public Exponent ShowExponent { 
            get { return vd42.ShowExponent;}
            set { vd42.ShowExponent = value; this.Refresh(); } 
        } // ShowExponent

        
        /// <summary>
        /// Gets or sets the sign.
        /// </summary>
        public SignDrawing ShowSign { 
            get { return vd42.ShowSign;}
            set { vd42.ShowSign = value; this.Refresh(); } 
        } // ShowSign
        #endregion


        /// <summary>
        /// Called when the control is resized
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Base runs first so the new size is applied and the docked display is laid out before
            // the repaint.
            this.Refresh();
        } // OnSizeChanged

        private void InitializeComponent()
        {
            this.vd42 = new LuminousValue();
            this.SuspendLayout();
            // 
            // vd42
            // 
            this.vd42.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.vd42.Dock = DockStyle.Fill;
            this.vd42.Location = new Point(0, 0);
            this.vd42.Name = "vd42";
            this.vd42.Size = new Size(333, 156);
            this.vd42.TabIndex = 0;
            // 
            // ValueDisplay
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.vd42);
            this.Name = "ValueDisplay";
            this.Size = new Size(333, 156);
            this.ResumeLayout(false);
        }
    } // ValueDisplay
} // namespace
