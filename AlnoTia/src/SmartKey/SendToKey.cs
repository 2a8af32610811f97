using System;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Security.Cryptography;



namespace AlnoTia.SmartKey
{
    public class SendToKey
    {
        #region Variabili
       
        
        private SKEYDRV.SKEY_DATA key;
        private bool            Scrambled;
        private bool bExist = true;
        private byte[]          scrOut=new byte[8];
        private byte[]          scrIn=new byte[8];

        #endregion Variabili
        #region Metodi
       

        /// <summary>
        /// Constructor used by implicit constructor of class Form1
        /// </summary>
        public SendToKey()
        {
            key = new SKEYDRV.SKEY_DATA();
            key.label = new byte[16];
            key.password = new byte[16];
            key.data = new byte[64];
            key.ext_data = new byte[352];
            using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
                rng.GetBytes(scrIn);
        }

        public bool Exist
        {
            get { return bExist; }
            set { bExist = value; }
        }
        /// <summary>
        /// Esegue un test completo sull'eventuale presenza di chiave.
        /// Per le alghe utilizza lo scrambling per verificare che sia la chiave famigliare
        /// </summary>
        public bool DeepPolling()
        {
            bool bisExist=false;
            bisExist= DeepPolling_SmartKey();

            if(!bisExist)
                bisExist = Polling_Hasp();

            if(!bisExist)
            {
                USBDevice.wtFindUSBDevice utlProb=new USBDevice.wtFindUSBDevice();
                string sErr = string.Empty;
                bisExist = utlProb.ExistInterfaceUSB(ref sErr);
            }
            return bisExist;
        }
        /// <summary>
        /// Esegue l'effettivo polling con la chiave
        /// </summary>
        private bool Polling_SmartKey()
        {
            key.command = SK_COMMANDS.LOCATING_MODE;
            key.label[0] = (byte)50; // '2';
            key.label[1] = (byte)53; // '5';
            key.label[2] = (byte)69; // 'E';
            key.label[3] = (byte)65; // 'A';
            key.label[4] = (byte)50; // '2';
            key.label[5] = (byte)81; // 'Q';
            SKEYDRV.msclink(ref key);

            return (key.status == SK_ERRORS.ST_OK);
        }


        private bool DeepPolling_SmartKey()
        {
            bool res;
            // prima cosa trova la chiave richiesta
            if (Polling_SmartKey())
            {
                // poi vedi se per caso nel frattempo un altro processo l'ha rubata
                // scrambla la chiave con un random
                key.command = SK_COMMANDS.SCRAMBLING_MODE;
                key.label[0] = (byte)50; // '2';
                key.label[1] = (byte)53; // '5';
                key.label[2] = (byte)69; // 'E';
                key.label[3] = (byte)65; // 'A';
                key.label[4] = (byte)50; // '2';
                key.label[5] = (byte)81; // 'Q';
                // utilizza i byte casuali generati nel costruttore
                for (int i = 0; i < 8; i++)
                    key.data[i] = scrIn[i];
                // effettua la chiamata alla DLL
                SKEYDRV.msclink(ref key);
                res = (key.status == SK_ERRORS.ST_OK);
                // considera corretto solo la risposta di ST_OK
                if (!(Scrambled) & res)
                {
                    // scrambling corretto
                    // è il primo scrambling che effettua, memorizza il valore
                    // restituito all'interno della scheda
                    // più avanti confronterà un nuovo eventuale scrambling con
                    // il primo per verificare se la scheda sia stata rubata
                    for (int i = 0; i < 8; i++)
                        scrOut[i] = key.data[i];
                    Scrambled = true;
                }
                else
                {
                    // verifica l'identità dello scrambling con quello concordato
                    // per avere la conferma che si tratti della stessa chiave
                    for (int i = 0; res && i < 8; i++)
                        res = scrOut[i] == key.data[i];
                }
                // a questo punto res indica se la chiave è ancora presente
                // oppure se lo scambio di dati interni è fallito
            }
            else
                // non è stata trovata alcuna chiave
                res = false;
            return res;
        }


        private bool Polling_Hasp(ref string sMsg)
        {

            return false;
        
        }

        private bool Polling_Hasp()
        {
            return false;
        }   
        #endregion Metodi

}

    /// <summary>
    /// Questa classe rappresenta le funzionalità di gestione con riferimento al buffer della chiave USB
    /// </summary>
    public class SKEYDRV
    {
        #region Variabili
        /// <summary>
        /// Buffer per la gestione della chiave USB
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct SKEY_DATA
        {
            public short lpt;
            public SK_COMMANDS command;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public byte[] label;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public byte[] password;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            public byte[] data;
            public short fail_counter;
            public SK_ERRORS status;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 352)]
            public byte[] ext_data;
        }
        #endregion Variabili

        #region Metodi
        /// <summary>
        /// Questa funzioene di interscambio con la DLL in dotazione alle chiavi USB effettua la gestione delle comunicazioni con il device di sicurezzaa
        /// </summary>
        /// <param name="key">il buffer di comunicazione per le funzionalità della chiave</param>
        [DllImport("skeydrv.dll", EntryPoint = "msclink", CallingConvention = CallingConvention.StdCall)]
        public static extern void msclink(ref SKEY_DATA key);
        #endregion Metodi
    }
}
