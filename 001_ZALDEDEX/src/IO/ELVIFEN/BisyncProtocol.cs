/*
 * Frames and unframes BiSync blocks on a Connection. Send wraps the payload as DLE STX payload DLE
 * ETX plus a check byte and writes it. Unless the payload starts with 'v', Send then expects a
 * single ACK byte. Receive scans for DLE STX, collects bytes up to the next DLE, and then checks
 * for ETX and the check byte. Both methods seed the check with 0x13 and XOR in only the payload
 * bytes.
 */
using System;

namespace ZALDEDEX.IO.ELVIFEN
{
	public class BisyncProtocol : IProtocol
    {
        /// <summary>
        /// Receive skips up to 8 non-DLE bytes before a frame; the ninth throws.
        /// </summary>
        private const int   MaxMissingDLE = 8;
        
        private const byte  STX = 0x02;
        private const byte  ETX = 0x03;
        private const byte  ACK = 0x06;
        private const byte  DLE = 0x10;
        private const byte  NAK = 0x15;
        private const byte  WAK = 0x3f;

        public void Send(Connection conn, Byte[] data)
        {
            // Adds five bytes: DLE and STX in front, then DLE, ETX and the check byte at the end.
            Byte[] buffer = new Byte[data.Length + 5];
            int length = data.Length;

            buffer[0]       = DLE;
            buffer[1]       = STX;
            buffer[2 + length] = DLE;
            buffer[3 + length] = ETX;
            // Payload bytes are XORed into this seed as they are copied; for example, payload "E"
            // (0x45) gives 0x13 ^ 0x45 = 0x56.
            buffer[4 + length] = 0x13;

            // Berechnen Blockcheck Character
            // Bytewise-XOR all bytes 

            for (int j = 2; j < length + 2; j++)
                buffer[4 + length] ^= buffer[j] = data[j-2];

            conn.Write(buffer, buffer.Length);

            // falls version abfrage, dann kommt keine Antwort von L1005	
            if (buffer[2] == 'v')
            {
                return;
            }

            // A single-byte reply means ACK returns normally and NAK throws.
            int t = conn.ReadByte();

            switch (t)
            {
                case ACK:
                    return;
                case NAK:
                    throw new ZALDEDEX.IO.IOException("BiSync: got NAK");
            }

			// Any other first byte is treated as the start of a frame: the code reads up to a DLE,
			// consumes two more bytes, and then reports the unexpected first byte.
			int temp;
			do temp = conn.ReadByte();
			while (temp != DLE);

            conn.ReadByte(); // STX
            conn.ReadByte(); // ACK

            throw new ZALDEDEX.IO.IOException("BiSync: expected ACK, got " + t);
        }

        public int Receive(Connection conn, Byte[] data)
        {
            // Same seed as in Send, so a frame passes only if the byte after ETX equals 0x13 XOR
            // all payload bytes.
            Byte bcc = 0x13; // BCC-check sum

            int i = 0;
            int maxCheck = 0;

            while (conn.ReadByte() != DLE)
            {
	            if (maxCheck++ >= MaxMissingDLE)
	            {
		            throw new ZALDEDEX.IO.IOException("DLE expected");
	            }
			}

            if (conn.ReadByte() != STX)
            {
                throw new ZALDEDEX.IO.IOException("STX expected");
            }

            int c;
            // The payload ends at the first DLE read.
            while ((c = conn.ReadByte()) != DLE)
            {
                bcc ^= data[i++] = (Byte)c;

                // The check runs after the byte is stored, so at most data.Length - 1 bytes fit;
                // for example, a 4-byte buffer throws on the fourth payload byte.
                if (i >= data.Length)
                    throw new ZALDEDEX.IO.IOException("Buffer overrun");
            }

            if (conn.ReadByte() != ETX)
            {
                throw new ZALDEDEX.IO.IOException("ETX expected");
            }

            if (conn.ReadByte() != bcc)
            {
                throw new ZALDEDEX.IO.IOException("BCC Error");
            }

            // Returns the payload byte count, not including framing or the check byte.
            return i;
        }
    }
}
