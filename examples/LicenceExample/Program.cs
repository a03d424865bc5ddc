/*
 * Round-trips licence information. It builds the information for a Create operation, turns it into
 * a string and parses it back from that string wrapped in the ---BoD--- and ---EoD--- markers. It
 * then makes a ProductLicenceKey and tries VerifyKey with the key itself and with an unrelated
 * key.
 */
using System;
using QuariLix.Licence;

namespace LicenceExample
{
    /// <summary>Makes a licence information string, reads it back, and checks a key made for it.</summary>
    class Program
    {
        static void Main()
        {
            var informacja = new ProductLicenceInformation("Instytut Przykładowy", "Anna Nowak", "DISK-0001",
                "anna@example.org", "GCAF", "1.2.3", LicenceKeyOperation.Create);
            string napis = informacja.GenerateLicenceInformationString();
            Console.WriteLine("information string: " + napis);

            var odczytana = ProductLicenceInformation.ParseLicenceDataString("---BoD---" + napis + "---EoD---");
            Console.WriteLine("read back: " + odczytana + ", disk " + odczytana.DiskSN + ", " + odczytana.PersonResponsible);

            var klucz = new ProductLicenceKey(odczytana);
            Console.WriteLine("key: " + klucz.Key);
            // The generated key is passed with its dashes removed.
            Console.WriteLine("key verifies: " + klucz.VerifyKey(klucz.Key.Replace("-", "")));
            Console.WriteLine("other key verifies: " + klucz.VerifyKey("00000-00000"));
        }
    }
}
