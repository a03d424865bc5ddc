/*
 * Runs one screen of an eye-tracking study: the constructor reads the scenes from the
 * configuration file, fills the picture, sound and value-list dictionaries, passes
 * Obszar_ZmianaStanu to the scene parser and switches to the default scene. After that, each
 * AktualizujEkran call feeds the gaze cursor and one timestamp to every enabled area of the
 * current scene. Area state changes come back into Obszar_ZmianaStanu, which swaps sounds, logs
 * the change, enables or disables other areas at once or after the area's next transition, resets
 * areas, may change the scene, and then raises the event and the external hooks. ZmieńBieżącąScenę
 * is the single path for every scene change, including the initial one and pause on and off. It
 * moves the enable-change subscriptions, stops sounds and notifies observers. The two deferred
 * multi-maps at the end of the class are shared by all areas and survive scene changes.
 */
namespace BrivaRix.Eyetracking.GCAF.Model
{
    using System;
    using GIML;
    using System.Collections.Generic;
    using Geometry = BrivaRix.Geometry;
    using BrivaRix.Eyetracking.GCAF.Multimedia;
    using BrivaRix.Eyetracking.GCAF.Model.ZdarzeniaZewnetrzne;
    using QuariLix.Collections;


    /// <summary>
    /// Ekran badania prezentujący sceny i obsługujący zmiany stanów ich obszarów.
    /// </summary>
    public class Ekran
    {
        /// <summary>Reprezentuje metodę obsługi zdarzenia zmiany bieżącej sceny.</summary>
        public delegate void ZmianaBieżącejScenyEventHandler(Scena poprzedniaScena, Scena nowaScena);


        /// <summary>
        /// UstawieniaEkranu is a struct, so the getter hands out a copy, and the settings fixed in
        /// the constructor cannot be changed through this property.
        /// </summary>
        private UstawieniaEkranu ustawienia;
        public UstawieniaEkranu Ustawienia
        {
            get { return ustawienia; }
        }

        /// <summary>Eye tracker wykorzystywany przez bieżący ekran.</summary>
        private IEyetracker et;

        /// <summary>Rejestr zdarzeń opcjonalnie tworzony przez ekran.</summary>
        private RejestryZdarzeń rejestrZdarzeń;

        /// <summary>Rejestr zdarzeń opcjonalnie tworzony przez ekran.</summary>
        public RejestryZdarzeń RejestrZdarzeń
        {
            get { return rejestrZdarzeń; }
        }

        /// <summary>Obsługa zdarzeń zewnętrznych łączących ekran z zewnętrznymi bibliotekami DLL.</summary>
        private BrivaRix.Eyetracking.GCAF.Model.ZdarzeniaZewnetrzne.ObsługaZdarzeńZewnętrznychEkranu zdarzeniaZewnętrzne;

        /// <summary>
        /// The GIML parser fills both dictionaries in the constructor. Scenes and areas refer to
        /// entries by key, and the indexer lookups throughout the class throw KeyNotFoundException
        /// for a name that was never registered.
        /// </summary>
        public Dictionary<string, IRysunek> Rysunki = new Dictionary<string, IRysunek>();
        public Dictionary<string, IDźwięk> Dźwięki = new Dictionary<string, IDźwięk>();

        /// <summary>Listy wartości używane w skrypcie GIML.</summary>
        public ListyWartości Listy = new ListyWartości();


        /// <summary>Sceny tego ekranu.</summary>
        private Sceny sceny;

        /// <summary>Bieżąca scena.</summary>
        private Scena bieżącaScena;

        /// <summary>Reprezentuje bieżącą scenę.</summary>
        public Scena BieżącaScena
        {
            get { return bieżącaScena; }
        }

        /// <summary>Rysunek tła bieżącej sceny.</summary>
        public IRysunek RysunekTła
        {
            // bieżącaScena is set before the constructor returns, so after construction only a
            // null background name yields null. A name that is set but absent from Rysunki throws
            // instead.
            get { return bieżącaScena.NazwaRysunkuTła == null ? null : Rysunki[bieżącaScena.NazwaRysunkuTła]; }
        }

        /// <summary>Dźwięk tła bieżącej sceny.</summary>
        public IDźwięk DźwiękTła
        {
            get { return bieżącaScena.NazwaDźwiękuTła == null ? null : Dźwięki[bieżącaScena.NazwaDźwiękuTła]; }
        }


        /// <summary>Reprezentuje zdarzenie zmiany bieżącej sceny.</summary>
        public event ZmianaBieżącejScenyEventHandler ZmianaBieżącejSceny;


        /// <summary>Sygnalizuje wszystkim obiektom zainteresowanym zmianą bieżącej sceny.</summary>
        private void OnZmianaBieżącejSceny(Scena poprzedniaScena, Scena nowaScena)
        {
            // Handlers run synchronously inside ZmieńBieżącąScenę, after the new scene's
            // subscriptions are in place and before the scene change is logged and the scene's
            // PoZmianieSceny hook runs.
            if (ZmianaBieżącejSceny != null) ZmianaBieżącejSceny(poprzedniaScena, nowaScena);
        }

