/*
 * Maps the general Sensor.GetValue onto GetTemperature, so any temperature sensor can be read
 * through the Sensor members.
 */
using System;
using System.Runtime.InteropServices;

namespace TELRALIO.IO
{
    [Guid(GUIDs.COMC_TemperatureSensor)]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public abstract partial class TemperatureSensor : Sensor
    {
        public override double GetValue()
        {
            return GetTemperature();
        }
    }
}
