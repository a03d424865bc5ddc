namespace BrivaRix.Eyetracking.GCAF.Model
{
	/// <summary>
	/// Konfiguracja metod zdarzeniowych obszaru
	/// </summary>
	public class NazwyMetodZdarzeniowychObszaru
	{
		/// <summary>
		/// Nazwa metody wywoływanej po aktywacji
		/// </summary>
		public string PoAktywacji { get; set; }
		/// <summary>
		/// Nazwa metody wywoływanej po rozpoczęciu reakcji
		/// </summary>
		public string PoRozpoczęciuReakcji { get; set; }
		/// <summary>
		/// Nazwa metody wywoływanej po zakończeniu reakcji
		/// </summary>
		public string PoZakończeniuReakcji { get; set; }
		/// <summary>
		/// Nazwa metody wywoływanej po powrocie do stanu normalnego
		/// </summary>
		public string PoPowrocieDoStanuNormalnego { get; set; }
		/// <summary>
		/// Nazwa metody wywoływanej po każdej zmianie stanu
		/// </summary>
		public string PoZmianieStanu { get; set; }
	}
}
