/*
 * Short-based modes. The unnumbered members count on from Manual = 0, giving Intervall 1,
 * AfterReading 2 and AfterMeasurement 3.
 */
using System;
using System.Runtime.InteropServices;

namespace SYREREX
{
    [Guid(GUIDs.COM_UpdateMode)]
    [ComVisible(true)]
    public enum UpdateMode:short
    {
        Manual=0,
        Intervall,
        AfterReading,
        AfterMeasurement,
    }
}
