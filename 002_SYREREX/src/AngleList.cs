/*
 * Exposes a Tools.LMTConversion angle list to COM callers as a read-only view. Every property
 * reads through to the wrapped list on each access, so the view always shows that list's current
 * state.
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
    [Guid(GUIDs.COM_AngleList)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(IAngleList))]
    public class AngleList : AOBase, IAngleList
    {

        protected readonly Tools.LMTConversion.AngleList _angleList;

        /// <summary>
        /// Leaves _angleList null, so an object built through this constructor cannot read any
        /// property.
        /// </summary>
        protected AngleList() : base() { }

        public AngleList(Tools.LMTConversion.AngleList angleList)
            : base()
        {
            this._angleList = angleList;
        }

        public int Count { get { return _angleList.Count; } }
        public double Min { get { return _angleList.Min; } }
        public double Max { get { return _angleList.Max; } }
        public double Mean { get { return _angleList.Mean; } }
        public bool Equidistant { get { return _angleList.Equidistant; } }
        public double StepSize { get { return _angleList.StepSize; } }


        /// <summary>
        /// Calls the wrapped list's AngleArray method again on every read, rather than keeping an
        /// array.
        /// </summary>
        public double[] AngleArray { get { return _angleList.AngleArray(); } }

    }
}
