/*
 * A plain data holder whose public fields carry default values and can be changed in place. It has
 * no methods and no validation, so any value written to a field stays as written. The defaults mix
 * ints, bools, strings, lists, byte arrays and one enum value.
 */
using System.Collections.Generic;

namespace BrivaRix.Eyetracking.GCAF
{
    /// <summary>
    /// The class has no access modifier, so it is internal to its assembly. Every field is public
    /// and writable, and each new instance starts from the defaults below.
    /// </summary>
    class Ustawienia
    {
        public int indeksZakładki = 0;
        public bool przechwytujWyjątki = false;
        public int monitorKontrolny = 0;
        public int monitorEksperymentu=0;
        public bool informacjeDebugowaniaNaEkranieEksperymentu = false;
        public bool twórzEkranEksperymentu = false;
        public bool ukryjKursorNaEkranieKontrolnym = false;
        public bool pokażPunktWzrokuNaEkranieEksperymentu = false;
        public int użyjPołożenieOka=0;
        public bool zwiększonaPrędkośćKalibracji = false;
        public bool akceptacjaPoKażdejZmianiePołożeniaPodczasKalibracji = false;
        public bool pokażOknoWizualizująceWalidację = false;
        public bool skalujEkranKontrolnyDoRozmiaruMonitora = false;
        public bool dźwiękEkranuEksperymentu = false;
        public bool pokażPasekAktywacjiNaEkranieEksperymentu = false;
        public bool użyjWieluObrazówKalibracji = false;
        public bool skalujEkranEksperymentuDoRozmiaruMonitora = false;
        public bool formatZapisuStatystykCSV = false;
        public int eyetracker = 0;
        public bool formatZapisuStatystykXML = false;
        public bool formatZapisuStatystykTXT = false;
        public bool nagrajFilmZZawartościąEkranów = false;
        public int językGiml = 0;

        /// <summary>
        /// Nothing here keeps these two values positive, so a zero or negative value is passed on
        /// as written.
        /// </summary>
        public int okresPróbkowania = 40;//ms
        public int czasOdAktywacjiDoReakcji = 1000;//ms
        public bool informacjeDebugowaniaNaEkranieKontrolnym = true;
        /// <summary>
        /// This list starts empty, not null, and each instance allocates its own list.
        /// </summary>
        public List<string> plikKonfiguracjiSceny = new List<string>();
        public bool używajPrzezroczystości = true;
        public bool twórzEkranKontrolny = true;
        public bool ukryjKursorNaEkranieEksperymentu = true;
        public bool pokażPunktWzrokuNaEkranieKontrolnym = true;
        public string plikObrazuKalibracji = "ObrazKalibracji.jpg";
        /// <summary>
        /// Addresses and ports are kept as strings and are never parsed here. Both default
        /// addresses are the IPv4 loopback address.
        /// </summary>
        public string ipSerweraET = "127.0.0.1";
        public string portSerweraET = "4444";
        public string ipTegoKomputera = "127.0.0.1";
        public string portTegoKomputera = "5555";
        public int liczbaPunktówKalibracji = 5;
        public int rozmiarObrazuKalibracji = 150;
        public int jasnośćTłaOknaKalibracji = 255;
        public bool dźwiękEkranuKontrolnym = true;
        public bool rejestrowanieZdarzeńEkranuKontrolnego = true;
        public bool rejestrowanieZdarzeńEkranuEksperymentu = true;
        public bool zapisNaSerwerzePlikuIDF = true;
        /// <summary>
        /// The @ prefix makes this a verbatim string, so the backslash is kept as written rather
        /// than read as an escape.
        /// </summary>
        public string katalogNaSerwerzeDlaPlikówIDF = @"d:\";
        public bool pokażZawartośćScenyNaEkranieKontrolnym = true;
        public bool pokażZawartośćScenyNaEkranieEksperymentu = true;
        public bool pokażPasekAktywacjiNaEkranieKontrolnym = true;
        /// <summary>
        /// Each instance allocates its own four-byte array, so changing one instance's array leaves
        /// other instances unchanged.
        /// </summary>
        public byte[] kolorPaskaAktywacjiNaEkranieKontrolnym = new byte[] { 0, 0, 0, 255 };
        public byte[] kolorPaskaAktywacjiNaEkranieEksperymentu = new byte[] { 0, 0, 0, 255 };
        public string katalogLokalnyNaZrzutyEkranu = @".\ZrzutyEkranu";
        /// <summary>
        /// Each braced entry in the collection initializer becomes one Add call, so the list starts
        /// with five file names in the order shown.
        /// </summary>
        public List<string> plikiObrazuKalibracji = new List<string>
        {
            {"ObrazKalibracji.jpg"},
            {"ObrazKalibracji1.gif"},
            {"ObrazKalibracji2.jpg"},
            {"ObrazKalibracji3.jpg"},
            {"ObrazKalibracji4.jpg"}
        };
        /// <summary>
        /// This list also starts with five names. Nothing here ties its length or order to the list
        /// of image files above.
        /// </summary>
        public List<string> plikiDźwiękuKalibracji = new List<string>
        {
            {"DźwiękKalibracji.wav"},
            {"DźwiękKalibracji1.wav"},
            {"DźwiękKalibracji2.wav"},
            {"DźwiękKalibracji3.wav"},
            {"DźwiękKalibracji4.wav"}
        };
        public string kolorTłaOknaWalidacji = "White";
        public bool użyjNiestandardowegoOknaKalibracji = true;
        public bool rejestrowaniePozycjiOka = true;
        public bool analizujPozycjeOka = true;
        public bool analizujUwagę = true;
        public string katalogDoZapisuStatystyk = @".\StatystykiObszarow";

        public int typZnacznikowWPlikachIDF = 1;

        public bool rejestrujZdarzenia = true;
        public bool wysyłajZnacznikiDoPlikówIDF = true;
        /// <summary>
        /// The default is an enum member of a nested type in ObsługaWieluJęzyków.
        /// </summary>
        public ObsługaWieluJęzyków.KodJęzykaInterfejsu kodJęzykaInterfejsu = ObsługaWieluJęzyków.KodJęzykaInterfejsu.Pl;
        public string katalogDoZapisuFilmu = @".\NagraneFilmy";
        /// <summary>
        /// The default is 4. The field is a plain int, and no check here rejects zero or negative
        /// values.
        /// </summary>
        public int coKtórąKlatkęZapisaćWFilmie = 4;
    }
}
