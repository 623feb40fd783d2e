/*
 * Abstract sensor wrapper over Device: derived classes supply GetValue, and reading Accuracy or
 * MeasurementsPerSecond throws NotImplementedException.
 */
using System;
using System.Runtime.InteropServices;

namespace TELRALIO.IO
{
    [Guid(GUIDs.COMC_Sensor)]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public abstract class Sensor : Device
    {
        /// <summary>
        /// TemperatureSensor implements this by returning GetTemperature.
        /// </summary>
        [ComVisible(true)]
        public abstract double GetValue();

        [ComVisible(true)]
        public double Accuracy
        {
            get { throw new NotImplementedException(); }
        }

        [ComVisible(true)]
        public double MeasurementsPerSecond
        {
            get { throw new NotImplementedException(); }
        }
    }
}
