/*
 * Wraps a ZALDEDEX.IO.Reading for COM. The wrapped reading's data type is known only at run time,
 * so Data, HasValue and Value look up its Data and Value properties by reflection.
 */
#pragma warning disable 1591

using System;
using System.Runtime.InteropServices;


namespace SYREREX
{
    [ComVisible(true)]
    [Guid(GUIDs.COM_Reading)]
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

        /// <summary>
        /// The underlying reading's data (Reading&lt;T&gt;.Data).
        /// </summary>
        public object Data
        {
            get
            {
                var data = this.reading.GetType().GetProperty("Data");
                return data == null ? null : data.GetValue(this.reading, null);
            }
        }

        /// <summary>
        /// Whether the reading carries a number: a numeric Value (as BisyncReading has) or numeric
        /// Data.
        /// </summary>
        public bool HasValue
        {
            // Example: a reading whose Data is the double 2.5 gives true and a Value of 2.5f; one
            // whose Data is a structure gives false.
            get { return NumberOf(this.reading) != null; }
        }

        public float Value
        {
            // Casting a null result to float throws InvalidOperationException, so check HasValue
            // first.
            get { return (float)NumberOf(this.reading); }
        }

        private static float? NumberOf(ZALDEDEX.IO.Reading reading)
        {
            // A Value property wins even when its value is not numeric; Data is tried only when no
            // Value property exists.
            var value = reading.GetType().GetProperty("Value") ?? reading.GetType().GetProperty("Data");
            object v = value == null ? null : value.GetValue(reading, null);
            // Only float, double, int, short and byte count as numbers; any other type, such as
            // long or decimal, yields null.
            return v is float || v is double || v is int || v is short || v is byte ? Convert.ToSingle(v) : (float?)null;
        }
    }
}