        /// <summary>
        /// Stops every sound in Dźwięki except the one keyed pomijanyDźwięk and, when
        /// pomińDźwiękiWTle is true, except the background ones. poZakończeniuBieżącego is passed
        /// through unchanged. For example, (true, false, "klik") leaves "klik" and all background
        /// sounds alone and stops the rest at once. A null pomijanyDźwięk skips nothing, because a
        /// dictionary key is never null.
        /// </summary>
        public void ZatrzymajWszystkieDźwięki(bool pomińDźwiękiWTle, bool poZakończeniuBieżącego, string pomijanyDźwięk = null)
        {
            foreach (var pary in Dźwięki)
            {
                string nazwaDźwięku = pary.Key;
                IDźwięk dźwięk = pary.Value;

                if (nazwaDźwięku == pomijanyDźwięk) continue;
                if (pomińDźwiękiWTle && dźwięk.WTle) continue;

                dźwięk.ZatrzymajDźwięk(poZakończeniuBieżącego);
            }
        }
       
        /// <summary>Ustawia bieżącą scenę na tę o nazwie podanej jako parametr.</summary>
        /// <param name="nazwaNowejSceny">Nowa bieżąca scena.</param>
        private void ZmieńBieżącąScenę(string nazwaNowejSceny)
        {            
            // Each scene change stops every sound, background sounds included, without waiting for
            // the current playback to finish.
            ZatrzymajWszystkieDźwięki(false, false, null);

            // jeśli trzeba wyrejestrowujemy metodę zdarzeniową z poprzednio bieżącej sceny
            if (bieżącaScena != null)
            {
                // Detaching from the old scene's areas stops enable changes in a scene no longer
                // shown from playing sounds. It also prevents a second subscription when that
                // scene is entered again, which would fire the handler twice per change.
                foreach (var pary in bieżącaScena.Obszary)
                {
                    ObszarBazowy o = pary.Value;
                    o.ZmianaWłączenia -= Obszar_ZmianaWłączenia;
                }
            }


            Scena poprzedniaScena;

            // The old scene's areas are deactivated before the new scene is chosen, so none of
            // them stays mid-activation while hidden.
            if (bieżącaScena != null) bieżącaScena.DeaktywujObszary();

            poprzedniaScena = bieżącaScena;
            Scena nowaScena = sceny[nazwaNowejSceny];

            // The list toggling and the reset below are skipped on the first call from the
            // constructor, when there is no previous scene; thanks to && the lists are not even
            // touched then. When toggling reports false, the area named by
            // NazwaObszaruWłączanegoPoZakończeniuListy is enabled in the scene being entered.
            if (bieżącaScena != null && !Listy.PrzełączWartościWeWskazanychListach(nowaScena.NazwyListPrzełączanePrzyWejściu))
            {
                nowaScena.Obszary[nowaScena.NazwaObszaruWłączanegoPoZakończeniuListy].Włączony = true;
            }

            // Only a scene entered from another scene is reset, so the default scene keeps its
            // parsed initial state.
            if (nowaScena.ResetujPoWejściu && bieżącaScena != null)
            {
                nowaScena.ResetujObszary();
            }


            // Subscriptions are attached only after the switch, so enabling done by the list step
            // above plays no area sound.
            bieżącaScena = nowaScena;

            // rejestrujemy metodę zdarzeniową w nowo bieżącej scenie
            foreach (var pary in bieżącaScena.Obszary)
            {
                ObszarBazowy o = pary.Value;
                o.ZmianaWłączenia += Obszar_ZmianaWłączenia;
            }

            // miejsce powiadomienia obserwatorów o zmianie sceny
            OnZmianaBieżącejSceny(poprzedniaScena, bieżącaScena);

            if (rejestrZdarzeń != null) rejestrZdarzeń.RejestrujZdarzenieEkranu(DateTime.Now, ustawienia.NazwaEkranu, bieżącaScena.Nazwa, "", "Scena zmieniona na " + bieżącaScena.Nazwa);

            var nazwyMetod = bieżącaScena.NazwyMetodZdarzeniowychSceny;

            // poprzedniaScena is null only on the initial call from the constructor, so hooks see
            // a null previous name then.
            string poprzedniaNazwaSceny = poprzedniaScena == null ? null : poprzedniaScena.Nazwa;
            ZmianaScenyEventArgs zmianaSceny = new ZmianaScenyEventArgs() { PoprzedniaScena = poprzedniaScena, NowaScena = bieżącaScena, NazwaPoprzedniejSceny = poprzedniaNazwaSceny, NazwaNowejSceny = nazwaNowejSceny, PołożenieWirtualnegoKursora = położenieWirtualnegoKursora };

            // The scene hook runs last, after observers and the log, with the cursor position
            // current at the moment of the change.
            if (nazwyMetod.PoZmianieSceny != null) zdarzeniaZewnętrzne.UruchomMetodęZdarzeniowąSceny(nazwyMetod.PoZmianieSceny, zmianaSceny);
        }

