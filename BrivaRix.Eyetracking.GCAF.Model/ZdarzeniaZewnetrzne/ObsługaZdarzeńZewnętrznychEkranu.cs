using System;
using System.IO;
using System.Reflection;
using BrivaRix.Geometry;

namespace BrivaRix.Eyetracking.GCAF.Model.ZdarzeniaZewnetrzne
{
	/// <summary>
    /// Opis biblioteki zdarzeń zewnętrznych: ścieżka pliku biblioteki i nazwa klasy
    /// </summary>
    public class BibliotekaZdarzeńZewnętrznych
    {
        public string ŚcieżkaPlikuBiblioteki;
        public string NazwaKlasy;
    }

	/// <summary>
    /// Argument wydarzenia zmiany stanu obszaru dla metody UruchomMetodęZdarzeniowąObszaru
    /// Klasa ta i klasa ZmianaScenyEventArgs zawierają szczegóły wydarzeń aby mogły one zostać
    /// obsłużone w klasie dziedziczonej zaimplementowanej przez użytkownika
    /// </summary>
    public class ZmianaStanuObszaruEventArgs : EventArgs
    {
        /// <summary>
        /// Obszar którego stan uległ zmianie
        /// </summary>
        public Obszar Obszar;
        /// <summary>
        /// Poprzedni stan obszaru
        /// </summary>
        public StanObszaru PoprzedniStan;
        /// <summary>
        /// Nowy stan obszaru
        /// </summary>
        public StanObszaru NowyStan;
        /// <summary>
        /// Bieżąca scena
        /// </summary>
        public Scena BieżącaScena;
        /// <summary>
        /// Pole zawiera współrzędne kursora wirtualnego
        /// </summary>
        public Point PołożenieWirtualnegoKursora;
    }

    /// <summary>
    /// Argument wydarzenia zmiany sceny metody UruchomMetodęZdarzeniowąSceny
    /// Klasa ta i klasa ZmianaStanuObszaruEventArgs zawierają szczegóły wydarzeń aby mogły one zostać
    /// obsłużone w klasie dziedziczonej zaimplementowanej przez użytkownika
    /// </summary>
    public class ZmianaScenyEventArgs : EventArgs
    {
		/// <summary>
		/// Nazwa sceny opuszczanej
		/// </summary>
        public string NazwaPoprzedniejSceny;
		/// <summary>
		/// Nazwa sceny aktywowanej
		/// </summary>
        public string NazwaNowejSceny;
		/// <summary>
        /// Referencja do sceny opuszczanej
        /// </summary>
        public Scena PoprzedniaScena;
        /// <summary>
        /// Referencja do sceny aktywowanej
        /// </summary>
        public Scena NowaScena;
        /// <summary>
		/// Pole zawiera współrzędne kursora wirtualnego
		/// </summary>
		public Point PołożenieWirtualnegoKursora;
    }

    /// <summary>
    /// Obsługa zdarzeń obiektów ekranowych przez metody klasy z zewnętrznej biblioteki, wywoływane
    /// przy zmianach stanów obszarów i zmianach sceny.
    /// </summary>
    public class ObsługaZdarzeńZewnętrznychEkranu
    {
        /// <summary>
        /// These fields are set once in the constructor. If it throws, no instance exists, so the
        /// other methods can rely on typKlasy being set.
        /// </summary>
        private RejestryZdarzeń rejestryZdarzeń;
        private Assembly dll;
        private Type typKlasy;
        private object instancjaKlasy;

