using System;
using System.Runtime.InteropServices;

namespace SYREREX
{
    /// <summary>
    /// The low nibble gives the digit count, and a non-zero high nibble marks a sign. For example,
    /// 17 = 0x11 is one digit with a sign.
    /// </summary>
    [Guid(GUIDs.COM_Exponent)]
    [ComVisible(true)]
    public enum Exponent
    {
        None = 0,
        OneDigit = 1,
        OneDigitWithSign = 1 * 16 + 1,
        TwoDigits = 2,
        TwoDigitsWithSign = 2 * 16 + 2,
    }
}
