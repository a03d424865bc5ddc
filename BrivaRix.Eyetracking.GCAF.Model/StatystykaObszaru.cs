using System.Xml.Serialization;
using System.Runtime.CompilerServices;

namespace BrivaRix.Eyetracking.GCAF.Model
{
  /// <summary>
  /// Zawiera wyniki badań w zadanym obszarze ekranu.
  /// </summary>
  [XmlRoot("StatystykaObszaru")]
  [XmlType("Statystyki")]
  public class StatystykaObszaru
  {
    #region właściwości ogólne

    /// <summary>
    /// Nazwa sceny.
    /// </summary>
    public string NazwaSceny { get; set; }

    /// <summary>
    /// Nazwa obszaru.
    /// </summary>
    public string NazwaObszaru { get; set; }

    /// <summary>
    /// Kod identyfikujący oś w trakcie przeprowadzania badań.
    /// </summary>
    public string KodBadania { get; set; }

    /// <summary>
    /// Nazwa bodźca.
    /// </summary>
    public string Temat { get; set; }

    /// <summary>
    /// Typ impulsu.
    /// </summary>
    public string Impuls { get; set; }

    /// <summary>
    /// Czas w ułamkach sekund, w którym odbyła się pierwsza rejestracja zdarzenia ruchu oka w zadanym obszarze.
    /// </summary>
    public double CzasPoczątkowy { get; set; }

    /// <summary>
    /// Czas w ułamkach sekund, w którym odbyła się ostatnia rejestracja zdarzenia ruchu oka w zadanym obszarze.
    /// </summary>
    public double CzasKońcowy { get; set; }

    #endregion właściwości ogólne


    #region właściwości mrugnięć

    /// <summary>
    /// Liczba mrugnięć w zadanym obszarze ekranu.
    /// </summary>
    public int LiczbaMrugnięć { get; set; }

    /// <summary>
    /// Częstotliwość mrugnięć na minutę w zadanym obszarze ekranu.
    /// </summary>
    public double CzęstotliwośćMrugnięć { get { return ((CzasKońcowy > CzasPoczątkowy) ? (LiczbaMrugnięć * 60000.0 / (CzasKońcowy - CzasPoczątkowy)) : 0.0); } set { throw (new GCAFException("Setter is not supported")); } }

    /// <summary>
    /// Całkowity czas wszystkich mrugnięć w zadanym obszarze ekranu.
    /// </summary>
    public double CałkowityCzasTrwaniaMrugnięć { get; set; }

    /// <summary>
    /// Średni czas trwania mrugnięć w zadanym obszarze ekranu.
    /// </summary>
    public double ŚredniCzasTrwaniaMrugnięć { get { return ((LiczbaMrugnięć != 0) ? (CałkowityCzasTrwaniaMrugnięć / LiczbaMrugnięć) : 0.0); } set { throw (new GCAFException("Setter is not supported")); } }

    /// <summary>
    /// Maksymalny czas trwania mrugnięcia w zadanym obszarze ekranu.
    /// </summary>
    public double MaksymalnyCzasMrugnięcia { get; set; }

    /// <summary>
    /// Minimalny czas trwania mrugnięcia w zadanym obszarze ekranu.
    /// </summary>
    public double MinimalnyCzasMrugnięcia { get; set; }

    #endregion właściwości mrugnięć


    #region właściwości fiksacji

    /// <summary>
    /// Liczba fiksacji w zadanym obszarze ekranu.
    /// </summary>
    public int LiczbaFiksacji { get; set; }

    /// <summary>
    /// Częstotliwość fiksacji na minutę ekranu w zadanym obszarze ekranu.
    /// </summary>
    public double CzęstotliwośćFiksacji { get { return ((CzasKońcowy > CzasPoczątkowy) ? (LiczbaFiksacji * 60000.0 / (CzasKońcowy - CzasPoczątkowy)) : 0.0); } set { throw (new GCAFException("Setter is not supported")); } }

    /// <summary>
    /// Całkowity czas wszystkich fiksacji w zadanym obszarze ekranu.
    /// </summary>
    public double CałkowityCzasTrwaniaFiksacji { get; set; }

    /// <summary>
    /// Średni czas trwania fiksacji w zadanym obszarze ekranu.
    /// </summary>
    public double ŚredniCzasTrwaniaFiksacji { get { return ((LiczbaFiksacji != 0) ? (CałkowityCzasTrwaniaFiksacji / LiczbaFiksacji) : 0.0); } set { throw (new GCAFException("Setter is not supported")); } }

    /// <summary>
    /// Maksymalny czas trwania fiksacji w zadanym obszarze ekranu.
    /// </summary>
    public double MaksymalnyCzasTrwaniaFiksacji { get; set; }

    /// <summary>
    /// Minimalny czas trwania fiksacji w zadanym obszarze ekranu.
    /// </summary>
    public double MinimalnyCzasTrwaniaFiksacji { get; set; }

    /// <summary>
    /// Całkowite rozproszenie wszystkich fiksacji w zadanym obszarze ekranu.
    /// </summary>
    public double CałkowiteRozproszenieFiksacji { get; set; }

