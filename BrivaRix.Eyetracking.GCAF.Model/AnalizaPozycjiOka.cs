using System;
using System.Collections.Generic;

namespace BrivaRix.Eyetracking.GCAF.Model
{
  /// <summary>
  /// Klasa sprawdzająca stan oka na podstawie informacji o jego położeniu (pozycji, prędkości oraz szybkości)
  /// oraz odpowiedniej liczby zmian położenia oka.
  /// </summary>
  public class AnalizaPozycjiOka
  {
    #region typy i właściwości
    
    /// <summary>
    /// Typy stanu organu wzroku.
    /// </summary>
    public enum TypStanuOka
    {
      /// <summary>
      /// Nieokreślony is used only before the first sample. After that the analyser always holds
      /// Fiksacja or Sakada. Mrugnięcie is never produced by this analyser.
      /// </summary>
      Nieokreślony = 0,
      Fiksacja = 1,
      Sakada = 2,
      Mrugnięcie = 3
    } // typ wyliczeniowy TypStanuOka


    /// <summary>
    /// Informacje o stanie oka (fiksacja, sakada lub mrugnięcie)
    /// </summary>
    public struct StanOka
    {
      /// <summary>
      /// Typ stanu oka.
      /// </summary>
      public TypStanuOka TypStanu;

      /// <summary>
      /// Początkowy czas tego stanu oka.
      /// </summary>
      public DateTime CzasRozpoczęcia;

      /// <summary>
      /// Końcowy czas tego stanu oka.
      /// </summary>
      public DateTime CzasZakończenia;

      /// <summary>
      /// Czas trwania stanu oka w milisekundach.
      /// </summary>
      public double CzasTrwaniaMilisekundy
      {
        get
        {
          // Both ends come from DateTime.Now when a state changes, not from the sample timestamps.
          return ((this.CzasZakończenia - this.CzasRozpoczęcia).TotalMilliseconds);
        } // get
      } // właściwości CzasTrwaniaMilisekundy

      /// <summary>
      /// Numer pozycji oka w historii pozycji oka (a potem zdarzeń pozycji oka oraz zdarzeń zmiany ekranu),
      /// na której zaczął się trwanie stanu (fiksacja/sakada/mrugnięcie).
      /// </summary>
      public int PoczątkowyNumerPozycjiOka;

      /// <summary>
      /// Numer pozycji oka w historii pozycji oka (a potem zdarzeń pozycji oka), na której zakończyło się trwanie stanu
      /// (fiksacja/sakada/mrugnięcie).
      /// </summary>
      public int KońcowyNumerPozycjiOka;

      /// <summary>
      /// Wyznacza liczbę pozycji oka, jaka wystąpiła i do momentu zakończenia trwania stanu
      /// (fiksacja/sakada/mrugnięcie).
      /// </summary>
      public int LiczbaPozycjiOka
      {
        get
        {
          // The end number is the sample that started the next state. Example: start 1, end 3
          // gives 2 samples that belonged to this state.
          return (KońcowyNumerPozycjiOka - PoczątkowyNumerPozycjiOka);
        } // get
      } // właściwości LiczbaPozycjiOka


      /// <summary>
      /// Zwraca reprezentację tekstową informacji o fiksacji.
      /// </summary>
      /// <returns>Obiekt klasy <see cref="System.String"/>.</returns>
      public override string ToString()
      {
        // This text is for display only; the times are given to the second.
        return (this.TypStanu.ToString() +
          ", czas: " + this.CzasRozpoczęcia.ToLongTimeString() + " - " + this.CzasZakończenia.ToLongTimeString() + " (" + this.CzasTrwaniaMilisekundy + " ms)" +
          ", n=" + this.PoczątkowyNumerPozycjiOka.ToString() + " - " + this.KońcowyNumerPozycjiOka.ToString() + " (" + this.LiczbaPozycjiOka.ToString() + ")");
      } // ToString
    } // struktura StanOka

    #endregion typy i właściwości


    #region pola prywatne

    /// <summary>
    /// Odniesienie do listy rejestrów zdarzeń związanych ze zmianą pozycji oka.
    /// </summary>
    private List<RejestryZdarzeń.ZmianaPozycjiOka> zdarzeniaPozycjiOka;

    #endregion pola prywatne


    #region pola publiczne

    /// <summary>
    /// Historia zarejestrowanych stanów oczu (fiksacje, sakady lub mrugnięcia) - normalnie lista nie będzie
    /// powodować kosztów, gdyż zmiany stanów oka są rejestrowane tylko wtedy, gdy nastąpi zmiana, a
    /// nie w każdym kroku aplikacji.
    /// </summary>
    public List<StanOka> HistoriaStanówOka = new List<StanOka>(100);

    /// <summary>
    /// Aktualnie wykryty stan wzroku.
    /// </summary>
    public TypStanuOka BieżącyTypStanuOka = TypStanuOka.Nieokreślony;

