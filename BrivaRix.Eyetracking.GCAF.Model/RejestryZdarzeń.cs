using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using System.Linq;
using BrivaRix.Eyetracking;
using BrivaRix.Geometry;
using System.Runtime.CompilerServices;

namespace BrivaRix.Eyetracking.GCAF.Model
{
  /// <summary>
  /// Klasa reprezentująca rejestry zdarzeń, w których zapisywane są informacje o wszystkich istotnych zdarzeniach,
  /// które powinny zostać uwzględnione w analizie badania, np. o zmianach pozycji oka, prezentacji/zmianach ekranów
  /// i scen, czy zdarzeniach w aplikacji.
  /// </summary>
  public class RejestryZdarzeń
  {
    #region właściwości

    /// <summary>
    /// Zwraca listę wszystkich zdarzeń we właściwej kolejności czasowej.
    /// </summary>
    public List<Zdarzenie> WszystkieZdarzenia
    {
      // Builds a new list on every read, so callers may change it freely, but each read costs a
      // copy and a sort of all three logs.
      get
      {
        List<Zdarzenie> wynik = new List<Zdarzenie>();

        wynik.AddRange(zdarzeniaAplikacji);
        wynik.AddRange(zdarzeniaEkranu);
        wynik.AddRange(zdarzeniaPozycjiOka);
        // Events compare by Czas alone, and List.Sort is not stable. Entries with equal
        // timestamps, such as an application event and a gaze sample in the same tick, may come
        // out in any order.
        wynik.Sort();

        return (wynik);
      } // get
    } // właściwości WszystkieZdarzenia


    /// <summary>
    /// Zwraca historię stanów oka zawierającą informacje o wykryciu
    /// fiksacji, sakad i mrugnięć.
    /// </summary>
    public List<AnalizaPozycjiOka.StanOka> HistoriaStanówOka
    {
      get
      {
        // Returns null when the object was built without eye-position analysis. Otherwise it
        // returns the analyser's own list, so the caller sees later changes to it.
        if (analizaPozycjiOka == null)
          return (null);
        else
          return (analizaPozycjiOka.HistoriaStanówOka);
      } // get
    } // właściwości HistoriaStanówOka

    #endregion właściwości


    #region pola prywatne

    /// <summary>
    /// Lista zdarzeń pochodzących z aplikacji.
    /// </summary>
    private List<ZdarzenieAplikacji> zdarzeniaAplikacji = new List<ZdarzenieAplikacji>();

    /// <summary>
    /// Lista zdarzeń pochodzących z ekranu.
    /// </summary>
    private List<ZdarzenieEkranu> zdarzeniaEkranu = new List<ZdarzenieEkranu>();

    /// <summary>
    /// Lista zdarzeń związanych ze zmianą pozycji oka.
    /// </summary>
    private List<ZmianaPozycjiOka> zdarzeniaPozycjiOka = new List<ZmianaPozycjiOka>();

    /// <summary>
    /// Odniesienie do obiektu wykrywającego fiksacje, sakkady i mrugnięcia.
    /// </summary>
    private AnalizaPozycjiOka analizaPozycjiOka;

    /// <summary>
    /// Obiekt odpowiedzialny za obliczanie statystyk obszarów ekranu na podstawie historii stanów oka.
    /// </summary>
    private StatystykiObszarów statystykiObszarów;

    #endregion pola prywatne


    #region metody publiczne

    /// <summary>
    /// Tworzy nowy obiekt klasy RejestryZdarzeń.
    /// </summary>
    /// <param name="analizujPozycjeOka">Czy rejestry mają obsługiwać podstawową analizę pozycji oka?</param>
    /// <param name="obliczajStatystykiObszarów">Czy rejestry mają obliczać statystyki obszarów ekranu?</param>
    public RejestryZdarzeń(bool analizujPozycjeOka, bool obliczajStatystykiObszarów)
    {
      // The analyser is given this same list instance, not a copy. It and the registers therefore
      // always see the same gaze samples.
      if (analizujPozycjeOka)
        analizaPozycjiOka = new AnalizaPozycjiOka(zdarzeniaPozycjiOka);

      // When this flag is off, statistics are never updated and ZapiszStatystykiDoPliku always
      // returns false.
      if (obliczajStatystykiObszarów)
        statystykiObszarów = new StatystykiObszarów();
    } // konstruktor


