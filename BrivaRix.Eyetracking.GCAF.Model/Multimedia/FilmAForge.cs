/*
 * Plays an AVI file as a timed animation, where the frame shown comes from the wall-clock time
 * since OdtwarzajDźwięk started, not from a counter advanced per call. The caller must poll
 * ObliczBieżącąRamkę with the current ticks. That call moves the frame forward and notices when
 * all passes are done. It then puts the state back to waiting and raises ZakończenieOdtwarzania if
 * an end is to be reported. UstawRamkę is the single place that seeks the reader and swaps Obraz,
 * disposing the image it replaces. The constructor wraps any failure to open the file in
 * GCAFException and loads frame 0, so Obraz is set before playback starts.
 */
using System;
using System.Drawing;
using AForge.Video.VFW;
using BrivaRix.Eyetracking.GCAF.Model;

namespace BrivaRix.Eyetracking.GCAF.Multimedia
{
    /// <summary>
    /// Film AVI czytany przez AForge.Video.VFW.AVIReader. Jako rysunek pokazuje ramkę dla czasu od
    /// rozpoczęcia odtwarzania; jako dźwięk jest tym odtwarzaniem, powtarzanym jak w DźwiękNAudio.
    /// AVIReader czyta tylko obraz, więc głośność nie ma na co działać.
    /// </summary>
    public class FilmAForge : IFilm
    {
        private AVIReader czytnik = new AVIReader();
        private int liczbaPowtórzeń;
        /// <summary>
        /// Number of passes over all frames before playback stops; set at start and possibly cut
        /// short by ZatrzymajDźwięk.
        /// </summary>
        private int liczbaPrzejść;
        /// <summary>
        /// Whether the end event is raised; false for a count of zero or less and after any stop
        /// request.
        /// </summary>
        private bool zgłośZakończenie;
        /// <summary>
        /// Start time in ticks; every frame number is measured from it.
        /// </summary>
        private long początekOdtwarzaniaTicks;
        private int bieżącaRamka;
        private IObszar obszar;

        public string Nazwa { get; private set; }
        public Image Obraz { get; private set; }
        public FormatObrazu FormatObrazu { get { return FormatObrazu.Nierozpoznany; } }
        public bool CzyAnimacja { get { return true; } }
        public int LiczbaRamek { get { return czytnik.Length; } }
        public int BieżącaRamka { get { return bieżącaRamka; } }
        public Kolor KluczPrzezroczystości { get; private set; }
        public bool WTle { get; private set; }
        public StanOdtwarzaniaDźwięku StanOdtwarzaniaDźwięku { get; private set; }

        public event ZakończenieOdtwarzaniaDźwiękuEventHandler ZakończenieOdtwarzania;

        public FilmAForge(string nazwa, string ścieżkaPliku, Kolor kluczPrzezroczystości, int liczbaPowtórzeń, bool wTle, float głośność)
        {
            Nazwa = nazwa;
            KluczPrzezroczystości = kluczPrzezroczystości;
            this.liczbaPowtórzeń = liczbaPowtórzeń;
            WTle = wTle;
            try
            {
                czytnik.Open(ścieżkaPliku);
            }
            catch (Exception ex)
            {
                throw new GCAFException("Nie można odczytać filmu " + ścieżkaPliku + ": " + ex.Message, ex);
            }
            UstawRamkę(0);
            StanOdtwarzaniaDźwięku = StanOdtwarzaniaDźwięku.OczekującyNaRozpoczęcieOdtwarzania;
        }

        public void OdtwarzajDźwięk(IObszar obszar)
        {
            this.obszar = obszar;
            // As in DźwiękNAudio: a positive count plays that many passes and then reports the end;
            // zero or less plays one pass and reports nothing.
            liczbaPrzejść = Math.Max(liczbaPowtórzeń, 1);
            zgłośZakończenie = liczbaPowtórzeń > 0;
            początekOdtwarzaniaTicks = DateTime.Now.Ticks;
            StanOdtwarzaniaDźwięku = StanOdtwarzaniaDźwięku.Odtwarzany;
            // If frame 0 is already loaded, UstawRamkę skips the reload.
            UstawRamkę(0);
        }

        public void ZatrzymajDźwięk(bool poZakończeniuBieżącego)
        {
            // Only a playing film reacts; in any other state the call does nothing.
            if (StanOdtwarzaniaDźwięku != StanOdtwarzaniaDźwięku.Odtwarzany) return;
            // Cleared first, so a stopped film never raises ZakończenieOdtwarzania. When finishing
            // the current pass, the count is cut to the pass now running: at frame number 250 of a
            // 100-frame film, 250/100 + 1 = 3, so playback ends at frame number 300. Otherwise the
            // state returns to waiting at once.
            zgłośZakończenie = false;
            if (poZakończeniuBieżącego)
                liczbaPrzejść = (int)(NumerRamki(DateTime.Now.Ticks) / LiczbaRamek) + 1;
            else
                StanOdtwarzaniaDźwięku = StanOdtwarzaniaDźwięku.OczekującyNaRozpoczęcieOdtwarzania;
        }

        /// <summary>
        /// Ramka dla czasu od rozpoczęcia odtwarzania; poza odtwarzaniem ramka się nie zmienia.
        /// </summary>
        public int ObliczBieżącąRamkę(long ticks)
        {
            if (StanOdtwarzaniaDźwięku != StanOdtwarzaniaDźwięku.Odtwarzany) return bieżącaRamka;
            long numer = NumerRamki(ticks);
            // The end is reached once the frame number reaches frames times passes, with the
            // product taken in long. With 10 frames and 2 passes, number 20 ends playback and
            // leaves the last frame, 9, on screen.
            if (numer >= (long)LiczbaRamek * liczbaPrzejść)
            {
                StanOdtwarzaniaDźwięku = StanOdtwarzaniaDźwięku.OczekującyNaRozpoczęcieOdtwarzania;
                UstawRamkę(LiczbaRamek - 1);
                if (zgłośZakończenie && ZakończenieOdtwarzania != null) ZakończenieOdtwarzania(obszar, this);
            }
            else
            {
                // Wraps into the film: number 13 of a 10-frame film shows frame 3.
                UstawRamkę((int)(numer % LiczbaRamek));
            }
            return bieżącaRamka;
        }

        private long NumerRamki(long ticks)
        {
            // Elapsed ticks, converted by Stałe.Ticks2Milisekundy and treated as milliseconds by
            // the /1000, times the frame rate. For example, 500 ms at 25 fps gives 12.5, truncated
            // to 12. Times before the start clamp to 0.
            return Math.Max(0, (long)(Stałe.Ticks2Milisekundy(ticks - początekOdtwarzaniaTicks) * czytnik.FrameRate / 1000));
        }

        private void UstawRamkę(int ramka)
        {
            // A null Obraz forces the first load; otherwise an unchanged frame skips the seek and
            // decode.
            if (Obraz != null && ramka == bieżącaRamka) return;
            czytnik.Position = ramka;
            Image poprzedni = Obraz;
            Obraz = czytnik.GetNextFrame();
            bieżącaRamka = ramka;
            // The old image is disposed only after the new one has replaced it, so Obraz never
            // points at a disposed image.
            if (poprzedni != null) poprzedni.Dispose();
        }
    }
}
