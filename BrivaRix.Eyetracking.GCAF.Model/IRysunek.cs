using System.Drawing;

namespace BrivaRix.Eyetracking.GCAF.Model
{
	/// <summary>
	/// Interfejs rysunku.
	/// </summary>
	public interface IRysunek : IElement
	{
		/// <summary>
		/// Pobiera obraz.
		/// </summary>
		Image Obraz
		{
			get;
		}

		/// <summary>
		/// Pobiera format obrazu.
		/// </summary>
		FormatObrazu FormatObrazu
		{
			get;
		}

		/// <summary>
		/// Pobiera informację, czy rysunek jest animacją.
		/// </summary>
		bool CzyAnimacja
		{
			// When this is false, the frame-related members below are not the way to select what
			// gets drawn.
			get;
		}

		/// <summary>
		/// Oblicza bieżącą ramkę animacji na podstawie bieżącego time tick.
		/// </summary>
		/// <param name="ticks">Bieżący time tick.</param>
		/// <returns>Indeks klatki animacji.</returns>
		int ObliczBieżącąRamkę(long ticks);

		/// <summary>
		/// Pobiera liczbę ramek.
		/// </summary>
		int LiczbaRamek
		{
			// ObliczBieżącąRamkę returns a frame index derived from the given ticks. BieżącaRamka
			// reports the frame selected by that calculation.
			get;
		}

		/// <summary>
		/// Pobiera bieżącą ramkę.
		/// </summary>
		int BieżącaRamka
		{
			get;
		}

		/// <summary>
		/// Pobiera kolor przezroczysty.
		/// </summary>
		Kolor KluczPrzezroczystości
		{
			// Pixels of this color are treated as transparent when the image is drawn.
			get;
		}
	}
}