        /// <summary>Wywoływane przy każdej zmianie włączenia obszaru w bieżącej scenie.</summary>
        /// <param name="włączony">Jeśli równy true, obszar właśnie jest włączany; jeśli false, jest wyłączany.</param>
        private void Obszar_ZmianaWłączenia(ObszarBazowy obszar, bool włączony)
        {
            // Only full Obszar instances carry a sound. Enabling one starts its sound with the
            // area as the owner. Disabling stops the sound immediately, but only while it is
            // actually playing.
            if (obszar is BrivaRix.Eyetracking.GCAF.Model.Obszar)
            {
                Obszar o = (Obszar)obszar;

                // dźwięk obszaru
                if (!string.IsNullOrWhiteSpace(o.NazwaDźwięku) && Ustawienia.DźwiękWłączony)
                {
                    IDźwięk d = Dźwięki[o.NazwaDźwięku];

                    if (włączony)
                    {
                        d.OdtwarzajDźwięk(o);
                    }
                    else if (d.StanOdtwarzaniaDźwięku == StanOdtwarzaniaDźwięku.Odtwarzany)
                    {
                        d.ZatrzymajDźwięk(false);
                    }
                }
            }
        }

        /// <summary>Rejestruje aktywację obszaru w rejestrze zdarzeń.</summary>
        /// <param name="obszar">Aktywowany obszar.</param>
        private void AktywacjaObszaru(Obszar obszar)
        {
            if (rejestrZdarzeń != null) rejestrZdarzeń.RejestrujZdarzenieEkranu(DateTime.Now, ustawienia.NazwaEkranu, bieżącaScena.Nazwa, obszar.NazwaObszaru, "Aktywacja obszaru (" + obszar.TypAktywacji.ToString() + ")");
        }

