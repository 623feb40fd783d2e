/*
 * Presents a Tools.LMTConversion intensity distribution to COM. The two static factories turn
 * PlaneSystemId values into the cached PlaneSystem objects from GetSystemOfPlanes. They hand those
 * objects' inner systems to the library and wrap the distribution it returns. The properties read
 * through to the wrapped distribution.
 */
#pragma warning disable 1591

using System;
using System.Runtime.InteropServices;

using Tools.LMTConversion;
using ZALDEDEX.Device;


namespace SYREREX
{
    [ComVisible(true)]
    [Guid(GUIDs.COM_IntensityDistribution)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(IIntensityDistribution))]
    public class IntensityDistribution : AOBase, IIntensityDistribution
    {
        protected readonly Tools.LMTConversion.IntensityDistribution _intensityDistribution;

        /// <summary>
        /// Leaves _intensityDistribution null, so the properties fail on objects built this way.
        /// </summary>
        protected IntensityDistribution() : base() { }

        public IntensityDistribution(Tools.LMTConversion.IntensityDistribution intensityDistribution)
            : base()
        {
            this._intensityDistribution = intensityDistribution;
        }


        /// <summary>
        /// Converts raw intensity data from the source plane system into a new distribution in the
        /// destination system. SYREREXSystem.RawConvertIntensityDistribution performs the same
        /// library call.
        /// </summary>
        public static IntensityDistribution RawConvertIntensityDistribution(ref double[,] intensities, PlaneSystemId srcSystemId, ref double[] srcPolarangles,
            ref double[] srcAzimuthangles, PlaneSystemId destSystemId)
        {
            Tools.LMTConversion.IntensityDistribution dist = Tools.LMTConversion.IntensityDistribution.RawConvertIntensityDistribution(
                intensities, PlaneSystem.GetSystemOfPlanes(srcSystemId)._system, srcPolarangles, srcAzimuthangles,
                PlaneSystem.GetSystemOfPlanes(destSystemId)._system);

            return new SYREREX.IntensityDistribution(dist);
        }



        /// <summary>
        /// Builds a distribution from the given grid in the chosen plane system;
        /// correctPolarZeroToMean is passed to the library constructor unchanged.
        /// </summary>
        public static IntensityDistribution Create(PlaneSystemId system, ref double[] azimuthAngles, ref double[] polarAngles,
            ref double[,] intensities, bool correctPolarZeroToMean)
        {
            IntensityDistribution output = new IntensityDistribution(
                new Tools.LMTConversion.IntensityDistribution(
                    PlaneSystem.GetSystemOfPlanes(system)._system, azimuthAngles, polarAngles, intensities, correctPolarZeroToMean));

            return output;
        }


        /// <summary>
        /// Each angle property builds a new wrapper on every read, around the list the wrapped
        /// distribution holds at that moment.
        /// </summary>
        public CircularAngleList PolarAngles
        {
            get { return new SYREREX.CircularAngleList(_intensityDistribution.AzimuthAngles); }
        }

        public AngleList AzimuthAngles
        {
            get { return new SYREREX.AngleList(_intensityDistribution.PolarAngles); }
        }

        public AngleList AnglesPolar
        {
            get { return new SYREREX.AngleList(_intensityDistribution.PolarAngles); }
        }

        public CircularAngleList AnglesAzimuth
        {
            get { return new SYREREX.CircularAngleList(_intensityDistribution.AzimuthAngles); }
        }

        public double[,] DIntensities
        {
            get { return _intensityDistribution.DIntensities; }
        }

        /// <summary>
        /// Flattens the library's centroid vector into a plain array through AsArray.
        /// </summary>
        public double[] CentroidVector
        {
            get { return _intensityDistribution.CentroidVector.AsArray(); }
        }

        public double[] CentroidAngles
        {
            get { return _intensityDistribution.CentroidAngles; }
        }

        public double CentroidIntensity
        {
            get { return _intensityDistribution.CentroidIntensity; }
        }

        public double TotalFlux
        {
            get { return _intensityDistribution.TotalFlux; }
        }
    }
}
