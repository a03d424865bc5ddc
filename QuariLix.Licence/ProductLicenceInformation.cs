/*
 * Holds licence details for one product and moves them between three forms: an encrypted text
 * string, values under HKEY_CURRENT_USER, and this object. Fields in the string are joined with
 * ';', so values have that character replaced by '#'. The disk serial is hidden among random
 * letters before encryption and recovered by its fixed layout when parsing. The registry stores
 * neither the disk serial nor the operation, so loading takes the serial from the caller and
 * always sets Create. Every path ends in the constructor, which trims and validates the values.
 */
using System;
using System.Linq;
using System.Net.Mail;
using System.Text;
using Microsoft.Win32;
using System.Management;
using System.Security.Cryptography;
using System.IO;

namespace QuariLix.Licence
{
    public class ProductLicenceInformation
    {

        /// <summary>
        /// Informacja o instytucji korzystającej z programu
        /// </summary>
        public String InstitutionName { get; private set; }
        /// <summary>
        /// Osoba odpowiedzialna za licencję
        /// </summary>
        public String PersonResponsible { get; private set; }
        /// <summary>
        /// Komputer, jak się przypuszcza, na którym program będzie uruchamiany
        /// </summary>
        public String DiskSN { get; private set; }
        /// <summary>
        /// Kontakt do osoby odpowiedzialnej za licencję
        /// </summary>
        public String Email { get; private set; }
        /// <summary>
        /// Oprogramowanie
        /// </summary>
        public String ProductName { get; private set; }
        /// <summary>
        /// Wersja oprogramowania
        /// </summary>
        public String ProductVersion { get; private set; }
        /// <summary>
        /// Rodzaj operacji do wykonania w systemie tworzenia/zwalniania kluczy
        /// </summary>
        public LicenceKeyOperation Operation { get; private set; }

