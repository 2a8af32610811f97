using System;
using System.Management;
using System.Collections.Generic;
using System.ComponentModel;

namespace AlnoTia.USBDevice
{
    /// <summary>
    /// Informazioni sul tipo del dispositivo
    /// </summary>
    public class wtUSBDeviceInfo
    {
        public string DeviceID;
        public string PnpDeviceID;
        public string Description;

        public wtUSBDeviceInfo(string deviceID, string pnpDeviceID, string description)
        {
            this.DeviceID = deviceID;
            this.PnpDeviceID = pnpDeviceID;
            this.Description = description;
        }

    }


    /// <summary>
    /// Classe di utilità per la gestione delle informazioni riguardanti l'interfaccia USB
    /// </summary>
    public class wtFindUSBDevice
    {
        /// <summary>
        /// Verifica che  sul sistema sia stata configurata l'interfaccia USB da utilizzare per la connessione con i dati dell'SCMSNodi
        /// Viene cercata una corrispondenza con i dati del nodo configurato per l'utilizzo
        /// </summary>
        /// <param name="sMsgErr">Eventuale messaggio di errore restituito dal sistema</param>
        /// <returns>true se è presente il dispositivo, false non configurato</returns>
        public bool ExistInterfaceUSB(ref string sMsgErr)
        {
            bool bRit = false;
            
            try
            {
                string sClasse = "Win32_USBHub";
                string sCondizione = "WHERE DeviceID like '%PGTNW1S3'";
                string sQuery ="Select * From {0} {1}" ;

                ManagementObjectSearcher searchUsb = new ManagementObjectSearcher(String.Format(sQuery, sClasse, sCondizione));
                ManagementObjectCollection collectionVideo = searchUsb.Get();

                bRit = collectionVideo.Count > 0;
            }
            catch (Exception ex)
            {
                bRit=false;
                sMsgErr = ex.Message;
            }
            return bRit;
        }

        /// <summary>
        /// Ritorna l'elenco delle interfacce USB connesse a computer  nota
        /// </summary>
        public List<wtUSBDeviceInfo> GetUSBDevices()
        {
            ManagementObjectCollection collection = null;

            string sClasse = "Win32_USBHub";
            string sCondizione = "WHERE DeviceID like '%PGTNW1S3'";
            string sQuery="Select * From {0} {1}" ;

            ManagementObjectSearcher searchUsb = new ManagementObjectSearcher(String.Format(sQuery, sClasse, sCondizione));

            try
            {
            collection = searchUsb.Get();

            foreach (ManagementObject obj in collection)
            {
                Console.WriteLine("+++++++");
                Console.WriteLine("+++++++");

                foreach (PropertyData prop in obj.Properties)
                {
                    Console.WriteLine("{0}: {1}", prop.Name, prop.Value);
                }

                Console.WriteLine("aaaaa");

                foreach (QualifierData prop in obj.Qualifiers)
                {
                    Console.WriteLine("{0}: {1}", prop.Name, prop.Value);
                }

                Console.WriteLine("bbbbb");

                foreach (PropertyData prop in obj.SystemProperties)
                {
                    Console.WriteLine("{0}: {1}", prop.Name, prop.Value);
                }

                Console.WriteLine("+++++++");
                Console.WriteLine("+++++++");
            }

            devices.Clear();
            foreach (ManagementObject regKey in collection)
            {
                devices.Add(new wtUSBDeviceInfo(
                (string)regKey.GetPropertyValue("DeviceID"),
                (string)regKey.GetPropertyValue("PNPDeviceID"),
                (string)regKey.GetPropertyValue("Description")
                ));
            }
            return devices;
            }
            finally
            {
                if (collection != null)
                    collection.Dispose();
                searchUsb.Dispose();
            }
        }

        private List<wtUSBDeviceInfo> devices = new List<wtUSBDeviceInfo>();

    }
}
