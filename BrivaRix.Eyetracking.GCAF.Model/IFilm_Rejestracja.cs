using System.Drawing;

namespace BrivaRix.Eyetracking.GCAF.Model
{
	/// <summary>
	/// Interfejs akcji odpowiadającej za stworzenie filmu.
	/// </summary>
	public interface IFilm_Rejestracja
	{
		/// <summary>
		/// Rozpoczyna zapis filmu.
		/// </summary>
		void Rozpocznij();

		/// <summary>
		/// Dodaje klatkę do filmu.
		/// </summary>
		/// <param name="obraz">Obraz.</param>
		void DodajKlatkę(Bitmap obraz);

		/// <summary>
		/// Kończy zapis filmu.
		/// </summary>
		void Zatrzymaj();
	}
}
