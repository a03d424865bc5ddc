/*
 * Checks pictures, films and sounds. It covers frame timing of still images, GIFs and numbered
 * file sequences, and the refusal of bad ranges, missing files and unsupported sound formats. It
 * also checks how a Badanie screen animates pictures and plays a film as a reaction sound. Frames
 * are told apart by the colour of pixel (1,1), which differs per frame in the sample data.
 */
using System;
using System.Drawing;
using System.IO;
using BrivaRix.Eyetracking.GCAF;
using BrivaRix.Eyetracking.GCAF.Model;
using BrivaRix.Eyetracking.GCAF.Multimedia;
using Xunit;

namespace GCAF.Tests
{
    public class MultimediaTests
    {
        /// <summary>
        /// A fixed start time, so frame numbers depend only on the offsets passed to Po.
        /// </summary>
        private static readonly long T0 = new DateTime(2026, 1, 1).Ticks;

        private static long Po(int milisekundy)
        {
            return T0 + Stałe.Milisekundy2Ticks(milisekundy);
        }

        private static Color Piksel(Image obraz)
        {
            return ((Bitmap)obraz).GetPixel(1, 1);
        }

        [Fact]
        public void StillPictureHasNoAnimation()
        {
            var rysunek = new Rysunek("r", Path.Combine(Przykład.Dane, "klatka_01.png"), Kolor.DomyślnyKluczPrzezroczystości, 1000);
            Assert.False(rysunek.CzyAnimacja);
            Assert.Equal(FormatObrazu.PNG, rysunek.FormatObrazu);
            // A still image stays on frame 0 whatever the time.
            Assert.Equal(0, rysunek.ObliczBieżącąRamkę(Po(500)));
        }

