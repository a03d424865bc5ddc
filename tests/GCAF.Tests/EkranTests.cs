/*
 * Tests Ekran through Badanie, which builds a study from scene markup and holds a gaze point for a
 * given time. Its Zdarzenia list records area changes as "area:old>new" and scene changes as
 * "scena:name". The tests cover activation and reaction timing, blocking during blackout,
 * immediate and deferred scene changes, areas switched on and off by lists, reset actions, value
 * lists, movement reactions, automatic reactions, pause and bad settings.
 */
using System;
using System.IO;
using BrivaRix.Eyetracking.GCAF;
using BrivaRix.Eyetracking.GCAF.Model;
using BrivaRix.Eyetracking.GCAF.Model.GIML;
using BrivaRix.Geometry;
using Xunit;

namespace GCAF.Tests
{
    public class EkranTests
    {
        /// <summary>
        /// An empty second scene that serves as a transition target.
        /// </summary>
        private const string Puste = "<scena nazwa=\"s2\" />";

        [Fact]
        public void GazeActivatesThenReactsAfterTheSetTime()
        {
            var b = new Badanie("<scena nazwa=\"s1\">" + Badanie.Obszar("a", 100, 100) + "</scena>");
            // A short look at the centre only activates the area; staying longer leads to Reakcja,
            // and looking away returns it to Nieaktywny.
            b.Patrz(100, 100, 30);
            Assert.Equal(StanObszaru.Aktywny, b["a"].Stan);
            b.Patrz(100, 100, 200);
            Assert.Equal(StanObszaru.Reakcja, b["a"].Stan);
            b.Patrz(500, 500, 30);
            Assert.Equal(new[] { "a:Nieaktywny>Aktywny", "a:Aktywny>Reakcja", "a:Reakcja>Nieaktywny" }, b.Zdarzenia);

            // Leaving before the time is up: no reaction.
            b.Zdarzenia.Clear();
            b.Patrz(100, 100, 30);
            b.Patrz(500, 500, 200);
            Assert.Equal(new[] { "a:Nieaktywny>Aktywny", "a:Aktywny>Nieaktywny" }, b.Zdarzenia);

            // No gaze position (Point.Zero): the area stays as it is.
            b.Patrz(100, 100, 30);
            // Point (0,0) counts as no gaze, so the area neither deactivates nor reaches its
            // reaction.
            b.Patrz(0, 0, 200);
            Assert.Equal(StanObszaru.Aktywny, b["a"].Stan);
        }

        [Fact]
        public void BlackoutWithBlockingStopsActivation()
        {
            // Area k reacts only by key and holds its reaction for 5000 ms by time. The scene
            // blacks out at 50 with areas blocked.
            var b = new Badanie("<scena nazwa=\"s1\" stopieńZaczernienia=\"50\" blokowanieObszarówPrzyZaczernieniu=\"tak\">"
                + Badanie.Obszar("k", 500, 500, "klawiszReakcji=\"k\" warunekZakończeniaReakcji=\"UpłynięcieCzasu\" czasUtrzymywaniaReakcji=\"5000\"")
                + Badanie.Obszar("a", 100, 100) + "</scena>");
            b.Patrz(300, 300, 20);
            // Uppercase 'K' matches the key "k"; 'X' matches no area, so the call returns false.
            Assert.True(b.Ekran.BieżącaScena.WymuśReakcjęObszaru('K'));
            Assert.False(b.Ekran.BieżącaScena.WymuśReakcjęObszaru('X'));
            // After the next update blocking is active, so even 200 ms on a leaves it inactive.
            b.Patrz(300, 300, 20);
            Assert.True(b.Ekran.BieżącaScena.CzyBlokadaObszarówJestAktywna);
            b.Patrz(100, 100, 200);
            Assert.Equal(StanObszaru.Nieaktywny, b["a"].Stan);
        }

        [Fact]
        public void SceneChangesAtOnceOrWhenTheReactionEnds()
        {
            string reakcja = "<reakcja typAkcji=\"PrzejścieDoSceny\" nazwaDocelowejSceny=\"s2\" />";
            var b = new Badanie("<scena nazwa=\"s1\">" + Badanie.Obszar("a", 100, 100, "", reakcja) + "</scena>" + Puste);
            b.Patrz(100, 100, 200);
            Assert.Equal("s2", b.Ekran.BieżącaScena.Nazwa);
            // Without deferral the scene changes within the same update, and its event comes
            // before a's reaction event.
            Assert.Equal(new[] { "a:Nieaktywny>Aktywny", "scena:s2", "a:Aktywny>Reakcja" }, b.Zdarzenia);

            // With deferral the scene stays s1 until the reaction ends, which happens here when
            // the gaze leaves.
            var odłożone = new Badanie("<scena nazwa=\"s1\">" + Badanie.Obszar("a", 100, 100, "odłóżPrzejścieDoScenyDoZakończeniaReakcji=\"tak\"", reakcja) + "</scena>" + Puste);
            odłożone.Patrz(100, 100, 200);
            Assert.Equal("s1", odłożone.Ekran.BieżącaScena.Nazwa);
            odłożone.Patrz(500, 500, 30);
            Assert.Equal("s2", odłożone.Ekran.BieżącaScena.Nazwa);
        }

