namespace BrivaRix.Eyetracking.GCAF.Model
{
    /// <summary>Ogólne ustawienia jednego ekranu badania.</summary>
    public struct UstawieniaEkranu
    {
        /// <summary>Kod charakterystyczny dla badania z obserwowanego ekranu.</summary>
        public string KodBadania;

        /// <summary>Unikalna nazwa obserwowanego ekranu.</summary>
        public string NazwaEkranu;       
        
        /// <summary>Ścieżka i nazwa pliku konfiguracyjnego.</summary>
        public string NazwaPlikuXml;

        /// <summary>Domyślny język GIML dla tego pliku konfiguracyjnego.</summary>
        public GIML.KodJęzyka DomyślnyJęzykGiml;

        /// <summary>Określa, co ile milisekund prezentowane są klatki obrazu.</summary>
        public int OkresPróbkowaniaMs;

        /// <summary>Czas w milisekundach od aktywacji obszaru do reakcji.</summary>
        public decimal CzasOdAktywacjiDoReakcjiMs;        

        /// <summary>Jeśli true, w czasie trwania eksperymentu pokazywana jest zawartość sceny.</summary>
        public bool PokażZawartośćSceny;

        /// <summary>Jeśli true, w czasie trwania eksperymentu narysowany zostanie pasek powiadamiający o wykonywaniu się eksperymentu.</summary>
        public bool PokażPasekAktywacji;
        /// <summary>Kolor paska informującego, że eksperyment jest aktywny.</summary>
        public KolorRGB KolorPaskaAktywacji;


        /// <summary>Ustawia czy aplikacja będzie wyświetlać w osobnym oknie informacje techniczne przydatne przy debugowaniu.</summary>
        public bool PokażInformacjeDebugowania;

        /// <summary>Określa, czy do obliczeń ma być użyta współrzędna lewego, prawego czy średniej współrzędnych pojnktu wzroku.</summary>
        /// <remarks><para>Jeśli równa 0: obiekty ekranu badania używają współrzędnej lewego oka do wykrywania położenia kursora.</para>
        /// <para>Jeśli równa 1: obiekty ekranu badania używają współrzędnej prawego oka do wykrywania położenia kursora.</para> 
        /// <para>Dla wartości >=2 obiekty ekranu badania używają współrzędnej obu (lub pojedynczego jeśli dostępne jest wykrywanie tylko jednego oka) oczu do wykrywania położenia kursora.</para></remarks>
        public int UżyjPołożeniaOka;

        /// <summary>Jeśli true, scena jest częściowo przezroczysta.</summary>
        public bool UżywajPrzezroczystości;

        /// <summary>Jeśli true kursor jest chowany.</summary>
        public bool UkryjKursor;

        /// <summary>Jeśli true, aktualną pozycję punktu wzroku na formularzu badania będzie reprezentował wirtualny kursor.</summary>
        public bool PokażPunktWzroku;

        /// <summary>Włącza rejestrowanie pozycji oka w czasie trwania eksperymentu.</summary>       
        public bool RejestrujPozycjeOka;

        /// <summary>Włącza generowanie dodatkowych zdarzeń w celu wyznaczenia obszarów będących pod uwagą gracza.</summary>       
        public bool AnalizaUwagi;

        /// <summary>Jeśli true, zawartość sceny będzie odpowiednio skalowana do rozmiaru ekranu monitora.</summary>
        public bool SkalujEkranDoRozmiaruMonitora;

        /// <summary>Określa, czy odtwarzanie dźwięków powiązanych z obszarami jest uruchomione.</summary>
        public bool DźwiękWłączony;

        /// <summary>Definiuje rodzaj dodatkowego komunikatu od uruchamianego ekranu badania do serwera ET.</summary>
        public RodzajKomunikatówWysyłanychDoSerweraET RodzajKomunikatówWysyłanychDoSerweraET;

        /// <summary>Zawiera opcjonalną nazwę katalogu, do którego tworzony ekran zapisuje zrzuty ekranu.</summary>
        public string KatalogNaZrzutyEkranu;

        /// <summary>Jeśli true, wykonywane zrzuty ekranu są zapisywane do pliku wideo.</summary>
        public bool RejestracjaEkranuNaFilmie;

        /// <summary>Sciezka do nagrywanego filmu.</summary>
        public string ŚciezkaNagrywanegoFilmu;

        /// <summary>Kod kodeka nagrywanego filmu.</summary>
        public string KodKodekuNagrywanegoFilmu;

        /// <summary>Określa, co którą klatkę ekranu rejestrować na filmie.</summary>
        public int CoKtórąKlatkęEkranuRejestrowaćNaFilmie;
    }
}