    /// <summary>
    /// Metoda tworzy nowy rejestr zdarzenia w aplikacji i zwraca go do ewentualnych dalszych manipulacji.
    /// </summary>
    /// <param name="opisZdarzenia">Opis zdarzenia.</param>
    /// <returns>Wskaźnik na utworzony wpis zdarzenia aplikacji.</returns>
    #region
    public virtual ZdarzenieAplikacji RejestrujZdarzenieAplikacji(string opisZdarzenia)
    {
      // Application events are stamped with the clock time at registration. Unlike the other two
      // kinds, the caller cannot supply the time.
      ZdarzenieAplikacji nowe = new ZdarzenieAplikacji()
      {
        Czas = DateTime.Now,
        OpisZdarzenia = opisZdarzenia,
      }; // nowe

      // The entry is added before listeners are notified, so a handler that reads
      // WszystkieZdarzenia already sees it.
      zdarzeniaAplikacji.Add(nowe);
      // Handlers run synchronously on the caller's thread. If one throws, the exception reaches
      // the caller, but the entry stays in the log.
      OnDodaneZdarzenie(nowe);

      return (nowe);
    } // metoda RejestrujZdarzenieAplikacji
    #endregion


    /// <summary>
    /// Metoda tworzy nowy rejestr zdarzenia w ekranie i zwraca go do ewentualnych dalszych manipulacji.
    /// </summary>
    /// <param name="czasWystąpieniaZdarzenia">Odniesienie do czasu wystąpienia zdarzenia.</param>
    /// <param name="nazwaEkranu">Nazwa ekranu.</param>
    /// <param name="nazwaSceny">Nazwa sceny/wariantu sceny/scenariusza.</param>
    /// <param name="nazwaObszaru">Nazwa obszaru.</param>
    /// <param name="opisZdarzenia">Opis zdarzenia.</param>
    /// <returns>Wskaźnik na utworzony wpis zdarzenia ekranu.</returns>
    #region
    public virtual ZdarzenieEkranu RejestrujZdarzenieEkranu(DateTime czasWystąpieniaZdarzenia,
      string nazwaEkranu, string nazwaSceny, string nazwaObszaru, string opisZdarzenia)
    {
      // The caller supplies the event time, so screen events may be registered out of order.
      // WszystkieZdarzenia sorts them only when it is read.
      ZdarzenieEkranu nowe = new ZdarzenieEkranu()
      {
        NazwaEkranu = nazwaEkranu,
        Czas = czasWystąpieniaZdarzenia,
        NazwaSceny = nazwaSceny,
        NazwaObszaru = nazwaObszaru,
        OpisZdarzenia = opisZdarzenia
      }; // nowe

      zdarzeniaEkranu.Add(nowe);
      OnDodaneZdarzenie(nowe);

      return (nowe);
    } // metoda RejestrujZdarzenieEkranu
    #endregion