        /// <summary>Obsługuje zdarzenie zmiany stanu obszaru wykrywanego w bieżącej scenie.</summary>
        /// <param name="obszar">Obszar zmieniający stan.</param>
        /// <param name="poprzedniStan">Poprzedni stan obszaru.</param>
        /// <param name="nowyStan">Nowy stan obszaru.</param>
        private void Obszar_ZmianaStanu(Obszar obszar, StanObszaru poprzedniStan, StanObszaru nowyStan)
        {
            // dźwięk obszaru
            if (obszar.NazwaDźwięku != null && Ustawienia.DźwiękWłączony)
            {
                // A configured sound name that is not in Dźwięki is a configuration error and
                // aborts the whole transition before anything is logged.
                if (!Dźwięki.ContainsKey(obszar.NazwaDźwięku)) throw new GCAFException("Nie ma dźwięku o nazwie '" + obszar.NazwaDźwięku + "'");

                // Entering PrzedłużonaAkcjaPoReakcji never changes the sound. The sound is also left alone when
                // the old and new states name the same one, so it is not restarted.
                if (nowyStan != StanObszaru.PrzedłużonaAkcjaPoReakcji && obszar.NazwaDźwiękuWStanie(poprzedniStan) != obszar.NazwaDźwiękuWStanie(nowyStan))
                {
                    // stary dźwięk
                    string nazwaStarego = obszar.NazwaDźwiękuWStanie(poprzedniStan);
                    // The sound of the state being left is stopped at once unless it is a
                    // background sound, which keeps playing across the state change.
                    if (!string.IsNullOrWhiteSpace(nazwaStarego))
                    {
                        IDźwięk staryDźwięk = Dźwięki[nazwaStarego];
                        if (staryDźwięk != null)
                        {
                            if (!staryDźwięk.WTle) staryDźwięk.ZatrzymajDźwięk(false);
                        }
                    }

                    // odtwarzanie nowego dźwięku
                    string nazwaNowego = obszar.NazwaDźwiękuWStanie(nowyStan);
                    if (!string.IsNullOrWhiteSpace(nazwaNowego))
                    {
                        IDźwięk dźwiękWStanie = Dźwięki[nazwaNowego];

                        if (dźwiękWStanie != null)
                        {
                            dźwiękWStanie.OdtwarzajDźwięk(obszar);
                            // The handler removes itself after the first end-of-playback, so each
                            // start notifies the area exactly once.
                            dźwiękWStanie.ZakończenieOdtwarzania += PowiadomObszarOZakończeniuDźwięku;
                        }
                    }
                }
            }

            // zdarzenie ekranu
            if (rejestrZdarzeń != null) rejestrZdarzeń.RejestrujZdarzenieEkranu(DateTime.Now, ustawienia.NazwaEkranu, bieżącaScena.Nazwa, obszar.NazwaObszaru, "Zmiana stanu obszaru z " + poprzedniStan.ToString() + " na " + nowyStan.ToString());

            // włączanie listy obszarów na początku bieżącego stanu
            if (obszar.OpisBieżącegoStanu.NazwyObszarówWłączanychPoRozpoczęciu != null)
            {
                foreach (string nazwaObszaruWłączanego in obszar.OpisBieżącegoStanu.NazwyObszarówWłączanychPoRozpoczęciu)
                {                    
                    // Nothing is enabled on entry to PrzedłużonaAkcjaPoReakcji, while the disable list below
                    // still runs in that state.
                    if (nazwaObszaruWłączanego == null || nowyStan == StanObszaru.PrzedłużonaAkcjaPoReakcji) continue;
                    // A name in the enable list that is missing from the current scene throws, and
                    // areas earlier in the same list stay enabled.
                    if (!BieżącaScena.Obszary.ContainsKey(nazwaObszaruWłączanego)) throw new GCAFException("Obszar '" + nazwaObszaruWłączanego + "' wskazany do włączenia w obszarze '" + obszar.NazwaObszaru + "' nie istnieje w scenie o nazwie '" + BieżącaScena.Nazwa + "'");
                    BieżącaScena.Obszary[nazwaObszaruWłączanego].Włączony = true;
                }
            }

            // wyłączanie listy obszarów na początku bieżącego stanu
            if (obszar.OpisBieżącegoStanu.NazwyObszarówWyłączanychPoRozpoczęciu != null)
            {
                // Immediate disables run after immediate enables, so an area named in both lists
                // of one state ends up disabled.
                foreach (string nazwaObszaruWyłączanego in obszar.OpisBieżącegoStanu.NazwyObszarówWyłączanychPoRozpoczęciu)
                {                    
                    if (nazwaObszaruWyłączanego == null) continue;
                    if (!BieżącaScena.Obszary.ContainsKey(nazwaObszaruWyłączanego)) throw new GCAFException("Obszar '" + nazwaObszaruWyłączanego + "' wskazany do wyłączenia w obszarze '" + obszar.NazwaObszaru + "' nie istnieje w scenie o nazwie '" + BieżącaScena.Nazwa + "'");
                    BieżącaScena.Obszary[nazwaObszaruWyłączanego].Włączony = false;
                }
            }

            // włączanie listy obszarów po zakończeniu bieżącego stanu

            if (nazwyObszarówWłączanychPoZakończeniuBieżącegoStanu.ContainsKey(obszar.Nazwa))
            {

                // Deferred lists are released on every transition except Reakcja to
                // PrzedłużonaAkcjaPoReakcji. For example, Aktywny to Reakcja enables what the area queued
                // while it was Aktywny.
                if (poprzedniStan == StanObszaru.Nieaktywny || poprzedniStan == StanObszaru.Aktywny 
                    || (poprzedniStan == StanObszaru.Reakcja && nowyStan != StanObszaru.PrzedłużonaAkcjaPoReakcji) || poprzedniStan == StanObszaru.PrzedłużonaAkcjaPoReakcji)
                {
                    // Gets every name queued under this area on an earlier transition; these are
                    // enabled now, when the state they were queued in ends.
                    string[] zwlekaneNazwyObszarówWłączonych = nazwyObszarówWłączanychPoZakończeniuBieżącegoStanu.GetValues(obszar.Nazwa);                    
                    foreach (string zwlekanaNazwaObszaruWłączonego in zwlekaneNazwyObszarówWłączonych)
                    {
                        if (!BieżącaScena.Obszary.ContainsKey(zwlekanaNazwaObszaruWłączonego))
                        {
                            string wyjątek = "Obszar '" + zwlekanaNazwaObszaruWłączonego + "' wskazany do włączenia w obszarze '" + obszar.NazwaObszaru + "' nie istnieje w scenie o nazwie '" + BieżącaScena.Nazwa + "'";
                            throw new GCAFException(wyjątek);
                        }
                        var zwlekanyObszarWłączany = BieżącaScena.Obszary[zwlekanaNazwaObszaruWłączonego];
                        zwlekanyObszarWłączany.Włączony = true;
                    }

                    // Clearing after release makes each queued entry fire once; a later state must
                    // queue it again.
                    nazwyObszarówWłączanychPoZakończeniuBieżącegoStanu.RemoveAll(obszar.Nazwa);
                }
            }
            // Release runs before queueing, so a list queued on entering a state waits for that
            // state to end. For example, an area whose Aktywny state lists "B" queues (area, "B")
            // on Nieaktywny to Aktywny. Nothing is released on that same call because the pair did
            // not exist yet, and "B" is enabled only on the next transition.
            if (obszar.OpisBieżącegoStanu.NazwyObszarówWłączanychPoZakończeniu != null)
            {
                foreach (string nazwaObszaruWłączanego in obszar.OpisBieżącegoStanu.NazwyObszarówWłączanychPoZakończeniu)
                {
                    if (nazwaObszaruWłączanego == null) continue;
                    // An already queued pair is skipped, so re-entering the same state before
                    // release does not enable the target twice; the map itself also keeps pairs
                    // unique.
                    if (nazwyObszarówWłączanychPoZakończeniuBieżącegoStanu.ContainsPair(obszar.NazwaObszaru, nazwaObszaruWłączanego)) continue;
                    nazwyObszarówWłączanychPoZakończeniuBieżącegoStanu.Add(obszar.Nazwa, nazwaObszaruWłączanego);
                }
            }

            // wyłączanie listy obszarów po zakończeniu bieżącego stanu

            if (nazwyObszarówWyłączanychPoZakończeniuBieżącegoStanu.ContainsKey(obszar.Nazwa))
            {
                // Same release rule as for deferred enables. Because this block runs after the
                // enable block, an area released by both on one transition ends disabled.
                if (poprzedniStan == StanObszaru.Nieaktywny || poprzedniStan == StanObszaru.Aktywny 
                    || (poprzedniStan == StanObszaru.Reakcja && nowyStan != StanObszaru.PrzedłużonaAkcjaPoReakcji) || poprzedniStan == StanObszaru.PrzedłużonaAkcjaPoReakcji)
                {
                    string[] zwlekaneNazwyObszarówWyłączonych = nazwyObszarówWyłączanychPoZakończeniuBieżącegoStanu.GetValues(obszar.Nazwa);
                    foreach (string zwlekanaNazwaObszaruWyłączonego in zwlekaneNazwyObszarówWyłączonych)
                    {
                        if (!BieżącaScena.Obszary.ContainsKey(zwlekanaNazwaObszaruWyłączonego))
                        {
                            string wyjątek = "Obszar '" + zwlekanaNazwaObszaruWyłączonego + "' wskazany do wyłączenia w obszarze '" + obszar.NazwaObszaru + "' nie istnieje w scenie o nazwie '" + BieżącaScena.Nazwa + "'";
                            throw new GCAFException(wyjątek);                                
                        }
                        var zwlekanyObszarWyłączany = BieżącaScena.Obszary[zwlekanaNazwaObszaruWyłączonego];
                        zwlekanyObszarWyłączany.Włączony = false;
                    }

                    nazwyObszarówWyłączanychPoZakończeniuBieżącegoStanu.RemoveAll(obszar.Nazwa);
                }
            }
            if (obszar.OpisBieżącegoStanu.NazwyObszarówWyłączanychPoZakończeniu != null)
            {
                foreach (string nazwaObszaruWyłączanego in obszar.OpisBieżącegoStanu.NazwyObszarówWyłączanychPoZakończeniu)
                {
                    if (nazwaObszaruWyłączanego == null) continue;
                    if (nazwyObszarówWyłączanychPoZakończeniuBieżącegoStanu.ContainsPair(obszar.NazwaObszaru, nazwaObszaruWyłączanego)) continue;

                    nazwyObszarówWyłączanychPoZakończeniuBieżącegoStanu.Add(obszar.NazwaObszaru, nazwaObszaruWyłączanego);
                }
            }

            // reset obszaru w bieżącym stanie
            if (obszar.OpisBieżącegoStanu.TypAkcji == TypAkcji.ResetujObszar)
            {
                // The area restarts from the current clock time, read again here rather than the
                // timestamp of the update pass.
                obszar.Resetuj(DateTime.Now.Ticks);
            }

            // właczanie obszarów zrotowanych (RotacjaObszarów)
            if (obszar.OpisBieżącegoStanu.TypAkcji == TypAkcji.ResetujScenę)
            {
                // Resets every area of the scene current at this point, including the one whose
                // transition triggered it.
                BieżącaScena.ResetujObszary();
            }

            // opcjonalna zmiana sceny po rozpoczęciu reakcji

            if (nowyStan == StanObszaru.Reakcja && poprzedniStan == StanObszaru.Aktywny && obszar.OpisBieżącegoStanu.TypAkcji == TypAkcji.PrzejścieDoSceny && !obszar.OdłóżPrzejścieDoScenyDoZakończeniaReakcji)
            {
                // The area is deactivated before leaving, and the rest of this method still runs
                // afterwards. From here on bieżącaScena is the new scene, so the hooks below
                // receive it.
                obszar.Deaktywuj();
                ZmieńBieżącąScenę(obszar.NazwaDocelowejSceny);
            }

            // A deferred scene change waits until the reaction ends and the area returns to
            // Nieaktywny. This check reads TypReakcji, not the current state's TypAkcji.
            if (nowyStan == StanObszaru.Nieaktywny && poprzedniStan == StanObszaru.Reakcja 
                && obszar.TypReakcji == TypAkcji.PrzejścieDoSceny 
                && obszar.OdłóżPrzejścieDoScenyDoZakończeniaReakcji)
            {                    
                obszar.Deaktywuj();
                ZmieńBieżącąScenę(obszar.NazwaDocelowejSceny);                    
            }

            // Observers are notified only after sounds, area lists, resets and any scene change
            // have been applied.
            OnZmianaStanuObszaru(obszar, poprzedniStan, nowyStan);

            // wywołanie metod zdarzeniowych
            var nazwyMetod = obszar.NazwyMetodZdarzeniowychObszaru;

            // bieżącaScena is read after any scene change above, so for a transition that switched
            // scenes the hook arguments carry the target scene, not the area's own scene.
            ZmianaStanuObszaruEventArgs zmianaObszaru = new ZmianaStanuObszaruEventArgs() { Obszar = obszar, BieżącaScena = bieżącaScena, PoprzedniStan = poprzedniStan, NowyStan = nowyStan, PołożenieWirtualnegoKursora = położenieWirtualnegoKursora };

            // More than one hook can fire for a single transition. For example, Reakcja to
            // Nieaktywny fires PoZakończeniuReakcji, then PoPowrocieDoStanuNormalnego, then
            // PoZmianieStanu.
            if (poprzedniStan == StanObszaru.Nieaktywny && nowyStan == StanObszaru.Aktywny && nazwyMetod.PoAktywacji != null)
            {
                // Runs only on activation from rest, Nieaktywny to Aktywny.
                zdarzeniaZewnętrzne.UruchomMetodęZdarzeniowąObszaru(nazwyMetod.PoAktywacji, zmianaObszaru);
            }

            if (poprzedniStan == StanObszaru.Aktywny && nowyStan == StanObszaru.Reakcja && nazwyMetod.PoRozpoczęciuReakcji != null)
            {  
                // Runs only when a reaction begins straight from Aktywny.
                zdarzeniaZewnętrzne.UruchomMetodęZdarzeniowąObszaru(nazwyMetod.PoRozpoczęciuReakcji, zmianaObszaru);
            }

            if ((poprzedniStan == StanObszaru.Reakcja || poprzedniStan == StanObszaru.PrzedłużonaAkcjaPoReakcji) && nowyStan == StanObszaru.Nieaktywny && nazwyMetod.PoZakończeniuReakcji != null)
            {  
                // Runs when the area comes to rest from either reaction state.
                zdarzeniaZewnętrzne.UruchomMetodęZdarzeniowąObszaru(nazwyMetod.PoZakończeniuReakcji, zmianaObszaru);
            }

            if (poprzedniStan != StanObszaru.Nieaktywny && nowyStan == StanObszaru.Nieaktywny && nazwyMetod.PoPowrocieDoStanuNormalnego != null)
            {   
                // Unlike the hook above, this also fires when an area drops from Aktywny back to
                // Nieaktywny without reacting.
                zdarzeniaZewnętrzne.UruchomMetodęZdarzeniowąObszaru(nazwyMetod.PoPowrocieDoStanuNormalnego, zmianaObszaru);
            }

            if (nazwyMetod.PoZmianieStanu != null)
            {
                // Runs on every transition, after any of the hooks above that matched.
                zdarzeniaZewnętrzne.UruchomMetodęZdarzeniowąObszaru(nazwyMetod.PoZmianieStanu, zmianaObszaru);
            }
        }

