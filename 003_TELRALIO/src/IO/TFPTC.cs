/*
 * Adds no members; reads go through TemperatureSensor.GetValue to GetTemperature.
 */
using System;
using System.Runtime.InteropServices;

namespace TELRALIO.IO
{
    [Guid(GUIDs.COMC_TFPTC)]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class TFPTC : TemperatureSensor
    {
    }
}