    /// <summary>
    /// Metoda tworzy nowy rejestr zdarzenia związanego ze zmianą pozycji oka i zwraca go do ewentualnych dalszych manipulacji.
    /// </summary>
    /// <param name="czasWystąpieniaZdarzenia">Odniesienie do czasu wystąpienia zdarzenia.</param>
    /// <param name="pozycjaOka">Pozycja wzroku w chwili wystąpienia zdarzenia.</param>
    /// <param name="nazwaEkranu">Nazwa ekranu, dla którego nastąpiła zmiana pozycji oka.</param>
    /// <param name="kodBadania">Kod badania, dla którego nastąpiła zmiana pozycji oka.</param>
    /// <param name="nazwaSceny">Nazwa sceny, dla której nastąpiła zmiana pozycji oka.</param>
    /// <param name="nazwyObszarów">Nazwy obszarów (do 10), dla których nastąpiła zmiana pozycji oka. Może być puste.</param>
    /// <returns>Wskaźnik na utworzony wpis zdarzenia związanego ze zmianą pozycji oka.</returns>
    #region
    public virtual ZmianaPozycjiOka RejestrujZmianęPozycjiOka(DateTime czasWystąpieniaZdarzenia,
      Point pozycjaOka, String nazwaEkranu, String kodBadania, string nazwaSceny, string[] nazwyObszarów)
    {
      // Timing and velocity fields start at zero. For the very first sample they stay at zero,
      // because there is no earlier sample to compare with.
      ZmianaPozycjiOka nowe = new ZmianaPozycjiOka()
      {
        Czas = czasWystąpieniaZdarzenia,
        CzasOdRozpoczeciaMilisekundy = 0.0f,
        CzasOdPoprzedniegoMilisekundy = 0.0f,
        Pozycja = pozycjaOka,
        Prędkość = new PointF(0.0f, 0.0f),
        Szybkość = 0.0f,
        NazwaEkranu = nazwaEkranu,
      }; // nowe

      // O ile jest to pierwszy rejestr zdarzenia generowany na potrzeby liczenia czasu od rozpoczęcia badania, do jego zapamiętania
      if (pierwszeDaneOka == null)
      {
        // Both references point at the first sample, so the next sample measures both its elapsed
        // time and its displacement from this one.
        pierwszeDaneOka = nowe;
        poprzednieDaneOka = nowe;
      } // if
      else
      {
        // Both times are measured between the timestamps supplied by the caller, not between
        // moments of registration.
        nowe.CzasOdRozpoczeciaMilisekundy = (float)(nowe.Czas - pierwszeDaneOka.Czas).TotalMilliseconds;
        float czasPomiędzyZdarzeniami = (float)(nowe.Czas - poprzednieDaneOka.Czas).TotalMilliseconds;
        nowe.CzasOdPoprzedniegoMilisekundy = czasPomiędzyZdarzeniami;

        // If two samples share a timestamp, velocity and speed stay at zero. Such a sample
        // therefore always counts as a fixation in the analyser.
        if (czasPomiędzyZdarzeniami != 0.0f)
        {
          // Obliczenia prędkości i szybkości poruszania się punktu wzroku
          nowe.Prędkość = new PointF((nowe.Pozycja.X - poprzednieDaneOka.Pozycja.X) / czasPomiędzyZdarzeniami,
            (nowe.Pozycja.Y - poprzednieDaneOka.Pozycja.Y) / czasPomiędzyZdarzeniami);
          // Velocity is in position units per millisecond. Example: moving from (100,200) to
          // (130,240) in 10 ms gives Prędkość (3,4) and Szybkość sqrt(9+16) = 5.
          nowe.Szybkość = nowe.Prędkość.X * nowe.Prędkość.X + nowe.Prędkość.Y * nowe.Prędkość.Y;
          nowe.Szybkość = (float)Math.Sqrt(nowe.Szybkość);
        } // if

        // Na koniec aktualizujemy informację o poprzednim zdarzeniu wystąpienia zmiany pozycji oka
        poprzednieDaneOka = nowe;
      } // else

      // Rejestrujemy zmianę pozycji
      zdarzeniaPozycjiOka.Add(nowe);
      // Listeners are notified before the analyser runs. A handler therefore cannot yet see any
      // state change caused by this sample.
      OnDodaneZdarzenie(nowe);

      // Aktualizujemy informację o wykrytym stanie oka
      bool zmienionoStanOka = analizaPozycjiOka != null && analizaPozycjiOka.Aktualizuj(nowe);

      // Jeżeli zmieniono stan oka należy poinformować dotychczasowy stan oka o jego zakończeniu,
      // a nowy stan oka o jego rozpoczęciu na obszarach aktualnie zaznaczonych
      if (zmienionoStanOka && statystykiObszarów != null && nazwyObszarów != null && nazwyObszarów.Length > 0)
      {
        // Statistics change only when the eye state changes. Each listed area is then updated with
        // the state that has just ended.
        foreach (string nazwaObszaru in nazwyObszarów)
        {
          // The first change, away from Nieokreślony, adds nothing to the history, so no
          // statistics are updated for it.
          if (analizaPozycjiOka.HistoriaStanówOka.Count > 0)
            statystykiObszarów.Aktualizuj(kodBadania, nazwaSceny, nazwaObszaru, nowe, analizaPozycjiOka.HistoriaStanówOka.Last());
        } // foreach
      } // if

      // The same object stays in the log. Changes the caller makes to it later also show up in the
      // log and in any later velocity calculation.
      return (nowe);
    } // metoda RejestrujZmianęPozycjiOka
    #endregion

