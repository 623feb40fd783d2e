/*
 * Exponent formats: the low four bits hold the digit count, and adding 16 marks the signed variant
 * (17, 34).
 */
using System;
using System.Runtime.InteropServices;

namespace ZALDEDEX
{
    [Guid("8DC26E5A-5176-432E-B9DF-82A133AC50F8")]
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
