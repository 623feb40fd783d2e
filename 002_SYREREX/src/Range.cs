/*
 * Holds a float minimum and maximum for COM in a ZALDEDEX.Range<float>. Min and Max read and write
 * its fields directly.
 */
#pragma warning disable 1591

using System;
using System.Runtime.InteropServices;

using Tools.LMTConversion;


namespace SYREREX
{
    [ComVisible(true)]
    [Guid(GUIDs.COM_Range)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(IRange), typeof(IAOBase))]
    public class Range : AOBase, IRange
    {

        protected ZALDEDEX.Range<float> range;

        public Range() : base()
        {
        }

        /// <summary>
        /// Internal, so COM code creates filled ranges through SYREREXSystem.Range(Min, Max).
        /// </summary>
        internal Range(float min, float max) : base()
        {
            this.range.Min = min;
            this.range.Max = max;
        }

        public float Min
        {
            get
            {
                return this.range.Min;
            }
            set
            {
                this.range.Min = value;
            }
        }

        public float Max
        {
            get
            {
                return this.range.Max;
            }
            set
            {
                this.range.Max = value;
            }
        }
    }



}