    #endregion metody publiczne


    #region zdarzenie DodaneZdarzenie

    /// <summary>
    /// Delegacja typu zdarzenia informacyjnego, iż dodano do rejestrów zdarzeń nowy wpis.
    /// </summary>
    /// <param name="zdarzenie">Wskaźnik na nowe zdarzenie.</param>
    public delegate void DodaneZdarzenieEventHandler(Zdarzenie zdarzenie);

    /// <summary>
    /// Zdarzenie informacyjne zgłaszane, gdy do rejestrów zdarzeń dodano nowy wpis.
    /// </summary>
    public event DodaneZdarzenieEventHandler DodaneZdarzenie;

    /// <summary>
    /// Zgłasza zdarzenie informacyjne o dodaniu nowego wpisu.
    /// </summary>
    /// <param name="zdarzenie">Wskaźnik na nowe zdarzenie.</param>
    private void OnDodaneZdarzenie(Zdarzenie zdarzenie)
    {
      // Event handlers are only called when at least one is subscribed.
      if (DodaneZdarzenie != null)
        DodaneZdarzenie(zdarzenie);
    } // metoda OnDodaneZdarzenie

    #endregion zdarzenie DodaneZdarzenie


    #region klasy rejestrów zdarzeń

    /// <summary>
    /// Podstawowa klasa zdarzenia.
    /// </summary>
    public abstract class Zdarzenie : IComparable<Zdarzenie>
    {
      /// <summary>
      /// Czas wystąpienia zdarzenia
      /// </summary>
      public DateTime Czas;

      /// <summary>
      /// Opis zdarzenia.
      /// </summary>
      public string OpisZdarzenia;


      /// <summary>
      /// Metoda umożliwiająca porównywanie dwóch rejestrów zdarzeń, która
      /// umożliwia posortowanie ich chronologicznie.
      /// </summary>
      /// <param name="inneZdarzenie">Porównywane zdarzenie.</param>
      /// <returns>0, jeżeli są równe, jakaś inna wartość, jeżeli nie są.</returns>
      public int CompareTo(Zdarzenie inneZdarzenie)
      {
        // Only the time is compared. Two different events with the same Czas compare as equal. A
        // null argument throws.
        return (this.Czas.CompareTo(inneZdarzenie.Czas));
      } // CompareTo


      /// <summary>
      /// Zwraca łańcuch tekstowy z informacją o czasie wystąpienia zdarzenia
      /// w formacie standardowego zapisu czasu (HH:MM:SS) oraz w formacie
      /// zapisu czasu będącego liczbą w binarnym systemie zapisu czasu (ticks).
      /// </summary>
      /// <returns>Łańcuch tekstowy z informacją o czasie wystąpienia zdarzenia.</returns>
      public string CzasToString()
      {
        // The long time string has a resolution of whole seconds, so the tick count is appended to
        // keep the exact order.
        return (this.Czas.ToLongTimeString() + " (" + this.Czas.Ticks + ")");
      } // CzasToString

    } // klasa Zdarzenie


    /// <summary>
    /// Klasa reprezentująca rejestr zdarzenia wystąpienia w aplikacji.
    /// </summary>
    public class ZdarzenieAplikacji : Zdarzenie
    {
      /// <summary>
      /// Zwraca łańcuch zawierający informację o wystąpieniu zdarzenia aplikacji.
      /// </summary>
      /// <returns>Łańcuch informacyjny o zdarzeniu aplikacji.</returns>
      public override string ToString()
      {
        // ZapiszDoPliku prefixes this line with '#' in chart format, so chart tools skip it as a
        // comment.
        return ("Aplikacja, " + CzasToString() + ": zdarzenie=" + this.OpisZdarzenia);
      } // ToString

    } // klasa ZdarzenieAplikacji


    /// <summary>
    /// Klasa reprezentująca rejestr zdarzenia wystąpienia na ekranie.
    /// </summary>
    public class ZdarzenieEkranu : Zdarzenie
    {
      /// <summary>
      /// Nazwa ekranu, na którym nastąpiło zdarzenie.
      /// </summary>
      public string NazwaEkranu;

