/*
 * Register helpers with the same byte order as wtConversion: Byte2Word takes Source0 as the high
 * byte on a little-endian host, and Word2Str turns words into text high byte first. Word2Str stops
 * at the first word whose high byte is zero and keeps zero low bytes as NUL characters instead of
 * spaces; on failure it returns an empty string and length 0.
 */
using System;
using System.Text;

namespace wtProtocols.Utilities
{
    public class wtModBusRegisterConversions
    {
        public static bool Byte2Word(byte Source0, byte Source1, ref Int16 Dest)
        {
            bool fReturn = true;
            try
            {
                var msg = new byte[] { Source1, Source0 };
                Dest = BitConverter.ToInt16(msg, 0);

            }
            catch (Exception)
            {

                fReturn = false;
            }
            return fReturn;
        }

        public static bool Word2Str(Int16[] Source, int NumberOfWords, ref string Dest, ref int length)
        {
            bool fReturn = true;
            try
            {
                int ind;
                char[] chars = new Char[NumberOfWords * 2];

                for (ind = 0; ind <= NumberOfWords - 1; ind++)
                {
                    if (!(Convert.ToString(Source[ind] >> 8) != Environment.NewLine) || Convert.ToChar((Source[ind] >> 8) & 0xFF) == Convert.ToChar(0))
                        break;
                    byte[] bytes = BitConverter.GetBytes(Source[ind]);
                    chars[ind * 2] = Convert.ToChar(bytes[1]);
                    chars[ind * 2 + 1] = Convert.ToChar(bytes[0]);
                }
                Dest = new string(chars).Substring(0, ind * 2);
                length = Dest.Length;
            }
            catch (Exception)
            {

                Dest = string.Empty;
                length = 0;
                fReturn = false;
            }
            return fReturn;
        }

    }
}
