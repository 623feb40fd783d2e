/*
 * Reads a GPIB control unit: each reading triggers the device on the bus and takes one byte, and
 * the two-argument constructor attaches it at the given address.
 */
using ZALDEDEX.IO;

namespace ZALDEDEX.IO.ELVIFEN
{
    public class ControlUnit : ReadingDevice<ControlUnitReading, IGPIB>
    {
		public ControlUnit()
		{
		}

		public ControlUnit(GPIB ifc, int addr)
		{
			ifc.Connect(this, (GpibAddr) addr);
		}

		protected override void DoRead(ref ControlUnitReading reading)
		{
			// bus trigger for receiving in one chunk
			GPIB.Trigger(this);
			reading.SetData((byte)this.Connection.ReadByte());
		}
	}
}