      /// <summary>
      /// Nazwa sceny/wariantu sceny/scenariusza, w którym nastąpiło zdarzenie.
      /// </summary>
      public string NazwaSceny;

      /// <summary>
      /// Nazwa obszaru, w którym nastąpiło zdarzenie.
      /// </summary>
      public string NazwaObszaru;


      /// <summary>
      /// Zwraca łańcuch zawierający informację o wystąpieniu zdarzenia ekranu.
      /// </summary>
      /// <returns>Łańcuch informacyjny o zdarzeniu ekranu.</returns>
      public override string ToString()
      {
        // This line is also prefixed with '#' in chart format.
        return ("Ekran: " + this.NazwaEkranu + ", " + CzasToString() + ": scena=" + this.NazwaSceny +
          ", obszar=" + this.NazwaObszaru + " zdarzenie=" + this.OpisZdarzenia);
      } // ToString

    } // klasa ZdarzenieEkranu


    /// <summary>
    /// Jakie formaty zapisu rejestrów zdarzeń rozpoznajemy?
    /// </summary>
    public enum FormatZapisuZdarzeń
    {
      /// <summary>
      /// Normalny format zapisu rejestrów - w postaci tekstowej, rozdzielany tabulatorami.
      /// </summary>
      Zwykły,

      /// <summary>
      /// Format umożliwiający łatwy import danych do programu wykreślającego wykresy oraz obliczającego statystyki.
      /// </summary>
      DoWykresów
    } // enum FormatZapisuZdarzeń


    /// <summary>
    /// Klasa reprezentująca rejestr zmiany pozycji oka.
    /// </summary>
    public class ZmianaPozycjiOka : Zdarzenie
    {
      /// <summary>
      /// Nazwa ekranu, dla którego nastąpiła zmiana pozycji oka.
      /// </summary>
      public string NazwaEkranu;

      /// <summary>
      /// Czas, jaki upłynął od rozpoczęcia badania do chwili zarejestrowania się zdarzenia zmiany pozycji oka.
      /// </summary>
      public float CzasOdRozpoczeciaMilisekundy;

      /// <summary>
      /// Czas, jaki upłynął od chwili zarejestrowania się poprzedniego zdarzenia zmiany pozycji oka do chwili
      /// zarejestrowania się obecnego zdarzenia w milisekundach.
      /// </summary>
      public float CzasOdPoprzedniegoMilisekundy;

      /// <summary>
      /// Rejestrowana pozycja punktu wzroku.
      /// </summary>
      public Point Pozycja;

      /// <summary>
      /// Prędkość punktu wzroku w odniesieniu do jego ostatniej pozycji wyrażana
      /// po przeliczeniu na jedną milisekundę.
      /// </summary>
      public PointF Prędkość;

      /// <summary>
      /// Szybkość punktu wzroku w odniesieniu do jego ostatniej pozycji wyrażana
      /// po przeliczeniu na jedną milisekundę.
      /// </summary>
      public float Szybkość;


      /// <summary>
      /// Zwraca łańcuch zawierający informację o wystąpieniu zdarzenia zmiany pozycji oka.
      /// </summary>
      /// <returns>Łańcuch informacyjny o zdarzeniu zmiany pozycji oka.</returns>
      public override string ToString()
      {
        // The columns follow the chart header written by ZapiszDoPliku (columns 1-8), plus a ninth
        // column with the screen name.
        return (Czas.Ticks + "\t" + CzasOdRozpoczeciaMilisekundy + "\t" + CzasOdPoprzedniegoMilisekundy + "\t" + 
          Pozycja.X + "\t" + Pozycja.Y + "\t" + Prędkość.X + "\t" + Prędkość.Y + "\t" + Szybkość + "\t" + NazwaEkranu);
      } // ToString

    } // klasa ZmianaPozycjiOka


    /// <summary>
    /// Jakie formaty zapisu statystyk zdarzeń rozpoznajemy?
    /// </summary>
    public enum FormatZapisuStatystyk
    {
      CSV,
      XML,
      TXT
    } // enum FormatZapisuStatystyk

    #endregion klasy rejestrów zdarzeń


    /// <summary>
    /// Pierwsze zarejestrowane dane oka.
    /// </summary>
    private ZmianaPozycjiOka pierwszeDaneOka;

