/*
 * Input checks and machine identification: an e-mail address counts as valid when MailAddress
 * accepts it, and disk serial numbers are read through a WMI query of Win32_DiskDrive.
 */
using System;
using System.Net.Mail;
using System.Management;

namespace QuariLix.Licence
{
    public static class LicenceUtils
    {
        public static bool IsValidEmailAddress(string emailAddress)
        {
            try
            {
                MailAddress m = new MailAddress(emailAddress);
                return true;
            }
            catch (FormatException)
            {
                return false;
            }

        }

        public static String[] GetLocalDisksSN()
        {
            String query = @"SELECT * FROM Win32_DiskDrive";
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(query);
            ManagementObjectCollection drives = searcher.Get();
            // The array has one slot per drive returned, and drives that report no serial get the
            // text None, so no entry is null.
            String[] diskSN=new String[drives.Count];
            int idx=0;
            foreach (ManagementObject disk in drives)
            {
                if (disk["SerialNumber"] == null)
                {
                    diskSN[idx]="None";
                }
                else diskSN[idx] = disk["SerialNumber"].ToString();
                idx++;
            }
            return diskSN;
        }
        /// <summary>
        /// This throws IndexOutOfRangeException when no drive is found, because the array is then
        /// empty.
        /// </summary>
        public static String GetFirstLocalDiskSN() {
            return LicenceUtils.GetLocalDisksSN()[0].Trim();
        }

    }
}
