using System;
using System.Runtime.InteropServices;

namespace SYREREX
{
    [Guid("A04E70EB-CF6F-4B8F-8D00-B956FFDBBF7F")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IPlaneSystem
    {
        /// <summary>
        /// Reports whether a raw conversion from this plane system to targetSystem is supported.
        /// </summary>
        [DispId(10)]
        bool CanDoRawConvert(PlaneSystem targetSystem);
    }
}
