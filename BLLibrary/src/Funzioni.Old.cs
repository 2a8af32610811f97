using System;
using System.Text;
using System.Data;
using System.Collections;

namespace BLLibrary
{
    /// <summary>
    /// Frame helpers for the serial protocol: XOR checksum and hex conversion.
    /// </summary>
    public class Funzioni
    {
        public Funzioni() { }

        /// <summary>
        /// Metodo che calcola il checksum di un messaggio ricevuto a partire da un indice iniziale per x caratteri
        /// </summary>
        /// <param name="FrameByte">array di byte da calcolare</param>
        /// <param name="init">indice inziale del messaggio da calcolare</param>
        /// <param name="len">lunghezza del messaggio</param>
        /// <param name="Complemento">comprendere anche il complemento</param>
        /// <param name="CHKSUM_Read">CHECKSUM del messaggio ricevuto</param>
        /// <param name="Risultato">Risultato della verifica</param>
        /// <returns>con Risultato: -1 = OK
        ///            0 = ERRORE
        ///           altrimenti il checksum calcolato</returns>
        public static int CalcolaChKsum(byte[] FrameByte, int init,
                                     int len, bool Complemento,
                                     int CHKSUM_Read, bool Risultato)
        {
            // Plain XOR of len bytes from init; with Complemento the result is 255 minus it, e.g.
            // 5 ^ 1 ^ 3 = 7, complemented 248.
            int checksum = 0;

            for (int i = 0; i < len; i++)
            {
                int iVal;
                iVal = FrameByte[init + i];
                checksum = checksum ^ iVal;
            }

            checksum = (Complemento ? 255 - checksum : checksum);
            // With Risultato the return is -1 for a match and 0 otherwise, so a computed checksum
            // of 0 cannot be told from a mismatch in that mode.
            return (Risultato ? (checksum == CHKSUM_Read ? -1 : 0) : (checksum));
        }

        /// <summary>
        /// Metodo che calcola il checksum di un messaggio ricevuto a partire da un indice iniziale per x caratteri
        /// </summary>
        /// <param name="FrameByte">array di byte da calcolare</param>
        /// <param name="init">indice inziale del messaggio da calcolare</param>
        /// <param name="len">lunghezza del messaggio</param>
        /// <param name="Complemento">comprendere anche il complemento</param>
        /// <param name="CHKSUM_Read">CHECKSUM del messaggio ricevuto</param>
        /// <param name="Risultato">Risultato della verifica</param>
        /// <returns>con Risultato: -1 = OK
        ///            0 = ERRORE
        ///           altrimenti il checksum calcolato</returns>
        public static int CalcolaChKsum(ArrayList FrameByte, int init,
                                     int len, bool Complemento,
                                     int CHKSUM_Read, bool Risultato)
        {
            int checksum = 0;

            for (int i = 0; i < len; i++)
            {
                int iVal;
                // Items are parsed through their text form, so each must print as an integer such
                // as a boxed byte.
                iVal = int.Parse(FrameByte[init + i].ToString());
                checksum = checksum ^ iVal;
            }

            checksum = (Complemento ? 255 - checksum : checksum);
            return (Risultato ? (checksum == CHKSUM_Read ? -1 : 0) : (checksum));
        }

        /// <summary>
        /// Reads digits from the right with weight 16^k; e.g. "1A" gives 10*1 + 1*16 = 26. Letters
        /// are mapped by their ASCII code minus 55 after upper-casing, so a-f count as A-F.
        /// </summary>
        public static int HexToDec(string sVal)
        {
            ASCIIEncoding asc = new ASCIIEncoding();
            byte[] tmpByte = new byte[1];
            int iRet = 0;
            for (int k = 0; k < sVal.Length; k++)
            {
                //se il carattere numerico va bene
                if (char.IsDigit(sVal, sVal.Length - 1 - k))
                {
                    iRet += int.Parse(sVal[sVal.Length - 1 - k].ToString()) *
                    (int)Math.Pow(16, k);
                }
                //se il carattere non è un numero, deve essere compreso tra A e F
                else
                {
                    asc.GetBytes(sVal.ToUpperInvariant(), sVal.Length - 1 - k, 1, tmpByte, 0);
                    iRet += (tmpByte[0] - 55) * (int)Math.Pow(16, k);
                }
            }
            return iRet;
        }

        public static string DecToHex(int iVal)
        {
            // Uppercase without padding, e.g. 26 gives "1A"; the output can be read back by
            // HexToDec.
            return (iVal.ToString("X"));
        }
    }
}
