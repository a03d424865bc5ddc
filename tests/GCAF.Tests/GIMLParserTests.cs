/*
 * Loads GIML scene files through the parser and checks the scenes it builds. The tests cover
 * Polish and English attribute names giving the same scenes, and list, percent and range values
 * that resolve at load and again on reset. They also check AOI export, derived scenes that copy
 * their template's areas, players and delays, and bad input refused with a telling message. Each
 * test writes its file with Pliki.Giml or by hand, loads it through Wczytaj and inspects the
 * resulting Sceny, often through the flattened text of Opis.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BrivaRix.Eyetracking.GCAF;
using BrivaRix.Eyetracking.GCAF.Model;
using BrivaRix.Eyetracking.GCAF.Model.GIML;
using BrivaRix.Eyetracking.GCAF.Multimedia;
using BrivaRix.Geometry;
using Xunit;

namespace GCAF.Tests
{
    public class GIMLParserTests
    {
        /// <summary>
        /// Calls the full parser overload with no language code, empty picture and sound
        /// dictionaries and a fresh external event library. When no lists are passed a new
        /// ListyWartości is made, so a test that switches list values later must pass its own.
        /// </summary>
        private static Sceny Wczytaj(string ścieżka, ListyWartości listy = null)
        {
            var biblioteka = new BrivaRix.Eyetracking.GCAF.Model.ZdarzeniaZewnetrzne.BibliotekaZdarzeńZewnętrznych();
            return GIMLParser.WczytajScenyZPlikuKonfiguracyjego(ścieżka, KodJęzyka.Brak, new ParametryEksperymentu(0), null,
                new Dictionary<string, IRysunek>(), new Dictionary<string, IDźwięk>(), listy ?? new ListyWartości(), ref biblioteka);
        }

        private static string Opis(Sceny sceny)
        {
            // Flattens each scene to its name and a colon, then its areas separated by commas,
            // with scenes separated by '|'. Each area gives its name, shape type, bounding
            // rectangle and enabled-or-enabling flag. A plain Obszar also adds its reaction type
            // and completion condition, so a player's entry ends right after its flag.
            return string.Join("|", sceny.Cast<KeyValuePair<string, Scena>>().Select(p => p.Key + ":" + string.Join(",",
                p.Value.Obszary.Values.Select(o => o.Nazwa + o.Kształt.GetType().Name + o.Kształt.Obramowanie + o.CzyWłączonyLubWłączany
                    + (o is Obszar ? ((Obszar)o).TypReakcji + ((Obszar)o).WarunekZakończeniaReakcji.ToString() : "")))));
        }

        [Fact]
        public void PolishAndEnglishFilesLoadToTheSameScenes()
        {
            // An empty first argument means no resource section, only the two scenes.
            string polski = Pliki.Giml("", @"
<scena nazwa=""s1"" kolorTła=""White"">
  <obszar nazwa=""a"" kształt=""elipsa"" położenieŚrodkaX=""100"" położenieŚrodkaY=""200"" rozmiarX=""50"" rozmiarY=""40"" włączony=""nie"" warunekZakończeniaReakcji=""UpłynięcieCzasu"" czasUtrzymywaniaReakcji=""300"">
    <reakcja typAkcji=""PrzejścieDoSceny"" nazwaDocelowejSceny=""s2"" />
  </obszar>
</scena>
<scena nazwa=""s2""><obszar nazwa=""b"" położenieŚrodkaX=""10"" położenieŚrodkaY=""20"" rozmiarX=""6"" rozmiarY=""8"" />
  <odtwarzacz nazwa=""o"" ścieżka=""d.wav"" położenieŚrodkaX=""50%"" położenieŚrodkaY=""50%"" rozmiarX=""10"" rozmiarY=""10"" włączony=""nie"" /></scena>");
            // The same scenes spelled in English, with the screen size and the default scene given
            // explicitly.
            string angielski = Path.Combine(Pliki.NowyKatalog(), "en.giml");
            File.WriteAllText(angielski, @"<settings language=""en"">
<scenes originalScreenSizeX=""800"" originalScreenSizeY=""600"" nameOfDefaultScene=""s1"">
<scene name=""s1"" backgroundColor=""White"">
  <region name=""a"" shape=""ellipse"" locationOfCenterX=""100"" locationOfCenterY=""200"" sizeX=""50"" sizeY=""40"" enabled=""no"" conditionOfReactionCompletion=""TimeElapsed"" reactionDuration=""300"">
    <reaction actionType=""TransitionToScene"" nameOfTargetScene=""s2"" />
  </region>
</scene>
<scene name=""s2""><region name=""b"" locationOfCenterX=""10"" locationOfCenterY=""20"" sizeX=""6"" sizeY=""8"" />
  <player name=""o"" path=""d.wav"" locationOfCenterX=""50%"" locationOfCenterY=""50%"" sizeX=""10"" sizeY=""10"" enabled=""no"" /></scene>
</scenes></settings>");
            Sceny pl = Wczytaj(polski), en = Wczytaj(angielski);
            Assert.Equal("s1", en.NazwaScenyDomyślnej);
            // Equal descriptions mean every area matches in name, shape, bounds, enabling and
            // reaction, whichever language the file uses.
            Assert.Equal(Opis(pl), Opis(en));
            // The ellipse's box starts at its centre less half its size: 100 - 50/2 = 75 and 200 -
            // 40/2 = 180.
            Assert.Contains("aKształtElipsy{X=75,Y=180,Width=50,Height=40}FalsePrzejścieDoScenyUpłynięcieCzasu", Opis(pl));
            // The player's 50% centres resolve against an 800 by 600 screen to 400,300, so its 10
            // by 10 box starts at 395,295. The '|' appended to the description lets the match
            // prove that nothing follows the player's flag even when it is the last entry.
            Assert.Contains("oKształtProstokąta{X=395,Y=295,Width=10,Height=10}False|", Opis(pl) + "|");
        }

        [Fact]
        public void ListPercentAndRandomValuesResolve()
        {
            // Kept so the test can later switch the same lists the parser bound the area to.
            var listy = new ListyWartości();
            Sceny sceny = Wczytaj(Pliki.Giml(@"<listy>
  <lista nazwa=""Wys"" typElementów=""LiczbyCałkowite"" wartości=""50;70"" losowanie=""Kolejno"" />
  <lista nazwa=""Napisy"" typElementów=""Łańcuchy"" wartości=""Ala;Ola"" losowanie=""Kolejno"" />
</listy>", @"<scena nazwa=""s1"">
  <obszar nazwa=""a"" położenieŚrodkaX=""25%"" położenieŚrodkaY=""%wys%"" rozmiarX=""100..110"" rozmiarY=""10%"" przesunięcieŚrodkaRysunkuX=""50%"" tekst=""%Napisy%"" />
</scena>"), listy);
            var obszar = (Obszar)sceny["s1"].Obszary["a"];
            // 25% of the 800-pixel width gives 200. The Y centre takes 50, the first value of list
            // Wys, although the file writes the name in lower case.
            Assert.Equal(200, obszar.Kształt.Środek.X);
            Assert.Equal(50, obszar.Kształt.Środek.Y);
            // 10% of the 600-pixel height gives 60.
            Assert.Equal(60, obszar.Kształt.Rozmiar.Height);
            // The text comes from the first value of the Napisy list.
            Assert.Equal("Ala", (string)obszar.Napis.Tekst);

            var szerokości = new HashSet<int>();
            // Each pass switches all lists (null) and resets the area, which draws a new width
            // from 100..110. The picture centre is offset from X 200 by 50% of that width, so it
            // stays in 250..255. After 200 switches of two-value lists, the lists are back on
            // their first values.
            for (int i = 0; i < 200; i++)
            {
                listy.PrzełączWartościWeWskazanychListach(null);
                obszar.Resetuj(0);
                Assert.InRange(obszar.Kształt.Rozmiar.Width, 100, 110);
                Assert.InRange(obszar.KształtRysunku.Środek.X, 250, 255);
                szerokości.Add(obszar.Kształt.Rozmiar.Width);
            }
            // More than three distinct widths shows that the range is drawn afresh on each reset,
            // not once at load.
            Assert.True(szerokości.Count > 3);

            // A list value is read anew when the area resets after the list was switched.
            Assert.True(listy.PrzełączWartościWeWskazanychListach(new[] { "WYS", "napisy" }));
            obszar.Resetuj(0);
            Assert.Equal(70, obszar.Kształt.Środek.Y);
            Assert.Equal("Ola", (string)obszar.Napis.Tekst);
            // List names match regardless of case, as WYS and napisy show. A second switch of Wys
            // alone reports false, and an unknown name throws.
            Assert.False(listy.PrzełączWartościWeWskazanychListach(new[] { "wys" }));
            Assert.Throws<GCAFException>(() => listy.PrzełączWartościWeWskazanychListach(new[] { "nieznana" }));
        }

        [Fact]
        public void ProgramsAoiExportReadsListValues()
        {
            // The scene tree window's load: the two-argument overload, which gets no lists from its caller.
            string plik = Pliki.Giml(@"<listy><lista nazwa=""xs"" typElementów=""LiczbyCałkowite"" wartości=""111;222"" losowanie=""Kolejno"" /></listy>",
                @"<scena nazwa=""s1""><obszar nazwa=""k"" położenieŚrodkaX=""%xs%"" położenieŚrodkaY=""50%"" rozmiarX=""80"" rozmiarY=""80"" /></scena>");
            string aoi = Path.ChangeExtension(plik, ".xml");
            // The list's first value, 111, sets the X centre, and 50% of 600 sets the Y centre to
            // 300. The 80 by 80 square is exported as its corners: 111 - 40 = 71, 300 - 40 = 260,
            // then 151 and 340.
            Assert.True(GIMLParser.WczytajScenyZPlikuKonfiguracyjego(plik, KodJęzyka.Brak)["s1"].ZapiszAoiDoPlikuXml(aoi));
            Assert.Equal(new[] { 71, 260, 151, 340 }, System.Xml.Linq.XDocument.Load(aoi).Root.Element("DynamicAOI").Element("Points")
                .Elements().SelectMany(p => new[] { (int)p.Element("X"), (int)p.Element("Y") }));
        }

        [Fact]
        public void SceneFromTemplateKeepsEnablingAndDisablingDelays()
        {
            // s2 names s1 as its template and overrides only the background colour.
            Sceny sceny = Wczytaj(Pliki.Giml("", @"
<scena nazwa=""s1""><obszar nazwa=""a"" położenieŚrodkaX=""10"" położenieŚrodkaY=""10"" rozmiarX=""10"" rozmiarY=""10"" opóźnienieWłączenia=""500"" opóźnienieWyłączenia=""300"" /></scena>
<scena nazwa=""s2"" scenaWzorcowa=""s1"" kolorTła=""Red"" />"));
            ObszarBazowy kopia = sceny["s2"].Obszary["a"];
            Assert.Equal("Red", sceny["s2"].KolorTła.NazwaKoloru);
            long teraz = DateTime.Now.Ticks;
            // 300 ms is still inside the 500 ms enabling delay, and 700 ms is past it. The
            // disabling calls at 900 and 1100 ms fall either side of the end of the 300 ms
            // disabling delay, so both delays survive the copy.
            kopia.ObsługaWłączania(teraz + Stałe.Milisekundy2Ticks(300));
            Assert.False(kopia.Włączony);
            kopia.ObsługaWłączania(teraz + Stałe.Milisekundy2Ticks(700));
            Assert.True(kopia.Włączony);
            kopia.ObsługaWyłączania(teraz + Stałe.Milisekundy2Ticks(900));
            Assert.True(kopia.Włączony);
            kopia.ObsługaWyłączania(teraz + Stałe.Milisekundy2Ticks(1100));
            Assert.False(kopia.Włączony);
        }

        [Fact]
        public void SceneFromTemplateCopiesPlayersSettingsAndAreas()
        {
            // s3 derives from s2, which derives from s1, and replaces area a with an enabled one.
            Sceny sceny = Wczytaj(Pliki.Giml("", @"
<scena nazwa=""s1"" stopieńZaczernienia=""50"" listaObszarówDoWyłączenia=""a"">
  <obszar nazwa=""a"" położenieŚrodkaX=""100"" położenieŚrodkaY=""100"" rozmiarX=""50"" rozmiarY=""50"" włączony=""nie"" />
  <obszar nazwa=""m"" położenieŚrodkaX=""300"" położenieŚrodkaY=""100"" rozmiarX=""50"" rozmiarY=""50""><reakcja typAkcji=""Przesunięcie"" ścieżka=""100,0"" szybkość=""1000"" /></obszar>
  <odtwarzacz nazwa=""o"" ścieżka=""d.wav"" położenieŚrodkaX=""400"" położenieŚrodkaY=""300"" rozmiarX=""10"" rozmiarY=""10"" />
</scena>
<scena nazwa=""s2"" scenaWzorcowa=""s1"" />
<scena nazwa=""s3"" scenaWzorcowa=""s2""><obszar nazwa=""a"" położenieŚrodkaX=""100"" położenieŚrodkaY=""100"" rozmiarX=""50"" rozmiarY=""50"" /></scena>"));
            // A player darkens nothing, and a derived scene has it too.
            Assert.False(sceny["s1"].CzyZaczernienieJestAktywne);
            Assert.True(Assert.IsType<Odtwarzacz>(sceny["s2"].Obszary["o"]).CzyWłączonyLubWłączany);
            // Only the template's listed area counts, though the player and m are on.
            Assert.True(sceny["s2"].CzyWszystkieObszaryWyłączone);

            // An enabled area in place of the template's disabled one is enabled again by a reset.
            long teraz = DateTime.Now.Ticks;
            sceny["s3"].Obszary["a"].ObsługaWłączania(teraz);
            // The reset must keep s3's own area a enabled rather than apply the template's
            // disabled setting.
            sceny["s3"].ResetujObszary();
            Assert.True(sceny["s3"].Obszary["a"].CzyWłączonyLubWłączany);

            // A copy of a copy is on, and its movement leaves the templates' areas where they are.
            var m = (Obszar)sceny["s3"].Obszary["m"];
            m.ObsługaWłączania(teraz);
            Assert.True(m.Włączony);
            m.WymuśReakcję();
            // The two updates are 50 ms apart, and at szybkość 1000 they move m 50 px along the
            // path 100,0: 300 + 50 = 350.
            m.Aktualizuj(new Point(1, 1), teraz, false);
            m.Aktualizuj(new Point(1, 1), teraz + Stałe.Milisekundy2Ticks(50), false);
            Assert.Equal(350, m.Kształt.Środek.X);
            // s1's area and its picture shape stay at 300, so the copies share no shape objects
            // with the template.
            Assert.Equal(300, sceny["s1"].Obszary["m"].Kształt.Środek.X);
            Assert.Equal(300, ((Obszar)sceny["s1"].Obszary["m"]).KształtRysunku.Środek.X);
        }

        /// <summary>
        /// Each case gives the resource section, the scenes and a fragment the GCAFException
        /// message must contain. The cases are a missing rozmiarY, an unknown shape, an unknown
        /// action type, two lists whose names differ only in case, a scene transition outside a
        /// reaction, an unknown list, a malformed number and a malformed yes/no value.
        /// </summary>
        [Theory]
        [InlineData("", @"<scena nazwa=""s1""><obszar nazwa=""a"" położenieŚrodkaX=""1"" położenieŚrodkaY=""1"" rozmiarX=""1"" /></scena>", "'rozmiary'")]
        [InlineData("", @"<scena nazwa=""s1""><obszar nazwa=""a"" położenieŚrodkaX=""1"" położenieŚrodkaY=""1"" rozmiarX=""1"" rozmiarY=""1"" kształt=""trójkąt"" /></scena>", "Nierozpoznany kształt")]
        [InlineData("", @"<scena nazwa=""s1""><obszar nazwa=""a"" położenieŚrodkaX=""1"" położenieŚrodkaY=""1"" rozmiarX=""1"" rozmiarY=""1""><aktywacja typAkcji=""Skok"" /></obszar></scena>", "Nierozpoznana nazwa reakcji")]
        [InlineData(@"<listy><lista nazwa=""l"" typElementów=""Łańcuchy"" wartości=""a"" /><lista nazwa=""L"" typElementów=""Łańcuchy"" wartości=""b"" /></listy>", @"<scena nazwa=""s1"" />", "zduplikowana lista o nazwie 'l'")]
        [InlineData("", @"<scena nazwa=""s1""><obszar nazwa=""a"" położenieŚrodkaX=""1"" położenieŚrodkaY=""1"" rozmiarX=""1"" rozmiarY=""1""><aktywacja typAkcji=""PrzejścieDoSceny"" nazwaDocelowejSceny=""s1"" /></obszar></scena>", "tylko w przypadku reakcji")]
        [InlineData("", @"<scena nazwa=""s1""><obszar nazwa=""a"" położenieŚrodkaX=""%brak%"" położenieŚrodkaY=""1"" rozmiarX=""1"" rozmiarY=""1"" /></scena>", "'brak'")]
        [InlineData("", @"<scena nazwa=""s1""><obszar nazwa=""a"" położenieŚrodkaX=""1x"" położenieŚrodkaY=""1"" rozmiarX=""1"" rozmiarY=""1"" /></scena>", "'1x'")]
        [InlineData("", @"<scena nazwa=""s1""><obszar nazwa=""a"" położenieŚrodkaX=""1"" położenieŚrodkaY=""1"" rozmiarX=""1"" rozmiarY=""1"" włączony=""może"" /></scena>", "'może'")]
        public void BadFilesAreRefused(string zasoby, string sceny, string fragmentKomunikatu)
        {
            var wyjątek = Assert.Throws<GCAFException>(() => Wczytaj(Pliki.Giml(zasoby, sceny)));
            Assert.Contains(fragmentKomunikatu, wyjątek.Message);
        }

        [Fact]
        public void DuplicateSoundIsRefused()
        {
            // The sound file exists in the folder the GIML is written to, so the only fault left
            // is the repeated name.
            string katalog = Pliki.NowyKatalog();
            File.Copy(Path.Combine(Przykład.Katalog, "ding.wav"), Path.Combine(katalog, "ding.wav"));
            var wyjątek = Assert.Throws<GCAFException>(() => Wczytaj(Pliki.Giml(
                @"<dźwięki><dźwięk nazwa=""d"" ścieżka=""ding.wav"" /><dźwięk nazwa=""d"" ścieżka=""ding.wav"" /></dźwięki>", @"<scena nazwa=""s1"" />", "", katalog)));
            Assert.Contains("zduplikowany dźwięk o nazwie 'd'", wyjątek.Message);
        }

        [Fact]
        public void ReactionSoundIsUsedWhenTheReactionHasNoPicture()
        {
            Sceny sceny = Wczytaj(Pliki.Giml("", @"<scena nazwa=""s1"">
  <obszar nazwa=""a"" położenieŚrodkaX=""1"" położenieŚrodkaY=""1"" rozmiarX=""1"" rozmiarY=""1"" nazwaDźwięku=""cisza"" nazwaRysunku=""obraz"">
    <aktywacja nazwaRysunku=""obraz2"" />
    <reakcja nazwaDźwięku=""brzęk"" />
  </obszar>
</scena>"));
            var obszar = (Obszar)sceny["s1"].Obszary["a"];
            // The reaction's sound serves both the reaction state and the extended action after
            // it, while the active state keeps the area's own sound.
            Assert.Equal("brzęk", obszar.NazwaDźwiękuWStanie(StanObszaru.Reakcja));
            Assert.Equal("brzęk", obszar.NazwaDźwiękuWStanie(StanObszaru.PrzedłużonaAkcjaPoReakcji));
            Assert.Equal("cisza", obszar.NazwaDźwiękuWStanie(StanObszaru.Aktywny));
            // The reaction names no picture, so its state falls back to the area's picture, and
            // the activation's obraz2 plays no part in it.
            Assert.Equal("obraz", obszar.NazwaRysunkuWStanie(StanObszaru.Reakcja));
        }
    }
}
