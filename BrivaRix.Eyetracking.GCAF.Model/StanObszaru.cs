namespace BrivaRix.Eyetracking.GCAF.Model
{
    /// <summary>
    /// Stan obszaru.
    /// </summary>
    public enum StanObszaru
    {
        /// <summary>
        /// Nieaktywny.
        /// </summary>
        Nieaktywny,
        /// <summary>
        /// Aktywny.
        /// </summary>
        Aktywny,
        /// <summary>
        /// Reakcja.
        /// </summary>
        Reakcja,
        /// <summary>
        /// Przedłużona akcja po reakcji.
        /// </summary>
        PrzedłużonaAkcjaPoReakcji
    }
}
