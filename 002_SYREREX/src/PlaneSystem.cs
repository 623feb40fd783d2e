/*
 * Maps each PlaneSystemId to one shared PlaneSystem object, created on first request. The
 * conversion calls use the inner Tools.LMTConversion system that this object holds.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Tools.LMTConversion;
using ZALDEDEX.Device;

namespace SYREREX
{
    /// <summary>
    /// A class representing system of planse (enum without enum, for COM)
    /// </summary>
    [ComVisible(true)]
    [Guid(GUIDs.COM_PlaneSystem)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(IPlaneSystem))]
    public sealed class PlaneSystem : AOBase, IPlaneSystem
    {
        internal readonly Tools.LMTConversion.ISystemOfPlanes _system;

        private PlaneSystem(Tools.LMTConversion.ISystemOfPlanes system)
        {
            _system = system;
        }

        internal static PlaneSystem GetSystemOfPlanes(PlaneSystemId plane)
        {
            // The dictionary holds every known id with a null value, so the indexer finds the key
            // and the first call creates the instance. An id outside the four listed throws
            // KeyNotFoundException here.
            if (_PlaneSystems[plane] == null)
            {
                switch (plane)
                {
                    case PlaneSystemId.AAlpha: _PlaneSystems[plane] = new PlaneSystem(new Tools.LMTConversion.AAlphaSystem());
                        break;
                    case PlaneSystemId.BBeta: _PlaneSystems[plane] = new PlaneSystem(new Tools.LMTConversion.BBetaSystem());
                        break;
                    case PlaneSystemId.CGamma: _PlaneSystems[plane] = new PlaneSystem(new Tools.LMTConversion.CGammaSystem());
                        break;
                    case PlaneSystemId.LV: _PlaneSystems[plane] = new PlaneSystem(new Tools.LMTConversion.LVSystem());
                        break;
                }
            }
            // Later calls return the same instance, so all callers share one object per id.
            return _PlaneSystems[plane];
        }


        /// <summary>
        /// Passes both inner systems and the destination angle steps straight to the library's
        /// Convert and returns its grid.
        /// </summary>
        public static double[,] ConvertSystemOfPlanes(ref double[,] intensities, PlaneSystem srcSystem, ref double[] srcPolarangles,
            ref double[] srcAzimuthangles, PlaneSystem destSystem, double destPolarangle_delta,
            double destAzimuthangle_delta, bool lumiousfluxCorrection)
        {

            return Tools.LMTConversion.IntensityDistribution.Convert(intensities, srcSystem._system, srcPolarangles, srcAzimuthangles, destSystem._system,
                destPolarangle_delta, destAzimuthangle_delta, lumiousfluxCorrection);
        }

        public bool CanDoRawConvert(PlaneSystem targetSystem)
        {
            return this._system.CanDoRawConvert(targetSystem._system);
        }

        /// <summary>
        /// Static, so it is filled before any static method runs, even though it stands below them.
        /// </summary>
        private static Dictionary<PlaneSystemId, PlaneSystem> _PlaneSystems = new Dictionary<PlaneSystemId,PlaneSystem> 
        { {PlaneSystemId.AAlpha, null},
            {PlaneSystemId.BBeta, null},
            {PlaneSystemId.CGamma, null},
            {PlaneSystemId.LV, null} };
    }
}
