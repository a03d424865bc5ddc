/*
 * Adds a licence key tied to the licence details. The key is the SHA-1 hex digest of a secret, a
 * salt, the disk serial, e-mail, product name, version and operation, shown in dash-separated
 * groups. The constructor creates the key, and it is stored beside the information under the same
 * registry subkey. To check it, the digest is recomputed from the loaded fields and the local disk
 * serial, then compared with the stored key with dashes removed.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using Microsoft.Win32;

namespace QuariLix.Licence
{
    public class ProductLicenceKey : ProductLicenceInformation
    {
        /// <summary>
        /// Klucz licencyjny
        /// </summary>
        public String Key { get; private set; }

        /// <summary>
        /// The institution and the responsible person are not hashed, so changing them leaves the
        /// key unchanged. The 20 digest bytes become 40 uppercase hex digits.
        /// </summary>
        private String createLicenceKey()
        {
            String cipherKey = "CIPHER_PASSWORD_PLACEHOLDER";
            String salt = "M" + 'e' + 'l' + 'O' + "n";
            String baseString = cipherKey + salt + this.DiskSN + ";" + this.Email + ";" + this.ProductName
                +";"+this.ProductVersion+";" + this.Operation;
            SHA1 sha1 = System.Security.Cryptography.SHA1.Create();
            Byte[] hash = null;
            StringBuilder hashString=null;
            try
            {
                hash = sha1.ComputeHash(Encoding.UTF8.GetBytes(baseString));
                hashString = new StringBuilder(hash.Length * 2);
                foreach (Byte sb in hash)
                {
                    hashString.Append(sb.ToString("X2"));
                }
            }
            finally
            {
                if(sha1!=null) sha1.Dispose();
            }
            return hashString.ToString();
        }
        public ProductLicenceKey(String institutionName, String personResponsible, String diskSN, String email, 
            String productName, String productVersion,LicenceKeyOperation operation,Boolean createKey=true) : 
            base(institutionName, personResponsible, diskSN, email, productName, productVersion, operation)
        {
            if (createKey)
            {
                Key = createLicenceKey();
                StringBuilder formattedKey = new StringBuilder(Key);
                // Inserts a dash after every five characters, and since each insert shifts the
                // text, the step is 6. For 40 digits, dashes go in at 5, 11 and so on up to 41,
                // and the loop stops at length 47, leaving eight groups of five.
                for (int i = 5; i < formattedKey.Length; i += 6)
                {
                    formattedKey.Insert(i, '-');
                }
                Key = formattedKey.ToString();
            }
        }
        public ProductLicenceKey(ProductLicenceInformation information,Boolean createKey=true) :
            this(information.InstitutionName, information.PersonResponsible, information.DiskSN, information.Email,
                    information.ProductName, information.ProductVersion, information.Operation, true)
        {
        }

        /// <summary>
        /// Dashes are removed on both sides, so grouping does not matter, but the comparison is
        /// ordinal and case-sensitive.
        /// </summary>
        public Boolean VerifyKey(String keyToVerify)
        {
            String thisKeyTrimmed=keyToVerify.Replace("-","");
            String thatKeyTrimmed=this.Key.Replace("-","");
            return thisKeyTrimmed.Equals(thatKeyTrimmed);
        }

        /// <summary>
        /// The digest is recomputed from the current fields. A loaded key therefore verifies only
        /// when the disk serial, e-mail, product name, version and operation match those used at
        /// creation. Loaded licences always carry Create.
        /// </summary>
        public Boolean Verify() {
            String thisKey = createLicenceKey();
            return VerifyKey(thisKey);
        }
        public Boolean SaveKeyToRegistry() {
            try
            {
                // The key goes into the same product subkey as the base values, under the name
                // LicenceKey.
                String keyName = registryKeyName(ProductName);
                RegistryKey licenceRegistryKey = Registry.CurrentUser.OpenSubKey(keyName, true);
                if (licenceRegistryKey == null)
                {
                    licenceRegistryKey = Registry.CurrentUser.CreateSubKey(keyName);
                }
                licenceRegistryKey.SetValue("LicenceKey", Key);
                licenceRegistryKey.Close();
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Save licence to the registry
        /// </summary>
        /// <returns></returns>
        public new Boolean SaveToRegistry()
        {
            // Short-circuit evaluation writes the key only if the base save succeeded. Because
            // this method is declared new, a call through a ProductLicenceInformation reference
            // runs the base version and saves no key.
            return base.SaveToRegistry() && SaveKeyToRegistry();
        }
        public static String LoadKeyFromRegistry(String productName)
        {
            // Null means there is no subkey, no value, or a registry error, and callers cannot
            // tell these apart.
            try
            {
                String keyName = registryKeyName(productName);
                RegistryKey licenceRegistryKey = Registry.CurrentUser.OpenSubKey(keyName, false);
                if (licenceRegistryKey == null)
                {
                    return null;
                }
                String licenceKey = (String)licenceRegistryKey.GetValue("LicenceKey");
                licenceRegistryKey.Close();
                return licenceKey;
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Load licence from the registry
        /// </summary>
        /// <returns></returns>
        public static new ProductLicenceKey LoadFromRegistry(String productName, string diskSN)
        {
            // Any failure collapses to null, including an inconsistent product name or missing
            // values, and VerifyLicenceKeyFromRegistry reports null as NoKeyFound.
            try
            {
                ProductLicenceInformation info = ProductLicenceInformation.LoadFromRegistry(productName, diskSN);
                if (info == null) return null;
                string key = LoadKeyFromRegistry(productName);
                if (key == null) return null;
                ProductLicenceKey licence = new ProductLicenceKey(info, false);
                // The stored key replaces whatever the constructor computed, so Verify compares it
                // with a fresh digest.
                licence.Key = key;
                return licence;
            }
            catch
            {
                return null;
            }
        }

        public enum LicenceKeyVerificationResult { 
            Error,
            NoKeyFound,
            ValidKey,
            InvalidKey
        }
        /// <summary>
        /// Error is returned only for exceptions outside loading, such as reading the disk serial
        /// when no drive is present, because loading failures already become null.
        /// </summary>
        public static LicenceKeyVerificationResult VerifyLicenceKeyFromRegistry(string productName) {
            try
            {
                // The check is tied to the first drive that the WMI query returns.
                string localDiskSN = LicenceUtils.GetFirstLocalDiskSN();
                ProductLicenceKey licenceKey = ProductLicenceKey.LoadFromRegistry(productName, localDiskSN);
                if (licenceKey == null)
                {
                    return LicenceKeyVerificationResult.NoKeyFound;
                }
                Boolean keyIsVerified = licenceKey.Verify();
                if (!keyIsVerified)
                {
                    return LicenceKeyVerificationResult.InvalidKey;
                }
                return LicenceKeyVerificationResult.ValidKey;
            }
            catch
            {
                return LicenceKeyVerificationResult.Error;
            }
        }
    }
}
