/*
 * Presents a Tools.LMTConversion circular angle list to COM through the AngleList base, which
 * stores it and serves every angle property from it.
 */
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
    [Guid(GUIDs.COM_CircularAngleList)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(IAngleList), typeof(ICircularAngleList))]
    public sealed class CircularAngleList : AngleList, ICircularAngleList
    {
        private CircularAngleList() : base() { }

        /// <summary>
        /// Has no state of its own; the base constructor keeps the list.
        /// </summary>
        public CircularAngleList(Tools.LMTConversion.CircularAngleList angleList)
            : base(angleList)
        {
        }
    }
}
