/*
 * Builds the Sceny collection, the image, sound and film dictionaries, the value lists and the
 * external event library's path and class name from a GIML configuration file. The public loader
 * parses the raw file once only to learn its language, then lowercases the whole text except the
 * values of the text and values attributes, and parses it again. The language goes into the static
 * kodJęzyka field, which NZ, NA and NW read to translate Polish tag, attribute and value names, so
 * it must be set before any lookup. Resources come first, then lists, scene settings and scenes
 * with their areas and players; unrecognised names and failed checks raise GCAFException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using QuariLix.Collections;
using System.IO;
using BrivaRix.Core;
using BrivaRix.Eyetracking.GCAF.Model.ZdarzeniaZewnetrzne;
using BrivaRix.Eyetracking.GCAF.Multimedia;
using BrivaRix.Eyetracking.GCAF.Model;
using BrivaRix.Geometry;

namespace BrivaRix.Eyetracking.GCAF.Model.GIML
{
    /// <summary>
    /// The entry points are the two WczytajScenyZPlikuKonfiguracyjego overloads and the language
    /// helpers; each private builder takes one XElement and either returns one model object or
    /// fills a collection passed in by the caller.
    /// </summary>
    public static class GIMLParser
    {
        /// <summary>
        /// Language of the file being loaded. It is set twice per load, first from the raw parse
        /// and then from the lowercased parse, and read by NZ, NA and NW. Because it is static, the
        /// most recent load decides the names these helpers produce for any later call.
        /// </summary>
        private static KodJęzyka kodJęzyka;

        /// <summary>
        /// Tries the known language attribute names in the table's value order and returns the
        /// first one that the root element carries. If none is present, a default language other
        /// than Brak supplies its attribute name instead; with Brak the file is rejected.
        /// </summary>
        public static string RozpoznajNazwęAtrybutuJęzyka(XElement rootElement, KodJęzyka domyślnyKodJęzyka = KodJęzyka.Brak)
        {
            // ToArray copies the names before the loop; only a null result counts as an absent
            // attribute, which is why null is passed as the default.
            foreach (string nazwaAtrybutu in GIMLTags.DomyślneNazwyAtrybutówJęzyka.Values.ToArray())
                if (rootElement.AttributeValueOrDefault(nazwaAtrybutu, null) != null)
                    return nazwaAtrybutu;

            if (domyślnyKodJęzyka == KodJęzyka.Brak)
                throw new GCAFException("The GIML language attribute name was not recognised");

            return GIMLTags.DomyślneNazwyAtrybutówJęzyka[domyślnyKodJęzyka];
        }

        /// <summary>
        /// Finds the language attribute, reads its value and maps that text to a KodJęzyka, passing
        /// the caller's default on as the fallback.
        /// </summary>
        public static KodJęzyka CzytajKodJęzyka(XElement rootElement, KodJęzyka domyślnyKodJęzyka = KodJęzyka.Brak)
        {
            string nazwaAtrybutuJęzyka = RozpoznajNazwęAtrybutuJęzyka(rootElement, domyślnyKodJęzyka);

            // When the attribute is absent, which happens when its name came from the
            // default-language fallback, the attribute name itself is passed on as the language
            // description.
            string opisJęzyka = rootElement.AttributeValueOrDefault(nazwaAtrybutuJęzyka, nazwaAtrybutuJęzyka);
            
            return GIMLTags.RozpoznajKodJęzyka(opisJęzyka, domyślnyKodJęzyka);
        }

        /// <summary>
        /// Translates a Polish tag name into the current file's language using the static
        /// kodJęzyka; NA and NW do the same for attribute names and values.
        /// </summary>
        public static string NZ(string nazwa)
        {
            return GIMLTags.NazwaZnacznika(nazwa, kodJęzyka);
        }

        /// <summary>
        /// Every attribute lookup in this class goes through here, so attribute names in a GIML
        /// file must follow the language set by the current load.
        /// </summary>
        public static string NA(string nazwa)
        {
            return GIMLTags.NazwaAtrybutu(nazwa, kodJęzyka);
        }

        /// <summary>
        /// Gives the localized spelling of a Polish value. The builders use it for defaults that
        /// are later translated back with WartośćNaPolski, so a default and a value written in the
        /// file pass through the same switch.
        /// </summary>
        public static string NW(string wartość)
        {
            return GIMLTags.Wartość(wartość, kodJęzyka);
        }

        /// <summary>
        /// Resolves the resources directory and reads the optional external event library path and
        /// class name from the root element; the last two outputs are null when their attributes
        /// are missing.
        /// </summary>
        private static void CzytajUstawienia(System.Xml.Linq.XElement rootElement, string domyślnyKatalog, out string katalogZasobów, out string ścieżkaPlikuBibliotekiZdarzeńZewnętrznych, out string nazwaKlasyZdarzeńZewnętrznych)
        {
            katalogZasobów = rootElement.AttributeValueOrDefault(NA("katalog"), "");
            // A relative or empty katalog is joined to the configuration file's directory, e.g.
            // "media" next to /exp/a.giml gives /exp/media, and an empty value gives /exp itself;
            // an absolute path is kept as given.
            if (!Path.IsPathRooted(katalogZasobów))
                katalogZasobów = Path.Combine(domyślnyKatalog, katalogZasobów);


            ścieżkaPlikuBibliotekiZdarzeńZewnętrznych = rootElement.AttributeValueOrDefault(NA("biblioteka"), null);

            nazwaKlasyZdarzeńZewnętrznych = rootElement.AttributeValueOrDefault(NA("klasa"), null);
        }

        /// <summary>
        /// Builds one Rysunek from a rysunek element, with its file path joined to the section's
        /// directory.
        /// </summary>
        private static Rysunek TwórzRysunekNaPodstawieElementuXML(XElement element, string katalog)
        {
            //bierzemy potrzebne wartości z elementu XML
            string nazwaZasobu = element.AttributeRequiredValue(NA("nazwa"));
            string ścieżka = Path.Combine(katalog, element.AttributeRequiredValue(NA("ścieżka")));
            
            // When the attributes are absent, the playback period is 1000 and the frames run from
            // 0 to -1; int.Parse throws on text that is not an integer.
            int okresOdtwarzania = int.Parse(element.AttributeValueOrDefault(NA("okresOdtwarzania"), "1000"));
            int odtwarzanieOdRamki = int.Parse(element.AttributeValueOrDefault(NA("odtwarzanieOdRamki"), "0"));
            int odtwarzanieDoRamki = int.Parse(element.AttributeValueOrDefault(NA("odtwarzanieDoRamki"), "-1"));

            // The transparency key defaults to Fuchsia; Kolor receives the colour as text.
            Kolor kluczPrzezroczystości = new Kolor(element.AttributeValueOrDefault(NA("kluczPrzezroczystości"), "Fuchsia"));
            // Images are not kept in memory unless the attribute says so.
            bool przechowujWPamięci = element.AttributeBooleanValueOrDefault(NA("przechowujWPamięci"), false);
            
            //tworzymy na ich podstawie rysunek
            return new Rysunek(nazwaZasobu, ścieżka, kluczPrzezroczystości, okresOdtwarzania,
                odtwarzanieOdRamki, odtwarzanieDoRamki, przechowujWPamięci);
        }

        /// <summary>
        /// Fills the images dictionary from a rysunki element, optionally narrowing the directory
        /// with the section's own katalog attribute, and rejects duplicate names.
        /// </summary>
        private static void ZapełnijZasobyRysunkówNaPodstawieElementuXML(XElement elementRysunków, string katalogZasobów, Dictionary<string, IRysunek> rysunki)
        {
            //przegląd atrybutów i tworzenie odpowiednich zasobów
            string katalog = elementRysunków.AttributeValueOrDefault(NA("katalog"), "");
            // A blank katalog keeps the directory unchanged; otherwise it is appended, e.g. base
            // /exp/media and katalog "img" give /exp/media/img for every image in the section.
            if (!String.IsNullOrWhiteSpace(katalog))
                katalogZasobów = Path.Combine(katalogZasobów, katalog);

            //musi zrobić clear bo w momencie ponownego ładowania sam clona nie wyczyści w klonie słownika
            rysunki.Clear();

            // Only direct rysunek children are read, in document order.
            foreach (XElement element in elementRysunków.Elements(NZ("rysunek")))
            {
                var rysunek = TwórzRysunekNaPodstawieElementuXML(element, katalogZasobów);
                // The first duplicate name stops the whole load, so Add below never meets an
                // existing key.
                if (rysunki.ContainsKey(rysunek.Nazwa)) throw new GCAFException("W zasobach jest zduplikowany rysunek o nazwie '" + rysunek.Nazwa + "'");
                rysunki.Add(rysunek.Nazwa, rysunek);
            }
        }

        /// <summary>
        /// Maps the requested sound class to a constructor; DźwiękNAudio is the only class this
        /// builds, and any other T throws.
        /// </summary>
        private static IDźwięk TwórzDźwięk<T>(string nazwa, string ścieżkaPliku, int liczbaPowtórzeń, bool wTle, float głośność = 1) where T : IDźwięk
        {
            if (typeof(T) == typeof(DźwiękNAudio))
            {
                return new DźwiękNAudio(nazwa, ścieżkaPliku, liczbaPowtórzeń, wTle, głośność, false);
            }

            throw new GCAFException("Nieprawidłowy klasa dźwięku");
        }

        /// <summary>
        /// Reads one dźwięk element; its file must exist when the file is parsed, so a missing
        /// sound file fails the whole load.
        /// </summary>
        private static IDźwięk TwórzDźwiękNaPodstawieElementuXML<T>(XElement element, string katalog)
            where T : IDźwięk
        {
            string nazwa = element.AttributeRequiredValue(NA("nazwa"));
            string ścieżka = Path.Combine(katalog, element.AttributeRequiredValue(NA("ścieżka")));

            if (!File.Exists(ścieżka))
                throw new GCAFException("Plik " + ścieżka + " nie istnieje");

            // Defaults are one repetition, foreground playback and volume 1.
            int liczbaPowtórzeń = int.Parse(element.AttributeValueOrDefault(NA("liczbaPowtórzeń"), "1"));
            bool wTle = element.AttributeBooleanValueOrDefault(NA("wTle"), false);
            // The volume is parsed with Stałe.FormatLiczb rather than the current culture.
            float głośność = float.Parse(element.AttributeValueOrDefault(NA("głośność"), "1"), Stałe.FormatLiczb);
            
            return TwórzDźwięk<T>(nazwa, ścieżka, liczbaPowtórzeń, wTle, głośność);
        }

        /// <summary>
        /// Same pattern as the image section, but the dictionary is not cleared here; the caller
        /// clears it before calling.
        /// </summary>
        private static void ZapełnijZasobyDźwiękówNaPodstawieElementuXML<T>(XElement elementDźwięków, string katalogZasobów, Dictionary<string, IDźwięk> dźwięki)
            where T : IDźwięk
        {
            //przegląd atrybutów i tworzenie odpowiednich zasobów
            string katalog = elementDźwięków.AttributeValueOrDefault(NA("katalog"), "");
            if (!String.IsNullOrWhiteSpace(katalog))
                katalogZasobów = Path.Combine(katalogZasobów, katalog);

            // Only direct dźwięk children are read, and the first duplicate name throws before
            // anything is added for it.
            foreach (XElement element in elementDźwięków.Elements(NZ("dźwięk")))
            {
                var dźwięk = TwórzDźwiękNaPodstawieElementuXML<T>(element, katalogZasobów);
                if (dźwięki.ContainsKey(dźwięk.Nazwa)) throw new GCAFException("W zasobach jest zduplikowany dźwięk o nazwie '" + dźwięk.Nazwa + "'");
                dźwięki.Add(dźwięk.Nazwa, dźwięk);
            }
        }

        /// <summary>
        /// Only FilmAForge is built; any other T ends with GCAFException.
        /// </summary>
        private static IFilm TwórzFilm<T>(string nazwa, string ścieżkaPliku, Kolor kluczPrzezroczystości, int liczbaPowtórzeń, bool wTle, float głośność) where T : IFilm
        {
            if (typeof(T) == typeof(FilmAForge))
            {
                return new FilmAForge(nazwa, ścieżkaPliku, kluczPrzezroczystości, liczbaPowtórzeń, wTle, głośność);
            }

            throw new GCAFException("Nieprawidłowa klasa filmu");
        }

        /// <summary>
        /// Reads one film element; as with sounds, the file must exist at parse time.
        /// </summary>
        private static IFilm TwórzFilmNaPodstawieElementuXML(XElement element, string katalog)
        {
            string nazwa = element.AttributeRequiredValue(NA("nazwa"));
            string ścieżka = Path.Combine(katalog, element.AttributeRequiredValue(NA("ścieżka")));

            if (!File.Exists(ścieżka))
                throw new GCAFException("Plik " + ścieżka + " nie istnieje");

            // Defaults mirror the other media: Fuchsia transparency key, one repetition,
            // foreground playback, volume 1.
            Kolor kluczPrzezroczystości = new Kolor(element.AttributeValueOrDefault(NA("kluczPrzezroczystości"), "Fuchsia"));
            int liczbaPowtórzeń = int.Parse(element.AttributeValueOrDefault(NA("liczbaPowtórzeń"), "1"));
            bool wTle = element.AttributeBooleanValueOrDefault(NA("wTle"), false);
            float głośność = float.Parse(element.AttributeValueOrDefault(NA("głośność"), "1"), Stałe.FormatLiczb);
            // Always requests FilmAForge, whatever type the section loader was given.
            return TwórzFilm<FilmAForge>(nazwa, ścieżka, kluczPrzezroczystości, liczbaPowtórzeń, wTle, głośność);
        }

        /// <summary>
        /// Each film is registered twice under its own name, as an image and as a sound, so lookups
        /// by that name in either dictionary find the film. This must run after the image and sound
        /// sections, because a film whose name is already in either dictionary is rejected.
        /// </summary>
        private static void ZapełnijZasobyFilmówNaPodstawieElementuXML<T>(XElement elementFilmów, KodJęzyka kodJęzyka, string katalogZasobów, Dictionary<string, IRysunek> rysunki, Dictionary<string, IDźwięk> dźwięki)
            where T : IDźwięk
        {
            //przegląd atrybutów i tworzenie odpowiednich zasobów
            string katalog = elementFilmów.AttributeValueOrDefault(NA("katalog"), "");
            if (!String.IsNullOrWhiteSpace(katalog))
                katalogZasobów = Path.Combine(katalogZasobów, katalog);

            foreach (XElement element in elementFilmów.Elements(NZ("film")))
            {
                var film = TwórzFilmNaPodstawieElementuXML(element, katalogZasobów);

                string nazwaFilmu = film.Nazwa;
                string nazwaDźwięków = film.Nazwa; //podpięcie takie samo jak do filmu

                // A name already used by an image or a sound, including an earlier film, throws,
                // so neither Add below meets a duplicate key.
                if (rysunki.ContainsKey(nazwaFilmu)) throw new GCAFException("W zasobach jest zduplikowany film i rysunek o nazwach '" + nazwaFilmu+ "'");

                if (dźwięki.ContainsKey(nazwaDźwięków)) throw new GCAFException("W zasobach jest zduplikowany film i dźwięk o nazwach '" + nazwaDźwięków + "'");

                rysunki.Add(nazwaFilmu, film);
                dźwięki.Add(nazwaDźwięków, film);
            }
        }

        /// <summary>
        /// Translates the drawing mode to Polish and matches it against lowercase names, the form
        /// left by lowercasing the file. Two synonym pairs share a result, e.g. "losowe" and
        /// "losowezezwracaniem" both give DrawingWithReturns.
        /// </summary>
        private static DrawingType TypLosowaniaZNazwy(string nazwaTypuLosowania, KodJęzyka kodJęzyka)
        {
            nazwaTypuLosowania = GIMLTags.WartośćNaPolski(nazwaTypuLosowania, kodJęzyka);

            switch (nazwaTypuLosowania)
            {
                case "kolejno":
                    return DrawingType.Sequentualy;

                case "losowe":
                case "losowezezwracaniem":
                    return DrawingType.DrawingWithReturns;

                case "losowebezpowtórzeń":
                case "losowebezzwracania":
                    return DrawingType.DrawingWithNoReturns;

                case "wartośćowskazanymindeksie":
                    return DrawingType.SelectedValue;
            }

            // Any other name, including one written in a language that does not match the file's,
            // ends the load.
            throw new GCAFException("Nierozpoznana nazwa typu losowania");
        }

        /// <summary>
        /// Builds a ListaWartości from values already parsed, reading the list's name, drawing mode
        /// and optional fixed index from the same element, and passes the seed through unchanged.
        /// </summary>
        private static ListaWartości<T> TwórzListęNaPodstawieElementuXML<T>(XElement element, T[] wartości, int? ziarno)
        {
            string nazwa = element.AttributeRequiredValue(NA("nazwa"));
            // The default is the localized form of LosoweBezZwracania, which is translated back
            // before the switch.
            DrawingType typLosowania = TypLosowaniaZNazwy(element.AttributeValueOrDefault(NA("losowanie"), NW("LosoweBezZwracania")), kodJęzyka);
            // A negative index, including the -1 default, becomes null so no index is passed; e.g.
            // wskazanyIndeks="2" keeps 2.
            int? wskazanyIndeks = (int)element.AttributeValueOrDefault(NA("wskazanyIndeks"), "-1").IntRandParse();
            if (wskazanyIndeks < 0)
                wskazanyIndeks = null;

            return new ListaWartości<T>(nazwa, wartości, typLosowania, wskazanyIndeks, ziarno);
        }

        /// <summary>
        /// Reads each lista element, parses its semicolon-separated values according to
        /// typElementów and adds the result to the matching typed dictionary in ListyWartości.
        /// </summary>
        private static void ZapełnijZasobyListNaPodstawieElementuXML(XElement elementList, KodJęzyka kodJęzyka, string katalogZasobów, ListyWartości listy)
        {
            //przegląd atrybutów i tworzenie odpowiednich zasobów
            System.Random ziarnoRandom = new System.Random();

            foreach (XElement element in elementList.Elements(NZ("lista")))
            {
                string nazwaListy = element.AttributeRequiredValue(NA("nazwa"));

                // The name is checked with CzyZawieraListę before the element type is read.
                if (listy.CzyZawieraListę(nazwaListy))
                    throw new GCAFException("W zasobach jest zduplikowana lista o nazwie '" + nazwaListy + "'");

                string typElementów = element.AttributeRequiredValue(NA("typElementów"));
                int losoweZiarno = ziarnoRandom.Next();
                // Lists sharing a grupa value get the same seed, the group string's hash, so
                // within one run they start from identical random sequences; e.g. two lists with
                // grupa="a" both get "a".GetHashCode().
                string nazwaGrupy = element.AttributeValueOrDefault(NA("grupa"), null);
                if (String.IsNullOrEmpty(nazwaGrupy) == false)
                    losoweZiarno = nazwaGrupy.GetHashCode();

                // Values are split on ';' without trimming or dropping empties, so "1;2;" yields
                // three entries, the last one empty, and each goes to the typed parser.
                string[] wartości = element.AttributeRequiredValue(NA("wartości")).Split(new char[] { ';' });
                if (wartości == null || wartości.Length == 0) throw new GCAFException("Brak wartości w liście '" + nazwaListy + "'");

                // The element type is translated to Polish and compared with lowercase names; an
                // unknown type throws.
                typElementów = GIMLTags.WartośćNaPolski(typElementów, kodJęzyka);

                switch (typElementów)
                {
                    case "liczbycałkowite":
                        int[] liczbyCałkowite = new int[wartości.Length];
                        for (int i = 0; i < liczbyCałkowite.Length; i++)
                            liczbyCałkowite[i] = (int)wartości[i].IntValueParse(null, listy);
                        ListaWartości<int> listaLiczbCałkowitych = TwórzListęNaPodstawieElementuXML<int>(element, liczbyCałkowite, losoweZiarno);
                        listy.ListyLiczbCałkowitych.Add(listaLiczbCałkowitych.Nazwa, listaLiczbCałkowitych);
                        break;

                    case "liczbyrzeczywiste":
                        double[] liczbyRzeczywiste = new double[wartości.Length];
                        for (int i = 0; i < liczbyRzeczywiste.Length; i++)
                            liczbyRzeczywiste[i] = (double)wartości[i].DoubleValueParse(listy);

                        ListaWartości<double> listaLiczbRzeczywistych = TwórzListęNaPodstawieElementuXML<double>(element, liczbyRzeczywiste, losoweZiarno);
                        listy.ListyLiczbRzeczywistych.Add(listaLiczbRzeczywistych.Nazwa, listaLiczbRzeczywistych);
                        break;

                    case "łańcuchy":
                        string[] łańcuchy = new string[wartości.Length];
                        for (int i = 0; i < łańcuchy.Length; i++)
                            łańcuchy[i] = (string)wartości[i].StringValueParse(listy);
                        ListaWartości<string> listaŁańcuchów = TwórzListęNaPodstawieElementuXML<string>(element, łańcuchy, losoweZiarno);
                        listy.ListyŁańcuchów.Add(listaŁańcuchów.Nazwa, listaŁańcuchów);
                        break;

                    case "kolory":
                        Kolor[] kolory = new Kolor[wartości.Length];
                        for (int i = 0; i < kolory.Length; i++)
                            kolory[i] = (Kolor)wartości[i].KolorValueParse(listy);
                        ListaWartości<Kolor> listaKolorów = TwórzListęNaPodstawieElementuXML<Kolor>(element, kolory, losoweZiarno);
                        listy.ListyKolorów.Add(listaKolorów.Nazwa, listaKolorów);
                        break;

                    default:
                        throw new GCAFException("Nierozpoznany typ elementu listy");
                }
            }
        }

        /// <summary>
        /// Maps a reaction name to TypAkcji after translating it to Polish; "brak" is also the
        /// default used by state descriptions.
        /// </summary>
        private static TypAkcji TypAkcjiZNazwy(string nazwaReakcji, KodJęzyka kodJęzyka)
        {
            nazwaReakcji = GIMLTags.WartośćNaPolski(nazwaReakcji, kodJęzyka);

            switch (nazwaReakcji)
            {
                case "brak":
                    return TypAkcji.Brak;

                case "ramka":
                    return TypAkcji.Ramka;

                case "przejściedosceny":
                    return TypAkcji.PrzejścieDoSceny;

                case "przesunięcie":
                    return TypAkcji.Przesunięcie;

                case "resetujobszar":
                    return TypAkcji.ResetujObszar;

                case "resetujscenę":
                    return TypAkcji.ResetujScenę;
            }

            throw new GCAFException("Nierozpoznana nazwa reakcji");
        }

        /// <summary>
        /// Maps an animation name to TypAnimacji after translating it to Polish; "brak" is the
        /// default used when the attribute is absent.
        /// </summary>
        private static TypAnimacji TypAnimacjiZNazwy(string nazwaAnimacji, KodJęzyka kodJęzyka)
        {
            nazwaAnimacji = GIMLTags.WartośćNaPolski(nazwaAnimacji, kodJęzyka);

            switch (nazwaAnimacji)
            {
                case "brak":
                    return TypAnimacji.Brak;

                case "powiększanie":
                    return TypAnimacji.Powiększanie;

                case "obrotywlewo":
                    return TypAnimacji.ObrotyWLewo;

                case "obrotywprawo":
                    return TypAnimacji.ObrotyWPrawo;

                case "kołysaniewpoziomie":
                    return TypAnimacji.KołysanieWPoziomie;

                case "kołysaniewpionie":
                    return TypAnimacji.KołyskanieWPionie;
            }

            throw new GCAFException("Nierozpoznana nazwa animacji");
        }

        /// <summary>
        /// Maps a reaction end condition after translating it to Polish; only the three listed
        /// names are accepted.
        /// </summary>
        private static WarunekZakończeniaReakcji WarunekZakończeniaReakcjiZNazwy(string nazwaWarunku, KodJęzyka kodJęzyka)
        {
            nazwaWarunku = GIMLTags.WartośćNaPolski(nazwaWarunku, kodJęzyka);

            switch (nazwaWarunku)
            {
                case "wyjściezobszaru":
                    return WarunekZakończeniaReakcji.WyjścieZObszaru;

                case "zakończenieodtwarzaniadźwięku":
                    return WarunekZakończeniaReakcji.ZakończenieOdtwarzaniaDźwięku;

                case "upłynięcieczasu":
                    return WarunekZakończeniaReakcji.UpłynięcieCzasu;
            }

            throw new GCAFException("Nierozpoznana nazwa warunku zakończenia reakcji");
        }

        /// <summary>
        /// Reads an animation from the state's attributes, where -1 marks amplitude or period as
        /// absent.
        /// </summary>
        private static Animacja TwórzAnimacjęNaPodstawieElementuXML(XElement element)
        {
            TypAnimacji typAnimacji = TypAnimacjiZNazwy(element.AttributeValueOrDefault(NA("typAnimacji"), NW("Brak")), kodJęzyka);
            double amplitudaAnimacji = (double)element.AttributeValueOrDefault(NA("amplitudaAnimacji"), "-1").DoubleRandParse();
            double okresAnimacji = (double)element.AttributeValueOrDefault(NA("okresAnimacji"), "-1").DoubleRandParse();

            // Any type other than Brak needs both values, e.g. powiększanie with only
            // okresAnimacji="2" throws, while Brak accepts the -1 values and passes them on.
            if (typAnimacji != TypAnimacji.Brak)
                if (amplitudaAnimacji == -1 || okresAnimacji == -1)
                    throw new GCAFException("Brak lub niepełne dane animacji");

            return new Animacja(typAnimacji, amplitudaAnimacji, okresAnimacji);
        }

        /// <summary>
        /// Turns "x,y;x,y" into points; e.g. "10, 20;30,40;" gives (10,20) and (30,40) because
        /// empty entries are dropped and each coordinate is trimmed. A null attribute gives null
        /// rather than an empty array, and an entry without a comma or with non-integer text
        /// throws.
        /// </summary>
        private static Point[] ParsujAtrybutŚcieżki(string atrybutŚcieżki)
        {
            if (atrybutŚcieżki == null)
                return null;

            string[] punkty = atrybutŚcieżki.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

            List<Point> result = new List<Point>(punkty.Length);
            foreach (string p in punkty)
            {
                // Splitting into at most two parts leaves any further commas in the Y text, where
                // int.Parse rejects them.
                string[] wspolrzedne = p.Split(new char[] { ',' }, 2);
                result.Add(new Point(int.Parse(wspolrzedne[0].Trim()), int.Parse(wspolrzedne[1].Trim())));
            }

            return result.ToArray();
        }

        /// <summary>
        /// Returns null when the state has no tekst attribute, so states without text carry no
        /// Napis.
        /// </summary>
        private static Napis TwórzNapisNaPodstawieElementuXML(XElement elementStanu, ListyWartości listy)
        {
            Wartość<string> tekst = elementStanu.AttributeValueOrDefault(NA("tekst"), null).StringValueParse(listy);

            //jeśli nie ma tekstu to nie tworzymy napisu
            if (tekst == null) return null;

            // Font defaults are Times New Roman, size 15, an empty style and Black.
            string nazwaCzcionki = elementStanu.AttributeValueOrDefault(NA("czcionka"), "Times New Roman");
            int rozmiarCzcionki = int.Parse(elementStanu.AttributeValueOrDefault(NA("rozmiarCzcionki"), "15"));
            string stylCzcionki = elementStanu.AttributeValueOrDefault(NA("stylCzcionki"), "");
            Wartość<Kolor> kolorCzcionki = elementStanu.AttributeValueOrDefault(NA("kolorCzcionki"), "Black").KolorValueParse(listy);

            return new Napis() { Tekst = tekst, Czcionka = new Czcionka() { Nazwa = nazwaCzcionki, Rozmiar = rozmiarCzcionki, Styl = stylCzcionki, Kolor = kolorCzcionki } };
        }

        /// <summary>
        /// Builds the description of one area state from the given element's attributes. It is
        /// called for the area element itself and for its optional aktywacja and reakcja children,
        /// and gives null for a child that is absent.
        /// </summary>
        private static OpisStanu TwórzOpisStanuNaPodstawieElementuXML(XElement elementStanu, ListyWartości listy)
        {
            if (elementStanu == null)
                return null;

            // Defaults when attributes are absent: no action, a 10-pixel red frame, speed 0.
            TypAkcji typAkcji = TypAkcjiZNazwy(elementStanu.AttributeValueOrDefault(NA("typAkcji"), NW("Brak")), kodJęzyka);
            int grubośćRamki = int.Parse(elementStanu.AttributeValueOrDefault(NA("grubośćRamki"), "10"));
            Kolor kolorRamki = new Kolor(elementStanu.AttributeValueOrDefault(NA("kolorRamki"), "Red"));
            Wartość<string> nazwaDocelowejSceny = elementStanu.AttributeValueOrDefault(NA("nazwaDocelowejSceny"), null).StringValueParse(listy);
            Wartość<string> nazwaRysunku = elementStanu.AttributeValueOrDefault(NA("nazwaRysunku"), null).StringValueParse(listy);
            Wartość<string> nazwaDźwięku = elementStanu.AttributeValueOrDefault(NA("nazwaDźwięku"), null).StringValueParse(listy);
            // The path stays null when the attribute is absent.
            Point[] ścieżka = ParsujAtrybutŚcieżki(elementStanu.AttributeValueOrDefault(NA("ścieżka"), null));
            Wartość<int> szybkość = elementStanu.AttributeValueOrDefault(NA("szybkość"), "0").IntRandParse();
            Animacja animacja = TwórzAnimacjęNaPodstawieElementuXML(elementStanu);
            string znacznik = elementStanu.AttributeValueOrDefault(NA("znacznik"), null);

            string znacznikOpóźniony = elementStanu.AttributeValueOrDefault(NA("znacznikOpóźniony"), null);
            // The -1 default is stored as given when no delayed marker delay is set; int.Parse
            // throws on other text.
            int opóźnienieZnacznikaOpóźnionego = int.Parse(elementStanu.AttributeValueOrDefault(NA("opóźnienieZnacznikaOpóźnionego"), "-1"));

            Napis napis = TwórzNapisNaPodstawieElementuXML(elementStanu, listy);
            bool wyłączPoZakończeniu = elementStanu.AttributeBooleanValueOrDefault(NA("wyłączPoZakończeniu"), false);

            string jednaNazwaObszaruWłączanegoPoRozpoczęciu = elementStanu.AttributeValueOrDefault(NA("nazwaObszaruWłączanegoPoRozpoczęciu"), null);
            string jednaNazwaObszaruWyłączanegoPoRozpoczęciu = elementStanu.AttributeValueOrDefault(NA("nazwaObszaruWyłączanegoPoRozpoczęciu"), null);
            string jednaNazwaObszaruWłączanegoPoZakończeniu = elementStanu.AttributeValueOrDefault(NA("nazwaObszaruWłączanegoPoZakończeniu"), null);
            string jednaNazwaObszaruWyłączanegoPoZakończeniu = elementStanu.AttributeValueOrDefault(NA("nazwaObszaruWyłączanegoPoZakończeniu"), null);

            // Each of the four area-name attributes is split on ';', with empty entries dropped
            // and the rest trimmed; e.g. "a; b;;c" gives a, b and c. An absent attribute leaves
            // its array null, while a present but empty one gives an empty array.
            char[] separator = new char[] { ';' };

            string[] nazwyObszarówWłączanychPoRozpoczęciu = null;
            if (jednaNazwaObszaruWłączanegoPoRozpoczęciu != null)
            {
                nazwyObszarówWłączanychPoRozpoczęciu = jednaNazwaObszaruWłączanegoPoRozpoczęciu.Split(separator, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < nazwyObszarówWłączanychPoRozpoczęciu.Count(); i++)
                    nazwyObszarówWłączanychPoRozpoczęciu[i] = nazwyObszarówWłączanychPoRozpoczęciu[i].Trim();
            }

            string[] nazwyObszarówWyłączanychPoRozpoczęciu = null;
            if (jednaNazwaObszaruWyłączanegoPoRozpoczęciu != null)
            {
                nazwyObszarówWyłączanychPoRozpoczęciu = jednaNazwaObszaruWyłączanegoPoRozpoczęciu.Split(separator, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < nazwyObszarówWyłączanychPoRozpoczęciu.Count(); i++)
                    nazwyObszarówWyłączanychPoRozpoczęciu[i] = nazwyObszarówWyłączanychPoRozpoczęciu[i].Trim();
            }

            string[] nazwyObszarówWłączanychPoZakończeniu = null;
            if (jednaNazwaObszaruWłączanegoPoZakończeniu != null)
            {
                nazwyObszarówWłączanychPoZakończeniu = jednaNazwaObszaruWłączanegoPoZakończeniu.Split(separator, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < nazwyObszarówWłączanychPoZakończeniu.Count(); i++)
                    nazwyObszarówWłączanychPoZakończeniu[i] = nazwyObszarówWłączanychPoZakończeniu[i].Trim();
            }

            string[] nazwyObszarówWyłączanychPoZakończeniu = null;
            if (jednaNazwaObszaruWyłączanegoPoZakończeniu != null)
            {
                nazwyObszarówWyłączanychPoZakończeniu = jednaNazwaObszaruWyłączanegoPoZakończeniu.Split(separator, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < nazwyObszarówWyłączanychPoZakończeniu.Count(); i++)
                    nazwyObszarówWyłączanychPoZakończeniu[i] = nazwyObszarówWyłączanychPoZakończeniu[i].Trim();
            }

            // A scene transition needs a target name; only its presence is checked here, not
            // whether such a scene exists.
            if ((typAkcji == TypAkcji.PrzejścieDoSceny) && (nazwaDocelowejSceny == null)) throw new GCAFException("Nazwa sceny docelowej jest wymagana przy reakcji polegającej na przejściu do innej sceny");

            // Szybkość is converted to a plain int here, while the names, text and colours are
            // stored as Wartość objects unconverted.
            return new OpisStanu
            {
                TypAkcji = typAkcji,
                GrubośćRamki = grubośćRamki,
                KolorRamki = kolorRamki,
                NazwaDocelowejSceny = nazwaDocelowejSceny,
                NazwaRysunku = nazwaRysunku,
                NazwaDźwięku = nazwaDźwięku,
                Ścieżka = ścieżka,
                Szybkość = (int)szybkość,
                Animacja = animacja,
                Znacznik = znacznik,
                ZnacznikOpóźniony = znacznikOpóźniony,
                OpóźnienieZnacznikaOpóźnionego = opóźnienieZnacznikaOpóźnionego,
                Napis = napis,
                WyłączPoZakończeniu = wyłączPoZakończeniu,
                NazwyObszarówWłączanychPoRozpoczęciu = nazwyObszarówWłączanychPoRozpoczęciu,
                NazwyObszarówWyłączanychPoRozpoczęciu = nazwyObszarówWyłączanychPoRozpoczęciu,
                NazwyObszarówWłączanychPoZakończeniu = nazwyObszarówWłączanychPoZakończeniu,
                NazwyObszarówWyłączanychPoZakończeniu = nazwyObszarówWyłączanychPoZakończeniu
            };
        }

        /// <summary>
        /// Builds one Obszar from the hit shape, the image rectangle drawn for it, three state
        /// descriptions, event method names, delays and behaviour flags, then subscribes the given
        /// state-change handler.
        /// </summary>
        private static Obszar TwórzObszarNaPodstawieElementuXML(XElement elementObszaru, KodJęzyka kodJęzyka, Size rozmiarEkranu, ParametryEksperymentu parametry, ListyWartości listy, Obszar.ZmianaStanuHandler metodaZdarzeniowa)
        {
            bool włączony = elementObszaru.AttributeBooleanValueOrDefault(NA("włączony"), true);

            //wczytujemy wartości z elementu XML
            var położenieŚrodkaX = elementObszaru.AttributeRequiredValue(NA("położenieŚrodkaX")).IntValueParse(rozmiarEkranu.Width, listy);
            // X values are parsed with the screen width and Y values with the screen height,
            // together with the lists, and are kept as Wartość objects inside PointW and SizeW.
            var położenieŚrodkaY = elementObszaru.AttributeRequiredValue(NA("położenieŚrodkaY")).IntValueParse(rozmiarEkranu.Height, listy);

            var położenieŚrodka = new PointW(położenieŚrodkaX, położenieŚrodkaY);
            var rozmiarX = elementObszaru.AttributeRequiredValue(NA("rozmiarX")).IntValueParse(rozmiarEkranu.Width, listy);
            var rozmiarY = elementObszaru.AttributeRequiredValue(NA("rozmiarY")).IntValueParse(rozmiarEkranu.Height, listy);
            var rozmiar = new SizeW(rozmiarX, rozmiarY);

            Kształt kształt;
            // The shape name defaults to the localized prostokąt and is translated back to Polish
            // before the switch.
            string nazwaKształtu = elementObszaru.AttributeValueOrDefault(NA("kształt"), NW("prostokąt"));
            string wartośćAtrybutu = GIMLTags.WartośćNaPolski(nazwaKształtu, kodJęzyka);

            switch (wartośćAtrybutu)
            {
                case "prostokąt":
                    kształt = new KształtProstokąta(położenieŚrodka, rozmiar);
                    break;

                case "koło":
                    // A circle uses rozmiarX for both axes, so rozmiarY is required but does not
                    // affect the shape; e.g. rozmiarX=100 and rozmiarY=40 give a 100 by 100
                    // ellipse.
                    kształt = new KształtElipsy(położenieŚrodka, new SizeW(rozmiarX, rozmiarX));
                    break;

                case "elipsa":
                    kształt = new KształtElipsy(położenieŚrodka, rozmiar);
                    break;

                default:
                    throw new GCAFException("Nierozpoznany kształt obszaru");
            }

            // Both the area shape and the image rectangle take part in animation unless their
            // attributes turn it off.
            kształt.CzyPodlegaAnimacji = elementObszaru.AttributeBooleanValueOrDefault(NA("animacjaObszaru"), true);

            //położenie rysunku wyznaczamy na podstawie parametru obszaru i przesunięcia rysunku, jako, że mogą to być parametry losowe to od razu wykorzystujemy operatory wyrażen
            Wartość<int> przesunięcieŚrodkaRysunkuX = elementObszaru.AttributeValueOrDefault(NA("przesunięcieŚrodkaRysunkuX"), "0").IntRandParse((int)rozmiarX);
            Wartość<int> przesunięcieŚrodkaRysunkuY = elementObszaru.AttributeValueOrDefault(NA("przesunięcieŚrodkaRysunkuY"), "0").IntRandParse((int)rozmiarY);
            // The image centre is the area centre plus the offset on each axis, joined with
            // Sumowanie; e.g. area X 400 and offset -50 give 350.
            var położenieŚrodkaRysunku = new PointW(new KombinacjaWartości<int>(położenieŚrodka.X, przesunięcieŚrodkaRysunkuX, KombinacjaWartości<int>.Sumowanie),
                new KombinacjaWartości<int>(położenieŚrodka.Y, przesunięcieŚrodkaRysunkuY, KombinacjaWartości<int>.Sumowanie));

            //rozmiar rysunku jest w pikselach i musi różnić się od rozmiaru obszaru, domyślnie operator wyrażeń ma wartość -1
            Wartość<int> rozmiarRysunkuX = elementObszaru.AttributeValueOrDefault(NA("rozmiarRysunkuX"), "-1").IntRandParse((int)rozmiarX);
            // The -1 default marks an unset image size; that value, or any other negative one, is
            // replaced by the area size on the same axis, so with no attributes the image
            // rectangle matches the area.
            Wartość<int> rozmiarRysunkuY = elementObszaru.AttributeValueOrDefault(NA("rozmiarRysunkuY"), "-1").IntRandParse((int)rozmiarY);

            //jeśli nie określono inaczej to wartością domyślną jest rozmiar obszaru
            if ((int)rozmiarRysunkuX < 0) rozmiarRysunkuX = rozmiarX;
            if ((int)rozmiarRysunkuY < 0) rozmiarRysunkuY = rozmiarY;
            var rozmiarRysunku = new SizeW(rozmiarRysunkuX, rozmiarRysunkuY);

            // The image rectangle is always a rectangle, whatever shape the area has.
            var kształtW = new KształtProstokąta(położenieŚrodkaRysunku, rozmiarRysunku);
            //położenie napisu jako przesunięcie od środka obszaru
            int przesunięcieTekstuX = (int)elementObszaru.AttributeValueOrDefault(NA("przesunięcieTekstuX"), "0").IntRandParse((int)rozmiarX);
            // The text and activation bar offsets are measured from the area centre and converted
            // to plain ints here.
            int przesunięcieTekstuY = (int)elementObszaru.AttributeValueOrDefault(NA("przesunięcieTekstuY"), "0").IntRandParse((int)rozmiarY);
            var przesunięcieNapisu = new Point(przesunięcieTekstuX, przesunięcieTekstuY);
            //położenie paska aktywacji jako przesunięcie od środka obszaru
            int przesunięciePaskaAktywacjiX = (int)elementObszaru.AttributeValueOrDefault(NA("przesunięciePaskaAktywacjiX"), "0").IntRandParse((int)rozmiarX);
            int przesunięciePaskaAktywacjiY = (int)elementObszaru.AttributeValueOrDefault(NA("przesunięciePaskaAktywacjiY"), "0").IntRandParse((int)rozmiarY);
            var przesunięciePaskaAktywacji = new Point(przesunięciePaskaAktywacjiX, przesunięciePaskaAktywacjiY);

            kształtW.CzyPodlegaAnimacji = elementObszaru.AttributeBooleanValueOrDefault(NA("animacjaRysunku"), true);
            string nazwaObszaru = elementObszaru.AttributeRequiredValue(NA("nazwa"));
            // The end condition defaults to leaving the area. With the time condition,
            // czasUtrzymywaniaReakcji must be 0 or more, so its -1 default makes the load fail.
            WarunekZakończeniaReakcji warunekZakończeniaReakcji = WarunekZakończeniaReakcjiZNazwy(elementObszaru.AttributeValueOrDefault(NA("warunekZakończeniaReakcji"), NW("wyjściezobszaru")), kodJęzyka);
            
            //opcjonalne parametry
            int czasUtrzymywaniaReakcji = (int)elementObszaru.AttributeValueOrDefault(NA("czasUtrzymywaniaReakcji"), "-1").IntRandParse();
            //jeśli nie ustawiony a warunek zakończenia reakcji ma warunek czasowy
            if (warunekZakończeniaReakcji == WarunekZakończeniaReakcji.UpłynięcieCzasu && czasUtrzymywaniaReakcji<0) throw new GCAFException("Przy czasowym warunku zakończenia reakcji konieczna jest obecność atrybutu 'CzasUtrzymywaniaReakcji' (obszar '"+nazwaObszaru+"')");

            //określa czy przejście do docelowej sceny powinno nastąpić po zakończeniu reakcji czy natychmiast
            bool odłóżPrzejścieDoScenyDoZakończeniaReakcji = elementObszaru.AttributeBooleanValueOrDefault(NA("odłóżPrzejścieDoScenyDoZakończeniaReakcji"), false);

            // The -1 default is stored unchanged when no automatic reaction time is set.
            int automatycznaReakcjaPoCzasie = (int)elementObszaru.AttributeValueOrDefault(NA("automatycznaReakcjaPoCzasie"), "-1").IntRandParse();
            // Unless the attributes say otherwise, the area may trigger dimming, is not reset when
            // switched on and does not ignore gaze.
            bool możeAktywowaćZaczernienie = elementObszaru.AttributeBooleanValueOrDefault(NA("możeAktywowaćZaczernienie"), true);
            bool resetujPoWłączeniu = elementObszaru.AttributeBooleanValueOrDefault(NA("resetujPoWłączeniu"), false);
            

            bool ignorujSpojrzenie = elementObszaru.AttributeBooleanValueOrDefault(NA("ignorujSpojrzenie"), false);

            //wczytujemy elementy z elementu
            var stan = TwórzOpisStanuNaPodstawieElementuXML(elementObszaru, listy);
            // The area element itself always gives the normal state, so stan is never null; the
            // aktywacja and reakcja children are optional.
            var stanAktywacji = TwórzOpisStanuNaPodstawieElementuXML(elementObszaru.Element(NZ("aktywacja")), listy);
            var stanReakcji = TwórzOpisStanuNaPodstawieElementuXML(elementObszaru.Element(NZ("reakcja")), listy);

            // Only the reaction state may switch scenes; a normal or activation state with
            // PrzejścieDoSceny is rejected.
            if (stan.TypAkcji == TypAkcji.PrzejścieDoSceny || (stanAktywacji != null && stanAktywacji.TypAkcji == TypAkcji.PrzejścieDoSceny))
                throw new GCAFException("Typ akcji 'PrzejścieDoSceny' może być użyte tylko w przypadku reakcji (obszar '" + nazwaObszaru + "')");
            
            //wczytujemy nazwy zdarzeń
            var poAktywacji = elementObszaru.AttributeValueOrDefault(NA("poAktywacji"), null);
            var poRozpoczęciuReakcji = elementObszaru.AttributeValueOrDefault(NA("poRozpoczęciuReakcji"), null);
            var poZakończeniuReakcji = elementObszaru.AttributeValueOrDefault(NA("poZakończeniuReakcji"), null);
            var poPowrocieDoStanuNormalnego = elementObszaru.AttributeValueOrDefault(NA("poPowrocieDoStanuNormalnego"), null);
            var poZmianieStanu = elementObszaru.AttributeValueOrDefault(NA("poZmianieStanu"), null);

            // Event methods are stored by name only; nothing in this method resolves them.
            NazwyMetodZdarzeniowychObszaru nazwyMetodZdarzeniowychObszaru = new NazwyMetodZdarzeniowychObszaru()
            {
                PoAktywacji = poAktywacji,
                PoRozpoczęciuReakcji = poRozpoczęciuReakcji,
                PoZakończeniuReakcji = poZakończeniuReakcji,
                PoPowrocieDoStanuNormalnego = poPowrocieDoStanuNormalnego,
                PoZmianieStanu = poZmianieStanu
            };

            //wczytujemy opóźnienia
            double opóźnienieWłączenia = double.Parse(elementObszaru.AttributeValueOrDefault(NA("opóźnienieWłączenia"), "-1"));
            // Both delays default to -1 and are parsed with double.Parse using the current
            // culture, unlike the volumes, which use Stałe.FormatLiczb.
            double opóźnienieWyłączenia = double.Parse(elementObszaru.AttributeValueOrDefault(NA("opóźnienieWyłączenia"), "-1"));

            //klawisz reakcji
            string klawiszReakcji = elementObszaru.AttributeValueOrDefault(NA("klawiszReakcji"), null);
            // The key must be exactly one character after uppercasing, e.g. "q" gives 'Q'; longer
            // text makes char.Parse throw.
            char? znakReakcji = (klawiszReakcji == null) ? (char?)null : char.Parse(klawiszReakcji.ToUpper());

            //sklejamy wczytane parametry i tworzymy obszar na podstawie pliku
            Obszar wynik = new Obszar(
                nazwaObszaru,
                kształt,
                kształtW,
                stan,
                stanAktywacji,
                stanReakcji,
                nazwyMetodZdarzeniowychObszaru,
                parametry,
                opóźnienieWłączenia,
                opóźnienieWyłączenia
            )
            {
                Włączony = włączony
            };

            // The handler is null when the convenience overload is used, and adding a null
            // delegate leaves the event unchanged.
            wynik.ZmianaStanu += metodaZdarzeniowa;

            wynik.WarunekZakończeniaReakcji = warunekZakończeniaReakcji;
            wynik.CzasUtrzymywaniaReakcjiMs = czasUtrzymywaniaReakcji;
            wynik.AutomatycznaReakcjaPoCzasieMs = automatycznaReakcjaPoCzasie;
            wynik.MożeAktywowaćZaczernienie = możeAktywowaćZaczernienie;
            wynik.ResetujPoWłączeniu = resetujPoWłączeniu;
            wynik.IgnorujSpojrzenie = ignorujSpojrzenie;
            wynik.OdłóżPrzejścieDoScenyDoZakończeniaReakcji = odłóżPrzejścieDoScenyDoZakończeniaReakcji;
            wynik.KlawiszReakcji = znakReakcji;

            wynik.PrzesunięcieNapisu = przesunięcieNapisu;
            wynik.PrzesunięciePaskaAktywacji = przesunięciePaskaAktywacji;

            return wynik;
        }

        /// <summary>
        /// Builds a media player area that is always rectangular, with its file path joined to the
        /// resources directory and its position and size parsed against the screen size by
        /// IntRandParse, without the lists that areas receive.
        /// </summary>
        private static Odtwarzacz TwórzOdtwarzaczNaPodstawieElementuXML(
            XElement elementOdtwarzacza, KodJęzyka kodJęzyka,
            Size rozmiarEkranu, string katalog,
            ParametryEksperymentu parametry)
        {
            bool włączony = elementOdtwarzacza.AttributeBooleanValueOrDefault(NA("włączony"), true);

            //wczytujemy wartości z elementu XML
            Wartość<int> położenieŚrodkaX = elementOdtwarzacza.AttributeRequiredValue(NA("położenieŚrodkaX")).IntRandParse(rozmiarEkranu.Width);
            Wartość<int> położenieŚrodkaY = elementOdtwarzacza.AttributeRequiredValue(NA("położenieŚrodkaY")).IntRandParse(rozmiarEkranu.Height);

            var położenieŚrodka = new PointW(położenieŚrodkaX, położenieŚrodkaY);
            Wartość<int> rozmiarX = elementOdtwarzacza.AttributeRequiredValue(NA("rozmiarX")).IntRandParse(rozmiarEkranu.Width);
            Wartość<int> rozmiarY = elementOdtwarzacza.AttributeRequiredValue(NA("rozmiarY")).IntRandParse(rozmiarEkranu.Height);
            var rozmiar = new SizeW(rozmiarX, rozmiarY);

            var kształt = new KształtProstokąta(położenieŚrodka, rozmiar);
            
            // The player's file is not checked for existence here, unlike sounds and films in the
            // resource sections.
            string ścieżka = Path.Combine(katalog, elementOdtwarzacza.AttributeRequiredValue(NA("ścieżka")));

            // By default the player starts on its own, switches off when playback ends and plays
            // once at volume 1.
            bool czyAutomatycznieOdtwarzać = elementOdtwarzacza.AttributeBooleanValueOrDefault(NA("czyAutomatycznieOdtwarzać"), true);
            bool wyłączPoZakończeniuOdtwarzania = elementOdtwarzacza.AttributeBooleanValueOrDefault(NA("wyłączPoZakończeniuOdtwarzania"), true);
            int liczbaPowtórzeń = (int)elementOdtwarzacza.AttributeValueOrDefault(NA("liczbaPowtórzeń"), "1").IntRandParse();
            bool wTle = elementOdtwarzacza.AttributeBooleanValueOrDefault(NA("wTle"), false);
            float głośność = float.Parse(elementOdtwarzacza.AttributeValueOrDefault(NA("głośność"), "1"), Stałe.FormatLiczb);

            string nazwaObszaru = elementOdtwarzacza.AttributeRequiredValue(NA("nazwa"));
            
            //wczytujemy opóźnienia
            double opóźnienieWłączenia = double.Parse(elementOdtwarzacza.AttributeValueOrDefault(NA("opóźnienieWłączenia"), "-1"));
            double opóźnienieWyłączenia = double.Parse(elementOdtwarzacza.AttributeValueOrDefault(NA("opóźnienieWyłączenia"), "-1"));
            

            //sklejamy wczytane parametry i tworzymy obszar na podstawie pliku
            Odtwarzacz wynik = new Odtwarzacz(
                nazwaObszaru,
                kształt,
                ścieżka,
                czyAutomatycznieOdtwarzać,
                wyłączPoZakończeniuOdtwarzania,
                liczbaPowtórzeń,
                głośność,
                parametry,
                opóźnienieWłączenia,
                opóźnienieWyłączenia
            )
            {
                Włączony = włączony,               
            };
            
            return wynik;
        }

        /// <summary>
        /// Builds one scene. Without a template, unset attributes take defaults and both areas and
        /// players are read; with a template, the scene is a clone whose fields are overwritten
        /// only by attributes present on this element, and only obszar children are read.
        /// </summary>
        private static Scena TwórzScenęNaPodstawieElementuXML(System.Xml.Linq.XElement elementSceny, KodJęzyka kodJęzyka, Size rozmiarEkranu, string katalogZasobów, ParametryEksperymentu parametry, ListyWartości listy, Obszar.ZmianaStanuHandler metodaZdarzeniowa, Scena scenaWzorcowa = null)
        {
            string nazwaSceny = elementSceny.AttributeValueOrDefault(NA("nazwa"), "");
            // Both an absent and an empty nazwa are rejected.
            if (string.IsNullOrEmpty(nazwaSceny))
                throw new GCAFException("Element sceny musi posiadać atrybut 'nazwa' (zastępuje wcześniejszy atrybut 'id')");

            string kolorTła = elementSceny.AttributeValueOrDefault(NA("kolorTła"), null);
            string nazwaRysunkuTła = elementSceny.AttributeValueOrDefault(NA("nazwaRysunkuTła"), null);
            String nazwaDźwiękuTła = elementSceny.AttributeValueOrDefault(NA("nazwaDźwiękuTła"), null);
            
            // Presence is recorded separately because the parsed byte and bool always hold a
            // value, so only these flags tell a template override apart from a default.
            bool ustawionoStopieńZaczernienia = elementSceny.IsAttributePresent(NA("stopieńZaczernienia"));
            // byte.Parse accepts 0 to 255 and throws outside that range.
            byte stopieńZaczernienia = byte.Parse(elementSceny.AttributeValueOrDefault(NA("stopieńZaczernienia"), "0"));
            string kolorZaczernienia = elementSceny.AttributeValueOrDefault(NA("kolorZaczernienia"), null);

            bool ustawionoBlokowanieObszarówPrzyZaczernieniu = elementSceny.IsAttributePresent(NA("blokowanieObszarówPrzyZaczernieniu"));
            bool blokowanieObszarówPrzyZaczernieniu = elementSceny.AttributeBooleanValueOrDefault(NA("blokowanieObszarówPrzyZaczernieniu"), true);
            string jednaNazwaObszaruWłączanegoPoWyłączeniuWszystkichObszarów = elementSceny.AttributeValueOrDefault(NA("nazwaObszaruWłączanegoPoWyłączeniuWszystkichObszarów"), null);
            

            // Scenes reset on entry by default; the flashlight is off with a radius of 150.
            bool resetujPoWejściu = elementSceny.AttributeBooleanValueOrDefault(NA("resetujPoWejściu"), true);
            string poZmianieSceny = elementSceny.AttributeValueOrDefault(NA("poZmianieSceny"), null);
            bool latarka = elementSceny.AttributeBooleanValueOrDefault(NA("latarka"), false);
            int promieńLatarki = int.Parse(elementSceny.AttributeValueOrDefault(NA("promieńLatarki"), "150"));

            // Unlike the area name lists, these splits keep empty entries and do not trim, so "a;
            // b" keeps the leading space in " b".
            string jednaNazwaListyPrzełączanej = elementSceny.AttributeValueOrDefault(NA("nazwyListPrzełączanychPrzyWejściu"), null);
            string[] nazwyListPrzełączanychPrzyWejściu = null;
            if (!string.IsNullOrEmpty(jednaNazwaListyPrzełączanej))
                nazwyListPrzełączanychPrzyWejściu = jednaNazwaListyPrzełączanej.Split(new char[] { ';' });

            string nazwaObszaruWłączanegoPoZakończeniuListy = elementSceny.AttributeValueOrDefault(NA("nazwaObszaruWłączanegoPoZakończeniuListy"), null);
            string jednaNazwaObszaruDoWyłączenia = elementSceny.AttributeValueOrDefault(NA("listaObszarówDoWyłączenia"), null);
            string[] nazwyObszarówDoWyłączenia = null;
            if (!string.IsNullOrEmpty(jednaNazwaObszaruDoWyłączenia))
                nazwyObszarówDoWyłączenia = jednaNazwaObszaruDoWyłączenia.Split(new char[] { ';' });


            NazwyMetodZdarzeniowychSceny nazwyMetodZdarzeniowychSceny = new NazwyMetodZdarzeniowychSceny() { PoZmianieSceny = poZmianieSceny };

            Scena wynik = null;

            if (scenaWzorcowa == null)
            {
                //jeśli scena nie dziedziczy parametrów po scenie wzorcowej to ustawiamy je na wartości domyślne
                if (kolorTła == null) kolorTła = "White";
                // White background and Black dimming are applied as defaults only here, so a
                // templated scene keeps its template's colours when these attributes are absent.
                Kolor kolorTłaSceny = new Kolor(kolorTła);

                if (kolorZaczernienia == null) kolorZaczernienia = "Black";
                Kolor kolorZaczernieniaSceny = new Kolor(kolorZaczernienia);
                
                wynik = new Scena(nazwaSceny, nazwyMetodZdarzeniowychSceny)
                {
                    KolorTła=kolorTłaSceny,
                    NazwaRysunkuTła=nazwaRysunkuTła,
                    NazwaDźwiękuTła=nazwaDźwiękuTła,
                    StopieńZaczernienia=stopieńZaczernienia,
                    KolorZaczernienia = kolorZaczernieniaSceny,
                    BlokowanieObszarówPrzyZaczernieniu = blokowanieObszarówPrzyZaczernieniu,
                    ListaObszarówDoWyłączenia = nazwyObszarówDoWyłączenia,
                    NazwaObszaruWłączanegoPoWyłączeniuWszystkichObszarów = jednaNazwaObszaruWłączanegoPoWyłączeniuWszystkichObszarów,
                    Latarka = latarka,
                    PromieńLatarki = promieńLatarki,
                    NazwyListPrzełączanePrzyWejściu = nazwyListPrzełączanychPrzyWejściu,
                    NazwaObszaruWłączanegoPoZakończeniuListy = nazwaObszaruWłączanegoPoZakończeniuListy,
                    ResetujPoWejściu = resetujPoWejściu
                };

                //dodajemy listę obszarów
                foreach (XElement element in elementSceny.Elements(NZ("obszar")))
                {
                    var obszar = TwórzObszarNaPodstawieElementuXML(element, kodJęzyka, rozmiarEkranu, parametry, listy, metodaZdarzeniowa);
                    wynik.DodajObszar(obszar);
                }
                //dodajemy listę odtwarzaczy
                foreach (XElement element in elementSceny.Elements(NZ("odtwarzacz")))
                {
                    var odtwarzacz = TwórzOdtwarzaczNaPodstawieElementuXML(element, kodJęzyka, rozmiarEkranu, katalogZasobów, parametry);
                    // Players are added with the same DodajObszar call as areas.
                    wynik.DodajObszar(odtwarzacz);
                }
            }
            else
            {
                //ustawiamy wzorzec
                wynik = scenaWzorcowa.Klonuj(nazwaSceny, scenaWzorcowa);

                // Each optional attribute overrides the cloned value only when the element sets
                // it; the rest keep the template's values.
                if(kolorTła!=null) wynik.KolorTła = new Kolor(kolorTła);
                if (nazwaRysunkuTła != null) wynik.NazwaRysunkuTła = nazwaRysunkuTła;
                if (nazwaDźwiękuTła != null) wynik.NazwaDźwiękuTła = nazwaDźwiękuTła;
                if(ustawionoStopieńZaczernienia) wynik.StopieńZaczernienia = stopieńZaczernienia;
                if(kolorZaczernienia!=null) wynik.KolorZaczernienia = new Kolor(kolorZaczernienia);
                if (ustawionoBlokowanieObszarówPrzyZaczernieniu) wynik.BlokowanieObszarówPrzyZaczernieniu = blokowanieObszarówPrzyZaczernieniu;
                if(nazwyObszarówDoWyłączenia!=null) wynik.ListaObszarówDoWyłączenia = nazwyObszarówDoWyłączenia;
                if(jednaNazwaObszaruWłączanegoPoWyłączeniuWszystkichObszarów!=null) wynik.NazwaObszaruWłączanegoPoWyłączeniuWszystkichObszarów = jednaNazwaObszaruWłączanegoPoWyłączeniuWszystkichObszarów;
                
                // The flashlight fields are assigned unconditionally, so a templated scene without
                // latarka or promieńLatarki gets false and 150 rather than the template's values.
                wynik.Latarka = latarka;
                wynik.PromieńLatarki = promieńLatarki;
                
                //dodajemy listę obszarów
                foreach (XElement element in elementSceny.Elements(NZ("obszar")))
                {
                    var obszar = TwórzObszarNaPodstawieElementuXML(element, kodJęzyka, rozmiarEkranu, parametry, listy, metodaZdarzeniowa);
                    // Areas go through DodajLubZastąpObszar rather than DodajObszar, so an obszar
                    // element may share a name with an area of the clone.
                    wynik.DodajLubZastąpObszar(obszar);
                }
            }

            return wynik;
        }

        /// <summary>
        /// The screen size and default scene name are required; the pause scene name is optional
        /// and, being passed by ref, keeps the caller's current value when the attribute is absent.
        /// </summary>
        private static void CzytajUstawieniaScen(System.Xml.Linq.XElement elementScen, KodJęzyka kodJęzyka, out Size oryginalnyRozmiarEkranu, out string nazwaScenyDomyślnej, ref string nazwaScenyPauzy)
        {
            //brak odpowiednich parametrów pociągnie za sobą przerwanie działania programu
            oryginalnyRozmiarEkranu.Width = int.Parse(elementScen.AttributeRequiredValue(NA("oryginalnyRozmiarEkranuX")));
            // Both screen dimensions must be integers; int.Parse throws otherwise.
            oryginalnyRozmiarEkranu.Height = int.Parse(elementScen.AttributeRequiredValue(NA("oryginalnyRozmiarEkranuY")));
            nazwaScenyDomyślnej = elementScen.AttributeRequiredValue(NA("nazwaScenyDomyślnej"));
            string nazwaScenyPauzyPotencjalna = elementScen.AttributeValueOrDefault(NA("nazwaScenyPauzy"), null);
            if (nazwaScenyPauzyPotencjalna != null)
                nazwaScenyPauzy = nazwaScenyPauzyPotencjalna;
        }

        /// <summary>
        /// Loads everything from one file into the caller's collections: dictionaries and lists
        /// passed as null are skipped, sections present in the file replace their previous content,
        /// and the library object receives the path and class name from the root element.
        /// </summary>
        public static Sceny WczytajScenyZPlikuKonfiguracyjego(string nazwaPliku, KodJęzyka domyślnyKodJęzyka, ParametryEksperymentu parametry, Obszar.ZmianaStanuHandler metodaZdarzeniowaObszaru, Dictionary<string, IRysunek> rysunki, Dictionary<string, IDźwięk> dźwięki, ListyWartości listy, ref BibliotekaZdarzeńZewnętrznych bibliotekaZdarzeńZewnętrznych)
        {
            if (string.IsNullOrWhiteSpace(nazwaPliku)) throw new GCAFException("Pusta nazwa pliku konfiguracyjnego");
            
            //wczytujemy plik-dokument
            //1. wczytujemy plik jako tekst do stringa
            string fileRawStr = File.ReadAllText(nazwaPliku);
            // ToLowerInvariant maps character by character, so the lowercase copy has the same
            // length as fileRawStr and every index found in one is valid in the other, which the
            // splice loop relies on.
            string xmlString = fileRawStr.ToLowerInvariant();

            // DTDs are parsed, external resources are not resolved because XmlResolver is null,
            // and entity expansion is capped at 10,000,000 characters; both parses use these
            // settings.
            XmlReaderSettings ustawieniaCzytnika = new XmlReaderSettings() { DtdProcessing = DtdProcessing.Parse, XmlResolver = null, MaxCharactersFromEntities = 10000000 };

            //pierwsze wczytanie pliku ustawia tylko język, całe pliku musi być wczytane później
            XElement elementGłówny;
            // This first parse reads the file as written, only to fix kodJęzyka so that NA below
            // yields the attribute names in the file's language.
            using (Stream strumieńPliku = File.OpenRead(nazwaPliku))
            using (XmlReader czytnikPliku = XmlReader.Create(strumieńPliku, ustawieniaCzytnika))
                elementGłówny = XDocument.Load(czytnikPliku).Root;
            GIMLParser.kodJęzyka = CzytajKodJęzyka(elementGłówny, domyślnyKodJęzyka);

            // Position in xmlString from which the next search starts.
            int ostatnieSkanowane = 0;

            //ścieżki plików muszą zachować oryginalną wielkość liter [ pomijamy także teksty ustawiane w atrybutach "tekst" (obsługa nazw plików dźwięków) i "wartości" (obsługa listy z nazwami plików) ] i nie mogą zawierać podstawień czasu wykonania (np. "%sceny.oznacz%_%obszaru.oznacz%.wav")
            string napisTekst = NA("tekst");
            // Only values of these two attributes get their original case back; everything else,
            // tag names included, stays lowercase, which is why every switch in this class
            // compares lowercase text.
            string napisWartość = NA("wartości");

            // Each pass finds the nearer occurrence of either attribute name from the current
            // position, checks that it stands as a whole attribute name, and if so copies the raw
            // text of its value back over the lowercase copy.
            do
            {
                int indeksTekstu = xmlString.IndexOf(napisTekst, ostatnieSkanowane);
                int indeksWartości = xmlString.IndexOf(napisWartość,ostatnieSkanowane);
                // When one name no longer occurs, the other's position is used; when neither does,
                // the position becomes -1 and the loop ends.
                if (indeksTekstu<0)
                {
                    ostatnieSkanowane = indeksWartości;
                }
                else if (indeksWartości<0)
                {
                    ostatnieSkanowane = indeksTekstu;
                }
                else
                {
                    ostatnieSkanowane = Math.Min(indeksTekstu, indeksWartości);
                }

                if (ostatnieSkanowane < 0)
                    break;

                string odszukanyTam="";
                if (ostatnieSkanowane==indeksTekstu)
                {
                    odszukanyTam=napisTekst;
                }
                if (ostatnieSkanowane==indeksWartości)
                {
                    odszukanyTam=napisWartość;
                }
                // The match counts only when preceded by a space and followed by a space or '=',
                // so a name such as przesunięcieTekstuX, where the match sits inside a longer
                // word, is skipped.
                bool warunekPodstawień = ((xmlString[ostatnieSkanowane-1]==' ') & ((xmlString[ostatnieSkanowane+odszukanyTam.Length]==' ') || (xmlString[ostatnieSkanowane+odszukanyTam.Length]=='=')));
                
                // The value span runs from the first quote after the match up to, but not
                // including, the next quote; e.g. tekst="Ala" with the opening quote at 20 gives
                // the closing quote at 24 and length 4, covering the quote and Ala.
                int początekWartości = xmlString.IndexOf('"', ostatnieSkanowane);
                int koniecWartości = xmlString.IndexOf('"', początekWartości + 1);
                int długość = koniecWartości-początekWartości;
                
                // Remove followed by Insert of a raw substring of the same length keeps the text
                // length, so later indices still line up with fileRawStr.
                if (warunekPodstawień)
                {
                    //wywalenie z xmlString i wklejenie nieprzerobionego fragmentu
                    xmlString=xmlString.Remove(początekWartości,długość).Insert(początekWartości, fileRawStr.Substring(początekWartości,długość));
                }
                // Scanning resumes at the closing quote, so the value is not searched again; a
                // missing closing quote gives -1 and ends the loop.
                ostatnieSkanowane=koniecWartości;
            }
            while (ostatnieSkanowane>=0);

            //spakowanie obrobionego tekstu do docXML
            MemoryStream memStream = new MemoryStream();
            // The edited text is written to memory and read back with the same reader settings;
            // the position must be reset to 0, or the reader would start at the end of the written
            // data.
            StreamWriter writer = new StreamWriter(memStream);
            writer.Write(xmlString);
            writer.Flush();
            memStream.Position=0;
            XDocument docXML;
            using (XmlReader czytnikTekstu = XmlReader.Create(memStream, ustawieniaCzytnika))
                docXML = XDocument.Load(czytnikTekstu);

            // The language is read again from the lowercased document; this copy is what the
            // section and scene builders receive.
            KodJęzyka kodJęzykaPliku = CzytajKodJęzyka(docXML.Root, domyślnyKodJęzyka);
            GIMLParser.kodJęzyka = kodJęzykaPliku;

            // Resources are located relative to the configuration file's directory unless katalog
            // is absolute.
            string katalogZasobów = Path.GetDirectoryName(nazwaPliku);
            string katalogZasobów2;
            // The library fields are passed as out arguments, so every load overwrites them, and
            // they are null when the root has no such attributes.
            CzytajUstawienia(docXML.Root, katalogZasobów, out katalogZasobów2,  out bibliotekaZdarzeńZewnętrznych.ŚcieżkaPlikuBiblioteki, out bibliotekaZdarzeńZewnętrznych.NazwaKlasy);

            // A section is loaded only when the caller supplied the collection and the file has
            // that section; otherwise the collection is left as it was. Only the first section
            // element of each kind is read.
            if ((rysunki != null) && ((docXML.Root.Elements(NZ("rysunki")).Count()) > 0))
            {
                rysunki.Clear();
                ZapełnijZasobyRysunkówNaPodstawieElementuXML(docXML.Root.Element(NZ("rysunki")), katalogZasobów2, rysunki);
            }

            if ((dźwięki != null) && ((docXML.Root.Elements(NZ("dźwięki")).Count()) > 0))
            {
                dźwięki.Clear();
                ZapełnijZasobyDźwiękówNaPodstawieElementuXML<DźwiękNAudio>(docXML.Root.Element(NZ("dźwięki")), katalogZasobów2, dźwięki);
            }
            // Films need both dictionaries and are loaded after images and sounds so that name
            // clashes with them are detected.
            if ((rysunki != null && dźwięki != null) && ((docXML.Root.Elements(NZ("filmy")).Count()) > 0))
            {
                ZapełnijZasobyFilmówNaPodstawieElementuXML<FilmAForge>(docXML.Root.Element(NZ("filmy")), kodJęzykaPliku, katalogZasobów2, rysunki, dźwięki);
            }

            // Lists are loaded before any scene, so areas and scenes can be parsed with the
            // complete set of lists.
            if ((listy != null) && ((docXML.Root.Elements(NZ("listy"))).Count() > 0))
            {
                //musi byc bo jak nie wyczysci to ponownie zaladuje listy wskazujace na te listy ktore juz byly i wyczyszcza sie dictionary
                listy.Czyść();
                ZapełnijZasobyListNaPodstawieElementuXML(docXML.Root.Element(NZ("listy")), kodJęzykaPliku, katalogZasobów2, listy);
            }

            XElement scenyRoot = docXML.Root.Element(NZ("sceny"));
            Sceny sceny = new Sceny();

            // A file without a sceny element is rejected, though by then the caller's collections
            // may already hold this file's resources.
            if (scenyRoot == null)
                throw new GCAFException("W pliku nie zostały zdefiniowane sceny");

            //uzupełniamy dodatkowe parametry i czytamy ustawienia scen
            CzytajUstawieniaScen(scenyRoot, kodJęzykaPliku, out sceny.OryginalnyRozmiarEkranu, out sceny.NazwaScenyDomyślnej, ref sceny.NazwaScenyPauzy);

            //pętla czytająca sceny
            foreach (XElement element in scenyRoot.Elements(NZ("scena")))
            {
                Scena scenaWzorcowa = null;
                string nazwaScenyWzorcowej = element.AttributeValueOrDefault(NA("scenaWzorcowa"), null);
                if (nazwaScenyWzorcowej != null)
                {
                    // An attribute that is present but blank is rejected, while an absent one
                    // means no template.
                    if (string.IsNullOrWhiteSpace(nazwaScenyWzorcowej))
                        throw new GCAFException("Nazwa sceny wzorcowej nie może być pusta");
                    // The template is looked up among scenes already added, so it must appear
                    // earlier in the file than the scenes that use it.
                    scenaWzorcowa = sceny[nazwaScenyWzorcowej];
                }

                var scena = TwórzScenęNaPodstawieElementuXML(element, kodJęzykaPliku, sceny.OryginalnyRozmiarEkranu, katalogZasobów2, parametry, listy, metodaZdarzeniowaObszaru, scenaWzorcowa);
                // Scenes are stored under their nazwa; how a repeated name is handled is left to
                // Sceny.Dodaj.
                sceny.Dodaj(scena.Nazwa, scena);
            }

            return sceny;
        }

        /// <summary>
        /// This convenience overload loads the scene structure and the file's lists, which list
        /// values read. Because the parameters, handler, images and sounds are null, no other
        /// resource sections are loaded.
        /// </summary>
        public static Sceny WczytajScenyZPlikuKonfiguracyjego(string nazwaPliku, KodJęzyka domyślnyKodJęzyka)
        {
            // The library object is local, so the path and class name read from the root element
            // are discarded after the call.
            var bibliotekaZdarzeńZewnętrznych = new BibliotekaZdarzeńZewnętrznych();
            return WczytajScenyZPlikuKonfiguracyjego(nazwaPliku, domyślnyKodJęzyka, null, null, null, null, new ListyWartości(), ref bibliotekaZdarzeńZewnętrznych);
        }
    }
}