        [Fact]
        public void AreasAreEnabledAndDisabledByStateLists()
        {
            // Activating a switches b on and c off. Ending the activation switches d on and a off.
            // z is the fallback once every area of listaObszarówDoWyłączenia is off. The 5000 ms
            // reaction time keeps a in activation.
            var b = new Badanie("<scena nazwa=\"s1\" nazwaObszaruWłączanegoPoWyłączeniuWszystkichObszarów=\"z\" listaObszarówDoWyłączenia=\"a\">"
                + Badanie.Obszar("a", 100, 100, "", "<aktywacja nazwaObszaruWłączanegoPoRozpoczęciu=\"b\" nazwaObszaruWyłączanegoPoRozpoczęciu=\"c\" nazwaObszaruWłączanegoPoZakończeniu=\"d\" wyłączPoZakończeniu=\"tak\" />")
                + Badanie.Obszar("b", 300, 100, "włączony=\"nie\"") + Badanie.Obszar("c", 500, 100)
                + Badanie.Obszar("d", 700, 100, "włączony=\"nie\"") + Badanie.Obszar("z", 700, 500, "włączony=\"nie\"") + "</scena>", czasOdAktywacjiDoReakcjiMs: 5000);
            b.Patrz(100, 100, 30);
            Assert.True(b["b"].Włączony);
            Assert.False(b["c"].Włączony);
            // d is neither on nor waiting to come on while the activation lasts.
            Assert.False(b["d"].CzyWłączonyLubWłączany);

            // Leaving ends the activation: the deferred list is released, and a is switched off,
            // which leaves no area of the list on, so the fallback area comes on.
            b.Patrz(900, 900, 30);
            Assert.True(b["d"].Włączony);
            Assert.False(b["a"].Włączony);
            Assert.True(b["z"].Włączony);
        }

        [Fact]
        public void ResetActionsResetTheAreaOrTheScene()
        {
            // Replace drops the fixed X, so the centre comes only from list x.
            var b = new Badanie("<scena nazwa=\"s1\">"
                + Badanie.Obszar("a", 100, 100, "położenieŚrodkaX=\"%x%\"", "<aktywacja typAkcji=\"ResetujObszar\" />").Replace("położenieŚrodkaX=\"100\" ", "")
                + Badanie.Obszar("r", 500, 500, "klawiszReakcji=\"r\"", "<reakcja typAkcji=\"ResetujScenę\" />")
                + Badanie.Obszar("w", 700, 100) + "</scena>",
                "<listy><lista nazwa=\"x\" typElementów=\"LiczbyCałkowite\" wartości=\"100;300\" losowanie=\"Kolejno\" /></listy>", czasOdAktywacjiDoReakcjiMs: 5000);
            // Switching list x gives its first value in order, 100.
            b.Ekran.Listy.PrzełączWartościWeWskazanychListach(new[] { "x" });
            Assert.Equal(100, b["a"].Kształt.Środek.X);
            b.Patrz(100, 100, 30);
            // The reset on activation leaves the centre at the list's next value, 300.
            Assert.Equal(300, b["a"].Kształt.Środek.X);

            // w is switched off by hand, so the scene reset below has something to restore.
            b["w"].Włączony = false;
            b.Ekran.BieżącaScena.WymuśReakcjęObszaru('R');
            b.Patrz(900, 900, 30);
            Assert.True(b["w"].Włączony);
            Assert.Equal(StanObszaru.Nieaktywny, b["a"].Stan);
        }

        [Fact]
        public void ListsSwitchOnSceneEntryAndTheirEndEnablesAnArea()
        {
            // Entering s2 switches list l; once l has run out, entering s2 switches koniec on.
            var b = new Badanie("<scena nazwa=\"s1\">" + Badanie.Obszar("g", 100, 100, "klawiszReakcji=\"g\"", "<reakcja typAkcji=\"PrzejścieDoSceny\" nazwaDocelowejSceny=\"s2\" />") + "</scena>"
                + "<scena nazwa=\"s2\" nazwyListPrzełączanychPrzyWejściu=\"l\" nazwaObszaruWłączanegoPoZakończeniuListy=\"koniec\">"
                + Badanie.Obszar("w", 100, 100, "klawiszReakcji=\"w\"", "<reakcja typAkcji=\"PrzejścieDoSceny\" nazwaDocelowejSceny=\"s1\" />")
                + Badanie.Obszar("koniec", 500, 500, "włączony=\"nie\"") + "</scena>",
                "<listy><lista nazwa=\"l\" typElementów=\"Łańcuchy\" wartości=\"x;y\" losowanie=\"Kolejno\" /></listy>");
            var lista = b.Ekran.Listy.ListyŁańcuchów["l"];
            Assert.Equal("x", lista.BieżącaWartość);
            Klawisz(b, 'G');
            // The first entry into s2 moved l from x to y; the list has not ended yet.
            Assert.Equal("y", lista.BieżącaWartość);
            Assert.False(b["koniec"].CzyWłączonyLubWłączany);
            Klawisz(b, 'W');
            Klawisz(b, 'G');
            Assert.Equal("s2", b.Ekran.BieżącaScena.Nazwa);
            // The second entry finds the two-value list exhausted, so koniec is switched on.
            Assert.True(b["koniec"].Włączony);
        }

