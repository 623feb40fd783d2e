using System;
using System.Collections.Generic;
using System.Linq;
using SYREREX;
using ZALDEDEX.Device;
using Xunit;

namespace Tests
{
    public class SyrerexCalculationTests
    {
        private readonly SYREREXSystem system = new SYREREXSystem();
        private double[] azimuth = { 0, 120, 240 }, polar = { 0, 30, 60, 90, 120 };
        private double[,] grid =
        {
            { 100, 90, 60, 20, 5 },
            { 100, 80, 50, 10, 0 },
            { 100, 85, 55, 15, 2 },
        };

        [Fact]
        public void CQS901TakesTheSpectrumAndRefusesMismatchedArrays()
        {
            double[] wavelengths = { 400, 500, 600, 700 }, values = { 0.5, 1, 1, 0.5 }, shorter = { 1, 2, 3 };
            Assert.Equal(new[] { 75.0 }, system.CalculateCQS901(ref wavelengths, ref values));
            Assert.Equal(new[] { 75.0 }, new Colorimetry().CalculateCQS901(ref wavelengths, ref values));
            Assert.Throws<ArgumentException>(() => system.CalculateCQS901(ref wavelengths, ref shorter));
        }

        [Fact]
        public void CIEXYZVectorAndGamutCorrection()
        {
            CIEXYZVector v = system.CreateCIEXYZVector(-0.5, 2, 3);
            Assert.Equal(new[] { -0.5, 2, 3 }, new[] { v.CIEX, v.CIEY, v.CIEZ });
            Assert.Equal(-0.3, system.TristimulusGamutCorrectionOfVector(v, 0.2f).CIEX, 6);
            v.CIEZ = -1;
            CIEXYZVector corrected = system.TristimulusGamutCorrection(v.CIEX, v.CIEY, v.CIEZ, 0);
            Assert.Equal(new[] { 0.0, 2, 0 }, new[] { corrected.CIEX, corrected.CIEY, corrected.CIEZ });
        }

        [Fact]
        public void IntensityDistributionReportsWhatItWasCreatedWith()
        {
            IntensityDistribution d = system.CreateIntensityDistribution(PlaneSystemId.CGamma, ref azimuth, ref polar, ref grid, false);
            Assert.Equal(azimuth, d.AnglesAzimuth.AngleArray);
            Assert.Equal(polar, d.AnglesPolar.AngleArray);
            Assert.Equal(new object[] { 5, 0.0, 120.0, true, 30.0 }, new object[] { d.AnglesPolar.Count, d.AnglesPolar.Min, d.AnglesPolar.Max, d.AnglesPolar.Equidistant, d.AnglesPolar.StepSize });
            Assert.Equal(new[] { 3.0, 60 }, new[] { d.AnglesAzimuth.Count, d.AnglesPolar.Mean });
            Assert.Equal(grid, d.DIntensities);
            Assert.Equal(3, d.CentroidVector.Length);
            Assert.Equal(d.CentroidVector[2] < 0 ? 1 : 0, d.CentroidAngles[0] < 90 ? 1 : 0);
            Assert.Equal(100.0, d.CentroidIntensity);
            Assert.InRange(d.TotalFlux, 100, 2 * Math.PI * 100);

            double[,] mismatched = new double[2, 5];
            Assert.Throws<ArgumentException>(() => system.CreateIntensityDistribution(PlaneSystemId.CGamma, ref azimuth, ref polar, ref mismatched, false));
        }

        [Fact]
        public void ConversionsBetweenPlaneSystems()
        {
            Assert.Equal(grid, system.ConvertSystemOfPlanes(ref grid, PlaneSystemId.CGamma, ref polar, ref azimuth, PlaneSystemId.CGamma, 30, 120, false));
            double[,] toAAlpha = system.ConvertSystemOfPlanes(ref grid, PlaneSystemId.CGamma, ref polar, ref azimuth, PlaneSystemId.AAlpha, 30, 120, false);
            Assert.Equal(new[] { 3, 5 }, new[] { toAAlpha.GetLength(0), toAAlpha.GetLength(1) });
            Assert.Equal(100, toAAlpha[0, 0]);

            Assert.Equal(polar, system.RawConvertIntensityDistribution(ref grid, PlaneSystemId.LV, ref polar, ref azimuth, PlaneSystemId.LV).AnglesPolar.AngleArray);
            Assert.Throws<InvalidOperationException>(() => system.RawConvertIntensityDistribution(ref grid, PlaneSystemId.CGamma, ref polar, ref azimuth, PlaneSystemId.BBeta));
            Assert.True(PlaneSystem.GetSystemOfPlanes(PlaneSystemId.AAlpha).CanDoRawConvert(PlaneSystem.GetSystemOfPlanes(PlaneSystemId.AAlpha)));
            Assert.False(PlaneSystem.GetSystemOfPlanes(PlaneSystemId.AAlpha).CanDoRawConvert(PlaneSystem.GetSystemOfPlanes(PlaneSystemId.CGamma)));
            Assert.Throws<KeyNotFoundException>(() => system.ConvertSystemOfPlanes(ref grid, PlaneSystemId.VH, ref polar, ref azimuth, PlaneSystemId.XY, 30, 120, false));
        }
    }
}
