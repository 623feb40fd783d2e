/*
 * Exposes a color quality scale calculation to COM. The wavelength and spectral arrays are wrapped
 * in a SpectralHistogram and passed to ColorQualityScale.CalculateCQS901.
 */
using System;
using System.Runtime.InteropServices;
using Tools.General.Colorimetry;

namespace SYREREX
{
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	[ComSourceInterfaces(typeof(IColorimetry))]
	[Guid(GUIDs.COM_Colorimetry)]
	public class Colorimetry : AOBase, IColorimetry
	{
		public double[] CalculateCQS901(ref double[] wavelengthValues,ref double[] spectralValues)
		{
			return ColorQualityScale.CalculateCQS901(new SpectralHistogram(wavelengthValues, spectralValues));
		}
	}
}