        /// <summary>
        /// This is the field separator of the information string, and parsing requires exactly
        /// seven fields after splitting on it.
        /// </summary>
        private const Char separatorChar = ';';
        private const Boolean addNewLine = false;
        private const Boolean szyfrowanie = true;
        private static Boolean isValidEmailAddress(String emailAddress)
        {
            return LicenceUtils.IsValidEmailAddress(emailAddress);
        }
        private static String prepareVersionString(String version)
        {
            version = version.Trim();
            String[] v2 = version.Split('.');
            if (v2.Length >= 2)
            {
                return v2[0] + '.' + v2[1];
            }
            else return version;
        }
        public override string ToString()
        {
            return this.ProductName+" "+this.ProductVersion+" ("+this.Email+")";
        }
        /// <summary>
        /// A null argument throws NullReferenceException at Trim. Checks run on the trimmed values,
        /// so whitespace-only input counts as empty. InstitutionName is the only text field allowed
        /// to be empty.
        /// </summary>
        public ProductLicenceInformation(String institutionName, String personResponsible, String diskSN, String email, String productName, String productVersion, LicenceKeyOperation operation)
        {
            InstitutionName = institutionName.Trim();
            PersonResponsible = personResponsible.Trim();
            DiskSN = diskSN.Trim().Replace(separatorChar, '#');
            Email = email.Trim();
            ProductName = productName.Trim().Replace(separatorChar, '#');
            ProductVersion = prepareVersionString(productVersion).Replace(separatorChar, '#');
            Operation = operation;
            if (String.IsNullOrEmpty(PersonResponsible)) {
                throw new ArgumentException("Name of person responsible for managing program licence must be provided");
            }
            if (String.IsNullOrEmpty(Email))
            {
                throw new ArgumentException("E-mail address must be provided");
            }
            if (String.IsNullOrEmpty(ProductName))
            {
                throw new ArgumentException("Product name must be provided");
            }
            if (String.IsNullOrEmpty(ProductVersion))
            {
                throw new ArgumentException("Product version must be provided");
            }
            if (!isValidEmailAddress(Email)) {
                throw new ArgumentException("E-mail address is not valid");
            }
            
        }
        /// <summary>
        /// The layout for a serial of n characters is 12 random letters, then the serial from last
        /// character to first with two random letters after each, then 23 random letters, for 35 +
        /// 3n characters in all. For example, 'AB' gives 12 letters, B??A??, then 23 letters: 41
        /// characters. recoverDiskSN relies on these exact counts.
        /// </summary>
        private String blendDiskSN()
        {
            Random rnd = new Random();
            Func<char> randomChar=()=> {
                Char randomChar=(Char)rnd.Next((int)'A', (int)'Z');
                if(randomChar == separatorChar) randomChar='#';
                return randomChar;
            };
            StringBuilder blendedDiskSN = new StringBuilder();
            for(int i=0;i<12;i++) {
                blendedDiskSN.Append(randomChar());
            }
            for (int i = DiskSN.Length - 1; i >= 0; i--) {
                blendedDiskSN.Append(DiskSN[i]);
                blendedDiskSN.Append(randomChar());
                blendedDiskSN.Append(randomChar());
            }
            for (int i = 0; i < 23; i++)
            {
                blendedDiskSN.Append(randomChar());
            }
            return blendedDiskSN.ToString();
        }
        /// <summary>
        /// Drops the 12-letter prefix and the 23-letter suffix, and the middle must split into
        /// whole triples. Reading positions length-3, length-6 and so on down to 0 takes the first
        /// character of each triple, from the last triple back, which undoes the reversal. For
        /// B??A??, i=3 gives A and i=0 gives B. Input shorter than 35 characters makes Substring
        /// throw.
        /// </summary>
        private static String recoverDiskSN(String blendedDiskSN) {
            Int32 length = blendedDiskSN.Length;
            String diskSNPart = blendedDiskSN.Substring(12, length - 12 - 23);
            length = diskSNPart.Length;
            if (length % 3 != 0)
            {
                throw new Exception("Error #72");
            }
            StringBuilder diskSN = new StringBuilder();
            for (int i = length-3; i >= 0; i-=3)
            {
                diskSN.Append(diskSNPart[i]);
            }
            return diskSN.ToString();
        }
        /// <summary>
        /// Seven fields go in a fixed order, with the disk serial blended and Operation written as
        /// its enum name. They are joined with ';', then encrypted to Base64.
        /// ParseLicenceDataString reads the fields back in the same order. Any failure here is
        /// replaced by one generic exception, and the cause is lost.
        /// </summary>
        public String GenerateLicenceInformationString()
        {
            String result;
            try
            {
                String separator = separatorChar.ToString();
                String licenceInformationString = String.Concat(new object[] {
                    InstitutionName.Replace(separatorChar, '#'), separator,
                    PersonResponsible.Replace(separatorChar, '#'), separator,
                    blendDiskSN(), separator,
                    Email, separator,
                    ProductName.Replace(separatorChar, '#'), separator,
                    ProductVersion.Replace(separatorChar, '#'), separator,
                    Operation });
                licenceInformationString = new Cipher("CIPHER_PASSWORD_PLACEHOLDER").EncryptString(licenceInformationString);
                result = licenceInformationString;
            }
            catch
            {
                throw new Exception("Error while creating licence information string");
            }
            return result;
        }
        /// <summary>
        /// Accepts either bare Base64 text or text between ---BoD--- and ---EoD--- markers. Every
        /// failure, including decryption, field count and enum parsing, becomes one generic
        /// exception.
        /// </summary>
        public static ProductLicenceInformation ParseLicenceDataString(String licenceInformationString)
        {
            try
            {
                if (licenceInformationString.Contains("---BoD---") && licenceInformationString.Contains("---EoD---"))
                {
                    String beginMarker = "---BoD---";
                    String endMarker = "---EoD---";
                    // LastIndexOf takes the text after the final begin marker, up to the final end
                    // marker. If that end marker comes first, the length is negative and Substring
                    // throws.
                    Int32 beginIndex = licenceInformationString.LastIndexOf(beginMarker) + beginMarker.Length;
                    Int32 endIndex = licenceInformationString.LastIndexOf(endMarker);
                    licenceInformationString = licenceInformationString.Substring(beginIndex, endIndex - beginIndex);
                }
                // Removing Windows line breaks lets Base64 text that was split across lines still
                // decode.
                licenceInformationString = licenceInformationString.Replace("\r\n", "");
                licenceInformationString = new Cipher("CIPHER_PASSWORD_PLACEHOLDER").DecryptString(licenceInformationString);
                String[] parts = licenceInformationString.Split(separatorChar);
                // Exactly seven fields are required, so a ';' left inside any value makes the
                // string unreadable.
                if (parts.Length != 7)
                {
                    throw new ArgumentException("Wrong licence information string format");
                }
                String institutionName = parts[0];
                String personResponsible = parts[1];
                String blendedDiskSN = parts[2];
                String diskSN = recoverDiskSN(blendedDiskSN);
                String email = parts[3];
                String productName = parts[4];
                String productVersion = parts[5];
                // Enum.Parse reads the name written by String.Concat, such as Release.
                LicenceKeyOperation operation = (LicenceKeyOperation)Enum.Parse(typeof(LicenceKeyOperation), parts[6]);
                // Building the object through the constructor re-runs trimming and validation on
                // the decrypted data.
                return new ProductLicenceInformation(institutionName, personResponsible, diskSN, email, productName, productVersion, operation);
            }
            catch (Exception)
            {
                throw new Exception("Error while parsing licence information string");
            }
        }
        /// <summary>
        /// An empty product name yields the parent Licences key, which is how ClearRegistry opens
        /// it.
        /// </summary>
        protected static String registryKeyName(String productName)
        {
            return "Software\\QuariLix\\Licences\\" + productName;
        }
        /// <summary>
        /// Returns true when no Licences key exists and false when the product has no subkey.
        /// Otherwise it returns true only if the subkey is gone after DeleteSubKeyTree. The name
        /// lookup uses exact string equality.
        /// </summary>
        public static Boolean ClearRegistry(String productName)
        {
            String keyName = registryKeyName("");
            RegistryKey licencesRegistryKey = Registry.CurrentUser.OpenSubKey(keyName, true);
            if (licencesRegistryKey == null)
            {
                return true;
            }
            String[] subKeyNames = licencesRegistryKey.GetSubKeyNames();
            if (!subKeyNames.Contains(productName))
            {
                return false;
            }
            licencesRegistryKey.DeleteSubKeyTree(productName);
            return licencesRegistryKey.OpenSubKey(productName) == null;
        }
        /// <summary>
        /// Save licence information to the registry
        /// </summary>
        /// <returns></returns>
        public Boolean SaveToRegistry()
        {
            // Writes five text values under the product subkey; the disk serial and Operation are
            // not written. Any registry error returns false instead of throwing.
            try
            {
                String keyName = registryKeyName(ProductName);
                RegistryKey licenceRegistryKey = Registry.CurrentUser.OpenSubKey(keyName, true);
                if (licenceRegistryKey == null)
                {
                    licenceRegistryKey = Registry.CurrentUser.CreateSubKey(keyName);
                }
                licenceRegistryKey.SetValue("InstitutionName", InstitutionName);
                licenceRegistryKey.SetValue("PersonResponsible", PersonResponsible);
                licenceRegistryKey.SetValue("Email", Email);
                licenceRegistryKey.SetValue("ProductName", ProductName);
                licenceRegistryKey.SetValue("ProductVersion", ProductVersion);
                licenceRegistryKey.Close();
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Load licence information from the registry
        /// </summary>
        /// <returns></returns>
        public static ProductLicenceInformation LoadFromRegistry(String productName, String diskSN)
        {
            // diskSN comes from the caller because it is never stored in the registry.
            if (String.IsNullOrWhiteSpace(productName))
            {
                throw new ArgumentException("Product name is empty");
            }
            String keyName = registryKeyName(productName);
            RegistryKey licenceRegistryKey = Registry.CurrentUser.OpenSubKey(keyName, false);
            if (licenceRegistryKey == null)
            {
                return null;
            }
            // GetValue returns null for a missing value, and the constructor then throws at Trim;
            // that exception is not caught here.
            String institutionName = (String)licenceRegistryKey.GetValue("InstitutionName");
            String personResponsible = (String)licenceRegistryKey.GetValue("PersonResponsible");
            String email = (String)licenceRegistryKey.GetValue("Email");
            String storedProductName = (String)licenceRegistryKey.GetValue("ProductName");
            String productVersion = (String)licenceRegistryKey.GetValue("ProductVersion");
            licenceRegistryKey.Close();
            // Exact, case-sensitive comparison with the name written by SaveToRegistry.
            if (!productName.Equals(storedProductName))
            {
                throw new ArgumentException("Inconsistent product name");
            }
            // Operation is always Create after loading, since it is not stored.
            return new ProductLicenceInformation(institutionName, personResponsible, diskSN, email, productName, productVersion, LicenceKeyOperation.Create);
        }
    }
}
