namespace BrivaRix.Eyetracking.GCAF.Model
{
    /// <summary>
    /// Typ animacji.
    /// </summary>
    public enum TypAnimacji
    {
        /// <summary>
        /// Brak animacji.
        /// </summary>
        Brak,
        /// <summary>
        /// Powiększanie.
        /// </summary>
        Powiększanie,
        /// <summary>
        /// Obroty w lewo.
        /// </summary>
        ObrotyWLewo,
        /// <summary>
        /// Obroty w prawo.
        /// </summary>
        ObrotyWPrawo,
        /// <summary>
        /// Kołysanie w poziomie.
        /// </summary>
        KołysanieWPoziomie,
        /// <summary>
        /// Kołysanie w pionie.
        /// </summary>
        KołyskanieWPionie
    }
}
