/*
 * Defines the Int16 error codes stored by Base.ThrowException: each category is one bit from bit 6
 * upward, and CategoryMask (0x7fe0) covers bits 5 to 14, so FileIO (64) AND CategoryMask gives 64.
 */
using System;
using System.Runtime.InteropServices;

namespace TELRALIO
{
    [ComVisible(true)]
    [GuidAttribute(GUIDs.COME_ErrCode)]
    public enum ErrCode : Int16
    {
        //!commit-category line
        NoError = 0,            //!SETTCAT="NOERR";

        FileIO = 1 << 6,        //!SETTCAT="ARG";
        Arg = 1 << 7,           //!SETTCAT="ARG";

        NA8 = 1 << 8,           //!SETTCAT="NOSET";
        NA9 = 1 << 9,           //!SETTCAT="NOSET";
        NA10 = 1 << 10,          //!SETTCAT="NOSET";
        NA11 = 1 << 11,         //!SETTCAT="NOSET";
        NA12 = 1 << 12,         //!SETTCAT="NOSET";
        NA13 = 1 << 13,         //!SETTCAT="NOSET";
        /// <summary>
        /// 1 &lt;&lt; 14 is 16384, the highest single bit that stays positive in a signed 16-bit
        /// value.
        /// </summary>
        NA14 = 1 << 14,         //!SETTCAT="NOSET";

        CategoryMask = 0x7fe0,   //!SETTCAT="NOSET";
    }
}
