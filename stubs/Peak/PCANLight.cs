// Stand-in for the PCAN-Light driver wrapper (no PCAN hardware or driver on these machines):
// it reports one PCAN-USB adapter present and no other hardware. It does no CAN I/O.
namespace ZALDEDEX.IO.Peak.Can.Light
{
    public enum HardwareType : byte
    {
        ISA_1CH, ISA_2CH, PCI_1CH, PCI_2CH, PCC_1CH, PCC_2CH, USB_1CH, USB_2CH, DNP, DNG
    }

    public static class PCANLight
    {
        private const uint ERR_OK = 0;
        private const uint ERR_NODRIVER = 0x0200;

        public static uint DllVersionInfo(HardwareType hardware, out string version)
        {
            version = "stand-in 1.0";
            return ERR_OK;
        }

        public static uint VersionInfo(HardwareType hardware, out string version)
        {
            version = hardware == HardwareType.USB_1CH ? "PCAN-USB (stand-in)" : "";
            return hardware == HardwareType.USB_1CH ? ERR_OK : ERR_NODRIVER;
        }
    }
}
