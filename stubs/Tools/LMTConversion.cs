// Stand-in for the vendor's Tools library (conversion of intensity distributions between systems
// of planes), which is not to be had. It is NOT the vendor's algorithm: each system of planes maps
// its (polar, azimuth) angles in degrees to a unit direction as stated on it, and every result is
// computed from these directions in the simplest way, as stated on each member.
using System;
using System.Linq;
using MathNet.Numerics.LinearAlgebra;

namespace Tools.LMTConversion
{
    public interface ISystemOfPlanes
    {
        Vector<double> Direction(double polar, double azimuth);
        double[] Angles(Vector<double> direction);
        /// <summary>
        /// Raw conversion relabels the grid without resampling: only into the same system.
        /// </summary>
        bool CanDoRawConvert(ISystemOfPlanes target);
    }

    public abstract class SystemOfPlanes : ISystemOfPlanes
    {
        protected const double Deg = System.Math.PI / 180;
        public abstract Vector<double> Direction(double polar, double azimuth);
        public abstract double[] Angles(Vector<double> direction);
        public bool CanDoRawConvert(ISystemOfPlanes target) { return target.GetType() == GetType(); }
        protected static Vector<double> V(double x, double y, double z) { return Vector<double>.Build.DenseOfArray(new[] { x, y, z }); }
        protected static double Atan2(double y, double x) { return (System.Math.Atan2(y, x) / Deg + 360) % 360; }
    }

    /// <summary>C-γ: γ from the nadir (-z), C around the z axis: (sinγ cosC, sinγ sinC, -cosγ).</summary>
    public class CGammaSystem : SystemOfPlanes
    {
        public override Vector<double> Direction(double g, double c) { return V(System.Math.Sin(g * Deg) * System.Math.Cos(c * Deg), System.Math.Sin(g * Deg) * System.Math.Sin(c * Deg), -System.Math.Cos(g * Deg)); }
        public override double[] Angles(Vector<double> v) { return new[] { System.Math.Acos(-v[2]) / Deg, Atan2(v[1], v[0]) }; }
    }

    /// <summary>B-β: β from the nadir (-z), B around the x axis: (sinβ, cosβ sinB, -cosβ cosB).</summary>
    public class BBetaSystem : SystemOfPlanes
    {
        public override Vector<double> Direction(double b, double B) { return V(System.Math.Sin(b * Deg), System.Math.Cos(b * Deg) * System.Math.Sin(B * Deg), -System.Math.Cos(b * Deg) * System.Math.Cos(B * Deg)); }
        public override double[] Angles(Vector<double> v) { return new[] { System.Math.Asin(System.Math.Max(-1, System.Math.Min(1, v[0]))) / Deg, Atan2(v[1], -v[2]) }; }
    }

    /// <summary>A-α: α from the nadir (-z), A around the y axis: (cosα sinA, sinα, -cosα cosA).</summary>
    public class AAlphaSystem : SystemOfPlanes
    {
        public override Vector<double> Direction(double a, double A) { return V(System.Math.Cos(a * Deg) * System.Math.Sin(A * Deg), System.Math.Sin(a * Deg), -System.Math.Cos(a * Deg) * System.Math.Cos(A * Deg)); }
        public override double[] Angles(Vector<double> v) { return new[] { System.Math.Asin(System.Math.Max(-1, System.Math.Min(1, v[1]))) / Deg, Atan2(v[0], -v[2]) }; }
    }

    /// <summary>L-V: V the latitude above the horizontal plane, L the longitude: (cosV cosL, cosV sinL, sinV).</summary>
    public class LVSystem : SystemOfPlanes
    {
        public override Vector<double> Direction(double v, double l) { return V(System.Math.Cos(v * Deg) * System.Math.Cos(l * Deg), System.Math.Cos(v * Deg) * System.Math.Sin(l * Deg), System.Math.Sin(v * Deg)); }
        public override double[] Angles(Vector<double> d) { return new[] { System.Math.Asin(System.Math.Max(-1, System.Math.Min(1, d[2]))) / Deg, Atan2(d[1], d[0]) }; }
    }

