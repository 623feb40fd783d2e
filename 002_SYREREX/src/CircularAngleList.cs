#pragma warning disable 1591

using System;
using System.Runtime.InteropServices;
using Tools.LMTConversion;

namespace SYREREX
{
    /// <summary>
    /// The Interface to be used by COM-Code
    /// </summary>
    [ComVisible(true)]
    [Guid("D79C5954-3CFC-48DC-98A9-0DCD12756508")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(IAngleList), typeof(ICircularAngleList))]
    public sealed class CircularAngleList : AngleList, ICircularAngleList
    {
        private CircularAngleList() : base() { }

        public CircularAngleList(Tools.LMTConversion.CircularAngleList angleList)
            : base(angleList)
        {
        }
    }
}
