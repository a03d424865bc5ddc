using System;
using System.IO;

namespace GCAF.Tests
{
    /// <summary>Writes test files into a fresh temporary folder.</summary>
    static class Pliki
    {
        public static string NowyKatalog()
        {
            string katalog = Path.Combine(Path.GetTempPath(), "gcaf-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(katalog);
            return katalog;
        }

        /// <summary>A GIML file with the given scenes (and resources before them) in Polish.</summary>
        public static string Giml(string zasoby, string sceny, string atrybutySceny = "", string katalog = null, string atrybutyUstawień = "")
        {
            string ścieżka = Path.Combine(katalog ?? NowyKatalog(), "test.giml");
            File.WriteAllText(ścieżka, "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<ustawienia język=\"pl\" " + atrybutyUstawień + ">\n" + zasoby +
                "\n<sceny oryginalnyRozmiarEkranuX=\"800\" oryginalnyRozmiarEkranuY=\"600\" nazwaScenyDomyślnej=\"s1\" " + atrybutySceny + ">\n" + sceny + "\n</sceny>\n</ustawienia>\n");
            return ścieżka;
        }
    }
}
