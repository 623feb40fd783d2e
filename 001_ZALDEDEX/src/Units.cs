using System;
using System.Runtime.InteropServices;

namespace ZALDEDEX
{
    /// <summary>
    /// Die Einheiten die dargestellt werden
    /// </summary>
    [Guid("9F367D65-E088-46B9-B1A7-214927D7C51C")]
    [ComVisible(true)]
    public enum Units :int
    {
        /// <summary>
        /// The other values are the codes 0xE030 to 0xE035, which run in sequence. A new unit needs
        /// a code that is not already used.
        /// </summary>
        unknown = 0,
        /// <summary>
        /// Candela
        /// </summary>
        cd = 0xE030,
        /// <summary>
        /// Candela per Square Meter or Lux
        /// </summary>
        mcd_lx = 0xE031,
        /// <summary>
        /// Flux in Lumen
        /// </summary>
        lm = 0xE032,
        /// <summary>
        /// Angle in degree
        /// </summary>
        degree = 0xE033,
        /// <summary>
        /// Temperature in degree Celsius
        /// </summary>
        degCelsius = 0xE034,
        /// <summary>
        /// Simple percent
        /// </summary>
        percent = 0xE035,
    }
}
