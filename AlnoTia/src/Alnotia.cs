/*
 * Provides a reversible text cipher and a holder for the logged-in user's identity and
 * permissions. encrypt turns text into a Base64 string with Triple DES, and decript reverses it.
 * Both methods derive the key the same way from one fixed string, so decript can only read what
 * encrypt produced. clsActualUser keeps the user's id, name, permission list and creation time,
 * answers permission checks and builds a toolbar label.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace AlnoTia
{
namespace Utilities
{
	/// <summary>
	/// Support object for encription and decription
	/// </summary>
	public class cryptSupport
	{
		/// <summary>
		/// Std encript
		/// </summary>
		/// <param name="readableValue">string to encript</param>
		/// <returns>hesh to store </returns>
		public static string encrypt(string readableValue)
		{
            // Empty input returns empty output; null is not caught and fails inside GetBytes.
            if (readableValue == "")
                return "";
            string chiave="ENCRYPTION_KEY_PLACEHOLDER";
            TripleDESCryptoServiceProvider teleMan = new TripleDESCryptoServiceProvider();
            MD5CryptoServiceProvider MD5 = new MD5CryptoServiceProvider();
            // MD5 gives 16 bytes, which TripleDES accepts as a two-part key; decript must derive
            // the key exactly this way for a round trip to work.
            byte[] Hash = MD5.ComputeHash(Encoding.ASCII.GetBytes(chiave));
            teleMan.Key = Hash;
            teleMan.Mode = CipherMode.ECB;
            ICryptoTransform transform = teleMan.CreateEncryptor();
            byte[] Buffer = Encoding.ASCII.GetBytes(readableValue);
            return Convert.ToBase64String(transform.TransformFinalBlock(Buffer, 0, Buffer.Length));
		}

		/// <summary>
		/// Std decript
		/// </summary>
		/// <param name="cryptedValue">cripted value to decript</param>
		/// <returns>string readable </returns>
        public static string decript(string cryptedValue)
        {
            // Input must be Base64 text made by encrypt, or FromBase64String or the final block
            // will throw.
            if (cryptedValue == "")
                return "";
            string chiave = "ENCRYPTION_KEY_PLACEHOLDER";
            TripleDESCryptoServiceProvider teleMan = new TripleDESCryptoServiceProvider();
            MD5CryptoServiceProvider MD5 = new MD5CryptoServiceProvider();
            byte[] Hash = MD5.ComputeHash(System.Text.Encoding.ASCII.GetBytes(chiave));
            teleMan.Key = Hash;
            teleMan.Mode = CipherMode.ECB;
            ICryptoTransform transform = teleMan.CreateDecryptor();
            byte[] Buffer = Convert.FromBase64String(cryptedValue);
            return System.Text.Encoding.ASCII.GetString(transform.TransformFinalBlock(Buffer, 0, Buffer.Length));
        }
    }

	/// <summary>
	/// Class that contain the authorization of the application
	/// </summary>
    public class clsActualUser
    {
        public enum autorizzazioni {Amministratore = 0, Configura = 1, Monitoraggio = 3, Comando = 4, EliminaNodo = 5};
        
        private string _userId;
        private string _userName;
        private DateTime _enteringTime;
        private System.Collections.ArrayList _autorizzazioni ;


        public clsActualUser(string userID, string userName, System.Collections.ArrayList auto)
        {
            _userId = userID;
            _userName = userName;
            // The caller's list is kept by reference, so later changes to that list change what
            // IsAuthorized reports.
            _autorizzazioni = auto;
            _enteringTime = DateTime.Now;
        }
        
        /// <summary>
        /// Check after string value the autorization present or not
        /// </summary>
        /// <param name="iVal">autorization to Find/check</param>
        /// <returns>true or false</returns>
        public bool IsAuthorized(autorizzazioni iVal)
        {
            bool vRet = false;
            // The loop stops at the first match, and an empty list gives false. Each element must
            // be a boxed autorizzazioni or int, or the cast throws.
            for (int i = 0; i < _autorizzazioni.Count && !vRet; i++)
                vRet = (autorizzazioni)_autorizzazioni[i] == iVal;
            return vRet;
        }     
   
        public string UserId
        {
            get
            {
                return _userId;
            }
        }

        public string userName
        {
            get
            {
                return _userName ;
            }
        }

        /// <summary>
        /// The label is the name, then " -- ", then the creation date and time in the current
        /// culture's long-date and short-time formats.
        /// </summary>
        public string toolBarUserDescription()
        {
            // restituisce la descrizione da mettere sulla toolbar
            return _userName + " -- " + _enteringTime.ToLongDateString() + " " + _enteringTime.ToShortTimeString();
        }


    }
}
}
