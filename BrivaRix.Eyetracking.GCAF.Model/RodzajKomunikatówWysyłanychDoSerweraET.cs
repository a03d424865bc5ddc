namespace BrivaRix.Eyetracking.GCAF.Model
{
    ///<summary>Wskazuje dodatkowe informacje jakie kompilowany ekran ma wysyłać do serwera eyetrackera w celu np. zbierania zrzutów ekranu w czasie.</summary>
    public enum RodzajKomunikatówWysyłanychDoSerweraET
    {
        /// <summary>Brak dodatkowych informacji.</summary>
        Brak = 0,
        /// <summary>Kompilator ma dodać w komunikacie opis ekranu.</summary>
        Opis = 1,
        /// <summary>Kompilator ma dodać w komunikacie informację, że ekran ma dostarczać serwerowi zrzuty ekranu w czasie.</summary>
        ZrzutyEkranu = 2,
        /// <summary>Kompilator ma dodać w komunikacie informację znaczniki GIML pozwalające śledzić kod przebiegu eksperymentu.</summary>
        ZnacznikiGIML = 3
    }
}
