// Stand-in for the vendor's Tools library (colorimetry part), which is not to be had. It is NOT the
// vendor's algorithm: each member computes its result from its inputs in the simplest way, as
// stated on it.
using System;
using System.Linq;


namespace Tools.General.Colorimetry
{
    /// <summary>
    /// A spectrum: values paired by index with ascending wavelengths (nm); the two arrays must be
    /// of equal, non-zero length.
    /// </summary>
    public class SpectralHistogram
    {
        public readonly double[] Wavelengths;
        public readonly double[] Values;

        public SpectralHistogram(double[] wavelengths, double[] values)
        {
            if (wavelengths == null || values == null || wavelengths.Length != values.Length || values.Length == 0)
                throw new ArgumentException("wavelength and value arrays must have the same, non-zero length");
            for (int i = 1; i < wavelengths.Length; i++)
                if (wavelengths[i] <= wavelengths[i - 1])
                    throw new ArgumentException("wavelengths must ascend");
            Wavelengths = wavelengths;
            Values = values;
        }
    }

    public static class ColorQualityScale
    {
        /// <summary>
        /// Stand-in: one score, 100 × mean / maximum of the spectral values (100 for an
        /// equal-energy spectrum, lower the more uneven the spectrum is).
        /// </summary>
        public static double[] CalculateCQS901(SpectralHistogram spectrum)
        {
            double max = spectrum.Values.Max();
            return new[] { max <= 0 ? 0 : 100 * spectrum.Values.Average() / max };
        }
    }

    public class CIEXYZVector
    {
        public double CIEX;
        public double CIEY;
        public double CIEZ;

        public CIEXYZVector() { }

        public CIEXYZVector(double cieX, double cieY, double cieZ)
        {
            CIEX = cieX;
            CIEY = cieY;
            CIEZ = cieZ;
        }
    }

    public static class Calculations
    {
        /// <summary>
        /// Stand-in: a tristimulus value below zero lies outside the gamut and is raised toward
        /// zero, by at most maxCorrection (0: without limit).
        /// </summary>
        public static CIEXYZVector TristimulusGamutCorrection(CIEXYZVector v, float maxCorrection)
        {
            Func<double, double> correct = x => x >= 0 ? x : maxCorrection > 0 ? System.Math.Min(0, x + maxCorrection) : 0;
            return new CIEXYZVector(correct(v.CIEX), correct(v.CIEY), correct(v.CIEZ));
        }
    }
}

namespace Tools.General.Math
{
    /// <summary>Callers import this namespace; the stand-in needs nothing in it.</summary>
    internal static class Namespace { }
}

namespace Tools.General.Validation
{
    /// <summary>Callers import this namespace; the stand-in needs nothing in it.</summary>
    internal static class Namespace { }
}
