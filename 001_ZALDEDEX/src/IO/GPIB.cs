using System;

namespace ZALDEDEX.IO
{
    /// <summary>
    /// A GPIB board; the driver class (GPIB_NI) attaches the board and its devices.
    /// </summary>
    public abstract class GPIB : BusAdapter<IGPIB, GpibAddr>, IGPIB
    {
        /// <summary>
        /// The board's own address; Open attaches it.
        /// </summary>
        protected GpibAddr address = new GpibAddr(0);

        protected GPIB(Uri boardUri) : base(boardUri) { }

        public override bool IsOpen { get { return address.Ud >= 0; } }

        public override GpibAddr GetAddressFromString(string addressString)
        {
            return (GpibAddr)int.Parse(addressString);
        }

        public abstract void Trigger(GpibAddr Address);
        public abstract void Clear(GpibAddr Address);
        protected abstract void Attach(IDevice<IGPIB> device, GpibAddr addr);
        protected abstract void Detach(IDevice<IGPIB> device, GpibAddr addr);

        public override void Connect(Device device, GpibAddr address)
        {
            if (!IsOpen) Open();
            Attach(device as IDevice<IGPIB>, address);
            base.Connect(device, address);
        }

        /// <summary>
        /// Triggers the device on its bus, so that it answers in one chunk.
        /// </summary>
        public static void Trigger(Device device)
        {
            var connection = (BusConnection<IGPIB, GpibAddr>)device.Connection;
            ((GPIB)connection.Adapter).Trigger(connection.Address);
        }
    }

    /// <summary>
    /// Primary and secondary address of a GPIB device, and its driver handle (Ud, -1 while not
    /// attached).
    /// </summary>
    public sealed class GpibAddr : IAddress
    {
        public short Ud = -1;
        public readonly short PA;
        public readonly short SA;

        public GpibAddr(int pa, int sa = 0)
        {
            PA = (short)pa;
            SA = (short)sa;
        }

        public static explicit operator GpibAddr(int pa)
        {
            return new GpibAddr(pa);
        }

        public override string ToString()
        {
            return PA + (SA == 0 ? "" : "." + SA);
        }
    }
}
