using System.Collections;
using System.Collections.Generic;
using BrivaRix.Geometry;

namespace BrivaRix.Eyetracking.GCAF.Model
{
	/// <summary>
	/// Sceny.
	/// </summary>
	/// <remarks>Zbiór obiektów klasy Scena dostępnych po nazwie.</remarks>
	public class Sceny : IEnumerable
	{
		/// <summary>
		/// Nazwa sceny pauzy.
		/// </summary>
		public string NazwaScenyPauzy;

		/// <summary>
		/// Nazwa sceny domyślnej.
		/// </summary>
		public string NazwaScenyDomyślnej;

		/// <summary>
		/// Rozmiar podstawowy ekranu definicji ze zdefiniowanymi współrzędnymi dla obszarów.
		/// </summary>
		public Size OryginalnyRozmiarEkranu;

		/// <summary>
		/// Pobiera liczbę scen.
		/// </summary>
		public int Count
		{
			get
			{
				return this.sceny.Count;
			}
		}

		/// <summary>
		/// Pobiera wybraną scenę.
		/// </summary>
		/// <param name="nazwa">Nazwa sceny.</param>
		/// <returns>Wybrana scena.</returns>
		/// <exception cref="GCAFException">Gdy nie istnieje scena o podanej nazwie.</exception>
		public Scena this[string nazwa]
		{
			get
			{
				if (!this.sceny.ContainsKey(nazwa))
				{
					// A missing name throws GCAFException instead of KeyNotFoundException, and the
					// message carries the requested name.
					throw new GCAFException("Nie istnieje scena o nazwie " + nazwa.ToString());
				}
				return this.sceny[nazwa];
			}
		}

		/// <summary>
		/// Dodaj scenę.
		/// </summary>
		/// <param name="nazwaNowejSceny">Nazwa nowej sceny.</param>
		/// <param name="nowaScena">Nowa scena.</param>
		public void Dodaj(string nazwaNowejSceny, Scena nowaScena)
		{
			// The key passed here does not have to match nowaScena.Nazwa. A duplicate key throws
			// ArgumentException.
			this.sceny.Add(nazwaNowejSceny, nowaScena);
		}

		/// <summary>
		/// Zwraca enumerator.
		/// </summary>
		/// <returns>Enumerator.</returns>
		public IEnumerator GetEnumerator()
		{
			// Enumeration yields KeyValuePair<string, Scena> items, not Scena objects, in
			// dictionary order.
			return this.sceny.GetEnumerator();
		}

		private Dictionary<string, Scena> sceny = new Dictionary<string,Scena>();
	}
}
