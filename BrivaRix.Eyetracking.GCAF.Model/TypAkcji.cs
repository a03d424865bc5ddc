namespace BrivaRix.Eyetracking.GCAF.Model
{
    /// <summary>
    /// Typ akcji podejmowanych przez obszar.
    /// </summary>
    public enum TypAkcji
    {
        /// <summary>
        /// Brak akcji.
        /// </summary>
        Brak,
        /// <summary>
        /// Wyświetlenie ramki.
        /// </summary>
        Ramka,
        /// <summary>
        /// Przejście do sceny.
        /// </summary>
        PrzejścieDoSceny,
        /// <summary>
        /// Przesunięcie.
        /// </summary>
        Przesunięcie,
        /// <summary>
        /// Zresetuj stan obszaru.
        /// </summary>
        ResetujObszar,
        /// <summary>
        /// Zresetuj scenę.
        /// </summary>
        ResetujScenę
    }
}