        /// <summary>
        /// Konstruktor klasy ObsługaZdarzeńZewnętrznychEkranu, przyjmujący ścieżkę do biblioteki DLL, nazwę klasy i rejestry zdarzeń.
        /// </summary>
        public ObsługaZdarzeńZewnętrznychEkranu(string ścieżkaPlikuBiblioteki, string nazwaKlasy, RejestryZdarzeń rejestryZdarzeń)
        {
            this.rejestryZdarzeń = rejestryZdarzeń;
            try
            {
                // Assembly.LoadFile accepts only an absolute path, so a relative library path is
                // resolved against the current working directory first.
                dll = Assembly.LoadFile(Path.GetFullPath(ścieżkaPlikuBiblioteki));
                if (dll != null)
                {
                    //get the type to use
                    typKlasy = dll.GetType(nazwaKlasy, true, true);
                    if (typKlasy != null) //instance the type
                    {
                        instancjaKlasy = dll.CreateInstance(nazwaKlasy, true);
                    }
                }
            }
            catch (Exception błąd)
            {
                // The event registers are optional. Logging is skipped when they are null, but the
                // error is still rethrown, so construction never yields a half-initialised handler
                // silently.
                if(rejestryZdarzeń!=null)
                    rejestryZdarzeń.RejestrujZdarzenieAplikacji("Obsługa zdarzeń: " + błąd.Message);
                // The original exception is kept as the inner exception so its type and stack
                // trace survive the wrapping.
                throw new GCAFException("Obsługa zdarzeń: " + błąd.Message, błąd);
            }

        }

        /// <summary>
        /// Konstruktor klasy ObsługaZdarzeńZewnętrznychEkranu przyjmujący strukturę opisującą bibliotekę zdarzeń zewnętrznych
        /// </summary>
        public ObsługaZdarzeńZewnętrznychEkranu(BibliotekaZdarzeńZewnętrznych bibliotekaZdarzeńZewnętrznych, RejestryZdarzeń rejestryZdarzeń) :
            this(bibliotekaZdarzeńZewnętrznych.ŚcieżkaPlikuBiblioteki,
                bibliotekaZdarzeńZewnętrznych.NazwaKlasy,
                rejestryZdarzeń)
        {
        }

        /// <summary>
        /// Uruchamia wskazaną metodę klasy z DLL. Używany do obsługi zdarzeń.
        /// </summary>
        public void UruchomMetodę(string nazwaMetody, object sender, EventArgs e)
        {
            MethodInfo methInfo;
            try
            {
                // Only public methods are seen, and the name is matched regardless of case, since
                // the parser lowercases the GIML file; an overloaded name throws. A handler must
                // therefore be a single public method taking (object, EventArgs-compatible)
                // parameters.
                methInfo = typKlasy.GetMethod(nazwaMetody, BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.IgnoreCase);
                if (methInfo == null) // method might be private
                {
                    // This exception is caught by the handler below, so callers get it re-wrapped
                    // with the "Próba wywołania metody" prefix.
                    throw new GCAFException("Nie znaleziono metody o nazwie " + nazwaMetody);
                }
                // Exceptions thrown inside the user's handler arrive wrapped by reflection, so the
                // logged message is the wrapper's, and the handler's own exception sits deeper in
                // the chain.
                methInfo.Invoke(instancjaKlasy, new object[] { sender, e });
            }
            catch (Exception błąd)
            {
                string komunikat = "Próba wywołania metody " + nazwaMetody + ": " + błąd.Message;
                if (rejestryZdarzeń != null)
                    rejestryZdarzeń.RejestrujZdarzenieAplikacji(komunikat);
                throw new GCAFException(komunikat, błąd);
            }
        }

        /// <summary>
        /// Uruchamia metodę z DLL dla zdarzenia zmiany stanu obszaru, podając obszar jako nadawcę
        /// i obiekt klasy ZmianaStanuObszaruEventArgs ze szczegółami zdarzenia.
        /// </summary>
        public void UruchomMetodęZdarzeniowąObszaru(string nazwaMetody, ZmianaStanuObszaruEventArgs e)
        {
            // The area whose state changed is passed as the sender.
            UruchomMetodę(nazwaMetody, e.Obszar, e);
        }

        /// <summary>
        /// Uruchamia metodę z DLL dla zdarzenia zmiany sceny, podając scenę opuszczaną jako nadawcę
        /// i obiekt klasy ZmianaScenyEventArgs ze szczegółami zdarzenia.
        /// </summary>
        public void UruchomMetodęZdarzeniowąSceny(string nazwaMetody, ZmianaScenyEventArgs e)
        {
            // The scene being left is passed as the sender, not the newly activated one.
            UruchomMetodę(nazwaMetody, e.PoprzedniaScena, e);
        }

    }
}