        /// <summary>
        /// An update before and after the forced key, with the gaze away from every area, so the
        /// reaction is started and then handled.
        /// </summary>
        private static void Klawisz(Badanie b, char klawisz)
        {
            b.Patrz(900, 900, 10);
            b.Ekran.BieżącaScena.WymuśReakcjęObszaru(klawisz);
            b.Patrz(900, 900, 20);
        }

        [Fact]
        public void MovementReactionFollowsItsPathThenEnds()
        {
            // A movement over two path segments, (200,0) then (0,200), at szybkość 1000.
            var b = new Badanie("<scena nazwa=\"s1\">" + Badanie.Obszar("m", 100, 100, "klawiszReakcji=\"m\"",
                "<reakcja typAkcji=\"Przesunięcie\" ścieżka=\"200,0;0,200\" szybkość=\"1000\" />") + "</scena>");
            b.Patrz(900, 900, 10);
            b.Ekran.BieżącaScena.WymuśReakcjęObszaru('M');
            b.Patrz(900, 900, 100);
            Assert.Equal(StanObszaru.PrzedłużonaAkcjaPoReakcji, b["m"].Stan);
            // Partway through, the offset is somewhere along the path.
            Assert.InRange(b["m"].Kształt.Przesunięcie.X, 50, 200);
            Assert.InRange(b["m"].Kształt.Przesunięcie.Y, 0, 150);
            b.Patrz(900, 900, 400);
            Assert.Equal(new[] { "m:Aktywny>Reakcja", "m:Reakcja>PrzedłużonaAkcjaPoReakcji", "m:PrzedłużonaAkcjaPoReakcji>Nieaktywny" }, b.Zdarzenia);
            // The final offset is the sum of the segments, and the shape moves with it: centre
            // (100,100) plus (200,200) puts (300,300) inside.
            Assert.Equal(new Point(200, 200), b["m"].Kształt.Przesunięcie);
            Assert.True(b["m"].CzyPunktJestWewnątrzObszaru(new Point(300, 300)));
        }

        [Fact]
        public void AutomaticReactionAndPauseReturningToThePausedScene()
        {
            // au reacts after 100 ms with no gaze needed; nazwaScenyPauzy names p as the pause
            // scene.
            var b = new Badanie("<scena nazwa=\"s1\">" + Badanie.Obszar("au", 100, 100, "automatycznaReakcjaPoCzasie=\"100\"",
                "<reakcja typAkcji=\"PrzejścieDoSceny\" nazwaDocelowejSceny=\"s2\" />") + "</scena>" + Puste + "<scena nazwa=\"p\" />", atrybutySceny: "nazwaScenyPauzy=\"p\"");
            b.Patrz(900, 900, 30);
            Assert.Equal("s1", b.Ekran.BieżącaScena.Nazwa);
            b.Patrz(900, 900, 200);
            Assert.Equal("s2", b.Ekran.BieżącaScena.Nazwa);

            // Pause shows p, and resuming returns to s2, the scene in force when the pause began.
            b.Ekran.WłączPauzę();
            Assert.True(b.Ekran.PauzaAktywna);
            Assert.Equal("p", b.Ekran.BieżącaScena.Nazwa);
            b.Ekran.WyłączPauzę();
            Assert.False(b.Ekran.PauzaAktywna);
            Assert.Equal("s2", b.Ekran.BieżącaScena.Nazwa);
        }

        [Fact]
        public void NegativeReactionTimeAndFilesWithoutScenesAreRefused()
        {
            // A negative reaction time is refused, and markup with no scene at all names the
            // missing scenes.
            Assert.Throws<GCAFException>(() => new Badanie("<scena nazwa=\"s1\" />", czasOdAktywacjiDoReakcjiMs: -1));
            Assert.Contains("Nie zdefiniowano żadnej sceny", Assert.Throws<GCAFException>(() => new Badanie("")).Message);

            string bezScen = Path.Combine(Pliki.NowyKatalog(), "bez.giml");
            File.WriteAllText(bezScen, "<ustawienia język=\"pl\" />");
            var ustawienia = new UstawieniaEkranu { NazwaPlikuXml = bezScen, NazwaEkranu = "e", DomyślnyJęzykGiml = KodJęzyka.Pl };
            // A file holding only the root fails already in the Ekran constructor, with its own
            // message.
            Assert.Contains("nie zostały zdefiniowane sceny", Assert.Throws<GCAFException>(() => new Ekran(ustawienia, null, null)).Message);
        }
    }
}
