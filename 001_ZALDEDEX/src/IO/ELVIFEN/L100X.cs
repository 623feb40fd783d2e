/*
 * After the BiSync connect, tries range R1: if the device answers OK, autoranging may go down to
 * 1; on an IOException it sends R2 instead and uses 2.
 */
namespace ZALDEDEX.IO.ELVIFEN
{
    public abstract class L100X : BisyncDevice
    {
        public override void OnAfterConnect(ISERIAL adapter)
        {
            base.OnAfterConnect(adapter);

            try
            {
                SendCommand("R1");
                m_minRange = 1;
            }
            catch (IOException)
            {
                SendCommand("R2");
                m_minRange = 2;
            }
        }
    }
}
