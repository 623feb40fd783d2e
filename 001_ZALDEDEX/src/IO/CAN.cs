using System;

namespace ZALDEDEX.IO
{
    /// <summary>
    /// A CAN bus adapter; its driver classes (PeakCAN_Light) list the hardware found.
    /// </summary>
    public abstract class CAN : BusAdapter<CAN, Peak.CANid>
    {
        protected CAN(Uri adapterUri) : base(adapterUri) { }

        public override Peak.CANid GetAddressFromString(string addressString)
        {
            return new Peak.CANid(uint.Parse(addressString));
        }
    }
}

namespace ZALDEDEX.IO.Peak
{
    public sealed class CANid : IAddress
    {
        public readonly uint Id;

        public CANid(uint id)
        {
            Id = id;
        }

        public override string ToString()
        {
            return Id.ToString();
        }
    }
}
