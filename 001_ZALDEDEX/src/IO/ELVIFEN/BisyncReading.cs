/*
 * Parses a BiSync measurement reply with fixed columns: one- and two-digit fields at set offsets,
 * including the range at index 10 and the status at index 17, then the value from index 19. The
 * reading is valid only when status is 1. Any parse failure becomes an IOException that quotes the
 * text from index 19.
 */
using System;

namespace ZALDEDEX.IO.ELVIFEN
{
    public sealed class BisyncReading : Reading<String>
    {
		private Byte m_mm;
		private Byte m_s;
		private Byte m_ee;
		private Byte m_f;
		private Byte m_r;
		private Byte m_c;
		private Byte m_ww;
		private Byte m_v;
		private float m_val;
		/// <summary>
		/// Last range step DoRead made with this object: -1 down, +1 up, 0 none. It persists across
		/// GetValidReading retries because the same object is passed back in.
		/// </summary>
		internal int lastAdjustment = 0;

		public Byte Range { get { return m_r; } }
		public Byte Status { get { return m_v; } }
		public float Value { get { return m_val; } }

		public override string ToString()
		{
			return Data;
		}

        public override void SetData(String ResponseString)
        {
            // The raw string is stored before parsing, so Data keeps it even when parsing throws.
            base.SetData(ResponseString);

            try
            {
                m_mm = Byte.Parse(ResponseString.Substring(0, 2));
                m_s = Byte.Parse(ResponseString.Substring(3, 1));
                m_ee = Byte.Parse(ResponseString.Substring(5, 2));
                m_f = Byte.Parse(ResponseString.Substring(8, 1));
                m_r = Byte.Parse(ResponseString.Substring(10, 1));
                m_c = Byte.Parse(ResponseString.Substring(12, 1));
                m_ww = Byte.Parse(ResponseString.Substring(14, 2));
                m_v = Byte.Parse(ResponseString.Substring(17, 1));

                // When column 22 holds a dot, the character at 26 is dropped; for example,
                // "123.456x789" from column 19 becomes "123.456789".
                if (ResponseString[22] == '.')
                {
                    String val = ResponseString.Substring(19, 7) + ResponseString.Substring(27);
                    m_val = StringUtil.Float(val);
                }
                else
                {
                    m_val = StringUtil.Float(ResponseString.Substring(19));
                }
            }
            catch (Exception e)
            {
                // Only the value part is quoted when the reply is longer than 19 characters.
                throw new ZALDEDEX.IO.IOException("Format [" + (ResponseString.Length > 19 ? ResponseString.Substring(19) : ResponseString) + "]", e);
            }
        }

        public override bool IsValid
        {
            get { return m_v == 1; }
        }
    }
}
