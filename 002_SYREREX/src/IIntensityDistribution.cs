/*
 * Read-only dispatch view of an intensity distribution: a two-dimensional intensity grid, polar
 * and azimuth angle lists, the centroid as a vector, as angles and as an intensity, and the total
 * flux. Each angle axis is offered twice under different names and DispIds, once as AngleList and
 * once as CircularAngleList.
 */
using System;
using System.Runtime.InteropServices;
using NumericalCalculation;

namespace SYREREX
{
    [Guid(GUIDs.COM_IIntensityDistribution)]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IIntensityDistribution
    {
        [DispId(10)]
        double[,] DIntensities { get; }

        [DispId(15)]
        CircularAngleList PolarAngles { get; }

        [DispId(20)]
        AngleList AzimuthAngles { get; }

        [DispId(25)]
        CircularAngleList AnglesAzimuth { get; }

        [DispId(30)]
        AngleList AnglesPolar { get; }

        [DispId(35)]
        double[] CentroidVector { get; }

        [DispId(40)]
        double[] CentroidAngles { get; }

        [DispId(45)]
        double CentroidIntensity { get; }

        [DispId(50)]
        double TotalFlux { get; }

    }
}
