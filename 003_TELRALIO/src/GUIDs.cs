/*
 * Keeps fixed GUID strings that the Guid attributes on the COM types refer to, grouped by prefix:
 * COMC_ for classes, COMI_ for interfaces and COME_ for the enum. These values are the identities
 * that COM clients and the registry see. Changing one breaks existing registrations and any client
 * bound to the old value, and each value must stay distinct from the others.
 */
namespace TELRALIO
{
    /// <summary>
    /// Internal and static, and the members are constants because attribute arguments must be
    /// compile-time values; they can be reached only inside this assembly.
    /// </summary>
    static class GUIDs
    {
        //assembly
        public const string AssemblyGuid = "2D78AA27-86CA-4A88-90C5-1532C930A2C3";

        //classes     
        public const string COMC_AOSystem = "326CFFD1-A6DB-4821-A63B-F26C78B0FDB0";
        /// <summary>
        /// Referenced by AOVersion, so every Version property hands out objects under this class
        /// identity.
        /// </summary>
        public const string COMC_AOVersion = "5CBAFFB5-CF8E-4B20-ACC2-DFEE5656A94D";
        public const string COMC_Colorimetry = "BD85AC1E-3A5B-4946-99C5-7A27575ADBE1";
        //IO
        public const string COMC_IO = "6496A807-0EC3-49CA-AAA0-888E692CA720";
        public const string COMC_TransferData = "24D4886D-27AE-4641-AC2A-A9137D161D84";
        public const string COMC_TransferString = "08FE11B5-310A-4693-9579-F9FF27AE34DD";
        public const string COMC_Adapter = "443D75AA-0B9C-4D85-9DCF-4CCB9EE25533";
        public const string COMC_SerialAdapter = "1CE0419A-F7A3-494A-ADBF-C4245F03193E";
        public const string COMC_TF = "3B34EFB4-E703-4696-AAA6-D9FEB024C12B";
        public const string COMC_Device = "3B87DBFD-36F3-45CF-A014-E5B6BCD162B8";
        public const string COMC_Sensor = "BFF7DF76-F624-48C3-AB0B-B01DF263EAEB";
        public const string COMC_TemperatureSensor = "036214CD-7BDC-45C5-A19B-874308006AC7";
        public const string COMC_WylerReading = "038C524F-8C5D-408C-919B-9DB11E85FE84";
        public const string COMC_WylerSCS044 = "539F4A13-AFF6-45E4-9D4C-5A1FD74F94CF";
        public const string COMC_TFPTC = "20EA4CE8-C8E7-49AF-A255-A5AB027627D0";
        public const string COMC_TFThermocouple = "A6865313-C30A-472C-9C78-EFCCB43DC2F4";
        public const string COMC_Logger = "EA96E3B9-F0A7-43C6-94E4-4F6ABAD47B86";
        public const string COMC_WindowsServiceController = "E90CCFF0-759A-45B4-A213-06FC4BC4E903";
        public const string COMC_BitmapTest = "701146F7-E281-4986-A6F0-AF3E1514B4CE";
        public const string COMC_GnuPlot = "B8F264CC-617F-4AB6-AA9F-AD37CC8068A7";

        //interfaces
        public const string COMI_SYREREX = "22A757E3-E05C-412B-8D94-4E08EF5540AE";
        /// <summary>
        /// Identity of the event interface that GenericObj names as a COM source; event sinks bind
        /// to it.
        /// </summary>
        public const string COMI_SYREREXEvents = "E8506E04-801E-4764-A91A-94BA1D9C0A80";

        //classes
        public const string COMC_SYREREX = "537FC828-5498-4FAE-BE0C-91988353FBFA";

        //enums
        public const string COME_ErrCode = "771BD194-B340-4EC6-BFBE-7944EB17E7B3";

        public const string COMC_Base = "7A0BA95D-CA48-4A3D-B5D7-D8C9541D1E81";

        //IAO Interfaces
        public const string COMI_AOObject = "632F6E0E-F4FC-4BA3-8D2E-CD7CFB97E2CA";
        public const string COMI_AOObjectEvents = "50B517E1-11B9-4550-81EC-27B5B005BB70";
    }
}