        [Fact]
        public void GifFramesFollowTheTime()
        {
            var rysunek = new Rysunek("g", Path.Combine(Przykład.Dane, "anim.gif"), Kolor.DomyślnyKluczPrzezroczystości, 300);
            Assert.True(rysunek.CzyAnimacja);
            Assert.Equal(FormatObrazu.GIF, rysunek.FormatObrazu);
            Assert.Equal(3, rysunek.LiczbaRamek);
            Assert.Equal(0, rysunek.ObliczBieżącąRamkę(T0));
            // Three frames over a 300 ms period give 100 ms each. 150 ms is frame 1, 250 ms is
            // frame 2, and 350 ms wraps to 50 ms into the period, frame 0.
            Assert.Equal(1, rysunek.ObliczBieżącąRamkę(Po(150)));
            Assert.Equal(2, rysunek.ObliczBieżącąRamkę(Po(250)));
            Assert.Equal(0, rysunek.ObliczBieżącąRamkę(Po(350)));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void NumberedSequencePlaysItsFiles(bool przechowujWPamięci)
        {
            // The asterisk pattern picks up the numbered files, and 0 and -1 select the whole
            // range. The flag decides whether frames are kept in memory, which must not change
            // what is shown.
            var rysunek = new Rysunek("s", Path.Combine(Przykład.Dane, "klatka_*.png"), Kolor.DomyślnyKluczPrzezroczystości, 300, 0, -1, przechowujWPamięci);
            Assert.Equal(3, rysunek.LiczbaRamek);
            rysunek.ObliczBieżącąRamkę(T0);
            Assert.Equal(1, rysunek.ObliczBieżącąRamkę(Po(150)));
            // Frame 1 is green and frame 2 blue, so Obraz follows the computed frame in both
            // storage modes.
            Assert.Equal(Color.FromArgb(0, 255, 0), Piksel(rysunek.Obraz));
            Assert.Equal(2, rysunek.ObliczBieżącąRamkę(Po(250)));
            Assert.Equal(Color.FromArgb(0, 0, 255), Piksel(rysunek.Obraz));
        }

        [Fact]
        public void CollapsedRangeAndMissingFileAreRefused()
        {
            // A range from 2 to 1 is empty and refused, and so is a path to a file that does not
            // exist.
            Assert.Contains("zakres ramek", Assert.Throws<GCAFException>(() => new Rysunek("s", Path.Combine(Przykład.Dane, "klatka_*.png"), Kolor.Czarny, 300, 2, 1)).Message);
            Assert.Contains("nie istnieje", Assert.Throws<GCAFException>(() => new Rysunek("s", Path.Combine(Przykład.Dane, "brak.png"), Kolor.Czarny, 300)).Message);
        }

        /// <summary>
        /// Copies the sample data and ding.wav into a fresh folder, so each test's GIML can name
        /// them by file name alone.
        /// </summary>
        private static string KatalogZDanymi()
        {
            string katalog = Pliki.NowyKatalog();
            foreach (string plik in Directory.GetFiles(Przykład.Dane))
                File.Copy(plik, Path.Combine(katalog, Path.GetFileName(plik)));
            File.Copy(Path.Combine(Przykład.Katalog, "ding.wav"), Path.Combine(katalog, "ding.wav"));
            return katalog;
        }

        [Fact]
        public void ScreenAnimatesThePicturesOfItsAreas()
        {
            var b = new Badanie("<scena nazwa=\"s1\">" + Badanie.Obszar("a", 100, 100, "nazwaRysunku=\"g\"") + "</scena>",
                "<rysunki><rysunek nazwa=\"g\" ścieżka=\"anim.gif\" okresOdtwarzania=\"90\" /></rysunki>", katalog: KatalogZDanymi());
            IRysunek rysunek = b.Ekran.Rysunki["g"];
            var widziane = new System.Collections.Generic.HashSet<int>();
            // A 90 ms period over three frames gives 30 ms a frame, so twenty 10 ms looks spanning
            // 200 ms must pass through all three frames.
            for (int i = 0; i < 20; i++)
            {
                b.Patrz(900, 900, 10);
                widziane.Add(rysunek.BieżącaRamka);
            }
            Assert.Equal(3, widziane.Count);
        }

        [Fact]
        public void FilmPlaysAsTheReactionSoundAndItsEndEndsTheReaction()
        {
            var b = new Badanie("<scena nazwa=\"s1\">" + Badanie.Obszar("a", 100, 100, "nazwaRysunku=\"f\" klawiszReakcji=\"f\" warunekZakończeniaReakcji=\"ZakończenieOdtwarzaniaDźwięku\"",
                "<reakcja nazwaDźwięku=\"f\" />") + "</scena>", "<filmy><film nazwa=\"f\" ścieżka=\"film.avi\" liczbaPowtórzeń=\"2\" /></filmy>",
                dźwięk: true, katalog: KatalogZDanymi());
            var film = (FilmAForge)b.Ekran.Rysunki["f"];
            // The film is registered both as a picture and as a sound under the same name, as one
            // object.
            Assert.Same(film, b.Ekran.Dźwięki["f"]);
            Assert.Equal(3, film.LiczbaRamek);
            Assert.Equal(Color.FromArgb(255, 0, 0), Piksel(film.Obraz));

            b.Patrz(900, 900, 20);
            // Before the reaction the film stays on frame 0.
            Assert.Equal(0, film.BieżącaRamka);
            // Forces the reaction of the area whose reaction key is f.
            b.Ekran.BieżącaScena.WymuśReakcjęObszaru('F');
            b.Patrz(900, 900, 150);
            Assert.Equal(StanOdtwarzaniaDźwięku.Odtwarzany, film.StanOdtwarzaniaDźwięku);
            Assert.Equal(StanObszaru.Reakcja, b["a"].Stan);
            // At 10 frames per second, 150 ms of playback gives frame 1, which is green.
            Assert.Equal(1, film.BieżącaRamka);
            Assert.Equal(Color.FromArgb(0, 255, 0), Piksel(film.Obraz));

            // Two passes of three frames at 10 frames per second: the film ends after 600 ms.
            b.Patrz(900, 900, 600);
            // The completion condition is the end of sound playback, so the film's end returns the
            // area to inactive and leaves the film waiting to start again.
            Assert.Equal(StanObszaru.Nieaktywny, b["a"].Stan);
            Assert.Contains("a:Reakcja>Nieaktywny", b.Zdarzenia);
            Assert.Equal(StanOdtwarzaniaDźwięku.OczekującyNaRozpoczęcieOdtwarzania, film.StanOdtwarzaniaDźwięku);
        }

        [Fact]
        public void SoundsLoadByFileType()
        {
            string katalog = KatalogZDanymi();
            // An empty .wma is accepted at load and left waiting to start, while an .ogg is
            // refused.
            File.WriteAllText(Path.Combine(katalog, "mowa.wma"), "");
            File.WriteAllText(Path.Combine(katalog, "mowa.ogg"), "");
            var b = new Badanie("<scena nazwa=\"s1\" />", "<dźwięki><dźwięk nazwa=\"d\" ścieżka=\"ding.wav\" wTle=\"tak\" /><dźwięk nazwa=\"w\" ścieżka=\"mowa.wma\" /></dźwięki>", katalog: katalog);
            Assert.IsType<DźwiękNAudio>(b.Ekran.Dźwięki["d"]);
            Assert.True(b.Ekran.Dźwięki["d"].WTle);
            Assert.Equal(StanOdtwarzaniaDźwięku.OczekującyNaRozpoczęcieOdtwarzania, b.Ekran.Dźwięki["w"].StanOdtwarzaniaDźwięku);

            Assert.Contains("Nieobsługiwany format dźwięku .ogg", Assert.Throws<GCAFException>(() =>
                new Badanie("<scena nazwa=\"s1\" />", "<dźwięki><dźwięk nazwa=\"o\" ścieżka=\"mowa.ogg\" /></dźwięki>", katalog: katalog)).Message);
        }
    }
}
