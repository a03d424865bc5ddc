using System;
using System.Collections.Generic;
using System.Threading;
using BrivaRix.Eyetracking.GCAF.Model;
using BrivaRix.Eyetracking.GCAF.Model.GIML;
using BrivaRix.Geometry;

namespace GCAF.Tests
{
    /// <summary>An experiment screen on a GIML file of the test's own, with a record of its events.</summary>
    class Badanie
    {
        public readonly Ekran Ekran;
        public readonly RejestryZdarzeń Rejestr;
        public readonly List<string> Zdarzenia = new List<string>();

        public Badanie(string sceny, string zasoby = "", string atrybutySceny = "", decimal czasOdAktywacjiDoReakcjiMs = 100,
            bool dźwięk = false, string katalog = null, RejestryZdarzeń rejestr = null, string atrybutyUstawień = "")
        {
            var ustawienia = new UstawieniaEkranu
            {
                KodBadania = "test",
                NazwaEkranu = "ekran",
                NazwaPlikuXml = Pliki.Giml(zasoby, sceny, atrybutySceny, katalog, atrybutyUstawień),
                DomyślnyJęzykGiml = KodJęzyka.Pl,
                OkresPróbkowaniaMs = 10,
                CzasOdAktywacjiDoReakcjiMs = czasOdAktywacjiDoReakcjiMs,
                RejestrujPozycjeOka = true,
                AnalizaUwagi = true,
                DźwiękWłączony = dźwięk
            };
            Rejestr = rejestr ?? new RejestryZdarzeń(true, true);
            Ekran = new Ekran(ustawienia, null, Rejestr);
            Ekran.ZmianaStanuObszaru += (obszar, poprzedni, nowy) => Zdarzenia.Add(obszar.Nazwa + ":" + poprzedni + ">" + nowy);
            Ekran.ZmianaBieżącejSceny += (poprzednia, nowa) => Zdarzenia.Add("scena:" + nowa.Nazwa);
        }

        /// <summary>An area of 100 x 100 px centred at (x, y).</summary>
        public static string Obszar(string nazwa, int x, int y, string atrybuty = "", string stany = "")
        {
            return "<obszar nazwa=\"" + nazwa + "\" położenieŚrodkaX=\"" + x + "\" położenieŚrodkaY=\"" + y + "\" rozmiarX=\"100\" rozmiarY=\"100\" " + atrybuty + ">" + stany + "</obszar>";
        }

        /// <summary>Holds the gaze at (x, y), updating the screen every 10 ms, for the given time and at least
        /// milisekundy / 10 times, however busy the machine is.</summary>
        public void Patrz(int x, int y, int milisekundy)
        {
            Ekran.PołożenieWirtualnegoKursora = new Point(x, y);
            DateTime koniec = DateTime.Now.AddMilliseconds(milisekundy);
            int aktualizacje = 0;
            do
            {
                Ekran.AktualizujEkran();
                Thread.Sleep(10);
            }
            while (++aktualizacje < milisekundy / 10 || DateTime.Now < koniec);
        }

        public Obszar this[string nazwa]
        {
            get { return (Obszar)Ekran.BieżącaScena.Obszary[nazwa]; }
        }
    }
}
