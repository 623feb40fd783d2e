/*
 * Dispatch interface with one query, CanDoRawConvert, which returns a bool for a given target
 * PlaneSystem.
 */
using System;
using System.Runtime.InteropServices;

namespace SYREREX
{
    [Guid(GUIDs.COM_IPlaneSystem)]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IPlaneSystem
    {
        [DispId(10)]
        bool CanDoRawConvert(PlaneSystem targetSystem);
    }
}
