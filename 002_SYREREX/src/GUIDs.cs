namespace SYREREX
{
    /// <summary>
    /// Internal, and const values are compiled into each attribute that uses them, so these names
    /// add nothing to the exported COM surface.
    /// </summary>
    internal static class GUIDs
    {
        /// <summary>
        /// COM clients bind to a registered GUID by its value, so changing any string here breaks
        /// existing callers even though the C# still compiles.
        /// </summary>
        public const string COM_IColorimetry = "838E5928-D104-44AE-817E-F89B70A3D9F2";
        public const string COM_Colorimetry = "ABD379D3-A1DB-4A9D-A910-62C843CCE518";
        public const string COM_ITemperatureSensor = "178032ED-B8C7-4125-8725-83ACE76FE8D7";
        public const string COM_TemperatureSensor = "55210A54-9F9A-43A7-A3A0-75F6AC536016";
        /// <summary>
        /// Written in lower case, unlike the rest; GUID parsing ignores case, so the casing does
        /// not change the identifier.
        /// </summary>
        public const string AssemblyGuid = "361188e4-99eb-4e43-a72f-c89451e756dd";
        /// <summary>
        /// ErrCode takes this GUID, which gives the enum a stable identity in the exported type
        /// library just as interfaces have.
        /// </summary>
        public const string COM_ErrCode = "DCF7C26F-AE6D-4DB7-A505-E4AA5ED0C091";
        public const string COM_ILMTAOSystem = "F01C62B4-AE0F-4BBF-BCC2-DFEF5DAB34DF";
        public const string COM_SYREREXSystem = "8BA807B8-7482-4EEB-A818-5A11D665DAB1";
        public const string COM_ILogger = "D61BB54B-C368-4FEB-BFF4-6F6A3FD10D00";
        public const string COM_Logger = "25DA290E-CA38-4E87-A1CF-62E38F8202D1";
        public const string COM_IGnuPlot = "A5CE0649-AFEE-4814-B319-308917E29153";
        public const string COM_GnuPlot = "8DC79558-7EC7-43BB-8348-D3C2501A9D63";
        /// <summary>
        /// IAOBase takes this GUID and, unlike most interfaces here, has no matching class entry.
        /// </summary>
        public const string COM_IAOBase = "9CF1AC9A-3684-4AF4-9C97-458E3B83D954";
        public const string COM_Units = "9F367D65-E088-46B9-B1A7-214927D7C51C";
        /// <summary>
        /// Same string as the Guid attribute written directly on ZALDEDEX.Exponent, so if one
        /// changes, the other must change with it.
        /// </summary>
        public const string COM_Exponent = "8DC26E5A-5176-432E-B9DF-82A133AC50F8";
        public const string COM_Sign = "2453C6BA-9889-401E-80FB-819B71A129EB";
        public const string COM_IRange = "2BF925F0-1722-4A41-8D3E-4F86A863B2B3";
        public const string COM_Range = "A767A7B9-F621-47A9-A820-4451328B5E4D";
        public const string COM_IValueDisplay = "E03E6130-4FBF-4DF4-B865-DD084658F404";
        public const string COM_ValueDisplay = "167551B2-D3D2-4F21-B52C-C8B6EEED89B1";
        /// <summary>
        /// Control entries add a GUID for an Events interface next to the interface and class;
        /// AOControl has the Events and class entries but no I-prefixed one.
        /// </summary>
        public const string COM_IAOControlEvents = "3D78DF94-78B1-48E7-9148-D6D6425F1FF5";
        public const string COM_AOControl = "F8688593-4E9C-48AB-BA55-9392AAC0D179";
        public const string COM_IAdapter = "7E50EC2B-135E-46B0-828A-235B225DC2DB";
        public const string COM_Adapter = "D56669FE-F4CB-49D1-91C8-A898084D2498";
        public const string COM_IReading = "6CEB8329-9BAA-45B5-87D1-C78B350A579D";
        public const string COM_Reading = "36DA1B56-AA80-444B-B3B9-BE4F1565C826";
        public const string COM_IValueReading = "796D59D7-82FA-4DD7-824B-836F17671EC1";
        public const string COM_ValueReading = "1A857E4D-6BBC-4586-8804-D4E1951486DA";
        public const string COM_IDevice = "606665A4-C254-4E3D-9C56-B669022D7B0B";
        public const string COM_Device = "BB437BA2-EBA8-4298-B7D1-1FB15ED37137";
        public const string COM_ISerialDevice = "E82E8065-E12C-4CF7-B222-FFC07317D7D3";
        public const string COM_SerialDevice = "271CCADE-3C7B-448D-A992-98A6C611E771";
        public const string COM_ISensor = "483EE1A0-60ED-4F6A-B0A3-99D0BA461710";
        public const string COM_Sensor = "E61CCB9A-C806-44C2-8DB4-B919E4DC32BA";
        public const string COM_IL1009 = "07216D27-0D1B-40E2-BF46-6143640F048C";
        public const string COM_L1009 = "863E58D4-B221-4F1E-9670-4494F679C26E";
        public const string COM_IPwmMux = "3426FA7E-932A-49D5-9C7C-29CD21B8CB2F";
        public const string COM_PwmMux = "2E5D6751-DF8F-47B3-B136-08111AF515B5";
        public const string COM_IPwmMuxReading = "EB4EF424-E02C-4FB7-86B6-8D0F980D5BEA";
        public const string COM_PwmMuxReading = "CA3BFB1D-50E4-437B-877E-949F41C81688";
        public const string COM_IWebControl = "1D6DEAD2-BEAD-48AB-A412-30E863552060";
        public const string COM_IWebControlEvents = "B1BAB10D-6D1E-46B6-A708-6931B6B4DBBC";
        public const string COM_WebControl = "7AAA1232-E3DB-4268-966C-CDB9FBA3CAD6";
        public const string COM_ContentAlignment = "9FD284F5-54B9-4879-8EA9-0587DEC81AEB";
        /// <summary>
        /// Likewise the same string as the literal Guid on ZALDEDEX.ColorScheme, so the two must
        /// stay equal.
        /// </summary>
        public const string COM_ColorScheme = "2BA85C67-DCF7-4949-BE8A-058F95FF7A2B";
        public const string COM_IGoniometer = "0B0D7CFA-79B5-4AF8-8B1D-E577EC62B3A7";
        public const string COM_Goniometer = "7293A84C-33CC-4098-8A44-E831909BED3E";
        public const string COM_IGOH = "9A5EE4DB-B48F-41C2-A1D8-27ACFA839283";
        public const string COM_GOH = "AA876E0B-A0F9-42F0-856A-6ADD91E32666";
        public const string COM_IGOV = "02330D9A-6B6D-4F95-B03A-735FC4534E9F";
        public const string COM_GOV = "0E796EA8-ADC9-4861-8096-ADEE052136FC";
        public const string COM_IGODS = "D9AC4FC5-219E-4CC5-96C2-1E6FA262F1F1";
        public const string COM_GODS = "74AC97EF-713F-4E18-902D-64A43EEE4ADA";
        public const string COM_UpdateMode = "1C6E1472-1956-4A2A-9ACF-E25FB9C6B1D5";
        public const string COM_IDeviceControl = "B593CEB8-CE82-4165-944A-402ABF414D23";
        public const string COM_IDeviceControlEvents = "EE927160-3C25-4502-925E-05F96458CA35";
        public const string COM_DeviceControl = "C6482963-7D58-4112-AFE3-6A183647226E";
        public const string COM_ISensorControl = "F3526037-0D03-4782-B263-BCC358FA4240";
        public const string COM_ISensorControlEvents = "46906221-0BAD-4273-8B9E-D4A743AB40E4";
        public const string COM_SensorControl = "F29FC554-F8C6-43A1-985D-EB4C0ECCA0A0";
        public const string COM_IGoniometerControl = "B05EFB9F-75BD-42A2-B900-3D15A4F52953";
        public const string COM_IGoniometerControlEvents = "CD8A9DB7-4CFA-484A-B8BC-4246F151542E";
        public const string COM_GoniometerControl = "441F853B-8215-46E8-9873-D720B12B8CCB";
        public const string COM_IMCUControl = "156C28B0-EC86-418B-AEDD-80BB788892DF";
        public const string COM_IMCUControlEvents = "F13FFD6E-B04E-4D33-B9CB-0BCA37BF17B2";
        public const string COM_MCUControl = "9A8ECB62-9090-43B2-8248-12FC12AD1C46";
        public const string COM_PlaneSystemId = "D6F8FD3A-5805-4149-B32B-0776F64D01BA";
        public const string COM_IPlaneSystem = "A04E70EB-CF6F-4B8F-8D00-B956FFDBBF7F";
        public const string COM_PlaneSystem = "E981D1C6-2995-41D6-B384-C786320D3E5F";
        public const string COM_IIntensityDistribution = "54BF68B8-67D0-4CE8-9802-98A15F20C2EF";
        public const string COM_IntensityDistribution = "3A939A19-77D4-46FB-8A77-8774AFA64D0F";
        /// <summary>
        /// IAngleList and ICircularAngleList take these; each is followed by the GUID of its class
        /// entry.
        /// </summary>
        public const string COM_IAngleList = "D71C6D96-56D0-4C2E-937D-0569EC04EAA0";
        public const string COM_AngleList = "08B080B1-D025-4502-BCEC-D6EE7B312E35";
        public const string COM_ICircularAngleList = "1713B340-CB59-4D87-B6A6-6277EC640160";
        public const string COM_CircularAngleList = "D79C5954-3CFC-48DC-98A9-0DCD12756508";
        /// <summary>
        /// ICIEXYZVector, declared next to IColorimetry, takes this GUID.
        /// </summary>
        public const string COM_ICIEXYZVector = "BDD0366C-67D9-464C-A594-A0D0DFF3A02B";
        public const string COM_CIEXYZVector = "ED488354-5DA8-44C5-B92B-8E7EA3E136AB";
    }
}