        /// <summary>Dźwięk poinformuje obszar, gdy skończy się jego odtwarzanie.</summary>
        private void PowiadomObszarOZakończeniuDźwięku(IObszar obszar, IDźwięk dźwięk)
        {
            // The area is told first, then the handler detaches, matching the one-shot
            // subscription made when the sound was started.
            obszar.SygnalizujZakończenieOdtwarzaniaDźwięku();
            dźwięk.ZakończenieOdtwarzania -= PowiadomObszarOZakończeniuDźwięku;
        }


        /// <summary>Włącza pauzę obserwowanego ekranu (jeśli taka jest określona w pliku konfiguracyjnym tworzonego obiektu).</summary>
        public void WłączPauzę()
        {
            // Without a pause scene in the configuration nothing happens and PauzaAktywna stays
            // false.
            if (String.IsNullOrEmpty(sceny.NazwaScenyPauzy)) return;

            pauzaAktywna = true;
            // The scene name is stored before the switch, while bieżącaScena still refers to the
            // scene being paused.
            nazwaScenyPauzowanej = bieżącaScena.Nazwa;
            ZmieńBieżącąScenę(sceny.NazwaScenyPauzy);
        }

        /// <summary>Wyłącza pauzę obserwowanego ekranu i nakazuje uruchomienie zdarzenia zmiany sceny.</summary>
        public void WyłączPauzę()
        {
            // nazwaScenyPauzowanej must still hold the name stored by WłączPauzę. Returning goes
            // through ZmieńBieżącąScenę, so the paused scene's reset-on-entry, list toggling and
            // PoZmianieSceny hook apply as for any other entry.
            pauzaAktywna = false;
            ZmieńBieżącąScenę(nazwaScenyPauzowanej);
            nazwaScenyPauzowanej = null;
        }

