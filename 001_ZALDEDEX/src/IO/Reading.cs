using System;
using System.Diagnostics;
using System.Globalization;

namespace ZALDEDEX.IO
{
    public class Reading
    {
        private readonly long created = Stopwatch.GetTimestamp();
        private long lastSetTimestamp = 0;

        /// <summary>
        /// Stopwatch timestamp of the last time the data was set; 0 before.
        /// </summary>
        public long LastSetTimestamp { get { return lastSetTimestamp; } }

        /// <summary>
        /// Milliseconds from the reading's creation to the last time its data was set.
        /// </summary>
        public float Duration
        {
            get { return lastSetTimestamp == 0 ? 0f : (lastSetTimestamp - created) * 1000f / Stopwatch.Frequency; }
        }

        public virtual bool IsValid { get { return lastSetTimestamp != 0; } }

        protected void Set()
        {
            lastSetTimestamp = Stopwatch.GetTimestamp();
        }
    }

    public class Reading<T> : Reading
    {
        private T data;

        public T Data { get { return data; } }

        public virtual void SetData(T data)
        {
            this.data = data;
            Set();
        }

        public override string ToString()
        {
            return Convert.ToString(data, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// The status byte of the goniometer's control unit.
    /// </summary>
    public class ControlUnitReading : Reading<byte>
    {
        /// <summary>
        /// Bit 0: the control unit is switched to 'Auto' (remote control).
        /// </summary>
        public const byte AutoSwitchBit = 0x01;

        public bool AutoSwitch { get { return (Data & AutoSwitchBit) != 0; } }
    }

    /// <summary>
    /// The status digit of a goniometer unit reading (low four bits).
    /// </summary>
    public enum GonioStatus : byte
    {
    }

    public class DataReceivedEventArgs : EventArgs
    {
    }
}
