/*
 * Acts as the COM entry point. It reports the assembly version and product text, sets up logging
 * and plugin directories, and lists the types the ZALDEDEX device factory knows. It also creates
 * the wrapper objects that COM code cannot build itself. The colorimetry and plane-system methods
 * turn COM-friendly arguments into library types, call Tools.General or Tools.LMTConversion, and
 * wrap the result again.
 */
#pragma warning disable 1591

using System;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Tools.General.Colorimetry;
using Tools.General.Validation;
using Tools.LMTConversion;
using ZALDEDEX.Device;


namespace SYREREX
{
    /// <summary>
    /// Basic SYREREX functions, loggin, plugin directory, version
    /// </summary>
    [ComVisible(true)]
    [Guid(GUIDs.COM_SYREREXSystem)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(ILMTAOSystem))]
    public class SYREREXSystem : AOBase, ILMTAOSystem
    {

        public int[] Version
        {
            get
            {
                System.Version v = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
                return new int[] { v.Major, v.Minor, v.Build, v.Revision };
            }
        }

        public string VersionStr
        {
            get
            {
                return String.Join(".", this.Version);
            }
        }

        public string Product
        {
            get
            {
                return ZALDEDEX.ReflectionUtil.GetAiDescription(System.Reflection.Assembly.GetExecutingAssembly());
            }
        }

        public void SetupLog4Net(string configFile)
        {
            ZALDEDEX.Logger.Setup(configFile);
        }


        /// <summary>
        /// The Logger constructor is internal, so this is how COM code gets a named logger.
        /// </summary>
        public Logger CreateLogger(string Name)
        {
            return new Logger(Name);
        }

        public TemperatureSensor CreateTemperatureSensor(string sensorType)
        {
            return new TemperatureSensor(sensorType);
        }

        public Sensor CreateSensor(string sensorType)
        {
            return new SYREREX.Sensor(sensorType);
        }

        public SYREREX.Device CreateDevice(string deviceName)
        {
            // Looks up the device class by name in the ZALDEDEX factory and wraps the result.
            ZALDEDEX.IO.Device d = ZALDEDEX.IO.Device.Create(deviceName);
            return new SYREREX.Device(d);
        }

        public string[] SupportedDevices
        {
            get
            {
                List<string> list = new List<string>();
                // Lists the short type names of every factory type, sorted with the default string
                // comparer.
                foreach (Type t in ZALDEDEX.IO.Device.Types)
                    list.Add(t.Name);
                list.Sort();
                return list.ToArray();
            }
        }

        public string[] SupportedSensors
        {
            get
            {
                List<string> list = new List<string>();
                // Keeps only types that implement ISensor, so these names are a subset of
                // SupportedDevices.
                foreach (Type t in ZALDEDEX.IO.Device.Types)
                    if (t.GetInterfaces().Contains(typeof(ZALDEDEX.IO.ISensor)))
                        list.Add(t.Name);
                list.Sort();
                return list.ToArray();
            }
        }


        public Range Range(float Min, float Max)
        {
            return new SYREREX.Range(Min, Max);
        }

        public void ObjectTest(Object o)
        {
            // Shows a message box naming the full runtime type of the passed object; a null
            // argument throws NullReferenceException.
            MessageBox.Show("Dies ist ein [" + o.GetType().FullName + "]");
        }

        /// <summary>
        /// Add another plugin repository to the environment variable path
        /// </summary>
        public void AddPluginDirectory(string directory)
        {
            ZALDEDEX.ReflectionUtil.AddPluginDirectory(directory);
        }


        /// <param name="wavelengthValues">Array of wavelength values in [nm]</param>
        /// <param name="spectralValues">Array of relative spectral values</param>
        public double[] CalculateCQS901(ref double[] wavelengthValues, ref double[] spectralValues)
        {
            // Builds a spectral histogram from the two arrays (wavelengths in nm and relative
            // values) and returns what ColorQualityScale.CalculateCQS901 gives for it.
            SpectralHistogram s = new SpectralHistogram(wavelengthValues, spectralValues);
            return ColorQualityScale.CalculateCQS901(s);
        }

        public CIEXYZVector CreateCIEXYZVector(double cieX, double cieY, double cieZ)
        {
            return new SYREREX.CIEXYZVector(cieX, cieY, cieZ);
        }

        public CIEXYZVector TristimulusGamutCorrectionOfVector(CIEXYZVector ciexyz, float maxCorrection = 0f)
        {
            // Unwraps the vector, runs the library gamut correction with maxCorrection (0 by
            // default) and wraps the corrected vector in a new object.
            Tools.General.Colorimetry.CIEXYZVector corrected = Tools.General.Colorimetry.Calculations.TristimulusGamutCorrection(ciexyz._ciexyz_vector, maxCorrection);
            return new SYREREX.CIEXYZVector(corrected);
        }

        public CIEXYZVector TristimulusGamutCorrection(double cieX, double cieY, double cieZ, float maxCorrection)
        {
            // Wraps the three values first, so the vector overload does the correction.
            SYREREX.CIEXYZVector input = new SYREREX.CIEXYZVector(cieX, cieY, cieZ);
            return TristimulusGamutCorrectionOfVector(input, maxCorrection);
        }

        public double[,] ConvertSystemOfPlanes(ref double[,] intensities, PlaneSystemId srcSystemId, ref double[] srcPolarangles,
            ref double[] srcAzimuthangles, PlaneSystemId destSystemId, double destPolarangle_delta,
            double destAzimuthangle_delta, bool lumiousfluxCorrection)
        {
            // Both ids resolve to the shared cached PlaneSystem objects before the conversion.
            PlaneSystem srcSystem = PlaneSystem.GetSystemOfPlanes(srcSystemId);
            PlaneSystem destSystem = PlaneSystem.GetSystemOfPlanes(destSystemId);

            return PlaneSystem.ConvertSystemOfPlanes(ref intensities, srcSystem, ref srcPolarangles, ref srcAzimuthangles, destSystem, destPolarangle_delta, destAzimuthangle_delta, lumiousfluxCorrection);
        }


        public IntensityDistribution RawConvertIntensityDistribution(ref double[,] intensities, PlaneSystemId srcSystemId, ref double[] srcPolarangles,
            ref double[] srcAzimuthangles, PlaneSystemId destSystemId)
        {
            PlaneSystem srcSystem = PlaneSystem.GetSystemOfPlanes(srcSystemId);
            PlaneSystem destSystem = PlaneSystem.GetSystemOfPlanes(destSystemId);
            // Performs the same conversion as
            // IntensityDistribution.RawConvertIntensityDistribution, but as an instance member,
            // since COM clients cannot call static methods.
            Tools.LMTConversion.IntensityDistribution dist = Tools.LMTConversion.IntensityDistribution.RawConvertIntensityDistribution(
                intensities, srcSystem._system, srcPolarangles, srcAzimuthangles, destSystem._system
                );

            return new SYREREX.IntensityDistribution(dist);
        }



        public IntensityDistribution CreateIntensityDistribution(PlaneSystemId system, ref double[] azimuthAngles, ref double[] polarAngles,
            ref double[,] intensities, bool correctPolarZeroToMean)
        {
            // Hands the arrays to IntensityDistribution.Create, which resolves the plane system
            // and builds the wrapper.
            IntensityDistribution output = IntensityDistribution.Create(system, ref azimuthAngles, ref polarAngles, ref intensities, correctPolarZeroToMean);
            
            return output;
        }

    }
}
