/*
 * Dispatch contract for the settings of a displayed number: its float Value, color scheme, digit
 * count, fixed decimals, unit with an on/off switch, exponent mode and sign mode.
 */
using System;
using System.Runtime.InteropServices;
using ZALDEDEX;

namespace SYREREX
{
    [Guid(GUIDs.COM_IValueDisplay)]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IValueDisplay:IAOBase
    {
        [DispId(1)]
        ErrCode LastError { get;}

        [DispId(2)]
        void ThrowException(string Message, ErrCode ErrNo);

        [DispId(3)]
        string[] Properties { get;}

        [DispId(4)]
        object GetProperty( string propertyName );

        [DispId(5)]
        void SetProperty( string propertyName, object propertyValue);

        [DispId(100)]
        float Value
        {
            get;
            set;
        }

        [DispId(110)]
        ColorScheme ColorScheme
        {
            get; set;
        }

        [DispId(115)]
        int Digits
        {
            get; set;
        }

        [DispId(116)]
        int FixedDecimal
        {
            get; set;
        }

        /// <summary>
        /// Units has unknown = 0 as its default and unit codes 0xE030 to 0xE035.
        /// </summary>
        [DispId(120)]
        Units Unit
        {
            get; set;
        }

        [DispId(121)]
        bool ShowUnit
        {
            get; set;
        }

        [DispId(130)]
        Exponent ShowExponent
        {
            get; set;
        }

        /// <summary>
        /// SignDrawing.OnlyNegative is 0 and therefore that enum's default value. Never is -1 and
        /// Always is 1.
        /// </summary>
        [DispId(140)]
        SignDrawing ShowSign
        {
            get; set;
        }
    }
}
