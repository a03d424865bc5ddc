using System;
using BrivaRix.Geometry;

namespace BrivaRix.Eyetracking.GCAF.Model
{
	/// <summary>
	/// Obszar odtwarzający tylko dźwięki
	/// </summary>
	public class Odtwarzacz : ObszarBazowy
	{
		#region Właściwości obiektu
		/// <summary>
		/// Ścieżka do odtwarzanego pliku audio
		/// </summary>
		public string Ścieżka { get; private set; }
		/// <summary>
		/// Flaga automatycznego odtwarzania po załadowaniu sceny
		/// </summary>
		public bool CzyAutomatycznieOdtwarzać { get; private set; }
		/// <summary>
		/// Flaga wyłączenia po skończeniu odtwarzania
		/// </summary>
		public bool WyłączPoZakończeniuOdtwarzania { get; private set; }
		/// <summary>
		/// Liczba powtórzeń odtwarzania (0 - bez zapętlania, -1 - nieskończone zapętlanie)
		/// </summary>
		public int LiczbaPowtórzeń { get; private set; }
		/// <summary>
		/// Poziom głośności: 0 - 100
		/// </summary>
		public float Głośność { get; private set; }
		#endregion
		#region Konstruktor
		/// <summary>
		/// Konstruktor obszaru
		/// </summary>
		public Odtwarzacz(string nazwaObszaru, KształtProstokąta kształt, string ścieżka, bool czyAutomatycznieOdtwarzać, bool wyłączPoZakończeniuOdtwarzania, int liczbaPowtórzeń, float głośność,
			ParametryEksperymentu parametry, Double opóźnienieWłączeniaMs, Double opóźnienieZaprogramowanegoWyłączeniaMs)
			: base(nazwaObszaru, kształt, parametry, opóźnienieWłączeniaMs, opóźnienieZaprogramowanegoWyłączeniaMs)
		{
			// Values are stored as given. The documented ranges for LiczbaPowtórzeń (0 means no
			// looping, -1 means endless looping) and for Głośność (0 to 100) are not checked here,
			// so callers must keep to them. Only the base class uses the shape and delays.
			this.Ścieżka = ścieżka;
			this.CzyAutomatycznieOdtwarzać = czyAutomatycznieOdtwarzać;
			this.WyłączPoZakończeniuOdtwarzania = wyłączPoZakończeniuOdtwarzania;
			this.LiczbaPowtórzeń = liczbaPowtórzeń;
			this.Głośność = głośność;
		}
		/// <summary>
		/// Kopia odtwarzacza z własnym kształtem i stanem włączenia
		/// </summary>
		public Odtwarzacz Klonuj()
		{
			return new Odtwarzacz(nazwaObszaru, (KształtProstokąta)kształt.Klonuj(), Ścieżka, CzyAutomatycznieOdtwarzać, WyłączPoZakończeniuOdtwarzania, LiczbaPowtórzeń, Głośność,
				parametry, Stałe.Ticks2Milisekundy(opóźnienieWłączeniaTicks), Stałe.Ticks2Milisekundy(opóźnienieZaprogramowanegoWyłączeniaTicks))
			{
				Włączony = CzyWłączonyLubWłączany,
				ResetujPoWłączeniu = ResetujPoWłączeniu
			};
		}
		#endregion
	}
}
