/*
 * Checks licence data. The information string must survive a round trip, also when embedded in
 * surrounding text between ---BoD--- and ---EoD--- markers. The constructor must reject bad input,
 * keys must depend on the data, and data saved to the registry must read back under a given disk
 * serial.
 */
using System;
using QuariLix.Licence;
using Xunit;

namespace GCAF.Tests
{
    public class LicenceTests
    {
        /// <summary>
        /// Builds test data with the Create operation; only the email and the person can be varied.
        /// </summary>
        private static ProductLicenceInformation Informacja(string email = "anna@example.org", string osoba = "Anna Nowak")
        {
            return new ProductLicenceInformation("Instytut", osoba, "WD-123456", email, "GCAF Test", "2.5.1", LicenceKeyOperation.Create);
        }

        [Fact]
        public void InformationStringReadsBackWithAndWithoutMarkers()
        {
            string napis = Informacja().GenerateLicenceInformationString();
            // The second variant wraps the string in text and markers and splits it with a line
            // break, so parsing must find the data between the markers and skip the break.
            foreach (string wariant in new[] { napis, "mail text ---BoD---" + napis.Insert(10, "\r\n") + "---EoD--- end" })
            {
                var odczytana = ProductLicenceInformation.ParseLicenceDataString(wariant);
                Assert.Equal("Instytut", odczytana.InstitutionName);
                Assert.Equal("Anna Nowak", odczytana.PersonResponsible);
                Assert.Equal("WD-123456", odczytana.DiskSN);
                Assert.Equal("anna@example.org", odczytana.Email);
                Assert.Equal("GCAF Test", odczytana.ProductName);
                // The version is written as 2.5.1 but reads back as 2.5.
                Assert.Equal("2.5", odczytana.ProductVersion);
                Assert.Equal(LicenceKeyOperation.Create, odczytana.Operation);
            }
            // Text that is not licence data throws a plain Exception.
            Assert.Throws<Exception>(() => ProductLicenceInformation.ParseLicenceDataString("bm90IGEgbGljZW5jZQ=="));
        }

        [Theory]
        [InlineData("anna@example.org", "")]
        [InlineData("", "Anna")]
        [InlineData("not an address", "Anna")]
        public void ConstructorRefusesMissingPersonOrBadEmail(string email, string osoba)
        {
            // An empty person, an empty email or text that is not an email address each throw
            // ArgumentException.
            Assert.Throws<ArgumentException>(() => Informacja(email, osoba));
        }

        [Fact]
        public void KeyDependsOnDataAndVerifyIgnoresDashes()
        {
            var klucz = new ProductLicenceKey(Informacja());
            var tenSam = new ProductLicenceKey(Informacja());
            var inny = new ProductLicenceKey(Informacja("jan@example.org"));
            Assert.Equal(klucz.Key, tenSam.Key);
            Assert.NotEqual(klucz.Key, inny.Key);
            Assert.Contains("-", klucz.Key);
            // The key is grouped with dashes, yet verification accepts it with them removed.
            Assert.True(klucz.VerifyKey(klucz.Key.Replace("-", "")));
            Assert.False(klucz.VerifyKey(inny.Key));
        }

        [Fact]
        public void RegistryRoundTripAndTheCheckStaysInForce()
        {
            // Mono's registry lists subkey names in lower case, and ClearRegistry compares names exactly.
            const string produkt = "gcaf-registry-test";
            // Clears anything left from an earlier run so that the first load finds nothing.
            ProductLicenceInformation.ClearRegistry(produkt);
            Assert.Null(ProductLicenceInformation.LoadFromRegistry(produkt, "SN1"));

            var informacja = new ProductLicenceInformation("Instytut", "Anna Nowak", "SN1", "anna@example.org", produkt, "1.0", LicenceKeyOperation.Create);
            Assert.True(informacja.SaveToRegistry());
            // Loading with SN2 returns the stored data, but with the disk serial from the argument
            // rather than the SN1 that was saved.
            var odczytana = ProductLicenceInformation.LoadFromRegistry(produkt, "SN2");
            Assert.Equal("Anna Nowak", odczytana.PersonResponsible);
            Assert.Equal("SN2", odczytana.DiskSN);

            // The check reads this machine's disk serial through WMI, which Mono lacks: never ValidKey here.
            Assert.NotEqual(ProductLicenceKey.LicenceKeyVerificationResult.ValidKey, ProductLicenceKey.VerifyLicenceKeyFromRegistry(produkt));

            Assert.True(ProductLicenceInformation.ClearRegistry(produkt));
            Assert.Null(ProductLicenceInformation.LoadFromRegistry(produkt, "SN1"));
        }
    }
}