    /// <summary>
    /// Średnie rozproszenie fiksacji w zadanym obszarze ekranu.
    /// </summary>
    public double ŚrednieRozproszenieFiksacji { get { return ((LiczbaFiksacji != 0) ? (CałkowiteRozproszenieFiksacji / LiczbaFiksacji) : 0.0); } set { throw (new GCAFException("Setter is not supported")); } }
    
    /// <summary>
    /// Maksymalne rozproszenie fiksacji w zadanym obszarze ekranu.
    /// </summary>
    public double MaksymalneRozproszenieFiksacji { get; set; }

    /// <summary>
    /// Minimalne rozproszenie fiksacji w zadanym obszarze ekranu.
    /// </summary>
    public double MinimalneRozproszenieFiksacji { get; set; }

    #endregion właściwości fiksacji


    #region właściwości sakkad i latencji

    /// <summary>
    /// Liczba sakkad w zadanym obszarze ekranu.
    /// </summary>
    public int LiczbaSakkad { get; set; }

    /// <summary>
    /// Częstotliwość sakkad na minutę w zadanym obszarze ekranu.
    /// </summary>
    public double CzęstotliwośćSakkad { get { return ((CzasKońcowy > CzasPoczątkowy) ? (LiczbaSakkad * 60000.0 / (CzasKońcowy - CzasPoczątkowy)) : 0.0); } set { throw (new GCAFException("Setter is not supported")); } }

    /// <summary>
    /// Całkowity czas wszystkich sakkad w zadanym obszarze ekranu.
    /// </summary>
    public double CałkowityCzasTrwaniaSakkad { get; set; }

    /// <summary>
    /// Średni czas trwania sakkad w zadanym obszarze ekranu.
    /// </summary>
    public double ŚredniCzasTrwaniaSakkad { get { return ((LiczbaSakkad != 0) ? (CałkowityCzasTrwaniaSakkad / LiczbaSakkad) : 0.0); } set { throw (new GCAFException("Setter is not supported")); } }

    /// <summary>
    /// Maksymalny czas trwania sakkad w zadanym obszarze ekranu.
    /// </summary>
    public double MaksymalnyCzasTrwaniaSakkad { get; set; }

    /// <summary>
    /// Minimalny czas trwania sakkad w zadanym obszarze ekranu.
    /// </summary>
    public double MinimalnyCzasTrwaniaSakkad { get; set; }

    /// <summary>
    /// Całkowita amplituda wszystkich sakkad w zadanym obszarze ekranu.
    /// </summary>
    public double CałkowitaAmplitudaSakkad { get; set; }

    /// <summary>
    /// Średnia amplituda sakkad w zadanym obszarze ekranu.
    /// </summary>
    public double ŚredniaAmplitudaSakkad { get { return ((LiczbaSakkad != 0) ? (CałkowitaAmplitudaSakkad / LiczbaSakkad) : 0.0); } set { throw (new GCAFException("Setter is not supported")); } }

    /// <summary>
    /// Maksymalna amplituda sakkady w zadanym obszarze ekranu.
    /// </summary>
    public double MaksymalnaAmplitudaSakkady { get; set; }

    /// <summary>
    /// Minimalna amplituda sakkady w zadanym obszarze ekranu.
    /// </summary>
    public double MinimalnaAmplitudaSakkady { get; set; }

    /// <summary>
    /// Całkowita prędkość wszystkich sakkad w zadanym obszarze ekranu.
    /// </summary>
    public double CałkowitaPrędkośćSakkad { get; set; }

    /// <summary>
    /// Średnia prędkość sakkad w zadanym obszarze ekranu.
    /// </summary>
    public double ŚredniaPrędkośćSakkad { get { return ((LiczbaSakkad != 0) ? (CałkowitaPrędkośćSakkad / LiczbaSakkad) : 0.0); } set { throw (new GCAFException("Setter is not supported")); } }
    
    /// <summary>
    /// Maksymalna prędkość sakkady w zadanym obszarze ekranu.
    /// </summary>
    public double MaksymalnaPrędkośćSakkady { get; set; }

    /// <summary>
    /// Minimalna prędkość sakkady w zadanym obszarze ekranu.
    /// </summary>
    public double MinimalnaPrędkośćSakkady { get; set; }

    /// <summary>
    /// Średnia latencja sakkad w zadanym obszarze ekranu (od końca poprzedniej sakkady do początku następnej).
    /// </summary>
    public double ŚredniaLatencjaSakkad { get { return ((LiczbaSakkad > 1) ? (CałkowitaLatencjaSakkadyDlaWszystkichSakkad / (LiczbaSakkad - 1)) : 0.0); } set { throw (new GCAFException("Setter is not supported")); } }

    #endregion właściwości sakkad i latencji


    #region właściwości "robocze"

    /// <summary>
    /// Moment końca poprzedniej sakkady w zadanym obszarze ekranu.
    /// </summary>
    [XmlIgnore]
    public double CzasKońcaPoprzedniejSakkady { get; set; }

    /// <summary>
    /// Całkowita latencja sakkad we wszystkich zadanym obszarze ekranu.
    /// </summary>
    [XmlIgnore]
    public double CałkowitaLatencjaSakkadyDlaWszystkichSakkad { get; set; }

    #endregion właściwości "robocze"
  } // klasa StatystykaObszaru
} // przestrzeń nazw GCAF.Model
