using BrivaRix.Geometry;

namespace BrivaRix.Eyetracking.GCAF.Model
{
	/// <summary>
	/// Konfiguracja metod zdarzeniowych sceny
	/// </summary>
	public class NazwyMetodZdarzeniowychSceny
	{
		/// <summary>
		/// Nazwa metody wywoływanej po załadowaniu sceny
		/// </summary>
		public string PoZmianieSceny { get; set; }
	}
}
