namespace BrivaRix.Eyetracking.GCAF.Model
{
	/// <summary>
	/// Parametry wspólne dla wszystkich obszarów eksperymentu.
	/// </summary>
	public class ParametryEksperymentu
	{
		/// <summary>
		/// Czas od aktywacji obszaru do reakcji w ticks.
		/// </summary>
		public long CzasOdAktywacjiDoReakcjiTicks { get; private set; }

		public ParametryEksperymentu(long czasOdAktywacjiDoReakcjiTicks)
		{
			CzasOdAktywacjiDoReakcjiTicks = czasOdAktywacjiDoReakcjiTicks;
		}
	}
}
