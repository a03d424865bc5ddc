namespace BrivaRix.Eyetracking.GCAF.Model
{
	/// <summary>
	/// Czcionka napisu.
	/// </summary>
	public class Czcionka
	{
		public string Nazwa { get; set; }
		public int Rozmiar { get; set; }
		public string Styl { get; set; }
		public Wartość<Kolor> Kolor { get; set; }
	}

	/// <summary>
	/// Napis wyświetlany przez obszar.
	/// </summary>
	public class Napis
	{
		public Wartość<string> Tekst { get; set; }
		public Czcionka Czcionka { get; set; }

		/// <summary>
		/// Czy napis nie ma tekstu.
		/// </summary>
		public bool CzyPusty
		{
			get { return Tekst == null || Tekst.CzyPusty; }
		}
	}
}
