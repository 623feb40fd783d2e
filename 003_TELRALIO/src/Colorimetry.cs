/*
 * Exposes one colour-quality calculation to COM: the wavelength and spectral arrays are paired
 * into a spectral histogram and passed to the general tools' CQS901 routine, whose array result is
 * returned unchanged.
 */
using System;
using System.Runtime.InteropServices;
using TELRALIO;

using ToolsGeneralC = Tools.General.Colorimetry;

namespace TELRALIO
{
    [Guid(GUIDs.COMC_Colorimetry)]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class Colorimetry : Base
    {
        /// <summary>
        /// Berechnung nachCQS901.
        /// </summary>
        public double[] CalculateCQS901(ref double[] wavelengthValues, ref double[] spectralValues)
        {
            return ToolsGeneralC.ColorQualityScale.CalculateCQS901(new ToolsGeneralC.SpectralHistogram(wavelengthValues, spectralValues));
        }
    }
}
