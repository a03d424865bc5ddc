namespace BrivaRix.Eyetracking.GCAF.Model
{
	/// <summary>
	/// Warunek zakończenia reakcji.
	/// </summary>
	public enum WarunekZakończeniaReakcji
	{
        /// <summary>
        /// Wyjście z obszaru.
        /// </summary>
		WyjścieZObszaru,
        /// <summary>
        /// Zakończenie odtwarzania dźwięku.
        /// </summary>
		ZakończenieOdtwarzaniaDźwięku,
        /// <summary>
        /// Upłynięcie czasu.
        /// </summary>
        UpłynięcieCzasu
	}
}
