using System;
using System.Runtime.InteropServices;

namespace SYREREX
{
    /// <summary>
    /// Manual is 0 and the later members are numbered implicitly, so inserting a member in the
    /// middle changes the values of those that follow.
    /// </summary>
    [Guid("1C6E1472-1956-4A2A-9ACF-E25FB9C6B1D5")]
    [ComVisible(true)]
    public enum UpdateMode:short
    {
        Manual=0,
        Intervall,
        AfterReading,
        AfterMeasurement,
    }
}