    /// <summary>A list of angles in degrees, in the order given.</summary>
    public class AngleList
    {
        protected readonly double[] angles;

        public AngleList(double[] angles) { this.angles = (double[])angles.Clone(); }

        public int Count { get { return angles.Length; } }
        public double Min { get { return angles.Min(); } }
        public double Max { get { return angles.Max(); } }
        public virtual double Mean { get { return angles.Average(); } }
        /// <summary>All steps between neighbours equal (within 1e-9°).</summary>
        public bool Equidistant { get { return Enumerable.Range(1, Count - 1).All(i => System.Math.Abs(angles[i] - angles[i - 1] - StepSize) < 1e-9); } }
        /// <summary>The first step, 0 for fewer than two angles.</summary>
        public double StepSize { get { return Count < 2 ? 0 : angles[1] - angles[0]; } }
        public double[] AngleArray() { return (double[])angles.Clone(); }
    }

    /// <summary>Angles on a circle: the mean is the direction of the summed unit vectors.</summary>
    public class CircularAngleList : AngleList
    {
        public CircularAngleList(double[] angles) : base(angles) { }

        public override double Mean
        {
            get { return (System.Math.Atan2(angles.Sum(a => System.Math.Sin(a * System.Math.PI / 180)), angles.Sum(a => System.Math.Cos(a * System.Math.PI / 180))) * 180 / System.Math.PI + 360) % 360; }
        }
    }

    /// <summary>
    /// Intensities on a grid of planes (first index: azimuth, the plane) and polar angles (second
    /// index) of a system of planes.
    /// </summary>
    public class IntensityDistribution
    {
        private readonly ISystemOfPlanes system;
        private readonly double[,] intensities;

        public readonly CircularAngleList AzimuthAngles;
        public readonly AngleList PolarAngles;

        /// <param name="correctPolarZeroToMean">where the polar angle is 0 all planes meet in one
        /// direction: their values there are set to their mean</param>
        public IntensityDistribution(ISystemOfPlanes system, double[] azimuthAngles, double[] polarAngles, double[,] intensities, bool correctPolarZeroToMean)
        {
            if (intensities.GetLength(0) != azimuthAngles.Length || intensities.GetLength(1) != polarAngles.Length)
                throw new ArgumentException("intensities must be [azimuth angles, polar angles]");
            this.system = system;
            this.intensities = (double[,])intensities.Clone();
            AzimuthAngles = new CircularAngleList(azimuthAngles);
            PolarAngles = new AngleList(polarAngles);
            for (int p = 0; p < polarAngles.Length; p++)
            {
                if (!correctPolarZeroToMean || polarAngles[p] != 0) continue;
                double mean = Enumerable.Range(0, azimuthAngles.Length).Average(a => intensities[a, p]);
                for (int a = 0; a < azimuthAngles.Length; a++) this.intensities[a, p] = mean;
            }
        }

        public double[,] DIntensities { get { return (double[,])intensities.Clone(); } }

        private Vector<double> Direction(int a, int p) { return system.Direction(PolarAngles.AngleArray()[p], AzimuthAngles.AngleArray()[a]); }

        /// <summary>Σ I·d / Σ I over the grid points (d: their unit directions).</summary>
        public Vector<double> CentroidVector
        {
            get
            {
                Vector<double> sum = Vector<double>.Build.Dense(3);
                for (int a = 0; a < AzimuthAngles.Count; a++)
                    for (int p = 0; p < PolarAngles.Count; p++)
                        sum += intensities[a, p] * Direction(a, p);
                return sum / intensities.Cast<double>().Sum();
            }
        }

        /// <summary>(polar, azimuth) of the centroid direction in this system.</summary>
        public double[] CentroidAngles { get { return system.Angles(CentroidVector.Normalize(2)); } }

        /// <summary>The intensity at the grid point whose direction is nearest the centroid's.</summary>
        public double CentroidIntensity { get { return Nearest(CentroidVector.Normalize(2)); } }

        private double Nearest(Vector<double> direction)
        {
            double best = double.MinValue, value = 0;
            for (int a = 0; a < AzimuthAngles.Count; a++)
                for (int p = 0; p < PolarAngles.Count; p++)
                    if (Direction(a, p) * direction > best) { best = Direction(a, p) * direction; value = intensities[a, p]; }
            return value;
        }