        private bool pauzaAktywna;
        /// <summary>Jeśli true, pauza jest aktywna (włączona).</summary>
        public bool PauzaAktywna
        {
            get { return pauzaAktywna; }
        }

        /// <summary>Pamięta nazwę sceny zastąpionej aktywną pauzą.</summary>
        private string nazwaScenyPauzowanej;

        /// <summary>Reprezentuje zdarzenie zmiany stanu obszaru wykrywanego w bieżącej scenie tego ekranu.</summary>
        public event Obszar.ZmianaStanuHandler ZmianaStanuObszaru;

        /// <summary>Wywoływane przy każdej zmianie stanu obserwowanego obszaru bieżącej sceny.</summary>
        /// <param name="obszar">Obszar, którego dotyczy zmiana.</param>
        /// <param name="poprzedniStan">Poprzedni stan obszaru.</param>
        /// <param name="nowyStan">Bieżący stan obszaru.</param>
        protected virtual void OnZmianaStanuObszaru(Obszar obszar, StanObszaru poprzedniStan, StanObszaru nowyStan)
        {
            if (ZmianaStanuObszaru != null) ZmianaStanuObszaru(obszar, poprzedniStan, nowyStan);
        }


        /// <summary>Wyświetlane wirutalne położenie punktu wzroku, wcześniej odpowiednio skalowane.</summary>
        private BrivaRix.Geometry.Point położenieWirtualnegoKursora;