    /// <summary>
    /// Poprzednio zarejestrowane dane oka.
    /// </summary>
    private ZmianaPozycjiOka poprzednieDaneOka;


    #region metody publiczne

    /// <summary>
    /// Metoda umożliwia zapisywanie rejestrów zdarzeń do pliku w wybranym formacie.
    /// </summary>
    /// <param name="ścieżkaPliku">Pełna ścieżka, pod którą ma zostać zapisany plik z rejestrami zdarzeń.</param>
    /// <param name="format">Format, w jakim mają zostać zapisane dane.</param>
    /// <returns>True, jeżeli uda się zapisać plik, false w przeciwnym przypadku.</returns>
    public bool ZapiszDoPliku(string ścieżkaPliku, FormatZapisuZdarzeń format)
    {
      // Only DoWykresów changes the output. Any other value writes the plain log.
      bool czyDoWykresów = format == FormatZapisuZdarzeń.DoWykresów;

      try
      {
        // Any existing file at this path is overwritten.
        using (StreamWriter sw = new StreamWriter(ścieżkaPliku))
        {
          if (czyDoWykresów)
          {
            // The header line is prefixed with '#' so chart tools treat it as a comment.
            sw.WriteLine("#1-ticks\t2-czas od rozpoczecia[ms]\t3-czas od poprzedniego\t4-x\t5-y\t6-vx\t7-vy\t8-v");
          } // if

          foreach (Zdarzenie zdarzenie in WszystkieZdarzenia)
          {
            // Przy eksporcie danych do wykresów zdarzenia wszystkie zdarzenia z wyjątkiem zmiany pozycji oka
            // nie są istotne i powinny zostać opatrzone znakiem "#", aby program do wykresów je odfiltrował
            if (czyDoWykresów)
            {
              if (zdarzenie is ZdarzenieAplikacji || zdarzenie is ZdarzenieEkranu)
                sw.Write("#");
            } // if

            // Every comma becomes a dot, so culture-dependent decimal commas end up as dots. This
            // also changes commas inside descriptions and inside the "Aplikacja, " prefix.
            sw.WriteLine(zdarzenie.ToString().Replace(',', '.'));
          } // foreach
        } // using sw

        // Reached only after the writer is disposed, so the data has been flushed to the file.
        return (true);
      } // try
      catch
      {
        // Every exception is turned into false. A file that was opened may be left partly written.
        return (false);
      } // catch
    } // metoda ZapiszDoPliku


    /// <summary>
    /// Metoda umożliwiająca zapisanie statystyk obliczonych na podstawie rejestrów zdarzeń w wybranym formacie.
    /// </summary>
    /// <param name="rdzeńNazwyPliku">Pełna ścieżka do pliku oraz sama nazwa pliku, ale bez rozszerzenia.</param>
    /// <param name="format">Format pliku, do którego mają zostać zapisane wyniki.</param>
    /// <returns>True, jeżeli uda się zapisać wyniki, false w przeciwnym przypadku.</returns>
    public bool ZapiszStatystykiDoPliku(string rdzeńNazwyPliku, FormatZapisuStatystyk format)
    {
      // Statistics exist only when they were requested in the constructor.
      if (statystykiObszarów == null)
        return (false);

      switch (format)
      {
        // The extension is always appended, so rdzeńNazwyPliku must not already contain one.
        case FormatZapisuStatystyk.CSV: return (statystykiObszarów.ZapisDoCSV(rdzeńNazwyPliku + ".csv"));
        case FormatZapisuStatystyk.XML: return (statystykiObszarów.ZapisDoXML(rdzeńNazwyPliku + ".xml"));
        case FormatZapisuStatystyk.TXT: return (statystykiObszarów.ZapisDoTXT(rdzeńNazwyPliku + ".txt"));
        // Covers numeric values cast to the enum that match none of its members.
        default: return (false);
      } // switch
    } // metoda ZapiszStatystykiDoPliku

    #endregion metody publiczne
  } // klasa RejestryZdarzeń


  /// <summary>
  /// Extends the registers by sending each application and screen event to the eye tracker as a
  /// marker, which puts it in the tracker's own data.
  /// </summary>
  public class RejestryZdarzeńZeZnacznikamiEyetrackera:RejestryZdarzeń
  {
    #region właściwości
    /// <summary>
    /// UstawiajZnacznikiWDanychET
    /// </summary>
    public bool UstawiajZnacznikiWDanychET { get; set; }
    #endregion

