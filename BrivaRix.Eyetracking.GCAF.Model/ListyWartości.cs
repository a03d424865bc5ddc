using System;
using System.Collections.Generic;
using QuariLix.Collections;

namespace BrivaRix.Eyetracking.GCAF.Model
{
	/// <summary>
	/// Lista wartości GIML: losuje kolejne elementy i pamięta bieżący, czytany przez wartości "%nazwa%".
	/// </summary>
	public class ListaWartości<T>
	{
		private RandomList<T> lista;

		public string Nazwa { get; private set; }

		/// <summary>
		/// Bieżący element; pierwszy jest losowany przy tworzeniu listy.
		/// </summary>
		public T BieżącaWartość { get; private set; }

		public ListaWartości(string nazwa, T[] wartości, DrawingType typLosowania, int? wskazanyIndeks, int? ziarno)
		{
			Nazwa = nazwa;
			lista = new RandomList<T>(wartości, typLosowania, ziarno) { SelectedIndex = wskazanyIndeks };
			Przełącz();
		}

		/// <summary>
		/// Losuje następny element; false, gdy nie ma już elementów do wylosowania.
		/// </summary>
		public bool Przełącz()
		{
			try
			{
				BieżącaWartość = lista.GetNextElement();
				return true;
			}
			catch (AllValuesAleadyDrawnException)
			{
				return false;
			}
		}
	}

	/// <summary>
	/// Listy wartości pliku GIML według typu elementów; nazwy list nie zależą od wielkości liter.
	/// </summary>
	public class ListyWartości
	{
		public Dictionary<string, ListaWartości<int>> ListyLiczbCałkowitych = new Dictionary<string, ListaWartości<int>>(StringComparer.OrdinalIgnoreCase);
		public Dictionary<string, ListaWartości<double>> ListyLiczbRzeczywistych = new Dictionary<string, ListaWartości<double>>(StringComparer.OrdinalIgnoreCase);
		public Dictionary<string, ListaWartości<string>> ListyŁańcuchów = new Dictionary<string, ListaWartości<string>>(StringComparer.OrdinalIgnoreCase);
		public Dictionary<string, ListaWartości<Kolor>> ListyKolorów = new Dictionary<string, ListaWartości<Kolor>>(StringComparer.OrdinalIgnoreCase);

		public void Czyść()
		{
			ListyLiczbCałkowitych.Clear();
			ListyLiczbRzeczywistych.Clear();
			ListyŁańcuchów.Clear();
			ListyKolorów.Clear();
		}

		public bool CzyZawieraListę(string nazwa)
		{
			return Przełącz(ListyLiczbCałkowitych, nazwa, false) != null || Przełącz(ListyLiczbRzeczywistych, nazwa, false) != null
				|| Przełącz(ListyŁańcuchów, nazwa, false) != null || Przełącz(ListyKolorów, nazwa, false) != null;
		}

		/// <summary>
		/// Przełącza wskazane listy na następne elementy; false, gdy któraś z nich się skończyła.
		/// </summary>
		public bool PrzełączWartościWeWskazanychListach(string[] nazwyList)
		{
			if (nazwyList == null) return true;
			bool wszystkiePrzełączone = true;
			foreach (string nazwa in nazwyList)
			{
				bool? przełączona = Przełącz(ListyLiczbCałkowitych, nazwa, true) ?? Przełącz(ListyLiczbRzeczywistych, nazwa, true)
					?? Przełącz(ListyŁańcuchów, nazwa, true) ?? Przełącz(ListyKolorów, nazwa, true);
				if (przełączona == null) throw new GCAFException("Nie zdefiniowano listy o nazwie '" + nazwa + "'");
				wszystkiePrzełączone &= przełączona.Value;
			}
			return wszystkiePrzełączone;
		}

		/// <summary>
		/// Null, gdy listy nie ma w słowniku; w przeciwnym razie true lub wynik przełączenia.
		/// </summary>
		private static bool? Przełącz<T>(Dictionary<string, ListaWartości<T>> listy, string nazwa, bool przełącz)
		{
			ListaWartości<T> lista;
			if (!listy.TryGetValue(nazwa, out lista)) return null;
			return !przełącz || lista.Przełącz();
		}
	}
}
