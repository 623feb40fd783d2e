/*
 * IColorimetry turns a wavelength array and a spectral-value array, both passed by ref, into a
 * result array through CalculateCQS901. ICIEXYZVector holds the CIE X, Y and Z components as three
 * read-write values under DispIds 10 to 12.
 */
using System;
using System.Runtime.InteropServices;

namespace SYREREX
{
    [ComVisible(true)]
    [Guid(GUIDs.COM_IColorimetry)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IColorimetry
    {
        [DispId(10)]
        double[] CalculateCQS901(ref double[] wavelengthValues, ref double[] spectralValues);
    }

    [ComVisible(true)]
    [Guid(GUIDs.COM_ICIEXYZVector)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ICIEXYZVector
    {
        [DispId(10)]
        double CIEX { get; set; }

        [DispId(11)]
        double CIEY { get; set; }

        [DispId(12)]
        double CIEZ { get; set; }

    }
    
}
