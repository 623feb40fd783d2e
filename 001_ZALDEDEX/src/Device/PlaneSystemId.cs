/*
 * Six short-valued plane system identifiers, numbered 1 to 6. No member has 0, which is the enum's
 * default value.
 */
using System;
using System.Runtime.InteropServices;

namespace ZALDEDEX.Device
{
    [Guid("D6F8FD3A-5805-4149-B32B-0776F64D01BA")]
    [ComVisible(true)]
    public enum PlaneSystemId : short
    {
        AAlpha = 1,
        BBeta = 2,
        CGamma = 3,
        LV = 4,
        VH = 5,
        XY = 6
    }
}
