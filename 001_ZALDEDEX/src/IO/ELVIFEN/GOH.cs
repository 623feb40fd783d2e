/*
 * A goniometer with a single plane system, AAlpha, which it reports both as current and as the
 * only supported system; movement comes from the Goniometer base.
 */
using ZALDEDEX.Device;

namespace ZALDEDEX.IO.ELVIFEN
{
    public class GOH : Goniometer, IGoniometer
    {
		public PlaneSystemId CurrentPlaneSystem
		{
			get { return PlaneSystemId.AAlpha; }
		}

		public PlaneSystemId[] SupportedPlaneSystems
		{
			get { return new PlaneSystemId[] { CurrentPlaneSystem }; }
		}
    }
}
