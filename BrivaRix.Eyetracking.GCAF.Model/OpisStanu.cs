using BrivaRix.Geometry;

namespace BrivaRix.Eyetracking.GCAF.Model
{
	/// <summary>
	/// Opis zachowania obszaru w jednym stanie (nieaktywnym, aktywacji lub reakcji).
	/// </summary>
	public class OpisStanu
	{
		public TypAkcji TypAkcji { get; set; }
		public int GrubośćRamki { get; set; }
		public Kolor KolorRamki { get; set; } = Kolor.Przezroczysty;
		public Wartość<string> NazwaDocelowejSceny { get; set; }
		public Wartość<string> NazwaRysunku { get; set; }
		public Wartość<string> NazwaDźwięku { get; set; }
		/// <summary>
		/// Kolejne przesunięcia reakcji Przesunięcie.
		/// </summary>
		public Point[] Ścieżka { get; set; }
		/// <summary>
		/// Szybkość przesunięcia w pikselach na sekundę.
		/// </summary>
		public int Szybkość { get; set; }
		public Animacja Animacja { get; set; } = new Animacja(TypAnimacji.Brak, 0, 0);
		public string Znacznik { get; set; }
		public string ZnacznikOpóźniony { get; set; }
		public int OpóźnienieZnacznikaOpóźnionego { get; set; }
		public Napis Napis { get; set; }
		public bool WyłączPoZakończeniu { get; set; }
		public string[] NazwyObszarówWłączanychPoRozpoczęciu { get; set; }
		public string[] NazwyObszarówWyłączanychPoRozpoczęciu { get; set; }
		public string[] NazwyObszarówWłączanychPoZakończeniu { get; set; }
		public string[] NazwyObszarówWyłączanychPoZakończeniu { get; set; }
		/// <summary>
		/// Czy obszar jest w tym stanie.
		/// </summary>
		public bool Aktywna { get; set; }

		/// <summary>
		/// Kopia opisu z własną animacją.
		/// </summary>
		public OpisStanu Klonuj()
		{
			OpisStanu kopia = (OpisStanu)MemberwiseClone();
			kopia.Animacja = Animacja.Klonuj();
			return kopia;
		}
	}
}
