/*
 * Reads a GPIB goniometer unit: each reading triggers the unit and takes up to 32 characters with
 * leading spaces removed. On connect, the value and both angles are parsed from one reading, and
 * any failure is reported as no unit connected.
 */
using ZALDEDEX.IO;

namespace ZALDEDEX.IO.ELVIFEN
{
    public class GoniometerUnit : ReadingDevice<GoniometerUnitReading, IGPIB>
    {
		public GoniometerUnit()
		{
		}

		public GoniometerUnit(GPIB ifc, int addr)
		{
			ifc.Connect(this, (GpibAddr) addr);
		}

		protected override void DoRead(ref GoniometerUnitReading reading)
		{
			// bus trigger for receiving in one chunk
			GPIB.Trigger(this);
			reading.SetData(Receive(32).TrimStart(' '));
		}

        public override void OnAfterConnect(IGPIB adapter)
		{
			try
			{
				GoniometerUnitReading r = GetReading();
				float x = r.AngleH;
				x = r.AngleV;
				x = r.Value;
			}
			catch(System.Exception)
			{
				throw new IOException("No GoniometerUnit connected");
			}
		}
	}
}
