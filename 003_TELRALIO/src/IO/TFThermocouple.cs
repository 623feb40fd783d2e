/*
 * Declares no members of its own, so its value comes from TemperatureSensor's GetTemperature.
 */
using System;
using System.Runtime.InteropServices;

namespace TELRALIO.IO
{
    [Guid(GUIDs.COMC_TFThermocouple)]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class TFThermocouple : TemperatureSensor
    {
    }
}
