using System.Drawing;

namespace BrivaRix.Eyetracking.GCAF.Model
{
	/// <summary>
	/// Kolor o nazwie jednego ze znanych kolorów System.Drawing.
	/// </summary>
	public class Kolor
	{
		public static readonly Kolor Przezroczysty = new Kolor("Transparent");
		public static readonly Kolor Czarny = new Kolor("Black");
		public static readonly Kolor DomyślnyKluczPrzezroczystości = new Kolor("Fuchsia");

		/// <summary>
		/// Nazwa koloru; nazwa znanego koloru ma swoją zwykłą pisownię, także gdy podano ją małymi literami.
		/// </summary>
		public string NazwaKoloru { get; private set; }

		public Kolor(string nazwa)
		{
			Color kolor = Color.FromName(nazwa);
			NazwaKoloru = kolor.IsKnownColor ? kolor.Name : nazwa;
		}
	}
}
