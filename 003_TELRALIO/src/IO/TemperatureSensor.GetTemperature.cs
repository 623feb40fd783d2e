using System;

namespace TELRALIO.IO
{
    public abstract partial class TemperatureSensor
    {
        /// <summary>
        /// The temperature in °C that the wrapped device reads.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        public double GetTemperature()
        {
            return ((ZALDEDEX.IO.ITemperatureSensor)device).ReadValue(ZALDEDEX.Units.degCelsius);
        }
    }
}