    #region pola prywatne
    /// <summary>
    /// Odniesienie do eyetrackera.
    /// </summary>
    private IDataRecordingDevice et;
    #endregion

    #region interfejs publiczny
    /// <summary>
    /// Konstruktor obiektu
    /// </summary>
    /// <param name="et">Eyetracker danych.</param>
    public RejestryZdarzeńZeZnacznikamiEyetrackera
        (bool analizujPozycjeOka, bool obliczajStatystykiObszarów,IDataRecordingDevice et, bool ustawiajZnacznikiWDanychET) :
      base(analizujPozycjeOka, obliczajStatystykiObszarów)
    {
      // A null device is allowed. Markers are then never sent.
      this.et=et;
      // This is a public property, so marker sending can be switched on or off during a session.
      UstawiajZnacznikiWDanychET = ustawiajZnacznikiWDanychET;
    } // konstruktor


    /// <summary>
    /// Metoda tworzy nowy rejestr zdarzenia w aplikacji i zwraca go do ewentualnych dalszych manipulacji.
    /// </summary>
    /// <param name="opisZdarzenia">Opis zdarzenia.</param>
    /// <returns>Wskaźnik na utworzony wpis zdarzenia aplikacji.</returns>
    #region
    override public ZdarzenieAplikacji RejestrujZdarzenieAplikacji(string opisZdarzenia)
    {
      // The base class records the event and notifies listeners before any marker is sent.
      ZdarzenieAplikacji zarejestrowane=base.RejestrujZdarzenieAplikacji(opisZdarzenia);
      // When the device is disconnected, markers are skipped without any error.
      if(et!=null && et.Connected && UstawiajZnacznikiWDanychET)
      {
        string komunikatBledu="";
        // The marker text is the same line that ZapiszDoPliku writes, but without the comma
        // replacement.
        if(!et.SetMarker(zarejestrowane.ToString(),ref komunikatBledu))
        {
          // If the throw happens, the event is already in the log and listeners have already been
          // notified.
          throw new GCAFException("Błąd przy próbie przesłania znacznika do serwera eyetrackera: "+komunikatBledu);
        }//if
      }//if
      return (zarejestrowane);
    } // metoda RejestrujZdarzenieAplikacji
    #endregion


    /// <summary>
    /// Metoda tworzy nowy rejestr zdarzenia w ekranie i zwraca go do ewentualnych dalszych manipulacji.
    /// </summary>
    /// <param name="czasWystąpieniaZdarzenia">Odniesienie do czasu wystąpienia zdarzenia.</param>
    /// <param name="nazwaEkranu">Nazwa ekranu.</param>
    /// <param name="nazwaSceny">Nazwa sceny/wariantu sceny/scenariusza.</param>
    /// <param name="nazwaObszaru">Nazwa obszaru.</param>
    /// <param name="opisZdarzenia">Opis zdarzenia.</param>
    /// <returns>Wskaźnik na utworzony wpis zdarzenia ekranu.</returns>
    override public ZdarzenieEkranu RejestrujZdarzenieEkranu(DateTime czasWystąpieniaZdarzenia,
      string nazwaEkranu, string nazwaSceny, string nazwaObszaru, string opisZdarzenia)
    {
      // The event is registered first, so the marker carries the same text the log holds.
      ZdarzenieEkranu zarejestrowane=base.RejestrujZdarzenieEkranu(czasWystąpieniaZdarzenia, nazwaEkranu,nazwaSceny,nazwaObszaru,opisZdarzenia);

      if(et!=null && et.Connected && UstawiajZnacznikiWDanychET)
      {
        string komunikatBledu="";
        if(!et.SetMarker(zarejestrowane.ToString(),ref komunikatBledu))
        {
          // As for application events, a failed marker does not remove the event from the log.
          throw new GCAFException("Błąd przy próbie przesłania znacznika do serwera eyetrackera: "+komunikatBledu);
        }//if
      }//if
      return (zarejestrowane);
    }//metoda RejestrujZdarzenieEkranu
    #endregion
  }//class RejestryZdarzeńZeZnacznikamiEyetrackera

  
}
