/*
 * An L100X meter in mcd_lx over 0 to 600000 with 0.0001 resolution; after the L100X connect steps
 * it throws unless the model read is "ELVIFEN L1009".
 */
namespace ZALDEDEX.IO.ELVIFEN
{
	public sealed class L1009 : L100X
	{
		#region Sensor implementation
		public override Units DispUnit
		{
			get { return Units.mcd_lx; }
		}

		public override Range<double> DispRange
		{
			get { return new Range<double>(0, 600000); }
		}

		public override double DispResolution
		{
			get { return 0.0001; }
		}
		#endregion

		public override void OnAfterConnect(ISERIAL adapter)
		{
			base.OnAfterConnect(adapter);
			CheckDevice("ELVIFEN L1009");
		}
	}
}
