/*
 * Checks whether a hardware protection key is present by trying three sources in turn: a
 * scrambling check through the SKEYDRV driver, then a HASP poll, then a lookup for a USB
 * interface. The first source that succeeds ends the search. The instance keeps state across
 * calls: the first good scrambling response is stored, and later calls must reproduce it exactly.
 * The challenge bytes are drawn once in the constructor, so every call on the same instance sends
 * the same challenge.
 */
using System;
using System.Windows.Forms;
using System.Management;

namespace AlnoTia.SmartKey {
    public class SendToKey
    {
        /// <summary>
        /// A single driver record is reused for every msclink call, so each call overwrites the
        /// command, label and data left by the previous one.
        /// </summary>
        SKEYDRV.SKEY_DATA key;
        bool Scrambled;
        bool bExist = true;
        byte[] scrOut = new byte[8];
        byte[] scrIn = new byte[8]; 
        
        public SendToKey()
        {
            this.key = new SKEYDRV.SKEY_DATA();
            key.label = new byte[16];	// free allocation
            key.password = new byte[16];	// free allocation
            key.data = new byte[64];
            key.ext_data = new byte[352];

            Random rnd = new Random();
            // The challenge is created once per instance, which lets later scrambling responses be
            // compared with the first one.
            rnd.NextBytes(scrIn);

        }

        public bool Exist
        {
            get { return bExist; }
            set { bExist = value; }
        }

        public bool DeepPolling()
        {

            Boolean bOk = false;
            bOk =  DeepPolling_SmartKey();
            if (!bOk)
                bOk = Polling_Hasp();
            
            if (!bOk) 
            {
                AlnoTia.USBDevice.wtFindUSBDevice wtusb = new USBDevice.wtFindUSBDevice();
                String sSerialNo = String.Empty;
                // Only the result is used here; the serial number it fills in is discarded.
                bOk = wtusb.ExistInterfaceUSB(ref sSerialNo);
            }

            return bOk;
        }

        private Boolean Polling_SmartKey()
        {
            Boolean bOk = false;
            
            key.command = SK_COMMANDS.LOCATING_MODE;
            key.label[0] = 50; //2
            key.label[1] = 53; //5
            key.label[2] = 69; //E
            key.label[3] = 65; //A		
            key.label[4] = 50; //2
            key.label[5] = 81; //Q

            SKEYDRV.msclink(ref key);
            bOk = key.status == SK_ERRORS.ST_OK;

            return bOk;
        }
        private Boolean DeepPolling_SmartKey()
        {
            Boolean bOk = false;
            // Scrambling is attempted only after the locating call succeeds.
            if (Polling_SmartKey())
            {
                this.key.command = SK_COMMANDS.SCRAMBLING_MODE;
                this.key.label[0] = 50;	// "2"
                this.key.label[1] = 53;	// "5"
                this.key.label[2] = 69;	// "E"
                this.key.label[3] = 65;	// "A"
                this.key.label[4] = 50;	// "2"
                this.key.label[5] = 81;	// "Q"

                // The driver reads the challenge from the first 8 data bytes and writes its
                // response back into the same bytes.
                for (int i = 0; i < 8; i++)
                    this.key.data[i] = this.scrIn[i];

                SKEYDRV.msclink(ref key);
                bOk = key.status == SK_ERRORS.ST_OK;
                // The first OK response becomes the reference, and each later response must match
                // it byte for byte. The compare loop stops at the first mismatch and returns
                // false. A failed driver call also returns false, because the loop does not run
                // when bOk is false.
                if (!Scrambled && bOk!= false)
                {
                    // salvo la prima chiave trovata
					for (int i = 0;  i < 8;  i++)
					{	this.scrOut[i] = key.data[i] ;
					}
                    Scrambled = true;
                }
                else
                {
                    // confronto le chiavi, 
                    for (int i = 0; bOk && i < 8; i++)
                        bOk = scrOut[i] == key.data[i];

                }
            }
            else
            {
                bOk = false;
            }
            return bOk;
        }

        private Boolean Polling_Hasp(ref String sMsg)
        {

            HaspApi.HaspApi haspapi = new HaspApi.HaspApi();
            
            String sLabel = String.Empty;

            bool bOk = haspapi.Polling(ref sLabel);
            return bOk;
        }
        private Boolean Polling_Hasp()
        {

            HaspApi.HaspApi haspapi = new HaspApi.HaspApi();
            

            bool bOk = haspapi.Polling();
            return bOk;
        }



    }
}
