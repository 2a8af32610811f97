/*
 * Queries WMI's Win32_USBHub class for devices whose DeviceID ends with a fixed suffix, either to
 * report whether any exist or to return them as a list. Both methods build the same WQL query on
 * their own and share no state. ExistInterfaceUSB turns any exception into false plus a message,
 * while GetUSBDevices lets exceptions reach the caller. GetUSBDevices also prints each match's
 * properties, qualifiers and system properties to the console before building wtUSBDeviceInfo
 * objects.
 */
using System;
using System.Collections.Generic;
using System.Management;

namespace AlnoTia.USBDevice
{
    public class wtFindUSBDevice
    {
        #region Methodos
        #region Methodos public
        #region bool ExistInterfaceUSB(ref string sMsgErr)
        /// <summary>
        /// Kiểm tra xem có interfaceUSB nào đang plugin trên máy tính này ko?
        /// </summary>
        /// <returns>true là có có interfaceUSB được cắm vào hệ thống, false là ko có</returns>
        public bool ExistInterfaceUSB(ref string sMsgErr)
        {
            bool bExist = false;
            try
            {
                ManagementObjectCollection collection = null;
                string sTengTable = "Win32_USBHub";
                // The leading % in LIKE makes this match any DeviceID that ends with the suffix,
                // whatever comes before it.
                string sWhereClause = "WHERE DeviceID like '%PGTNW1S3'";
                string sQuery = string.Format("Select * From {0} {1}", sTengTable, sWhereClause);
                var searcher = new ManagementObjectSearcher(sQuery);
                collection = searcher.Get();
                // With no matching hub the count is zero, so the method returns false without
                // raising an error.
                bExist = collection.Count > 0;
            }
            catch (Exception ex)
            {
                bExist = false;
                // sMsgErr is written only on failure, so after a successful query it still holds
                // whatever value the caller passed in.
                sMsgErr = ex.Message;
            }
            return bExist;
        }
        #endregion bool ExistInterfaceUSB(ref string sMsgErr)

        /// <summary>
        /// This list lives on the instance and is replaced by each GetUSBDevices call, which fills
        /// it with the current matches and returns it.
        /// </summary>
        List<wtUSBDeviceInfo> devices = new List<wtUSBDeviceInfo>();
        public List<wtUSBDeviceInfo> GetUSBDevices()
        {
            // The field gets a new list instead of being cleared, so lists returned by earlier
            // calls keep their contents.
            devices = new List<wtUSBDeviceInfo>();
            ManagementObjectCollection collection = null;
            string sTengTable = "Win32_USBHub";
            string sWhereClause = "WHERE DeviceID like '%PGTNW1S3'";
            string sQuery = string.Format("Select * From {0} {1}", sTengTable, sWhereClause);
            var searcher = new ManagementObjectSearcher(sQuery);
            collection = searcher.Get();

            foreach (ManagementObject device in collection)
            {
                Console.WriteLine("+++++++");
                Console.WriteLine("+++++++");
                foreach (PropertyData data in device.Properties)
                {
                    Console.WriteLine("{0}: {1}", data.Name, data.Value);
                }
                Console.WriteLine("aaaaa");
                foreach (QualifierData data in device.Qualifiers)
                {
                    Console.WriteLine("{0}: {1}", data.Name, data.Value);
                }
                Console.WriteLine("bbbbb");
                foreach (PropertyData data in device.SystemProperties)
                {
                    Console.WriteLine("{0}: {1}", data.Name, data.Value);
                }
                Console.WriteLine("+++++++");
                Console.WriteLine("+++++++");
            }

            // The same collection is enumerated a second time to copy DeviceID, PNPDeviceID and
            // Description. A property whose value is null casts to a null string.
            foreach (ManagementObject _device in collection)
            {
                devices.Add(new wtUSBDeviceInfo(
                        (string)_device.GetPropertyValue("DeviceID"),
                        (string)_device.GetPropertyValue("PNPDeviceID"),
                        (string)_device.GetPropertyValue("Description")
                    ));
            }
            collection.Dispose();
            return devices;
        }
        #endregion Methodos public
        #endregion Methodos
    }
}
