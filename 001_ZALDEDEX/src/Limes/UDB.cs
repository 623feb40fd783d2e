/*
 * Holds ten-character field tags and a reversible character transform keyed by the ELVIFENBerlin
 * constant. TextToRa shifts each byte in 32..127 by the key byte at its position, plus that
 * position plus one, and wraps within those 96 codes. TextFromRa undoes the shift. Bytes outside
 * 32..127 pass through unchanged in both directions, so the length of the text and the positions
 * of non-ASCII characters are kept. Because shifted bytes always land in 32..127, the decoder can
 * tell them apart from bytes that were passed through.
 */
using System.Text;
using ZALDEDEX;

namespace ZALDEDEX.Limes
{
    public class UDB
    {

        /// <summary>
        /// Key for both transforms. Its byte at i % length is used, so the 36-byte key repeats
        /// every 36 characters. Changing it makes text transformed earlier come back wrong.
        /// </summary>
        const string ELVIFENBerlin = "ELVIFEN Lichtmesstechnik GmbH Berlin";
        
        /// <summary>
        /// Every tag is a group letter followed by nine digits, numbered from 0 within each group.
        /// </summary>
        const string UDBFD_Systems = "D000000000";
        const string UDBFD_System = "D000000001";
        const string UDBFD_Type = "D000000002";
        const string UDBFD_DevType = "D000000003";
        const string UDBFD_TypeNumber = "D000000004";
        const string UDBFD_Name = "D000000005";
        const string UDBFD_Description = "D000000006";
        const string UDBFD_Version = "D000000007";
        const string UDBFD_Exists = "D000000008";
        const string UDBFD_Avail = "D000000009";
        const string UDBFD_Active = "D000000010";
        const string UDBFD_Icon = "D000000011";
        const string UDBFD_Bitmap = "D000000012";

        const string UDBFA_ApplicationInfo = "A000000000";
        const string UDBFA_ApplicApplication = "A000000001";
        const string UDBFA_ApplicDescription = "A000000002";
        const string UDBFA_ApplicAbout1 = "A000000003";
        const string UDBFA_ApplicAbout2 = "A000000004";
        const string UDBFA_ApplicIcon = "A000000005";
        const string UDBFA_ApplicBitmap = "A000000006";
        const string UDBFA_DefaultApplication = "A000000007";

        const string UDBFF_FileFormatInfo = "F000000000";
        const string UDBFF_Name = "F000000001";
        const string UDBFF_ReadEnabled = "F000000002";
        const string UDBFF_WriteEnabled = "F000000003";

        const string UDBFG_GraphicInfo = "G000000000";
        const string UDBFG_Diagram = "G000000001";
        const string UDBFG_Enabled = "G000000002";

        const string UDBFH_DataBaseInfo = "H000000000";
        const string UDBFH_Name = "H000000001";
        const string UDBFH_Enabled = "H000000002";

        const string UDBFI_TablesInfo = "I000000000";
        const string UDBFI_Table = "I000000001";
        const string UDBFI_Info = "I000000002";

        const string UDBFJ_SpecialFunctionsInfo = "J000000000";
        const string UDBFJ_Table = "J000000001";
        const string UDBFJ_Enabled = "J000000002";

        const string UDBFU_UserInfo = "U000000000";
        const string UDBFU_User = "U000000001";
        const string UDBFU_UserName = "U000000002";
        const string UDBFU_UserDepartment = "U000000003";
        const string UDBFU_UserCompany = "U000000004";
        const string UDBFU_UserAddress = "U000000005";
        const string UDBFU_UserPassWord = "U000000006";

        const string UDBFK_KeyInfo = "K000000000";
        const string UDBFK_nonsens1  = "K000000001";
        const string UDBFK_nonsens2  = "K000000002";
        const string UDBFK_nonsens3  = "K000000003";
        const string UDBFK_nonsens4  = "K000000004";
        const string UDBFK_nonsens5  = "K000000005";
        const string UDBFK_nonsens6  = "K000000006";
        const string UDBFK_Key       = "K000000007";
        const string UDBFK_nonsens8  = "K000000008";
        const string UDBFK_nonsens9  = "K000000009";

        const string UDBFC_Configurations = "C000000000";
        const string UDBFC_Configuration = "C000000001";
        const string UDBFC_DefaultApplication = "C000000002";

        const string UDBFO_OperatorInfo = "O000000000";
        const string UDBFO_OperatorName = "O000000001";
        const string UDBFO_OperatorDepartment = "O000000002";
        const string UDBFO_OperatorPassword = "O000000003";
        const string UDBFO_OperatorLevel = "O000000004";
        const string UDBFO_OperatorAvail = "O000000005";

        const string UDBFR_UserRightsInfo = "R000000000";
        const string UDBFR_OperatorName = "R000000001";
        const string UDBFR_Restrictions = "R000000002";

        const string UDBFT_YearMonthUnsecure = "T000000000";
        const string UDBFT_TotalTime = "T000000001";
        const string UDBFT_ConnectTime = "T000000002";
        const string UDBFT_EvaluationTime = "T000000003";
        const string UDBFT_SimulationTime = "T000000004";

        public static string TextToRa(string decrypted, int codepage=28592)
        {
            // Codepage 28592 is ISO-8859-2, a single-byte encoding, so each character maps to one
            // byte and the byte arrays keep the string's length.
            Encoding o = Encoding.GetEncoding(codepage);
            byte[] dec = o.GetBytes(decrypted);
            byte[] sys = o.GetBytes(ELVIFENBerlin);
            byte[] enc = new byte[dec.Length];
            for (int i = 0; i < dec.Length; i++)
            {
                // The key index wraps: at i = 37 the key byte with j = 1 is used again.
                int j = i % sys.Length;
                int d = (int)dec[i];
                // Example at i = 0 with key byte 'E' (69): 'A' (65) becomes 32 + (65 + 69 + 0 + 1)
                // % 96 = 32 + 39 = 71, which is 'G'.
                if (d<32 || d> 127) enc[i] = dec[i]; else
                  enc[i] = (byte) (32 + ((((d + sys[j] + j+1) ) % 96)));
            }
            return o.GetString(enc);


        }

        public static string TextFromRa(string encrypted, int codepage = 28592)
        {

            Encoding o = Encoding.GetEncoding(codepage);
            byte[] enc = o.GetBytes(encrypted);
            byte[] dec = new byte[enc.Length];
            byte[] seed = o.GetBytes(ELVIFENBerlin);
            for (int i = 0; i < enc.Length; i++)
            {
                int j = i % seed.Length;
                int s = (int)seed[j];
                int d = (int)enc[i];
                // Example: 'G' (71) at i = 0 gives 32 + (71 - 69 - 0 + 127) % 96 = 32 + 33 = 65,
                // which is 'A'. Adding 127 keeps the operand positive for this key, and it lines
                // up with the encoder's +1 and +32 so that every byte in 32..127 comes back
                // exactly.
                if (d < 32 || d > 127) dec[i] = enc[i]; else
                  dec[i] = (byte)(32 + ((((d - s - j) + 127) % 96)));                
            }
            return o.GetString(dec);

        }
    }
}
