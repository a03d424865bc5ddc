/*
 * Collects eye-tracking statistics for each study code, scene and area, and writes them out as
 * semicolon-separated text, XML or tab-separated text. Aktualizuj takes one eye sample and its
 * classified state per call. It finds or creates the record for that key, then adds to the
 * fixation or saccade counts, sums, minima and maxima, and pushes the record's end time forward.
 * The three writers only read the shared dictionary, so their output shows every Aktualizuj call
 * made before them, and they can run in any order or more than once. Each writer overwrites its
 * target file and turns an exception raised while writing into a false result.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using BrivaRix.Eyetracking.GCAF.Model;

namespace BrivaRix.Eyetracking.GCAF.Model
{
    public class StatystykiObszarów
    {
        /// <summary>
        /// Tuple keys compare by value, so three separately built strings with the same text reach
        /// the same record. Entries are added, never removed, so the dictionary holds one record
        /// per distinct key ever passed to Aktualizuj.
        /// </summary>
        Dictionary<Tuple<string, string, string>, StatystykaObszaru> statystyki = new Dictionary<Tuple<string, string, string>, StatystykaObszaru>();

        /// <summary>
        /// daneOka supplies the sample's timestamp, velocity and speed, and stanOka supplies the
        /// state type, duration and start and end times. Only fixation and saccade states change
        /// the counters, while every state lengthens CzasKońcowy at the end.
        /// </summary>
        public void Aktualizuj(string kodBadania, string nazwaSceny, string nazwaObszaru, RejestryZdarzeń.ZmianaPozycjiOka daneOka, AnalizaPozycjiOka.StanOka stanOka)
        {
            // The key is the study code, scene and area, so each study keeps its own entry.
            var klucz = Tuple.Create(kodBadania, nazwaSceny, nazwaObszaru);
            StatystykaObszaru statystyka = null;

            if (statystyki.ContainsKey(klucz))
            {
                statystyka = statystyki[klucz];
            }
            else
            {
                // Impuls is copied from the area name.
                statystyki.Add(klucz, new StatystykaObszaru { KodBadania = kodBadania, NazwaSceny = nazwaSceny, NazwaObszaru = nazwaObszaru, Impuls = nazwaObszaru, Temat = ""  });
                statystyka = statystyki[klucz];
                // The start time comes from the first sample seen for this key and is never
                // changed by later calls. The end time begins equal to it and only grows at the
                // bottom of the method.
                statystyka.CzasPoczątkowy = daneOka.CzasOdRozpoczeciaMilisekundy;
                statystyka.CzasKońcowy = statystyka.CzasPoczątkowy;
            }

            if (statystyka == null)
                return;

            // Blink and any other state types skip every counter and fall through to the end-time
            // update.
            switch (stanOka.TypStanu)
            {
                case AnalizaPozycjiOka.TypStanuOka.Fiksacja:
                    statystyka.LiczbaFiksacji += 1;
                    statystyka.CałkowityCzasTrwaniaFiksacji += stanOka.CzasTrwaniaMilisekundy;
                    // Max and min are kept as running values, so the file holds only extremes and
                    // sums and never a list of durations.
                    statystyka.MaksymalnyCzasTrwaniaFiksacji = stanOka.CzasTrwaniaMilisekundy > statystyka.MaksymalnyCzasTrwaniaFiksacji ? stanOka.CzasTrwaniaMilisekundy : statystyka.MaksymalnyCzasTrwaniaFiksacji;

                    // The first fixation sets the minimum directly.
                    if (statystyka.LiczbaFiksacji > 1)
                        statystyka.MinimalnyCzasTrwaniaFiksacji = (statystyka.MinimalnyCzasTrwaniaFiksacji) > stanOka.CzasTrwaniaMilisekundy ? stanOka.CzasTrwaniaMilisekundy : statystyka.MinimalnyCzasTrwaniaFiksacji;
                    else
                        statystyka.MinimalnyCzasTrwaniaFiksacji = stanOka.CzasTrwaniaMilisekundy;

                    // Dispersion for this sample is the sum of the absolute X and Y displacements
                    // since the previous sample. For example, velocity (0.3, -0.4) with 20 ms
                    // since the previous sample gives 6 + 8 = 14.
                    double wartoscX = Math.Abs(daneOka.Prędkość.X * daneOka.CzasOdPoprzedniegoMilisekundy);
                    double wartoscY = Math.Abs(daneOka.Prędkość.Y * daneOka.CzasOdPoprzedniegoMilisekundy);

                    // The total sums the per-sample dispersion over every fixation update for this
                    // area. The extremes track single-sample values, not whole-fixation values.
                    statystyka.CałkowiteRozproszenieFiksacji += wartoscX + wartoscY;
                    statystyka.MaksymalneRozproszenieFiksacji = (statystyka.MaksymalneRozproszenieFiksacji) < wartoscX + wartoscY ? wartoscX + wartoscY : statystyka.MaksymalneRozproszenieFiksacji;

                    // The same first-fixation rule applies to the minimum dispersion.
                    if (statystyka.LiczbaFiksacji > 1)
                        statystyka.MinimalneRozproszenieFiksacji = (statystyka.MinimalneRozproszenieFiksacji) > wartoscX + wartoscY ? wartoscX + wartoscY : statystyka.MinimalneRozproszenieFiksacji;
                    else
                        statystyka.MinimalneRozproszenieFiksacji = wartoscX + wartoscY;
                    break;
                case AnalizaPozycjiOka.TypStanuOka.Sakada:
                    // Saccade counting mirrors the fixation branch. LiczbaSakkad is raised first,
                    // so the "> 1" checks below treat the current saccade as already counted.
                    statystyka.LiczbaSakkad += 1;
                    statystyka.CałkowityCzasTrwaniaSakkad += stanOka.CzasTrwaniaMilisekundy;
                    statystyka.MaksymalnyCzasTrwaniaSakkad = stanOka.CzasTrwaniaMilisekundy > statystyka.MaksymalnyCzasTrwaniaSakkad ? stanOka.CzasTrwaniaMilisekundy : statystyka.MaksymalnyCzasTrwaniaSakkad;

                    if (statystyka.LiczbaSakkad > 1)
                        statystyka.MinimalnyCzasTrwaniaSakkad = (statystyka.MinimalnyCzasTrwaniaSakkad) > stanOka.CzasTrwaniaMilisekundy ? stanOka.CzasTrwaniaMilisekundy : statystyka.MinimalnyCzasTrwaniaSakkad;
                    else
                        statystyka.MinimalnyCzasTrwaniaSakkad = stanOka.CzasTrwaniaMilisekundy;

                    // Speeds are summed as is, with no weighting by duration, so each call counts
                    // equally in the total.
                    statystyka.CałkowitaPrędkośćSakkad += daneOka.Szybkość;
                    statystyka.MaksymalnaPrędkośćSakkady = (statystyka.MaksymalnaPrędkośćSakkady) < daneOka.Szybkość ? daneOka.Szybkość : statystyka.MaksymalnaPrędkośćSakkady;

                    // The first saccade sets the minimum speed directly as well.
                    if (statystyka.LiczbaSakkad > 1)
                        statystyka.MinimalnaPrędkośćSakkady = (statystyka.MinimalnaPrędkośćSakkady) > daneOka.Szybkość ? daneOka.Szybkość : statystyka.MinimalnaPrędkośćSakkady;
                    else
                        statystyka.MinimalnaPrędkośćSakkady = daneOka.Szybkość;

                    // Latency is the start of this saccade minus the end of the previous one in
                    // the same area, in milliseconds of the full clock time. For example, a start at
                    // 12:00:01.050 and a previous end at 12:00:00.980 give 70. The first saccade in
                    // an area has no previous one, so it adds no latency.
                    if (statystyka.LiczbaSakkad > 1)
                        statystyka.CałkowitaLatencjaSakkadyDlaWszystkichSakkad += (Stałe.Ticks2Milisekundy(stanOka.CzasRozpoczęcia.Ticks) - statystyka.CzasKońcaPoprzedniejSakkady);

                    // This must run after the latency addition. Set earlier, it would measure the
                    // gap from the current saccade's own end instead of the previous one's.
                    statystyka.CzasKońcaPoprzedniejSakkady = Stałe.Ticks2Milisekundy(stanOka.CzasZakończenia.Ticks);

                    break;
                // A blink changes no counter here but still extends CzasKońcowy below.
                case AnalizaPozycjiOka.TypStanuOka.Mrugnięcie: //no blinks 
                    break;
                default:
                    break;
            }

            // Every state's duration is added, whatever its type. A record first seen at 1000 ms,
            // followed by states of 200 and 50 ms, ends at 1250.
            statystyka.CzasKońcowy += stanOka.CzasTrwaniaMilisekundy;
        }

        /// <summary>
        /// Builds a header row and one data row per record, then writes them with ";" between
        /// fields. Numbers go through plain ToString, so the decimal separator follows the current
        /// culture.
        /// </summary>
        public bool ZapisDoCSV(string ścieżkaPliku)
        {
            List<string[]> głowaDaneKolumny = new List<string[]>();
            // The header has 38 labels: 7 identifying fields, 6 for blinks, 10 for fixations and
            // 15 for saccades. The row built below must keep the same order and count, or values
            // land under the wrong heading. The "Test" column holds KodBadania.
            głowaDaneKolumny.Add(new string[] { "NazwaSceny", "NazwaObszaru", "Test", "Temat", "Impuls", "Czas początkowy", "Czas końcowy",
            
            /*Mrugnięcia nie występują jeśli nie znamy prędkość od razu traktujemy pozycję oka jako fiksację*/
            "Liczba mrugnięć", "Częstotliwość mrugnięć", "Całkowity czas trwania mrugnięć", "Średni czas trwania mrugnięć", "Maksymalny czas mrugnięcia", "Minimalny czas mrugnięcia",
            
            /*Podstawowe istotne cechy jeśli chodzi o Fiksację*/
                "Liczba fiksacji", "Częstotliwość fiksacji", "Całkowity czas trwania fiksacji", "Średni czas trwania fiksacji", "Maksymalny czas trwania fiksacji", "Minimalny czas trwania fiksacji", 
            "Całkowite rozproszenie fiksacji", "Średnie rozproszenie fiksacji", "Maksymalne rozproszenie fiksacji", "Minimalne rozproszenie fiksacji",
            
            /*Podstawowe istotne cechy jeśli chodzi o Sakkady*/
            "Liczba sakkad", "Częstotliwość sakkad", "Całkowity czas trwania sakkad", "Średni czas trwania sakkad", "Maksymalny czas trwania sakkad", "Minimalny czas trwania sakkad", 
            "Całkowita amplituda sakkad", "Średnia amplituda sakkad", "Maksymalna amplituda sakkady", "Minimalna amplituda sakkady", "Całkowita prędkość sakkad", "Średnia prędkość sakkad", "Maksymalna prędkość sakkady", "Minimalna prędkość sakkady"
            , "Średnia latenacja sakkad"});

            // Rows follow the dictionary's enumeration order, not any sort by scene or area.
            foreach (var statystyka in statystyki.Values)
            {
                głowaDaneKolumny.Add(new string[] { statystyka.NazwaSceny.ToString(), statystyka.NazwaObszaru, statystyka.KodBadania, statystyka.Temat, statystyka.Impuls, statystyka.CzasPoczątkowy.ToString(), statystyka.CzasKońcowy.ToString(),
                                  
                    /*Mnigniecia*/
                                  statystyka.LiczbaMrugnięć.ToString(),  statystyka.CzęstotliwośćMrugnięć.ToString(),  statystyka.CałkowityCzasTrwaniaMrugnięć.ToString(), statystyka.ŚredniCzasTrwaniaMrugnięć.ToString(), statystyka.MaksymalnyCzasMrugnięcia.ToString(), statystyka.MinimalnyCzasMrugnięcia.ToString(),
                    /*Fiksacje*/
                                  statystyka.LiczbaFiksacji.ToString(),  statystyka.CzęstotliwośćFiksacji.ToString(),  statystyka.CałkowityCzasTrwaniaFiksacji.ToString(), statystyka.ŚredniCzasTrwaniaFiksacji.ToString(), statystyka.MaksymalnyCzasTrwaniaFiksacji.ToString(),
                                  statystyka.MinimalnyCzasTrwaniaFiksacji.ToString(),  statystyka.CałkowiteRozproszenieFiksacji.ToString(), statystyka.ŚrednieRozproszenieFiksacji.ToString(),  statystyka.MaksymalneRozproszenieFiksacji.ToString(),statystyka.MinimalneRozproszenieFiksacji.ToString(),
                    /*Sakkady*/
                                  statystyka.LiczbaSakkad.ToString(),  statystyka.CzęstotliwośćSakkad.ToString(), statystyka.CałkowityCzasTrwaniaSakkad.ToString(), statystyka.ŚredniCzasTrwaniaSakkad.ToString(), statystyka.MaksymalnyCzasTrwaniaSakkad.ToString(), statystyka.MinimalnyCzasTrwaniaSakkad.ToString(),
                                  statystyka.CałkowitaAmplitudaSakkad.ToString(),  statystyka.ŚredniaAmplitudaSakkad.ToString(), statystyka.MaksymalnaAmplitudaSakkady.ToString(), statystyka.MinimalnaAmplitudaSakkady.ToString(), statystyka.CałkowitaPrędkośćSakkad.ToString(),
                                  statystyka.ŚredniaPrędkośćSakkad.ToString(),  statystyka.MaksymalnaPrędkośćSakkady.ToString(), statystyka.MinimalnaPrędkośćSakkady.ToString(), statystyka.ŚredniaLatencjaSakkad.ToString() });
            }

            List<string[]> wszystkieKolumny = new List<string[]>();

            for (int i = 0; i < głowaDaneKolumny[0].Length; ++i)
            {
                List<string> kolumna = new List<string>();
                for (int j = 0; j < głowaDaneKolumny.Count; j++)
                    kolumna.Add(głowaDaneKolumny[j][i]);
                wszystkieKolumny.Add(kolumna.ToArray());
            }

            // The header is the first string array in the list, so it becomes the first line of
            // the file.
            List<string> wiersze = new List<string>();
            foreach (string[] pola in głowaDaneKolumny)
                wiersze.Add(string.Join(";", pola));

            try
            {
                // WriteAllLines replaces any existing file. Encoding.UTF8 puts a byte order mark
                // at the start.
                System.IO.File.WriteAllLines(ścieżkaPliku, wiersze.ToArray(), Encoding.UTF8);
                return true;
            }
            catch (Exception)
            {
                return false;
            }

        }

        /// <summary>
        /// Serializes all records as one StatystykaObszaru array rather than the dictionary, so the
        /// keys appear only through each record's own fields.
        /// </summary>
        public bool ZapisDoXML(string ścieżkaPliku)
        {
            // The serializer is built before the try, so an exception from its construction
            // reaches the caller instead of turning into false.
            XmlSerializer serializer = new XmlSerializer(typeof(StatystykaObszaru[]));
            try
            {
                // The using block closes the writer before true is returned, so the file is
                // complete when the caller sees success.
                using (StreamWriter output = new StreamWriter(ścieżkaPliku))
                {
                    serializer.Serialize(output, statystyki.Values.ToArray());
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// "F2" gives a fixed two decimals and no group separators. For example, 1234.567 becomes
        /// "1234.57", with the separator set by the current culture.
        /// </summary>
        private string doubleToString(double wartość)
        {
            return wartość.ToString("F2");
        }

        /// <summary>
        /// Uses the same column layout as ZapisDoCSV, but the labels carry units, fractional values
        /// are rounded to two decimals, and fields are joined by two tab characters.
        /// </summary>
        public bool ZapisDoTXT(string ścieżkaPliku)
        {
            List<string[]> głowaDaneKolumny = new List<string[]>();
            // The unit suffixes are only label text; nothing in this class converts any value to
            // match them.
            głowaDaneKolumny.Add(new string[] { "NazwaSceny", "NazwaObszaru", "Test", "Temat", "Impuls", "Czas początkowy [ms]", "Czas końcowy [ms]",
            
            /*Mrugnięcia nie występują jeśli nie znamy prędkość od razu traktujemy pozycję oka jako fiksację*/
            "Liczba mrugnięć [count]", "Częstotliwość mrugnięć [count/min]", "Całkowity czas trwania mrugnięć [ms]", "Średni czas trwania mrugnięć [ms]", "Maksymalny czas mrugnięcia [ms]", "Minimalny czas mrugnięcia [ms]",
            
            /*Podstawowe istotne cechy jeśli chodzi o Fiksację*/
                "Liczba fiksacji [count]", "Częstotliwość fiksacji [count/min]", "Całkowity czas trwania fiksacji [ms]", "Średni czas trwania fiksacji [ms]", "Maksymalny czas trwania fiksacji [ms]", "Minimalny czas trwania fiksacji [ms]", 
            "Całkowite rozproszenie fiksacji [px]", "Średnie rozproszenie fiksacji [px]", "Maksymalne rozproszenie fiksacji [px]", "Minimalne rozproszenie fiksacji [px]",
            
            /*Podstawowe istotne cechy jeśli chodzi o Sakkady*/
                "Liczba sakkad [count]", "Częstotliwość sakkad [count/min]", "Całkowity czas trwania sakkad [ms]", "Średni czas trwania sakkad [ms]", "Maksymalny czas trwania sakkad [ms]", "Minimalny czas trwania sakkad [ms]", 
            "Całkowita amplituda sakkad [°]", "Średnia amplituda sakkad [°]", "Maksymalna amplituda sakkady [°]", "Minimalna amplituda sakkady [°]", "Całkowita prędkość sakkad [°/s]", "Średnia prędkość sakkad [°/s]", "Maksymalna prędkość sakkady [°/s]", "Minimalna prędkość sakkady [°/s]"
            , "Średnia latenacja sakkad [ms]"});

            foreach (var statystyka in statystyki.Values)
            {
                // Counts stay as integer ToString output, while every other numeric field goes
                // through doubleToString. This keeps the column order identical to the header.
                głowaDaneKolumny.Add(new string[] { statystyka.NazwaSceny, statystyka.NazwaObszaru, statystyka.KodBadania, statystyka.Temat, statystyka.Impuls, doubleToString(statystyka.CzasPoczątkowy), doubleToString(statystyka.CzasKońcowy),
                                  
                    /*Mnigniecia*/
                                  statystyka.LiczbaMrugnięć.ToString(), doubleToString(statystyka.CzęstotliwośćMrugnięć), doubleToString(statystyka.CałkowityCzasTrwaniaMrugnięć),doubleToString(statystyka.ŚredniCzasTrwaniaMrugnięć),doubleToString(statystyka.MaksymalnyCzasMrugnięcia),doubleToString(statystyka.MinimalnyCzasMrugnięcia),
                    /*Fiksacje*/
                                  statystyka.LiczbaFiksacji.ToString(), doubleToString(statystyka.CzęstotliwośćFiksacji),doubleToString(statystyka.CałkowityCzasTrwaniaFiksacji), doubleToString(statystyka.ŚredniCzasTrwaniaFiksacji),doubleToString(statystyka.MaksymalnyCzasTrwaniaFiksacji),
                                  doubleToString(statystyka.MinimalnyCzasTrwaniaFiksacji), doubleToString(statystyka.CałkowiteRozproszenieFiksacji),doubleToString(statystyka.ŚrednieRozproszenieFiksacji), doubleToString(statystyka.MaksymalneRozproszenieFiksacji), doubleToString(statystyka.MinimalneRozproszenieFiksacji),
                    /*Sakkady*/
                                  statystyka.LiczbaSakkad.ToString(),doubleToString(statystyka.CzęstotliwośćSakkad), doubleToString(statystyka.CałkowityCzasTrwaniaSakkad),doubleToString(statystyka.ŚredniCzasTrwaniaSakkad),doubleToString(statystyka.MaksymalnyCzasTrwaniaSakkad),doubleToString(statystyka.MinimalnyCzasTrwaniaSakkad),
                                  doubleToString(statystyka.CałkowitaAmplitudaSakkad),doubleToString(statystyka.ŚredniaAmplitudaSakkad),doubleToString(statystyka.MaksymalnaAmplitudaSakkady),doubleToString(statystyka.MinimalnaAmplitudaSakkady),doubleToString(statystyka.CałkowitaPrędkośćSakkad),
                                  doubleToString(statystyka.ŚredniaPrędkośćSakkad),doubleToString(statystyka.MaksymalnaPrędkośćSakkady),doubleToString(statystyka.MinimalnaPrędkośćSakkady),doubleToString(statystyka.ŚredniaLatencjaSakkad)
                              });
            }

            List<string> wiersze = new List<string>();
            foreach (string[] pola in głowaDaneKolumny)
                wiersze.Add(string.Join("\t\t", pola));

            try
            {
                // As with the CSV writer, an existing file is overwritten and a UTF-8 byte order
                // mark is written.
                System.IO.File.WriteAllLines(ścieżkaPliku, wiersze.ToArray(), Encoding.UTF8);
                return true;
            }
            catch (Exception)
            {
                return false;
            }

        }
    }
}
