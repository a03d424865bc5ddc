/*
 * Checks the event log: its gaze-state history, its plain and chart file formats, and per-area
 * statistics in CSV, XML and text. It also covers rates and latency, markers sent to a recording
 * device, the AOI export of a scene and the calling of handler methods from an external library. A
 * fixed run of eight gaze samples from ZnanyPrzebieg feeds the log tests, and Badanie drives a
 * screen for the rest.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using BrivaRix.Eyetracking;
using BrivaRix.Eyetracking.GCAF;
using BrivaRix.Eyetracking.GCAF.Model;
using BrivaRix.Geometry;
using Xunit;

namespace GCAF.Tests
{
    public class RejestryZdarzeńTests
    {
        /// <summary>
        /// Samples 10 ms apart over area "a": fixation, a saccade of two samples, fixation, and a
        /// last saccade that closes the second fixation.
        /// </summary>
        private static RejestryZdarzeń ZnanyPrzebieg()
        {
            var rejestr = new RejestryZdarzeń(true, true);
            DateTime t0 = new DateTime(2026, 1, 1, 12, 0, 0);
            // X 100..102 is the first fixation, 300 and 500 the saccade, 500..502 the second
            // fixation and 900 the saccade that ends it.
            int[] xs = { 100, 101, 102, 300, 500, 501, 502, 900 };
            // Recorded first, though the plain file lists it last, after all timed entries.
            rejestr.RejestrujZdarzenieAplikacji("start, test");
            for (int i = 0; i < xs.Length; i++)
                rejestr.RejestrujZmianęPozycjiOka(t0.AddMilliseconds(10 * i), new Point(xs[i], 100), "ekran", "kod", "s1", new[] { "a" });
            // Its 25 ms time puts it between the samples at 20 and 30 ms.
            rejestr.RejestrujZdarzenieEkranu(t0.AddMilliseconds(25), "ekran", "s1", "a", "zdarzenie ekranu");
            return rejestr;
        }

        [Fact]
        public void LogIsWrittenInTimeOrderInBothFormats()
        {
            RejestryZdarzeń rejestr = ZnanyPrzebieg();
            // The final saccade has only closed the second fixation, so the history holds three
            // states. The first fixation spans the three samples at X 100..102.
            Assert.Equal(new[] { AnalizaPozycjiOka.TypStanuOka.Fiksacja, AnalizaPozycjiOka.TypStanuOka.Sakada, AnalizaPozycjiOka.TypStanuOka.Fiksacja },
                rejestr.HistoriaStanówOka.Select(s => s.TypStanu).ToArray());
            Assert.Equal(3, rejestr.HistoriaStanówOka[0].LiczbaPozycjiOka);

            string katalog = Pliki.NowyKatalog();
            string zwykły = Path.Combine(katalog, "z.txt"), wykresy = Path.Combine(katalog, "w.txt");
            Assert.True(rejestr.ZapiszDoPliku(zwykły, RejestryZdarzeń.FormatZapisuZdarzeń.Zwykły));
            Assert.True(rejestr.ZapiszDoPliku(wykresy, RejestryZdarzeń.FormatZapisuZdarzeń.DoWykresów));

            // Gaze samples at 0..70 ms, the screen event at 25 ms, the application event now.
            string[] linie = File.ReadAllLines(zwykły);
            Assert.Equal(10, linie.Length);
            Assert.StartsWith("Ekran: ekran. ", linie[3]);
            Assert.EndsWith("zdarzenie=zdarzenie ekranu", linie[3]);
            Assert.Equal(new[] { "30", "10", "300", "100", "19.8", "0", "19.8", "ekran" }, linie[4].Split('\t').Skip(1));
            Assert.StartsWith("Aplikacja. ", linie[9]);
            // The comma in 'start, test' is written as a period in the plain format.
            Assert.EndsWith("zdarzenie=start. test", linie[9]);

            string[] doWykresów = File.ReadAllLines(wykresy);
            Assert.StartsWith("#1-ticks", doWykresów[0]);
            // The chart file has a header, two '#' lines for the two events and eight sample lines
            // of nine tab-separated fields.
            Assert.Equal(11, doWykresów.Length);
            Assert.Equal(2, doWykresów.Skip(1).Count(l => l.StartsWith("#")));
            Assert.Equal(8, doWykresów.Count(l => !l.StartsWith("#") && l.Split('\t').Length == 9));
            // A path in a folder that does not exist makes saving return false.
            Assert.False(rejestr.ZapiszDoPliku(Path.Combine(katalog, "brak", "x.txt"), RejestryZdarzeń.FormatZapisuZdarzeń.Zwykły));
        }

        [Fact]
        public void StatisticsFilesCountFixationsAndSaccadesPerArea()
        {
            RejestryZdarzeń rejestr = ZnanyPrzebieg();
            string rdzeń = Path.Combine(Pliki.NowyKatalog(), "stat");
            // Every statistics format is saved with the same stem, and each adds its own
            // extension.
            foreach (RejestryZdarzeń.FormatZapisuStatystyk format in Enum.GetValues(typeof(RejestryZdarzeń.FormatZapisuStatystyk)))
                Assert.True(rejestr.ZapiszStatystykiDoPliku(rdzeń, format));

            string[] csv = File.ReadAllLines(rdzeń + ".csv");
            // A header row and a single row for area a in scene s1, with its two fixations and the
            // one saccade between them.
            Assert.Equal(2, csv.Length);
            var wiersz = csv[0].Split(';').Zip(csv[1].Split(';'), (n, w) => new { n, w }).ToDictionary(p => p.n, p => p.w);
            Assert.Equal("s1", wiersz["NazwaSceny"]);
            Assert.Equal("a", wiersz["NazwaObszaru"]);
            Assert.Equal("2", wiersz["Liczba fiksacji"]);
            Assert.Equal("1", wiersz["Liczba sakkad"]);

            string xml = File.ReadAllText(rdzeń + ".xml");
            Assert.Contains("<LiczbaFiksacji>2</LiczbaFiksacji>", xml);
            Assert.Contains("<LiczbaSakkad>1</LiczbaSakkad>", xml);

            string[] txt = File.ReadAllLines(rdzeń + ".txt");
            // The text format separates columns with two tabs, and the column is found by its
            // header.
            string[] kolumny = txt[0].Split(new[] { "\t\t" }, StringSplitOptions.None), wartości = txt[1].Split(new[] { "\t\t" }, StringSplitOptions.None);
            Assert.Equal("2", wartości[Array.IndexOf(kolumny, "Liczba fiksacji [count]")]);

            // A log made with the second flag false refuses to save statistics.
            Assert.False(new RejestryZdarzeń(true, false).ZapiszStatystykiDoPliku(rdzeń, RejestryZdarzeń.FormatZapisuStatystyk.CSV));
        }

        [Fact]
        public void RatesAndSaccadeLatencyFollowTheRecordedTime()
        {
            // A saccade, a fixation across the full second and a saccade: 200 ms in the area.
            var statystyki = new StatystykiObszarów();
            var dane = new RejestryZdarzeń.ZmianaPozycjiOka { CzasOdRozpoczeciaMilisekundy = 1000 };
            DateTime t0 = new DateTime(2026, 1, 1, 12, 0, 0, 900);
            foreach (var (typ, od, doMs) in new[] { (AnalizaPozycjiOka.TypStanuOka.Sakada, 0, 50), (AnalizaPozycjiOka.TypStanuOka.Fiksacja, 50, 150), (AnalizaPozycjiOka.TypStanuOka.Sakada, 150, 200) })
                statystyki.Aktualizuj("kod", "s1", "a", dane, new AnalizaPozycjiOka.StanOka { TypStanu = typ, CzasRozpoczęcia = t0.AddMilliseconds(od), CzasZakończenia = t0.AddMilliseconds(doMs) });
            string plik = Path.Combine(Pliki.NowyKatalog(), "stat.xml");
            Assert.True(statystyki.ZapisDoXML(plik));

            var wiersz = System.Xml.Linq.XDocument.Load(plik).Root.Elements().Single();
            // 600 and 300 are the two saccades and the one fixation, each scaled by 60000 / 200
            // ms, the time spent in the area. The 100 ms fixation between the saccades gives the
            // latency.
            Assert.Equal(600, (double)wiersz.Element("CzęstotliwośćSakkad"));
            Assert.Equal(300, (double)wiersz.Element("CzęstotliwośćFiksacji"));
            Assert.Equal(100, (double)wiersz.Element("ŚredniaLatencjaSakkad"));
        }

        /// <summary>
        /// Records every accepted marker, and when Przyjmuje is false it refuses with the message
        /// 'odmowa'.
        /// </summary>
        private class Urządzenie : IDataRecordingDevice
        {
            public bool Connected { get; set; }
            public bool Przyjmuje = true;
            public List<string> Znaczniki = new List<string>();

            public bool SetMarker(string znacznik, ref string komunikatBłędu)
            {
                if (!Przyjmuje)
                {
                    komunikatBłędu = "odmowa";
                    return false;
                }
                Znaczniki.Add(znacznik);
                return true;
            }
        }

        [Fact]
        public void MarkersGoToAConnectedDevice()
        {
            var urządzenie = new Urządzenie { Connected = true };
            var rejestr = new RejestryZdarzeńZeZnacznikamiEyetrackera(false, false, urządzenie, true);
            rejestr.RejestrujZdarzenieAplikacji("aplikacja");
            rejestr.RejestrujZdarzenieEkranu(DateTime.Now, "ekran", "s1", "a", "ekran");
            rejestr.RejestrujZmianęPozycjiOka(DateTime.Now, new Point(1, 1), "ekran", "kod", "s1", null);
            // Application and screen events become markers while the gaze sample does not, hence
            // two.
            Assert.Equal(2, urządzenie.Znaczniki.Count);
            Assert.StartsWith("Aplikacja, ", urządzenie.Znaczniki[0]);

            urządzenie.Connected = false;
            rejestr.RejestrujZdarzenieAplikacji("pominięte");
            // While the device is disconnected, no marker is sent.
            Assert.Equal(2, urządzenie.Znaczniki.Count);

            urządzenie.Connected = true;
            urządzenie.Przyjmuje = false;
            // A refused marker surfaces as a GCAFException carrying the device's message.
            Assert.Contains("odmowa", Assert.Throws<GCAFException>(() => rejestr.RejestrujZdarzenieEkranu(DateTime.Now, "ekran", "s1", "a", "x")).Message);
            // All four application and screen events are logged, whether their marker was sent,
            // skipped or refused.
            Assert.Equal(4, rejestr.WszystkieZdarzenia.Count(z => !(z is RejestryZdarzeń.ZmianaPozycjiOka)));
        }

        [Fact]
        public void AoiFileOfASceneReadsBack()
        {
            var b = new Badanie("<scena nazwa=\"s1\">" + Badanie.Obszar("p", 100, 200, "kolorRamki=\"blue\"")
                + "<obszar nazwa=\"e\" kształt=\"elipsa\" położenieŚrodkaX=\"400\" położenieŚrodkaY=\"300\" rozmiarX=\"60\" rozmiarY=\"40\" włączony=\"nie\" /></scena>");
            string plik = Path.Combine(Pliki.NowyKatalog(), "aoi.xml");
            Assert.True(b.Ekran.BieżącaScena.ZapiszAoiDoPlikuXml(plik));

            ArrayOfDynamicAOIClass aoi;
            using (var czytnik = File.OpenText(plik))
                aoi = (ArrayOfDynamicAOIClass)new XmlSerializer(typeof(ArrayOfDynamicAOIClass)).Deserialize(czytnik);
            // Areas are exported in file order, with their shape types in English.
            Assert.Equal(new[] { "p", "e" }, aoi.DynamicAOI.Select(a => a.Name));
            Assert.Equal(new[] { "Rectangle", "Ellipse" }, aoi.DynamicAOI.Select(a => a.Type));
            // Each area is written as its box corners. p, 100 by 100 around 100,200, gives 50,150
            // and 150,250; e, 60 by 40 around 400,300, gives 370,280 and 430,320.
            Assert.Equal(new[] { 50, 150, 150, 250 }, aoi.DynamicAOI[0].Points.SelectMany(p => new[] { p.X, p.Y }));
            Assert.Equal(new[] { 370, 280, 430, 320 }, aoi.DynamicAOI[1].Points.SelectMany(p => new[] { p.X, p.Y }));
            // The colour name blue is written as a named colour, capitalised.
            Assert.Equal("NamedColor:Blue", aoi.DynamicAOI[0].Color);
            Assert.False(aoi.DynamicAOI[1].Enabled);
            Assert.Equal(0, aoi.DynamicAOI[1].KeyFrames[0].Angle);

            Assert.False(b.Ekran.BieżącaScena.ZapiszAoiDoPlikuXml(Path.Combine(Pliki.NowyKatalog(), "brak", "aoi.xml")));
        }

        /// <summary>Compiles a handler library into the folder; its hooks append to an AppDomain list.</summary>
        private static string BibliotekaZdarzeń(string katalog)
        {
            string plik = Path.Combine(katalog, "zdarzenia.dll");
            // Every hook calls Zapisz, which casts the AppDomain data 'wywołania' to List<string>,
            // so each test sets that data before the hooks can fire.
            var wynik = new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(new CompilerParameters { OutputAssembly = plik }, @"
using System;
using System.Collections.Generic;
namespace Testowe
{
    public class ObsługaZdarzeń
    {
        private static void Zapisz(string nazwa, object nadawca)
        {
            ((List<string>)AppDomain.CurrentDomain.GetData(""wywołania"")).Add(nazwa + "":"" + (nadawca == null ? ""null"" : nadawca.GetType().Name));
        }
        public void PoAktywacji(object nadawca, EventArgs e) { Zapisz(""PoAktywacji"", nadawca); }
        public void PoRozpoczęciuReakcji(object nadawca, EventArgs e) { Zapisz(""PoRozpoczęciuReakcji"", nadawca); }
        public void PoZakończeniuReakcji(object nadawca, EventArgs e) { Zapisz(""PoZakończeniuReakcji"", nadawca); }
        public void PoPowrocie(object nadawca, EventArgs e) { Zapisz(""PoPowrocie"", nadawca); }
        public void PoZmianieStanu(object nadawca, EventArgs e) { Zapisz(""PoZmianieStanu"", nadawca); }
        public void PoZmianieSceny(object nadawca, EventArgs e) { Zapisz(""PoZmianieSceny"", nadawca); }
    }
}");
            // Compilation errors would leave no library, so the test stops here.
            Assert.Empty(wynik.Errors);
            return plik;
        }

        /// <summary>
        /// Hooks for every area event, with the transition to another scene put off until the
        /// reaction ends.
        /// </summary>
        private const string Hooki = "poAktywacji=\"PoAktywacji\" poRozpoczęciuReakcji=\"PoRozpoczęciuReakcji\" poZakończeniuReakcji=\"PoZakończeniuReakcji\" poPowrocieDoStanuNormalnego=\"PoPowrocie\" poZmianieStanu=\"PoZmianieStanu\" odłóżPrzejścieDoScenyDoZakończeniaReakcji=\"tak\"";

        private static string ScenyZHookami(string hooki)
        {
            // Area a's reaction moves to s2, whose own hook reports the scene change.
            return "<scena nazwa=\"s1\">" + Badanie.Obszar("a", 100, 100, hooki, "<reakcja typAkcji=\"PrzejścieDoSceny\" nazwaDocelowejSceny=\"s2\" />") + "</scena><scena nazwa=\"s2\" poZmianieSceny=\"PoZmianieSceny\" />";
        }

        [Fact]
        public void ExternalHooksAreCalledInOrder()
        {
            var wywołania = new List<string>();
            AppDomain.CurrentDomain.SetData("wywołania", wywołania);
            string katalog = Pliki.NowyKatalog();
            BibliotekaZdarzeń(katalog);
            // The parser lowercases attribute values: the library's path here is lowercase throughout.
            var b = new Badanie(ScenyZHookami(Hooki), atrybutyUstawień: "biblioteka=\"" + BibliotekaZdarzeń(katalog) + "\" klasa=\"Testowe.ObsługaZdarzeń\"", katalog: katalog);
            // 200 ms on the area activates it and runs the reaction, and 30 ms away lets it return
            // to normal.
            b.Patrz(100, 100, 200);
            b.Patrz(900, 900, 30);
            // The scene change is reported before the end of the reaction, and each state-change
            // call follows the hook of the state just entered; the senders are the area or the
            // scene.
            Assert.Equal(new[] { "PoAktywacji:Obszar", "PoZmianieStanu:Obszar", "PoRozpoczęciuReakcji:Obszar", "PoZmianieStanu:Obszar",
                "PoZmianieSceny:Scena", "PoZakończeniuReakcji:Obszar", "PoPowrocie:Obszar", "PoZmianieStanu:Obszar" }, wywołania);
        }
    
        [Fact]
        public void MissingLibraryOrMethodIsRefused()
        {
            string katalog = Pliki.NowyKatalog();
            // A library path that does not exist is refused while the Badanie is built.
            Assert.Contains("nie istnieje", Assert.Throws<GCAFException>(() => new Badanie(ScenyZHookami(Hooki),
                atrybutyUstawień: "biblioteka=\"" + Path.Combine(katalog, "brak.dll") + "\" klasa=\"Testowe.ObsługaZdarzeń\"", katalog: katalog)).Message);

            AppDomain.CurrentDomain.SetData("wywołania", new List<string>());
            var b = new Badanie(ScenyZHookami("poAktywacji=\"Nieznana\""), atrybutyUstawień: "biblioteka=\"" + BibliotekaZdarzeń(katalog) + "\" klasa=\"Testowe.ObsługaZdarzeń\"", katalog: katalog);
            // An unknown method name is reported only when the hook first fires, and in lower
            // case.
            Assert.Contains("Nie znaleziono metody o nazwie nieznana", Assert.Throws<GCAFException>(() => b.Patrz(100, 100, 20)).Message);
        }
    }
}