    /// <summary>
    /// Czas rozpoczęcia bieżącego stanu oka.
    /// </summary>
    private DateTime czasRozpoczęciaBieżącegoStanuOka;

    /// <summary>
    /// Numer pozycji oka, jaka zarejestrowana została w czasie zarejestrowania bieżącego stanu oka.
    /// </summary>
    private int numerPozycjiPoczątkowejWBieżącymStanie;

    /// <summary>
    /// Numer bieżącej pozycji oka, jaką zarejestrowano (zarowno pozycja, jak i sakady).
    /// </summary>
    private int bieżącyNumerPozycjiOka;

    #endregion pola publiczne


    #region stałe klasowe

    /// <summary>
    /// Jeżeli prędkość zmiany pozycji wzroku jest większa niż ta graniczna prędkość,
    /// to wykrywamy sakadę.
    /// </summary>
    private const float granicznaSzybkość = 0.5f;

    #endregion stałe klasowe


    #region metody publiczne

    /// <summary>
    /// Konstruktor obiektu analizatora stanu oka.
    /// </summary>
    /// <param name="zdarzeniaPozycjiOka">Odniesienie do listy rejestrów zdarzeń związanych ze zmianą pozycji oka.</param>
    public AnalizaPozycjiOka(List<RejestryZdarzeń.ZmianaPozycjiOka> zdarzeniaPozycjiOka)
    {
      // The list is shared with the owner, which adds samples to it before calling Aktualizuj.
      this.zdarzeniaPozycjiOka = zdarzeniaPozycjiOka;
    } // konstruktor


    /// <summary>
    /// Metoda pozwalająca na przekazanie danych o najnowszej zmianie pozycji wzroku.
    /// </summary>
    /// <param name="noweDane">Dane o najnowszej zmianie pozycji wzroku.</param>
    /// <returns>Zwraca true, jeżeli zmieniono stan oka lub false w przeciwnym przypadku.</returns>
    public bool Aktualizuj(RejestryZdarzeń.ZmianaPozycjiOka noweDane)
    {
      // Na podstawie uzyskanych danych określamy stan wzroku patrzącego
      TypStanuOka typ = TypStanuOka.Nieokreślony;

      // The comparison is strict. A speed of exactly 0.5 per ms counts as a fixation, and so does
      // a speed of 0 from a first or duplicate-timestamp sample.
      if (noweDane.Szybkość > granicznaSzybkość)
        typ = TypStanuOka.Sakada;
      else
        typ = TypStanuOka.Fiksacja;

      // Zwiększamy także numer bieżącej pozycji oka w historii ruchów oka
      bieżącyNumerPozycjiOka++;

      // Jeżeli wskaźnik stanu oka się zmienił, to zmieniamy także jego stan w ogólności i rejestrujemy zdarzenie w historii stanów oczu.
      if (typ != BieżącyTypStanuOka)
      {
        // Odnotowujemy wystąpienie nowego stanu oka i czas jego rozpoczęcia
        DateTime teraz = DateTime.Now;

        // Leaving Nieokreślony records nothing. The history holds only finished states, and the
        // current state appears only after the next change.
        if (BieżącyTypStanuOka != TypStanuOka.Nieokreślony)
        {
          // Dopisujemy do historii informacji na temat ostatniego rozpoczęcia i zakończenia danego stanu oka
          HistoriaStanówOka.Add(new StanOka
          {
            TypStanu = BieżącyTypStanuOka,
            CzasRozpoczęcia = czasRozpoczęciaBieżącegoStanuOka,
            CzasZakończenia = teraz,
            PoczątkowyNumerPozycjiOka = numerPozycjiPoczątkowejWBieżącymStanie,
            KońcowyNumerPozycjiOka = bieżącyNumerPozycjiOka
          }); // HistoriaStanówOka.Add
        } // if

        // Stan wzroku uległ zmianie - zmieniamy wartość wskaźnika i odnotowujemy ten fakt
        BieżącyTypStanuOka = typ;
        // The start time is the clock time when the change was detected, so durations include
        // processing delay rather than sample timing. Example: speeds 0.1, 0.2, 0.9 start Fiksacja
        // at sample 1; sample 3 records Fiksacja 1-3 and starts Sakada at 3.
        czasRozpoczęciaBieżącegoStanuOka = teraz;

        // Ustawiamy także numer bieżącej pozycji oka na początkową pozycję oka w nowym stanie oka
        numerPozycjiPoczątkowejWBieżącymStanie = bieżącyNumerPozycjiOka;

        // Informujemy, iż zmieniono stan oka
        return (true);
      } // if
      else
      {
        // informujemy, iż nie zmieniono stanu oka
        return (false);
      } // else
    } // metoda Aktualizuj

    #endregion metody publiczne
  } // klasa AnalizaPozycjiOka
} // przestrzeń nazw GCAF.Model