        /// <summary>Wyświetlane wirutalne położenie punktu wzroku, wcześniej odpowiednio skalowane.</summary>
        public BrivaRix.Geometry.Point PołożenieWirtualnegoKursora
        {
            get { return położenieWirtualnegoKursora; }
            set
            {
                // Logging and area detection happen only when the position really changes; setting
                // the same point again records nothing.
                if (położenieWirtualnegoKursora != value)
                {
                    położenieWirtualnegoKursora = value;


                    List<string> nazwyWykrytychObszarów = null;

                    // rejestracja pozycji oka
                    if (rejestrZdarzeń != null && Ustawienia.RejestrujPozycjeOka)
                    {
                        string[] tablicaDlaObszarówWykrytych = null;

                        // The detected-area array stays null when attention analysis is off or no
                        // enabled area contains the point, and it is logged as null.
                        if (Ustawienia.AnalizaUwagi) // wykrywanie obszarów pod uwagą gracza
                        {
                            
                            foreach (var pary in BieżącaScena.Obszary)
                            {
                                var obszar = pary.Value;

                                // An area counts only if it is enabled and contains the scaled
                                // cursor point. Overlapping areas are all reported, in dictionary
                                // order.
                                if (obszar.CzyPunktJestWewnątrzObszaru(położenieWirtualnegoKursora) && obszar.Włączony)
                                {
                                    if (nazwyWykrytychObszarów == null) nazwyWykrytychObszarów = new List<string>();
                                    nazwyWykrytychObszarów.Add(pary.Key);
                                }
                            }

                            if (nazwyWykrytychObszarów != null) tablicaDlaObszarówWykrytych = nazwyWykrytychObszarów.ToArray();                            
                        }

                        // The write is serialized with any other code that locks the same register
                        // object.
                        lock (rejestrZdarzeń)
                        {
                            rejestrZdarzeń.RejestrujZmianęPozycjiOka(DateTime.Now, value, Ustawienia.NazwaEkranu, Ustawienia.KodBadania, BieżącaScena.Nazwa, tablicaDlaObszarówWykrytych);
                        }
                    }
                }
            }
        }


        /// <summary>Inicjalizuje obiekt na podstawie podanych parametrów.</summary>
        /// <param name="ustawienia">Ustawienia tworzonego ekranu.</param>
        /// <param name="et">Eye tracker wykorzystywany przez ekran.</param>
        /// <param name="rejestryZdarzeń">Opcjonalny rejestr zdarzeń.</param>
        public Ekran(UstawieniaEkranu ustawienia, IEyetracker et, RejestryZdarzeń rejestryZdarzeń)
        {
            this.ustawienia = ustawienia;

            this.et = et;

            rejestrZdarzeń = rejestryZdarzeń;
            if (rejestryZdarzeń != null) rejestryZdarzeń.RejestrujZdarzenieEkranu(DateTime.Now, ustawienia.NazwaEkranu, null, "", "Tworzenie ekranu");

            // Negative times are rejected; zero is accepted.
            if (ustawienia.CzasOdAktywacjiDoReakcjiMs < 0) throw new GCAFException("Niepoprawny czas od aktywacji do reakcji");
            long czasOdAktywacjiDoReakcjiTicks = Stałe.Milisekundy2Ticks(ustawienia.CzasOdAktywacjiDoReakcjiMs);

            // The converted activation-to-reaction time is handed to the parser through
            // ParametryEksperymentu for the areas it creates.
            ParametryEksperymentu parametryEksperymentu = new ParametryEksperymentu(czasOdAktywacjiDoReakcjiTicks); 

 
            BrivaRix.Eyetracking.GCAF.Model.ZdarzeniaZewnetrzne.BibliotekaZdarzeńZewnętrznych bibliotekaZdarzeńZewnętrznych = new BrivaRix.Eyetracking.GCAF.Model.ZdarzeniaZewnetrzne.BibliotekaZdarzeńZewnętrznych();
            // The parser fills Rysunki, Dźwięki and Listy and receives the state-change handler.
            // It may also replace the external event library object through ref, which the checks
            // below then read.
            sceny = BrivaRix.Eyetracking.GCAF.Model.GIML.GIMLParser.WczytajScenyZPlikuKonfiguracyjego(ustawienia.NazwaPlikuXml, ustawienia.DomyślnyJęzykGiml, parametryEksperymentu, Obszar_ZmianaStanu, Rysunki, Dźwięki, Listy, ref bibliotekaZdarzeńZewnętrznych);
            
            // A screen needs at least one scene, because every later member dereferences
            // bieżącaScena.
            if (sceny.Count == 0) throw new GCAFException("Nie zdefiniowano żadnej sceny");

            // A library path that is set but missing aborts construction, and the message carries
            // the full path.
            if (bibliotekaZdarzeńZewnętrznych.ŚcieżkaPlikuBiblioteki != null && !System.IO.File.Exists(bibliotekaZdarzeńZewnętrznych.ŚcieżkaPlikuBiblioteki)) throw new GCAFException("Plik biblioteki DLL " + System.IO.Path.GetFullPath(bibliotekaZdarzeńZewnętrznych.ŚcieżkaPlikuBiblioteki) + " nie istnieje");
            // The external event handler is created only when the configuration names a class;
            // otherwise zdarzeniaZewnętrzne stays null.
            if (bibliotekaZdarzeńZewnętrznych.NazwaKlasy != null)
            {
                zdarzeniaZewnętrzne = new ObsługaZdarzeńZewnętrznychEkranu(bibliotekaZdarzeńZewnętrznych, rejestryZdarzeń);
            }

            // The first scene change runs with no previous scene, so the default scene is neither
            // reset nor list-toggled, and hooks see a null previous scene.
            ZmieńBieżącąScenę(sceny.NazwaScenyDomyślnej);

            if (rejestryZdarzeń != null) rejestryZdarzeń.RejestrujZdarzenieEkranu(DateTime.Now, ustawienia.NazwaEkranu, bieżącaScena.Nazwa, "", "Ekran utworzony");
        }


