/*
 * Static helpers that convert between Modbus-style data shapes: two bytes to a 16-bit word and
 * back, two words to a 32-bit value and back, single bits inside a word, and strings packed two
 * ASCII characters per word, high byte first. Every method catches its own exceptions and reports
 * success as a bool, leaving the ref output unchanged or partly set on failure.
 */
using System;
using System.Text;

namespace wtProtocols.Utilities
{
    public static class wtConversion
    {
        /// <summary>
        /// Source0 is the high byte and Source1 the low byte on a little-endian host; 0x12, 0x34
        /// give 0x1234.
        /// </summary>
        public static bool Byte2Word(byte Source0, byte Source1, ref Int16 Dest)
        {
            bool fReturn = true;
            try
            {
                Dest = BitConverter.ToInt16(new byte[] { Source1, Source0 }, 0);

            }
            catch (Exception)
            {

                fReturn = false;
            }
            return fReturn;
        }
        /// <summary>
        /// The shift keeps the sign, so the high part is masked to one byte: a negative Source
        /// such as -2 (0xFFFE) gives msb 0xFF and lsb 0xFE.
        /// </summary>
        public static bool Word2Byte(Int16 Source, ref byte msb, ref byte lsb)
        {
            bool fReturn = true;
            try
            {
                msb = Convert.ToByte((Source >> 8) & 0xFF);
                lsb = Convert.ToByte(Source & 0x00FF);
            }
            catch (Exception)
            {

                fReturn = false;
            }
            return fReturn;
        }
        /// <summary>
        /// Places the low word's bytes first, so on a little-endian host Dest = (SourceMsw &lt;&lt;
        /// 16) | (ushort)SourceLsw; e.g. SourceMsw = 1 and SourceLsw = 2 give 65538, and SourceMsw
        /// = 0 with SourceLsw = -1 gives 65535.
        /// </summary>
        public static bool Word2Dword(Int16 SourceMsw, Int16 SourceLsw, ref Int32 Dest)
        {
            bool fReturn = true;
            try
            {

                byte[] msw = BitConverter.GetBytes(SourceMsw);
                byte[] lsw = BitConverter.GetBytes(SourceLsw);
                byte[] bytearray = new byte[msw.Length + lsw.Length];
                System.Array.Copy(lsw, bytearray, lsw.Length);
                System.Array.Copy(msw, 0, bytearray, lsw.Length, msw.Length);
                Dest = BitConverter.ToInt32(bytearray, 0);
            }
            catch (Exception)
            {

                fReturn = false;
            }
            return fReturn;
        }
        /// <summary>
        /// Inverse of Word2Dword on a little-endian host: 65538 splits into DestMsw = 1 and DestLsw
        /// = 2.
        /// </summary>
        public static bool Dword2Word(Int32 Source, ref Int16 DestMsw, ref Int16 DestLsw)
        {
            bool fReturn = true;
            try
            {

                byte[] buffer = BitConverter.GetBytes(Source);
                DestMsw = BitConverter.ToInt16(buffer, 2);
                DestLsw = BitConverter.ToInt16(buffer, 0);
            }
            catch (Exception)
            {

                fReturn = false;
            }
            return fReturn;
        }
        /// <summary>
        /// Bits are numbered 1 to 16 from the most significant end: NumberOfBit 1 tests bit 15 and
        /// 16 tests bit 0.
        /// </summary>
        public static bool Word2Bit(Int16 Source0, Int16 NumberOfBit, ref bool Dest)
        {
            bool fReturn = true;
            try
            {
                Dest = (Source0 & (1 << (16 - NumberOfBit))) != 0 ? true : false;
            }
            catch (Exception)
            {

                fReturn = false;
            }
            return fReturn;
        }
        /// <summary>
        /// Sets or clears the bit Word2Bit reads, changing only that bit of the Dest value the
        /// caller passes in.
        /// </summary>
        public static bool Bit2Word(bool Source, Int16 NumberOfBit, ref Int16 Dest)
        {
            bool fReturn = true;
            try
            {
                if (Source)
                    Dest = (Int16)(Dest | (Int16)(1 << (16 - NumberOfBit)));
                else
                    Dest = (Int16)(Dest & ~(Int16)(1 << (16 - NumberOfBit)));
            }
            catch (Exception)
            {

                fReturn = false;
            }
            return fReturn;
        }
        /// <summary>
        /// Reads high byte then low byte of each word, stopping at the first word whose high byte
        /// is '\n' or 0; zero low bytes become spaces. For example {0x4142, 0x4300, 0x0000} gives
        /// "ABC " with length 4. The high byte is masked after the shift, so a word of 0x8000 or
        /// above gives a character from 0x80 to 0xFF.
        /// </summary>
        public static bool Word2Str(Int16[] Source0, int NumberOfWords, ref string Dest, ref int length)
        {
            bool fReturn = true;
            try
            {
                char[] chars = new Char[NumberOfWords * 2];
                int ind;
                for (ind = 0; ind < NumberOfWords; ind++)
                {
                    char msbChar = Convert.ToChar((Source0[ind] >> 8) & 0xFF);
                    if (msbChar == '\n' || msbChar == Convert.ToChar(0))
                        break;
                    chars[ind * 2] = (Source0[ind] >> 8) == 0 ? ' ' : msbChar;
                    chars[ind * 2 + 1] = (Source0[ind] & 0x00ff) == 0 ? ' ' : Convert.ToChar(Source0[ind] & 0x00ff);
                }
                Dest = new String(chars, 0, ind * 2);
                length = Dest.Length;

            }
            catch (Exception)
            {

                fReturn = false;
            }
            return fReturn;
        }
        /// <summary>
        /// Packs two ASCII bytes per word, high byte first, padding with zero past the end of
        /// Source; "ABC" into 2 words gives {0x4142, 0x4300}. Words are written from startPosition,
        /// so Dest must hold startPosition + NumberOfWords entries.
        /// </summary>
        public static bool Str2Word(string Source, int NumberOfWords, ref Int16[] Dest, int startPosition)
        {
            bool fReturn = true;
            try
            {
                byte[] ascii = Encoding.ASCII.GetBytes(Source);
                int max = ascii.Length;

                for (int ind = 0; ind < NumberOfWords; ind++)
                {
                    Int16 byte1, byte2;
                    if (max > ind * 2)

                        byte1 = Convert.ToInt16(ascii[ind * 2]);
                    else byte1 = 0;
                    if (max > ind * 2 + 1)
                        byte2 = Convert.ToInt16(ascii[ind * 2 + 1]);
                    else byte2 = 0;
                    Dest[startPosition + ind] = (Int16)((byte1 << 8) + byte2);
                }
            }
            catch (Exception)
            {

                fReturn = false;
            }
            return fReturn;
        }
    }

}
