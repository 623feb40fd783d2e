#pragma warning disable 1591

using System;
using System.Runtime.InteropServices;


namespace SYREREX
{
    [ComVisible(true)]
    [Guid("36DA1B56-AA80-444B-B3B9-BE4F1565C826")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(IReading))]
    public class Reading : AOBase, IReading
    {
        protected readonly ZALDEDEX.IO.Reading reading;

        public Reading() : base() { }

        internal Reading(ZALDEDEX.IO.Reading reading) : base()
        {
            this.reading = reading;
        }

        public float Duration { get { return reading.Duration; } }

        public bool IsValid
        {
            get { return this.reading.IsValid; }
        }


        public string Text
        {
            get { return this.reading.ToString(); }
        }
    }
}
