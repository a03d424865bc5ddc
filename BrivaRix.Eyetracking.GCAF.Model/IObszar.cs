namespace BrivaRix.Eyetracking.GCAF.Model
{
	/// <summary>
	/// Interfejs obszaru.
	/// </summary>
	public interface IObszar : IElement
	{
        /// <summary>
        /// Sygnalizuje zakończenie odtwarzania dźwięku.
        /// </summary>
        void SygnalizujZakończenieOdtwarzaniaDźwięku();
	}
}