        /// <summary>
        /// Multi-maps from an area name to the names it will enable or disable when its current
        /// state ends. They are filled and drained only in Obszar_ZmianaStanu, are not cleared by
        /// scene changes, and resolve names against whatever scene is current at release time.
        /// </summary>
        private ListKeyValue<string, string> nazwyObszarówWłączanychPoZakończeniuBieżącegoStanu = new ListKeyValue<string, string>(UniquenessMode.UniquePairs);
        private ListKeyValue<string, string> nazwyObszarówWyłączanychPoZakończeniuBieżącegoStanu = new ListKeyValue<string, string>(UniquenessMode.UniquePairs);

        /// <summary>Obsługuje zdarzenie zamknięcia okna aplikacji.</summary>
        public void ZamykanieEkranu()
        {
            // The background sound is stopped explicitly, then every sound in Dźwięki, before the
            // closing event is logged.
            if (DźwiękTła != null) DźwiękTła.ZatrzymajDźwięk(false);
            ZatrzymajWszystkieDźwięki(false, false, null);

            if(rejestrZdarzeń != null) rejestrZdarzeń.RejestrujZdarzenieAplikacji( "Zamknięcie ekranu");
        }

        #region |   Metody publiczne    |


        public Geometry.Size OryginalnyRozmiarEkranu
        {
            get { return sceny.OryginalnyRozmiarEkranu; }
        }

        /// <summary>
        /// One pass over the current scene. All areas share one timestamp and one reading of the
        /// blocking flag, so areas updated later in the pass are judged at the same moment as
        /// earlier ones.
        /// </summary>
        public void AktualizujEkran()
        {
            if (sceny.Count == 0) return;

            long stanCzasuTicki = DateTime.Now.Ticks;


            // blokuje aktywowanie obszarów przez 1 przebieg pętli zdarzeń
            bool czyBlokowane = bieżącaScena.CzyBlokadaObszarówJestAktywna;


            // The scene is held locally because an area update can switch scenes through
            // Obszar_ZmianaStanu during the loop.
            Scena scenaPrzebiegu = bieżącaScena;
            foreach (var pary in scenaPrzebiegu.Obszary)
            {
                // A scene change made by an area's state change ends the pass: the areas of the
                // scene left are not updated any more.
                if (bieżącaScena != scenaPrzebiegu) break;

                ObszarBazowy obszarBazowy = pary.Value;

                // włączanie obszarów o określonym czasie
                obszarBazowy.ObsługaWłączania(stanCzasuTicki);

                // Disabled areas are deactivated on every pass, so an area switched off
                // mid-activation never reaches a reaction.
                if (!obszarBazowy.Włączony)
                {
                    if (obszarBazowy is Obszar) (obszarBazowy as Obszar).Deaktywuj();            
                    continue;
                }

                if (obszarBazowy is Obszar)
                {
                    Obszar obszar = (Obszar)obszarBazowy;

                    // atualizowanie stanów poszczególnych obszarów
                    obszar.Aktualizuj(PołożenieWirtualnegoKursora, stanCzasuTicki, czyBlokowane);

                    // animacja
                    if (obszar.NazwaRysunku != null)
                    {
                        // Animated pictures advance only for enabled areas of the scene being
                        // updated, so a hidden or disabled area's animation stops advancing.
                        IRysunek rysunek = Rysunki[obszar.NazwaRysunku];
                        if (rysunek.CzyAnimacja) rysunek.ObliczBieżącąRamkę(stanCzasuTicki);
                    }
                }
            }

            // Checked against the scene current after the pass, which may be a new one. When every
            // area is off, the scene's fallback area is enabled, which keeps the scene from
            // staying with no area enabled.
            if (bieżącaScena.NazwaObszaruWłączanegoPoWyłączeniuWszystkichObszarów != null && bieżącaScena.CzyWszystkieObszaryWyłączone)
            {
                bieżącaScena.Obszary[bieżącaScena.NazwaObszaruWłączanegoPoWyłączeniuWszystkichObszarów].Włączony = true;
            }
        }

        #endregion
    }
}
