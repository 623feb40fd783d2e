/*
 * Exposes an ELVIFEN PWM multiplexer to COM. The constructor puts a ZALDEDEX PwmMux into the
 * inherited device field. Every method reaches it through the pwmmx cast, either to set channel
 * frequencies and duty cycles or to read them back together with the temperature.
 */
#pragma warning disable 1591

using System;
using System.Runtime.InteropServices;
using ZALDEDEX.IO.ELVIFEN;
using ZALDEDEX;


namespace SYREREX
{
	[ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
	[Guid(GUIDs.COM_PwmMux)]
    [ComSourceInterfaces(typeof(IAOBase), typeof(IDevice), typeof(IPwmMux))]
    public class PwmMux : Device, IPwmMux
	{
        /// <summary>
        /// Works as long as device is the PwmMux set in the constructor; any other device makes the
        /// cast throw.
        /// </summary>
        private ZALDEDEX.IO.ELVIFEN.PwmMux pwmmx { get { return (ZALDEDEX.IO.ELVIFEN.PwmMux)device; } }

        /// <summary>
        /// Sets up an PwmMux, currently, no setup is possible
        /// </summary>
        public PwmMux()
            :base()
        {
            this.device = new ZALDEDEX.IO.ELVIFEN.PwmMux();
        }

        /// <summary>
        /// Fills the caller's arrays from one valid reading. Each array needs at least NoOfChannels
        /// entries, or the copy throws IndexOutOfRangeException partway through.
        /// </summary>
        public void GetParameters(ref float[] Frequencies, ref float[] DutyCycles, ref float Temperature)
        {
            ZALDEDEX.IO.Reading<ZALDEDEX.IO.ELVIFEN.PwmMuxData> r = this.pwmmx.GetValidReading();

            for (int i = 0; i < pwmmx.NoOfChannels; i++)
            {
                Frequencies[i] = r.Data.Frequencies[i];
                DutyCycles[i] = r.Data.Dutycycles[i];
            }
            Temperature = r.Data.Temperature;
        }

        /// <summary>
        /// Sets a frequency on the mux
        /// </summary>
        public void SetFrequency(int channel, float freq)
        {
            this.pwmmx.SetFrequency(channel, freq);
        }

        /// <summary>
        /// Sets many types of Transmissions. The types are indicated by the size of iFrequency.
        /// </summary>
        /// <param name="Frequencies">The float array holds either the number of the channel: [0..n-1] or the frequency: [1e-3..1e6]</param>
        public void SetFrequencies(ref float[] Frequencies)
        {
            // Passes the whole array to the library's array overload of SetFrequency.
            this.pwmmx.SetFrequency(Frequencies);
        }

        /// <summary>
        /// Sets the duty cycle of one channel
        /// </summary>
        public void SetDutyCycle(int channel, float dutyCycle)
        {
            this.pwmmx.SetDutyCycle(channel, dutyCycle);
        }

        /// <summary>
        /// Sets the duty cycle of many channels
        /// </summary>
        public void SetDutyCycles(ref float[] DutyCycles)
        {
            this.pwmmx.SetDutyCycle(DutyCycles);
        }

        public float GetTemperature()
        {
            // Takes a plain reading here, where GetParameters uses GetValidReading.
            ZALDEDEX.IO.Reading<ZALDEDEX.IO.ELVIFEN.PwmMuxData> r = this.pwmmx.GetReading();

            return r.Data.Temperature;
        }
    }
}
