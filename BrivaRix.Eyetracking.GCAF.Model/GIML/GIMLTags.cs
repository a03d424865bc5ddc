/*
 * Translates the names and values used in GIML XML documents between the Polish form and English,
 * French or German, and recognises a language code from a free-text description. Three private
 * static tables hold the data: tag names, attribute names and values. Each table maps a Polish key
 * to an array of translations, and numerWartościZKoduJęzyka picks the array column for a language.
 * The public methods either go from Polish to a target language through Nazwa, or back to Polish
 * through NazwaNaPolski. Matching ignores case, results are lowercased, and any failure is
 * rethrown as a GCAFException that carries the original exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace BrivaRix.Eyetracking.GCAF.Model.GIML
{
    /// <summary>
    /// This static class contains translation tables for all GIML language versions
    /// </summary>
    public static class GIMLTags
    {
        /// <summary>
        /// Contains default names of the language attribute for a given language code
        /// </summary>
        public static Dictionary<KodJęzyka, string> DomyślneNazwyAtrybutówJęzyka = new Dictionary<KodJęzyka, string>
        {
            { KodJęzyka.Pl, "język" },
            { KodJęzyka.En, "language" },
            { KodJęzyka.De, "sprache" },
            { KodJęzyka.Fr, "langue" }
        };

        /// <summary>
        /// This method recognises language code, based on language description string
        /// </summary>
        /// <param name="opisJęzyka">Language description string</param>
        /// <param name="domyślnyKodJęzyka">Default language code, that should be used, 
        /// when it is not possible to reckognise code from given language description</param>
        /// <returns>Recognised language code - or the default one</returns>
        public static KodJęzyka RozpoznajKodJęzyka(string opisJęzyka, KodJęzyka domyślnyKodJęzyka = KodJęzyka.Brak)
        {
            // Lowercasing first makes the prefix tests ignore case, so "EN-us" and "English" both
            // count as English; a null description throws NullReferenceException here, before the
            // default is used.
            opisJęzyka = opisJęzyka.ToLowerInvariant();
            
            // The default is returned only when none of the four prefixes below match, e.g. "es"
            // gives back domyślnyKodJęzyka, which is Brak unless the caller passes another code.
            KodJęzyka kodJęzyka = domyślnyKodJęzyka;

            // No two of the four prefixes can match the same string, so at most one assignment
            // runs and the order of the tests does not change the result; only the first two
            // characters matter, e.g. "french" gives Fr and "deutsch" gives De.
            if (opisJęzyka.StartsWith("pl")) kodJęzyka = KodJęzyka.Pl;
            if (opisJęzyka.StartsWith("en")) kodJęzyka = KodJęzyka.En;
            if (opisJęzyka.StartsWith("de")) kodJęzyka = KodJęzyka.De;
            if (opisJęzyka.StartsWith("fr")) kodJęzyka = KodJęzyka.Fr;
            
            return kodJęzyka;
        }

        /// <summary>
        /// Gives the column for a language in the translation arrays: English 0, French 1 and
        /// German 2, matching the order in which each array lists its names. Polish gives -1
        /// because Polish names are the dictionary keys, not array entries.
        /// </summary>
        private static int numerWartościZKoduJęzyka(KodJęzyka kodJęzyka)
        {
            switch (kodJęzyka)
            {
                case KodJęzyka.Pl: return -1;
                case KodJęzyka.En: return 0;
                case KodJęzyka.De: return 2;
                case KodJęzyka.Fr: return 1;
            }

            // Every other code reaches this throw, including Brak, which RozpoznajKodJęzyka
            // returns by default; the public methods catch it and wrap it in their own
            // GCAFException.
            throw new GCAFException("Not recognised language code");
        }

        /// <summary>
        /// Case-insensitive key test that lowercases both sides and scans every key. The
        /// dictionaries are built without a comparer, so their own ContainsKey would miss
        /// mixed-case keys such as "okresOdtwarzania" when given "okresodtwarzania".
        /// </summary>
        private static bool ContainsKeyLower(this Dictionary<string, string[]> listaNazw, string nazwaKlucza)
        {
            nazwaKlucza = nazwaKlucza.ToLowerInvariant();

            // Example: "Rysunek" becomes "rysunek" and matches the key "rysunek", so this returns
            // true.
            return listaNazw.Keys.Any(klucz => klucz.ToLowerInvariant() == nazwaKlucza);
        }

        /// <summary>
        /// Case-insensitive test of one language column across all entries. The caller must not
        /// pass Pl, since its index of -1 would throw IndexOutOfRangeException; NazwaNaPolski
        /// returns before reaching this for Pl.
        /// </summary>
        private static bool ContainsValueLower(this Dictionary<string, string[]> listaNazw, string nazwaWartości, KodJęzyka kodJęzyka)
        {
            nazwaWartości = nazwaWartości.ToLowerInvariant();
            // Brak, or any code without a column, throws GCAFException here before any entry is
            // read.
            int indeks = numerWartościZKoduJęzyka(kodJęzyka);

            // Example: "Bild" with De uses column 2 and matches "bild" in the "rysunek" entry.
            return listaNazw.Values.Any(zbiórWartości => zbiórWartości[indeks].ToLowerInvariant() == nazwaWartości);
        }

        /// <summary>
        /// Turns a Polish key into its name in the target language by finding the key without
        /// regard to case and then reading the language's column. For example, "Film" with En finds
        /// the key "film" and returns "movie".
        /// </summary>
        private static string Nazwa(string nazwa, KodJęzyka kodJęzyka, Dictionary<string, string[]> listaNazw)
        {
            // Checking first means an unknown name is reported with this message and never reaches
            // First below, which would otherwise throw InvalidOperationException.
            if (!ContainsKeyLower(listaNazw, nazwa))
            {
                throw new GCAFException("Nierozpoznany klucz: '" + nazwa + "'");
            }

            // The match is repeated without regard to case because the stored key may differ in
            // case from the argument, e.g. "ResetujScenę" against "resetujscenę".
            var para = listaNazw.First(_para => _para.Key.ToLowerInvariant() == nazwa.ToLowerInvariant());
            // The key itself becomes the result when Polish is requested.
            string wynik = para.Key;

            // The index is worked out only after the key is known, so an unsupported code such as
            // Brak is reported only for names that exist.
            int indeks = numerWartościZKoduJęzyka(kodJęzyka);

            // Pl gives -1 and skips this block, so Polish output is the matched key.
            if (indeks >= 0)
            {
                // Example: the key "obszar" with Fr uses index 1 and gives "région".
                wynik = para.Value[indeks];
            }

            // Results are always lowercase, Polish included: "okresOdtwarzania" with Pl gives
            // "okresodtwarzania", and with En gives "runningperiod".
            return wynik.ToLowerInvariant();
        }

        /// <summary>
        /// Reverse direction: searches the column of the source language for the given name and
        /// returns the Polish key of the first entry whose translation matches, ignoring case.
        /// </summary>
        private static string NazwaNaPolski(string nazwa, KodJęzyka kodJęzyka, Dictionary<string, string[]> listaNazw)
        {
            // For Polish input there is no column to search, so the input only has its case
            // changed.
            if (kodJęzyka == KodJęzyka.Pl)
            {
                // This result is not checked against the table; the tag and attribute methods
                // check it with a second lookup, while WartośćNaPolski returns it as is.
                return nazwa.ToLowerInvariant();
            }

            // An unknown translation, or an unsupported language code raised inside
            // ContainsValueLower, stops here before First is reached.
            if (!ContainsValueLower(listaNazw, nazwa, kodJęzyka))
            {
                throw new GCAFException("Nierozpoznany klucz: '" + nazwa + "'");
            }

            // The same index that ContainsValueLower used, so the search below is sure to find the
            // match just confirmed.
            int indeks = numerWartościZKoduJęzyka(kodJęzyka);

            // If two entries share a translation in the same column, the first one enumerated
            // wins. Example: "Image" with Fr uses column 1 and finds "image" in the "rysunek"
            // entry.
            var para = listaNazw.First(_para => _para.Value[indeks].ToLowerInvariant() == nazwa.ToLowerInvariant());

            // Keys that contain capitals come back lowercased, e.g. "ValueSelectedByIndex" with En
            // gives "wartośćowskazanymindeksie".
            return para.Key.ToLowerInvariant();
        }

        /// <summary>
        /// Tłumaczy nazwy znaczników XML na żądany język.
        /// </summary>
        public static string NazwaZnacznika(string nazwa, KodJęzyka kodJęzyka)
        {
            // Every failure is caught here, whether an unknown tag, an unsupported language code
            // or a null name, and it is rethrown with the tag name in the message.
            try
            {
                // Example: "scena" with De gives "szene"; the input must be the Polish tag name,
                // in any case.
                return Nazwa(nazwa, kodJęzyka, listaNazwZnaczników);
            }
            catch (Exception ex)
            {
                // The caught exception becomes the inner exception, so its message still tells an
                // unknown key apart from an unsupported language code; a null name shows as '' in
                // the message.
                throw new GCAFException("Nierozpoznany klucz znacznika: '" + nazwa + "'", ex);
            }

        }

        /// <summary>
        /// Tłumaczy nazwy atrybutów XML na żądany język.
        /// </summary>
        public static string NazwaAtrybutu(string nazwa, KodJęzyka kodJęzyka)
        {
            // Same wrapping as for tags, but against the attribute table, so tag names such as
            // "scena" are rejected here.
            try
            {
                // Example: "nazwa" with Fr gives "nom", and "głośność" with De gives "lautstärke".
                return Nazwa(nazwa, kodJęzyka, listaNazwAtrybutów);
            }
            catch (Exception ex)
            {
                // The message names the attribute that was requested, and the original failure is
                // kept as the inner exception.
                throw new GCAFException("Nierozpoznany klucz atrybutu: '" + nazwa + "'", ex);
            }
        }

        /// <summary>
        /// Tłumaczy nazwy znaczników XML z podanego języka na polski; nieznana nazwa zgłasza wyjątek.
        /// </summary>
        public static string NazwaZnacznikaNaPolski(string nazwa, KodJęzyka kodJęzyka)
        {
            // The Polish result is looked up again, since NazwaNaPolski passes Polish names through unchecked.
            try
            {
                // Example: "Bilder" with De is found in column 2 as "rysunki"; Nazwa with Pl then
                // confirms the key exists and returns "rysunki". Polish input such as "Scena"
                // passes through NazwaNaPolski lowercased and is then checked here.
                return Nazwa(NazwaNaPolski(nazwa, kodJęzyka, listaNazwZnaczników), KodJęzyka.Pl, listaNazwZnaczników);
            }
            catch (Exception ex)
            {
                // Failures from either step, the reverse search or the Polish check, end up here
                // with the original input in the message.
                throw new GCAFException("Nierozpoznany klucz znacznika: '" + nazwa + "'", ex);
            }
        }

        /// <summary>
        /// Tłumaczy nazwy atrybutów XML z podanego języka na polski; nieznana nazwa zgłasza wyjątek.
        /// </summary>
        public static string NazwaAtrybutuNaPolski(string nazwa, KodJęzyka kodJęzyka)
        {
            // Attribute version of the round trip above, with the same check on Polish input.
            try
            {
                // Example: "Name" with En finds "name" in column 0 of the "nazwa" entry, and the
                // second lookup returns "nazwa".
                return Nazwa(NazwaNaPolski(nazwa, kodJęzyka, listaNazwAtrybutów), KodJęzyka.Pl, listaNazwAtrybutów);
            }
            catch (Exception ex)
            {
                // The message shows the name as the caller gave it, not its lowercased or Polish
                // form.
                throw new GCAFException("Nierozpoznany klucz atrybutu: '" + nazwa + "'", ex);
            }
        }

        /// <summary>
        /// Tłumaczy ywartości znaczników XML (wszystkich oprócz listy) na żądany język.
        /// </summary>
        public static string Wartość(string wartość, KodJęzyka kodJęzyka)
        {
            // Values are translated with the same Polish-key lookup as names, using the values
            // table.
            try
            {
                // Example: "tak" with En gives "yes", and "Brak" with Fr gives "aucun"; even "pl"
                // is a value here, so "pl" with De gives "de".
                return Nazwa(wartość, kodJęzyka, listaWartości);
            }
            catch (Exception ex)
            {
                // Unknown values, unsupported language codes and null input all come back as
                // GCAFException with the value in the message.
                throw new GCAFException("Nierozpoznana wartość: '" + wartość + "'", ex);
            }
        }

        /// <summary>
        /// Tłumaczy ywartości znaczników XML (wszystkich oprócz listy) na język polski.
        /// </summary>
        public static string WartośćNaPolski(string wartość, KodJęzyka kodJęzyka)
        {
            // Reverse direction for values; the tag and attribute names have theirs above.
            try
            {
                // Example: "Oui" with Fr gives "tak". Unlike the tag and attribute versions there
                // is no second lookup, so with Pl the input is returned lowercased whether or not
                // it is in the table.
                return NazwaNaPolski(wartość, kodJęzyka, listaWartości);
            }
            catch (Exception ex)
            {
                // Only failures for languages other than Polish can reach this point, since Polish
                // input does no lookup.
                throw new GCAFException("Nierozpoznana wartość: '" + wartość + "'", ex);
            }
        }


        // PRIVATE members below

        /// <summary>
        /// pierwszy string jest nazwą polską, a tablica drugiego zawiera nazwy angielskie, 
        /// francuskie, niemieckie, itp., kolejność tablicy musi wynikać z rozmieszczenia
        /// nazw wartości w pliku Jezyki.cs
        /// </summary>
        private static Dictionary<string, string[]> listaNazwZnaczników = new Dictionary<string, string[]>()
        {
            { "ustawienia", new string[]{ "settings", "paramètres", "einstellungen" } },
            { "rysunek", new string[]{ "image", "image", "bild" } },
            { "dźwięk", new string[]{ "sound", "son", "ton" } },
            { "aktywacja", new string[]{ "activation", "activation", "aktivierung" } },
            { "reakcja", new string[]{ "reaction", "réaction", "reaktion" } },
            { "obszar", new string[]{ "region", "région", "region" } },


            { "rysunki", new string[]{ "images", "images", "bilder" } },
            { "dźwięki", new string[]{ "sounds", "sons", "töne" } },
            { "filmy", new string[]{ "movies", "films", "filme" } },
            { "film", new string[]{ "movie", "film", "film" } },
            { "sceny", new string[]{ "scenes", "scènes", "szenen" } },
            { "scena", new string[]{ "scene", "scène", "szene" } },
            { "odtwarzacz", new string[]{ "player", "lecteur", "spieler" } },
            { "listy", new string[]{ "lists", "listes", "listen" } },
            { "lista", new string[]{ "list", "liste", "liste" } },
        };

        /// <summary>
        /// pierwszy string jest nazwą polską, a tablica drugiego zawiera nazwy angielskie, 
        /// francuskie, niemieckie, itp., kolejność tablicy musi wynikać z rozmieszczenia
        /// nazw wartości w pliku Jezyki.cs
        /// </summary>
        private static Dictionary<string, string[]> listaNazwAtrybutów = new Dictionary<string, string[]>()
        {
            { "katalog", new string[]{ "folder", "dossier", "verzeichnis" } },
            { "język", new string[]{ "language", "langue", "sprache" } },
            { "biblioteka", new string[]{ "library", "bibliothèque", "bibliothek" } },
            { "klasa", new string[]{ "class", "classe", "klasse" } },
            { "nazwa", new string[]{ "name", "nom", "name" } },
            { "ścieżka", new string[]{ "path", "chemin", "pfad" } },
            { "okresOdtwarzania", new string[]{ "runningPeriod", "duréeFonctionnement", "abspiellaufzeit" } },
            { "odtwarzanieOdRamki", new string[]{ "runFromFrame", "lancementDepuisTrame", "vonFrameAbspielen" } },
            { "odtwarzanieDoRamki", new string[]{ "runToFrame", "lancementJusquaTrame", "zuFrameAbspielen" } },
            { "kluczPrzezroczystości", new string[]{ "transparencyKey", "cléTransparence", "transparenzSchlüssel" } },
            { "przechowujWPamięci", new string[]{ "keepInMemory", "garderEnMémoire", "cacheSpeicher" } },
            { "liczbaPowtórzeń", new string[]{ "repetitionNumber", "numéroRépétition", "wiederholungszahl" } },
            { "wTle", new string[]{ "inBackground", "enArrièrePlan", "imHintergrund" } },
            { "głośność", new string[]{ "volume", "volume", "lautstärke" } },
            { "typAnimacji", new string[]{ "animationType", "typeAnimation", "animationstyp" } },
            { "amplitudaAnimacji", new string[]{ "animationAmplitude", "amplitudeAnimation", "animationsamplitude" } },
            { "okresAnimacji", new string[]{"animationPeriod", "périodeAnimation", "animationsdauer" } },
            { "typAkcji", new string[]{"actionType", "typeAction", "aktionstyp" } },
            { "grubośćRamki", new string[]{"borderWidth", "largeurBordure", "rahmenbreite" } },
            { "kolorRamki", new string[]{"borderColor", "couleurBordure", "rahmenfarbe" } },
            { "nazwaDocelowejSceny", new string[]{"nameOfTargetScene", "nomDeScèneCible", "nameDerZielszene" } },
            { "nazwaRysunku", new string[]{"nameOfImage", "nomDImage", "bildname" } },
            { "nazwaDźwięku", new string[]{"nameOfSound", "nomDuSon", "tonname" } },
            { "szybkość", new string[]{"speed", "vitesse", "geschwindigkeit" } },
            { "znacznik", new string[]{"tag", "étiquette", "tag" } },
            { "znacznikOpóźniony", new string[]{"delayedTag", "étiquetteRetard", "verschobeneTag" } },
            { "opóźnienieZnacznikaOpóźnionego", new string[]{"delayOfDelayedTag", "retardateurEtiquetteRetard", "verschiebungDerVerschobeneTag" } },
            { "tekst", new string[]{"text", "texte", "text" } },
            { "przesunięcieTekstuX", new string[]{"offsetOfTextX", "offsetDuTexteX", "textAbstandX" } },
            { "przesunięcieTekstuY", new string[]{"offsetOfTextY", "offsetDuTexteY", "textAbstandY" } },           
            { "przesunięciePaskaAktywacjiX", new string[]{"offsetOfActivationBarX", "offsetDeLaBarreDActivationX", "aktivierungsbalkenAbstandX" } },
            { "przesunięciePaskaAktywacjiY", new string[]{"offsetOfActivationBarY", "offsetDeLaBarreDActivationY", "aktivierungsbalkenAbstandY" } },
            { "czcionka", new string[]{"font", "police", "schrift" } },
            { "rozmiarCzcionki", new string[]{"fontSize", "taillePolice", "schriftgröße" } },
            { "stylCzcionki", new string[]{"fontStyle", "stylePolice", "schriftart" } },
            { "kolorCzcionki", new string[]{"fontColor", "couleurPolice", "schriftfarbe" } },
            { "wyłączPoZakończeniu", new string[]{"turnOffWhenFinished", "éteindreQuandTerminé", "nachAbschlussAusschalten" } },
            { "nazwaObszaruWłączanegoPoRozpoczęciu", new string[]{"nameOfRegionEnabledWhenStarted", "nomDeRégionActivéeQuandDémarrée", "nameDesBereichsNachAnfangEingeschaltet" } },
            { "nazwaObszaruWyłączanegoPoRozpoczęciu", new string[]{"nameOfRegionDisabledWhenStarted", "nomDeRégionDésactivéQuandDémarrée", "nameDesBereichsNachAnfangAusgeschaltet" } },
            { "nazwaObszaruWłączanegoPoZakończeniu", new string[]{"nameOfRegionEnabledWhenFinished", "nomDeRégionActivéeQuandTerminée", "nameDesBereichsAmEndeEingeschaltet" } },
            { "nazwaObszaruWyłączanegoPoZakończeniu", new string[]{"nameOfRegionDisabledWhenFinished", "nomDeRégionDésactivéQuandTerminée", "nameDesBereichsAmEndeAusgeschaltet" } },
            { "włączony", new string[]{"enabled", "activé", "aktiv" } },
            { "położenieŚrodkaX", new string[]{"locationOfCenterX", "localisationDuCentreX", "positionDesMittelpunktsX" } },
            { "położenieŚrodkaY", new string[]{"locationOfCenterY", "localisationDuCentreY", "positionDesMittelpunktsY" } },
            { "rozmiarX", new string[]{"sizeX", "tailleX", "größeX" } },
            { "rozmiarY", new string[]{"sizeY", "tailleY", "größeY" } },
            { "kształt", new string[]{"shape", "format", "form" } },
            { "animacjaObszaru", new string[]{"regionAnimationEnabled", "animationDeRégionActivé", "animationDerRegionAktiv" } },
            { "przesunięcieŚrodkaRysunkuX", new string[]{"offsetOfImageCenterX", "offsetDeLImageCentreX", "abstandDesMittelpunktsDerZeichnungX" } },
            { "przesunięcieŚrodkaRysunkuY", new string[]{"offsetOfImageCenterY", "offsetDeLImageCentreY", "abstandDesMittelpunktsDerZeichnungY" } },
            { "rozmiarRysunkuX", new string[]{"imageSizeX", "tailleImageX", "zeichnungsGrößeX" } },
            { "rozmiarRysunkuY", new string[]{"imageSizeY", "tailleImageY", "zeichnungsGrößeY" } },
            { "animacjaRysunku", new string[]{"imageAnimationEnabled", "animationImageActivé", "zeichnungsAnimation" } },
            { "warunekZakończeniaReakcji", new string[]{"conditionOfReactionCompletion", "conditionDeRéalisationDeRéaction", "bedingungDesEndesDerReaktion" } },
            { "czasUtrzymywaniaReakcji", new string[]{"reactionDuration", "duréeRéaction", "reaktionsdauer" } },
            { "odłóżPrzejścieDoScenyDoZakończeniaReakcji", new string[]{"holdSceneTransitionUntillReactionCompleted", "garderTransitionSceneJusquAFinRéaction", "verschiebDenÜbergangZuSceneBisZumEndeDerReaktion" } },
            { "automatycznaReakcjaPoCzasie", new string[]{"automaticReactionAfterTime", "réactionAutomatiqueAprèsTemps", "automatischeReaktionNachDerZeit" } },
            { "możeAktywowaćZaczernienie", new string[]{"ableToActivateBlackout", "capableDActiverBlackout", "imstandeZuAktivierenDenBlackout" } },
            { "klawiszReakcji", new string[]{"reactionKey", "cléRéaction", "reaktionTaste" } },
            { "poAktywacji", new string[]{"onActivationCompleted", "surActivationComplétée", "nachAktivierung" } },
            { "poRozpoczęciuReakcji", new string[]{"onReactionStarted", "surRéactionDémarée", "nachAnfangDerReaktion" } },
            { "poZakończeniuReakcji", new string[]{"onReactionFinished", "surRéactionComplétée", "nachEndeDerReaktion" } },
            { "poPowrocieDoStanuNormalnego", new string[]{"onNormalStateReturn", "surRetourEtatNormal", "nachNormalzustandZurücksetzen" } },
            { "poZmianieStanu", new string[]{"onStateChanged", "surChangementDEtat", "amZustandWechseln" } },
            { "kolorTła", new string[]{"backgroundColor", "couleurArrièrePlan", "hintergrundfarbe" } },
            { "nazwaRysunkuTła", new string[]{"nameOfBackgroundImage", "nomDImageArrièrePlan", "nameDerHintergrundZeichnung" } },
            { "nazwaDźwiękuTła", new string[]{"nameOfBackgroundSound", "nomDeSonArrièrePlan", "nameDesHintergrundklangs" } },
            { "stopieńZaczernienia", new string[]{"blackoutDegree", "degréBlackout", "blackoutGrad" } },
            { "kolorZaczernienia", new string[]{"blackoutColor", "couleurBlackout", "blackoutFarbe" } },
            { "blokowanieObszarówPrzyZaczernieniu", new string[]{"blockingRegionsDuringBlackout", "blocRégionsDurantBlackout", "regionblockierenBeiBlackoutt" } },
            { "nazwaObszaruWłączanegoPoWyłączeniuWszystkichObszarów", new string[]{"nameOfRegionEnabledAfterAllRegionsAreDisabled", "nomRégionsActivéesAprèsToutesRégionsDésactivées", "nameDesAktiviertesBereichsNachDeaktivierungDerAlleAnderenBereiche" } },
            { "listaObszarówDoWyłączenia", new string[]{"listOfRegionsToDisable", "listeDesRégionsADésactiver", "regionenlisteZumAusschalten" } },
            { "scenaWzorcowa", new string[]{"templateScene", "modèleScène", "vorlageSzene" } },
            { "poZmianieSceny", new string[]{"onSceneChanged", "surScèneChangé", "nachSzenenwechsel" } },
            { "oryginalnyRozmiarEkranuX", new string[]{"originalScreenSizeX", "tailleOriginaleEcranX", "originalBildschirmgrößeX" } },
            { "oryginalnyRozmiarEkranuY", new string[]{"originalScreenSizeY", "tailleOriginaleEcranY", "originalBildschirmgrößeY" } },
            { "nazwaScenyDomyślnej", new string[]{"nameOfDefaultScene", "nomDeSceneParDéfaut", "nameDerStandardSzene" } },
            { "nazwaScenyPauzy", new string[]{"nameOfPauseScene", "nomDePauseScene", "nameDerPauseSzene" } },
            { "opóźnienieWłączenia", new string[]{"enablingDelay", "activationRetardement", "einschaltenVerschieben" } },
            { "opóźnienieWyłączenia", new string[]{"disablingDelay", "désactivationRetardement", "ausschaltenVerschieben" } },
            { "resetujPoWejściu", new string[]{"resetAfterEnter", "réinitialiserAprèsEntrée", "nachEingabeZurücksetzen" } },
            { "resetujPoWłączeniu", new string[]{"resetAfterEnabled", "réinitialiserAprèsActivation", "nachEinschaltenZurücksetzen" } },
            { "ignorujSpojrzenie", new string[]{"ignoreGaze", "ignorerAperçu", "blickIgnorieren" } },
            { "latarka", new string[]{"spotlight", "projecteur", "taschenlampe" } },
            { "promieńLatarki", new string[]{"spotlightRadius", "rayonProjecteur", "radiusDerTaschenlampe" } },
            { "czyAutomatycznieOdtwarzać", new string[]{"autoPlay", "lectureSurCréer", "automatischeWiedergabe" } },
            { "wyłączPoZakończeniuOdtwarzania", new string[]{"turnOffAfterPlayingFinished", "éteindreAprèsFinLecture", "nachWiedergabeAusschalten" } },
            { "typElementów", new string[]{"elementsType", "typeElements", "artDerElemente" } },
            { "wartości", new string[]{"values", "valeurs", "werte" } },
            { "losowanie", new string[]{"drawing", "dessin", "auslosung" } },
            { "grupa", new string[]{"group", "groupe", "gruppe" } },
            { "wskazanyIndeks", new string[]{"selectedIndex", "indexSélectionné", "ausgewählterIndex" } },
            { "nazwyListPrzełączanychPrzyWejściu", new string[]{"nameOfListsSwitchedOverAfterEnter", "nomDesListesBasculéesAprèsEntrée", "namenDerListenAmEingabeGewechselt" } },
            { "nazwaObszaruWłączanegoPoZakończeniuListy", new string[]{"nameOfRegionEnabledAfterListFinished", "nomDesRégionsActivéesAprèsFinListe", "nameDesBereichsEingeschaltetNachEndeDerListe" } },
        };

        /// <summary>
        /// pierwszy string jest nazwą polską, a tablica drugiego zawiera nazwy angielskie, 
        /// francuskie, niemieckie, itp., kolejność tablicy musi wynikać z rozmieszczenia
        /// nazw wartości w pliku Jezyki.cs
        /// </summary>
        private static Dictionary<string, string[]> listaWartości = new Dictionary<string, string[]>()
        {
            { "Brak", new string[]{ "None", "Aucun", "Keine" } },
            { "tak", new string[]{ "yes", "oui", "ja" } },
            { "nie", new string[]{ "no", "non", "nein" } },
            { "prostokąt", new string[]{"rectangle", "rectangle", "rechteck" } },
            { "koło", new string[]{"circle", "disque", "kreis" } },
            { "elipsa", new string[]{"ellipse", "ellipse", "ellipse" } },
            { "pl", new string[]{ "en", "fr", "de" } },
            { "Ramka", new string[]{ "Border", "Bordure", "Rahmen" } },
            { "PrzejścieDoSceny", new string[]{ "TransitionToScene", "TransitionVersScene", "ÜbergangZuScene" } },
            { "Przesunięcie", new string[]{ "Move", "Bouger", "Abstand" } },
            { "ResetujObszar", new string[]{ "ResetRegion", "RéinitialiserRégion", "RegionZurücksetzen" } },
            { "ResetujScenę", new string[]{ "ResetScene", "RéinitialiserScène", "SceneZurücksetzen" } },
            { "Powiększanie", new string[]{ "SizeChanging", "ChangementTaille", "Größenänderung" } },
            { "ObrotyWLewo", new string[]{ "RotationCounterclockwise", "RotationSensInverseAiguilleMontre", "NachLinksDrehen" } },
            { "ObrotyWPrawo", new string[]{ "RotationClockwise", "RotationSensAiguilleMontre", "NachRechtsDrehen" } },
            { "KołysanieWPoziomie", new string[]{ "SwingingHorizontal", "OscillationHorizontal", "HorizontalSchwingen" } },
            { "KołysanieWPionie", new string[]{ "SwingingVertical", "OscillationVerticale", "VerticalSchwingen" } },
            { "WyjścieZObszaru", new string[]{ "RegionLeave", "QuitterRégion", "BereichVerlassen" } },
            { "ZakończenieOdtwarzaniaDźwięku", new string[]{ "SoundEnding", "FinSon", "klangStoppen" } },
            { "UpłynięcieCzasu", new string[]{ "TimeElapsed", "TempsEcoulé", "verstricheneZeit" } },
            { "LiczbyCałkowite", new string[]{ "Integers", "Intégration", "Ganzzahlen" } },
            { "LiczbyRzeczywiste", new string[]{ "RealNumbers", "NombresRéels", "ReellenZahlen" } },
            { "Łańcuchy", new string[]{ "Strings", "Chaînes", "Zeichenketten" } },
            { "Kolory", new string[]{ "Colors", "Couleurs", "Farben" } },
            { "Losowe", new string[]{ "Drawing", "Dessin", "Zufällig" } },
            { "LosoweBezZwracania", new string[]{"DrawingWithoutReplacement", "DessinSansRetours", "ZufallszahlenOhneWiederholung" } },
            { "LosoweZeZwracaniem", new string[]{ "DrawingWithReplacement", "DessinSansRépétition", "ZufallszahlenMitWiederholung" } },
            { "Kolejno", new string[]{ "Sequentialy", "Séquentialité", "Aufeinanderfolgend" } },
            { "WartośćOWskazanymIndeksie", new string[]{ "ValueSelectedByIndex", "ValeurSéléctionnéeParIndex", "WertDesAngegebenenIndex" } },
        };

    }
}
