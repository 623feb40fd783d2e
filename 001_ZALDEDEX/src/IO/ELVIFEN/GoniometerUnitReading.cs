/*
 * Parses the fixed-column reply on every property access: value from columns 0–10, the status
 * digit at 12 masked to four bits, the horizontal angle at 14–20 and the vertical angle at 22–28.
 */
using System;

namespace ZALDEDEX.IO.ELVIFEN
{
    public class GoniometerUnitReading : Reading<String>
    {
        public float Value {get {return StringUtil.Float(Data.Substring(0, 11));}}
        public float AngleH {get {return StringUtil.Float(Data.Substring(14, 7));}}
        public float AngleV {get {return StringUtil.Float(Data.Substring(22, 7));}}
		public GonioStatus Status {	get	{ byte status = Convert.ToByte(Data.Substring(12,1)); return (GonioStatus)(status&0x0F); } }
		public override string ToString()
		{
			return Data;
		}
    }
}
