using System.IO;
using System.Runtime.CompilerServices;

namespace GCAF.Tests
{
    /// <summary>The example experiment of examples/eksperyment, which some tests reuse.</summary>
    static class Przykład
    {
        public static readonly string Katalog = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(TenPlik()), "../../examples/eksperyment"));
        public static readonly string Plik = Path.Combine(Katalog, "eksperyment.giml");

        private static string TenPlik([CallerFilePath] string ścieżka = "")
        {
            return ścieżka;
        }
    }
}
