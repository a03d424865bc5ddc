/*
 * Drives an Ekran as a host would: it sets the cursor position, calls AktualizujEkran once per
 * sampling period, and prints scene and area state changes from the events. The run looks at
 * 'przycisk' longer than the activation-to-reaction time, looks away, then pauses and resumes. It
 * forces a reaction by key, closes the screen and writes the event log, statistics in every format
 * and the current scene's AOI into the output folder.
 */
using System;
using System.IO;
using System.Threading;
using BrivaRix.Eyetracking.GCAF.Model;
using BrivaRix.Eyetracking.GCAF.Model.GIML;
using BrivaRix.Geometry;

namespace EkranExample
{
    /// <summary>
    /// Plays the host's part for the experiment screen: gaze positions in, AktualizujEkran every
    /// sampling period, events out. Usage: EkranExample.exe [file.giml] [output folder]
    /// </summary>
    class Program
    {
        /// <summary>
        /// Static so that Patrz can feed the same screen.
        /// </summary>
        static Ekran ekran;

        static void Main(string[] args)
        {
            // Made absolute so the output stem and any paths read from it do not depend on the
            // working directory.
            string plik = Path.GetFullPath(args.Length > 0 ? args[0] : "examples/eksperyment/eksperyment.giml");
            string katalogWyników = args.Length > 1 ? args[1] : ".";
            var ustawienia = new UstawieniaEkranu
            {
                KodBadania = "przyklad",
                NazwaEkranu = "ekran",
                NazwaPlikuXml = plik,
                DomyślnyJęzykGiml = KodJęzyka.Pl,
                OkresPróbkowaniaMs = 20,
                CzasOdAktywacjiDoReakcjiMs = 500,
                RejestrujPozycjeOka = true,
                AnalizaUwagi = true,
                // Sound output needs Windows' winmm.dll, which this machine lacks.
                DźwiękWłączony = false
            };
            var rejestr = new RejestryZdarzeń(true, true);
            ekran = new Ekran(ustawienia, null, rejestr);
            ekran.ZmianaBieżącejSceny += (poprzednia, nowa) => Console.WriteLine("scene: " + (poprzednia == null ? "-" : poprzednia.Nazwa) + " -> " + nowa.Nazwa);
            ekran.ZmianaStanuObszaru += (obszar, poprzedni, nowy) => Console.WriteLine("  area " + obszar.Nazwa + ": " + poprzedni + " -> " + nowy);
            Console.WriteLine("start in scene " + ekran.BieżącaScena.Nazwa);

            Point środek = ekran.BieżącaScena.Obszary["przycisk"].Kształt.Środek;
            Console.WriteLine("looking at 'przycisk' for 800 ms");
            // 800 ms exceeds the 500 ms CzasOdAktywacjiDoReakcjiMs set above.
            Patrz(środek, 800);
            Console.WriteLine("looking away");
            Patrz(new Point(700, 50), 2000);

            Console.WriteLine("pause");
            ekran.WłączPauzę();
            Patrz(new Point(700, 50), 100);
            ekran.WyłączPauzę();
            Console.WriteLine("resumed in scene " + ekran.BieżącaScena.Nazwa);

            Console.WriteLine("key 'A' forces the reaction of 'przycisk'");
            ekran.BieżącaScena.WymuśReakcjęObszaru('A');
            Patrz(new Point(700, 50), 100);

            ekran.ZamykanieEkranu();
            // Outputs share a stem from the input name: eksperyment.giml gives
            // eksperyment_zdarzenia.txt, eksperyment_statystyki and eksperyment_AOI_ followed by
            // the scene name and .xml.
            string rdzeń = Path.Combine(katalogWyników, Path.GetFileNameWithoutExtension(plik));
            Console.WriteLine("event log: " + rejestr.ZapiszDoPliku(rdzeń + "_zdarzenia.txt", RejestryZdarzeń.FormatZapisuZdarzeń.Zwykły));
            // One statistics file per value of FormatZapisuStatystyk.
            foreach (RejestryZdarzeń.FormatZapisuStatystyk format in Enum.GetValues(typeof(RejestryZdarzeń.FormatZapisuStatystyk)))
                Console.WriteLine("statistics " + format + ": " + rejestr.ZapiszStatystykiDoPliku(rdzeń + "_statystyki", format));
            Console.WriteLine("AOI of scene " + ekran.BieżącaScena.Nazwa + ": " + ekran.BieżącaScena.ZapiszAoiDoPlikuXml(rdzeń + "_AOI_" + ekran.BieżącaScena.Nazwa + ".xml"));
        }

        /// <summary>Holds the gaze near a point for the given time: a small jitter (fixations) and, every tenth sample, a jump of 40 px (a saccade).</summary>
        static void Patrz(Point punkt, int milisekundy)
        {
            // One sample per sampling period: 800 ms at 20 ms gives samples t = 0, 20, …, 780,
            // that is 40 updates.
            for (int t = 0; t < milisekundy; t += ekran.Ustawienia.OkresPróbkowaniaMs)
            {
                int próbka = t / ekran.Ustawienia.OkresPróbkowaniaMs;
                // Sample 9, 19, … adds 40 px; the others add 0, 1 or 2 px from sample % 3, for
                // example sample 4 adds 1.
                ekran.PołożenieWirtualnegoKursora = new Point(punkt.X + (próbka % 10 == 9 ? 40 : próbka % 3), punkt.Y);
                ekran.AktualizujEkran();
                // Sleeping one period keeps the samples at roughly the sampling rate in real time.
                Thread.Sleep(ekran.Ustawienia.OkresPróbkowaniaMs);
            }
        }
    }
}
