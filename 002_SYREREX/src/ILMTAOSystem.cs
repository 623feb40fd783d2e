using System;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using ZALDEDEX;
using ZALDEDEX.Device;
using Tools.General;
using Tools.General.Math;

namespace SYREREX
{
    /// <summary>
    /// COM clients bind to this interface through its Guid and DispIds, so changing either, or
    /// reusing a DispId for another member, breaks existing scripts.
    /// </summary>
    [Guid(GUIDs.COM_ILMTAOSystem)]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ILMTAOSystem
    {
        /// <summary>
        /// Version is an int array while VersionStr is a string; both are exposed so that scripts
        /// can compare numbers or show text.
        /// </summary>
        [DispId(1)]
        int[] Version { get; }

        [DispId(15)]
        string VersionStr { get; }

        [DispId(20)]
        string Product { get; }

        [DispId(2)]
        void SetupLog4Net(string configFile);

        [DispId(3)]
        Logger CreateLogger(string loggerName);

        [DispId(6)]
        void ObjectTest(object o);

        [DispId(40)]
        void AddPluginDirectory(string directory);

        /// <summary>
        /// Returns a Range built from the two bounds; the signature does not require Min to be less
        /// than Max.
        /// </summary>
        [DispId(50)]
        Range Range(float Min, float Max);

        /// <summary>
        /// Calculates Color Quality Scale CQS901. Based on wavelengths and spectral values.
        /// </summary>
        /// <param name="wavelengthValues"> double[]: Array of wavelengths (in nm)</param>
        /// <param name="spectralValues">double[]: Array of spectra (with matching wavelengths)</param>
        /// <returns>Array of CQS results</returns>
        [DispId(80)]
        double[] CalculateCQS901(ref double[] wavelengthValues, ref double[] spectralValues);

        [DispId(85)]
        CIEXYZVector CreateCIEXYZVector(double cieX, double cieY, double cieZ);

        /// <summary>
        /// The Vector overload and the three-double overload share one correction and differ only
        /// in how the tristimulus values are passed in.
        /// </summary>
        [DispId(88)]
        CIEXYZVector TristimulusGamutCorrectionOfVector(CIEXYZVector ciexyz, float maxCorrection);

        [DispId(89)]
        CIEXYZVector TristimulusGamutCorrection(double cieX, double cieY, double cieZ, float maxCorrection);

        [DispId(5)]
        TemperatureSensor CreateTemperatureSensor(string sensorType);

        ///Creates an instance of all supported sensors in SYREREX
        [DispId(100)]
        Sensor CreateSensor(string sensorType);

        ///Creates an instance of all supported test devices in SYREREX
        [DispId(101)]
        Device CreateDevice(string deviceName);

        [DispId(110)]
        string[] SupportedDevices { get; }

        [DispId(111)]
        string[] SupportedSensors { get; }

        /// <summary>
        /// Performs a generalized polar to polar conversion from source to target plane system using a raw conversion method.
        /// </summary>
        /// <param name="intensities">Matrix representing a intensity distribution</param>
        /// <param name="srcSystem">Source system for given intensity distribution</param>
        /// <param name="srcPolarangles">(optional) vector representing polar angles on given intensity distribution</param>
        /// <param name="srcAzimuthangles">(optional) vector representing azimuth angles on given intensity distribution</param>
        /// <param name="targetsystem">Target system for target intensity distribution</param>
        /// <param name="targetpolarangle_delta">(optional) Delta for polar angles in target intensity distribution.Not used by bisectral conversions</param>
        /// <param name="targetazimuthangle_delta">(optional) Delta for azimuth angles in target intensity distribution.Not used by rotational conversions</param>
        /// <param name="lumiousfluxCorrection">(optional) Enables total lumious flux correction in targets (using mean intensity correction factor)</param>
        /// <returns>T Target intensity distribution</returns>
        [DispId(200)]
        double[,] ConvertSystemOfPlanes(ref double[,] intensities, PlaneSystemId srcSystem, ref double[] srcPolarangles, ref double[] srcAzimuthangles,
                                  PlaneSystemId targetsystem, double targetpolarangle_delta, double targetazimuthangle_delta, bool lumiousfluxCorrection);

        /// <summary>
        /// Converts intensity distribution to another plane system using raw conversion method.
        /// </summary>
        /// <param name="intensities">Matrix representing a intensity distribution</param>
        /// <param name="srcSystemId">Source system for given intensity distribution</param>
        /// <param name="srcPolarangles">(optional) vector representing polar angles on given intensity distribution</param>
        /// <param name="srcAzimuthangles">(optional) vector representing azimuth angles on given intensity distribution</param>
        /// <param name="destSystemId">Target system for given intensity distribution</param>
        [DispId(210)]
        IntensityDistribution RawConvertIntensityDistribution(ref double[,] intensities, PlaneSystemId srcSystemId, ref double[] srcPolarangles, ref double[] srcAzimuthangles,
                                                              PlaneSystemId destSystemId);

        /// <summary>
        /// Creates a new intensity distribution object
        /// </summary>
        /// <param name="system">System of given intensity distribution</param>
        /// <param name="azimuthAngles">(optional) vectors of azimuth angles</param>
        /// <param name="polarAngles">(optional) vectors of polar angles</param>
        /// <param name="intensities">Matrix representing a intensity distribution</param>
        /// <param name="correctPolarZeroToMean">For B,C system: correct polar zero to mean value of first polar row</param>
        [DispId(220)]
        IntensityDistribution CreateIntensityDistribution(PlaneSystemId system, ref double[] azimuthAngles, ref double[] polarAngles, ref double[,] intensities,
                                                           bool correctPolarZeroToMean);
    }
}