        /// <summary>
        /// Σ I·ΔΩ: each grid point stands for the solid angle |∂d/∂polar × ∂d/∂azimuth| Δpolar Δazimuth
        /// (differences to its neighbours, half at the ends); the azimuth steps close the circle.
        /// </summary>
        public double TotalFlux
        {
            get
            {
                double[] pol = PolarAngles.AngleArray(), az = AzimuthAngles.AngleArray();
                double flux = 0, rad = System.Math.PI / 180, h = 1e-4;
                for (int a = 0; a < az.Length; a++)
                    for (int p = 0; p < pol.Length; p++)
                    {
                        Vector<double> d = system.Direction(pol[p], az[a]);
                        Vector<double> dp = (system.Direction(pol[p] + h, az[a]) - d) / (h * rad), da = (system.Direction(pol[p], az[a] + h) - d) / (h * rad);
                        double cross = System.Math.Sqrt(System.Math.Pow(dp[1] * da[2] - dp[2] * da[1], 2) + System.Math.Pow(dp[2] * da[0] - dp[0] * da[2], 2) + System.Math.Pow(dp[0] * da[1] - dp[1] * da[0], 2));
                        double stepP = ((p + 1 < pol.Length ? pol[p + 1] : pol[p]) - (p > 0 ? pol[p - 1] : pol[p])) / 2;
                        double stepA = az.Length < 2 ? 360 : ((((a + 1 < az.Length ? az[a + 1] : az[0] + 360) - (a > 0 ? az[a - 1] : az[az.Length - 1] - 360)) / 2) % 360 + 360) % 360;
                        flux += intensities[a, p] * cross * stepP * rad * stepA * rad;
                    }
                return flux;
            }
        }

        /// <summary>
        /// Resamples onto the target system's grid (polar angles over the source's polar range in
        /// steps of destPolarDelta, azimuth 0…360 in steps of destAzimuthDelta): each target point
        /// takes the value of the source grid point nearest its direction; with fluxCorrection the
        /// result is scaled to the source's total flux.
        /// </summary>
        public static double[,] Convert(double[,] intensities, ISystemOfPlanes source, double[] polarAngles, double[] azimuthAngles, ISystemOfPlanes target, double destPolarDelta, double destAzimuthDelta, bool fluxCorrection)
        {
            var src = new IntensityDistribution(source, azimuthAngles, polarAngles, intensities, false);
            double[] pol = Steps(polarAngles.Min(), polarAngles.Max(), destPolarDelta), az = Steps(0, 360 - destAzimuthDelta, destAzimuthDelta);
            var result = new double[az.Length, pol.Length];
            for (int a = 0; a < az.Length; a++)
                for (int p = 0; p < pol.Length; p++)
                    result[a, p] = src.Nearest(target.Direction(pol[p], az[a]));
            if (fluxCorrection)
            {
                double flux = new IntensityDistribution(target, az, pol, result, false).TotalFlux;
                if (flux != 0)
                    for (int a = 0; a < az.Length; a++)
                        for (int p = 0; p < pol.Length; p++)
                            result[a, p] *= src.TotalFlux / flux;
            }
            return result;
        }

        private static double[] Steps(double from, double to, double delta)
        {
            return Enumerable.Range(0, (int)System.Math.Floor((to - from) / delta + 1e-9) + 1).Select(i => from + i * delta).ToArray();
        }

        /// <summary>
        /// The same grid and values, labelled as the target system: only where
        /// source.CanDoRawConvert(target).
        /// </summary>
        public static IntensityDistribution RawConvertIntensityDistribution(double[,] intensities, ISystemOfPlanes source, double[] polarAngles, double[] azimuthAngles, ISystemOfPlanes target)
        {
            if (!source.CanDoRawConvert(target))
                throw new InvalidOperationException(source.GetType().Name + " can't be raw converted to " + target.GetType().Name);
            return new IntensityDistribution(target, azimuthAngles, polarAngles, intensities, false);
        }
    }
}
