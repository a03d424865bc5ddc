using System.IO;
using System.Runtime.CompilerServices;

namespace GCAF.Tests
{
    /// <summary>Where the test data lie: the example experiment of examples/eksperyment, which some tests reuse, and the tests' own files.</summary>
    static class Przykład
    {
        public static readonly string Katalog = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(TenPlik()), "../../examples/eksperyment"));
        public static readonly string Plik = Path.Combine(Katalog, "eksperyment.giml");
        /// <summary>The tests' own pictures and film (tests/GCAF.Tests/Dane).</summary>
        public static readonly string Dane = Path.Combine(Path.GetDirectoryName(TenPlik()), "Dane");

        private static string TenPlik([CallerFilePath] string ścieżka = "")
        {
            return ścieżka;
        }
    }
}
