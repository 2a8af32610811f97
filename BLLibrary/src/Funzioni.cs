/*
 * Static helpers for frames: an XOR checksum over a slice of bytes, either returned or compared
 * with a received value, and conversion between hexadecimal text and integers.
 */
using System;
using System.Collections;
using System.Text;

namespace BLLibrary
{
	/// <summary>
	/// Classe Funzioni: Contiene le funzioni comuni a + classi
	/// </summary>
	public class Funzioni
	{
		public Funzioni()
		{
		}
		
		/// <summary>
		/// XORs len bytes from init, optionally takes 0xFF minus the result, then returns it, or
		/// with Risultato returns -1 on a match with CHKSUM_Read and 0 otherwise. Example: 0x12 and
		/// 0x34 give 0x26, complemented 0xD9. init+len must stay within the array.
		/// </summary>
		public static int CalcolaChKsum(byte [] FrameByte, int init, int len, bool Complemento, int CHKSUM_Read, bool Risultato)
		{
			int RetVal=0;
			int IndByte, appo, i;

			i=0;
			for (IndByte = 0; IndByte < len; IndByte++) 
			{
				appo = FrameByte[init + IndByte]; 
				i = i ^ appo; 
			}
			i = Complemento ? 0xFF - i : i;
			if (Risultato)
				RetVal = (i == CHKSUM_Read) ? -1 : 0;
			else
				RetVal=i;
			return RetVal;
		}

		/// <summary>
		/// Same checksum over an ArrayList; each element is parsed from its decimal text.
		/// </summary>
		public static int CalcolaChKsum(ArrayList FrameByte, int init, int len, bool Complemento, int CHKSUM_Read, bool Risultato)
		{
			int RetVal=0;
			int IndByte, appo, i;

			i=0;
			for (IndByte = 0; IndByte < len; IndByte++) 
			{
				appo = int.Parse(FrameByte[init + IndByte].ToString()); 
				i = i ^ appo; 
			}
			i = Complemento ? 0xFF - i : i;
			if (Risultato)
				RetVal = (i == CHKSUM_Read) ? -1 : 0;
			else
				RetVal=i;
			return RetVal;
		}

		/// <summary>
		/// Reads characters right to left with weight 16 to the position; a letter counts as its
		/// ASCII code minus 55, so A is 10 and F is 15. Example: 1F gives 15 + 1×16 = 31; an empty
		/// string gives 0.
		/// </summary>
		public static int HexToDec(string sVal)
		{
			ASCIIEncoding asciiEncoding = new ASCIIEncoding();
			byte[] byteArray = new byte[1];
			int iRet=0 ;
			for(int i=0;i<sVal.Length;i++)
			{
				if(char.IsDigit(sVal,sVal.Length-1-i))
					iRet += int.Parse(sVal[sVal.Length-1-i].ToString()) * (int) Math.Pow(16 , i);
				else
				{
					asciiEncoding.GetBytes(sVal.ToUpperInvariant(), sVal.Length-1-i , 1, byteArray, 0);
					iRet += (byteArray[0]-55) * (int) Math.Pow(16 , i);
				}
			}

			return iRet;
		}

		public static string DecToHex(int iVal)
		{
			// Uppercase with no padding: 31 gives 1F.
			return iVal.ToString("X");
		}

	}
}
