using System;
using System.Runtime.InteropServices;

namespace ZALDEDEX
{
    /// <summary>
    /// Bestimmt welches Vorzeichen angezeigt wird
    /// </summary>
    [ComVisible(true)]
    [Guid("2453C6BA-9889-401E-80FB-819B71A129EB")]
    public enum SignDrawing : int
    {
        /// <summary>
        /// Kein Vorzeichen anzeigen
        /// </summary>
        Never = -1,
        /// <summary>
        /// Nur bei negativen Zahlen das Minuszeichen anzeigen
        /// </summary>
        OnlyNegative = 0,
        /// <summary>
        /// Im Zahlenbereich stehende Vorzeichen anzeigen
        /// </summary>
        Always = 1,
    }
}
