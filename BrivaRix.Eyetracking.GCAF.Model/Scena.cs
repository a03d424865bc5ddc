using System;
using System.Collections.Generic;
using System.Linq;
using BrivaRix.Core;
using BrivaRix.Geometry;

namespace BrivaRix.Eyetracking.GCAF.Model
{
	/// <summary>
	/// Definicja sceny.
	/// </summary>
	public class Scena
	{
		/// <summary>
		/// Areas are keyed by their Nazwa, so DodajObszar throws ArgumentException when an area
		/// with the same name is already present.
		/// </summary>
		private Dictionary<string, ObszarBazowy> obszary = new Dictionary<string, ObszarBazowy>();
		/// <summary>
		/// Each key maps to exactly one area. A second area with the same KlawiszReakcji makes
		/// Dictionary.Add throw in DodajObszar.
		/// </summary>
		private Dictionary<char, Obszar> klawiszeReakcji = new Dictionary<char, Obszar>();
		/// <summary>
		/// These two lists record whether each area was enabled when it was added. ResetujObszary
		/// restores that state, so a later change to Włączony does not alter what a reset brings
		/// back.
		/// </summary>
		private List<string> obszaryWłączanePrzyResetowaniuSceny = new List<string>();
		private List<string> obszaryWyłączanePrzyResetowaniuSceny = new List<string>();

		/// <summary>
		/// Konstruktor domyślnie inicjalizuje pola obiektu.
		/// </summary>
		public Scena(string nazwa, NazwyMetodZdarzeniowychSceny nazwyMetodZdarzeniowychSceny)
		{
			this.Nazwa = nazwa;
			this.KolorTła = Kolor.Przezroczysty;
			this.NazwaRysunkuTła = null;
			this.NazwaDźwiękuTła = null;
			this.StopieńZaczernienia = 0;
			this.KolorZaczernienia = Kolor.Czarny;
			this.NazwyMetodZdarzeniowychSceny = nazwyMetodZdarzeniowychSceny;
			this.Latarka = false;
			this.PromieńLatarki = 150;
			this.NazwyListPrzełączanePrzyWejściu = null;
			this.NazwaObszaruWłączanegoPoZakończeniuListy = null;
			this.ResetujPoWejściu = false;
		}

		/// <summary>
		/// Konstruktor tworzący scenę na podstawie innej sceny (scena wzorcowa).
		/// </summary>
		public Scena(string nazwa, Scena scenaWzorcowa)
		{
			this.Nazwa = nazwa;
			this.KolorTła = scenaWzorcowa.KolorTła;
			this.NazwaRysunkuTła = scenaWzorcowa.NazwaRysunkuTła;
			this.NazwaDźwiękuTła = scenaWzorcowa.NazwaDźwiękuTła;
			this.StopieńZaczernienia = scenaWzorcowa.StopieńZaczernienia;
			this.KolorZaczernienia = scenaWzorcowa.KolorZaczernienia;
			this.NazwyMetodZdarzeniowychSceny = scenaWzorcowa.NazwyMetodZdarzeniowychSceny;
			this.BlokowanieObszarówPrzyZaczernieniu = scenaWzorcowa.BlokowanieObszarówPrzyZaczernieniu;
			this.ListaObszarówDoWyłączenia = scenaWzorcowa.ListaObszarówDoWyłączenia;
			this.NazwaObszaruWłączanegoPoWyłączeniuWszystkichObszarów = scenaWzorcowa.NazwaObszaruWłączanegoPoWyłączeniuWszystkichObszarów;
			this.Latarka = scenaWzorcowa.Latarka;
			this.PromieńLatarki = scenaWzorcowa.PromieńLatarki;
			this.NazwyListPrzełączanePrzyWejściu = scenaWzorcowa.NazwyListPrzełączanePrzyWejściu;
			this.NazwaObszaruWłączanegoPoZakończeniuListy = scenaWzorcowa.NazwaObszaruWłączanegoPoZakończeniuListy;
			this.ResetujPoWejściu = scenaWzorcowa.ResetujPoWejściu;
			// Each area and player is cloned, while array properties such as
			// NazwyListPrzełączanePrzyWejściu keep referring to the template's array instance.
			foreach (ObszarBazowy obszar in scenaWzorcowa.Obszary.Values)
			{
				if (obszar is Obszar)
					this.DodajObszar(((Obszar)obszar).Klonuj());
				else
					this.DodajObszar(((Odtwarzacz)obszar).Klonuj());
			}
		}

		/// <summary>
		/// Tworzy nową scenę na podstawie sceny wzorcowej.
		/// </summary>
		/// <param name="nazwa">Nazwa nowej sceny.</param>
		/// <param name="scenaWzorcowa">Scena wzorcowa.</param>
		/// <returns>Nowa scena.</returns>
		public Scena Klonuj(string nazwa, Scena scenaWzorcowa)
		{
			return new Scena(nazwa, scenaWzorcowa);
		}

		/// <summary>
		/// Pobiera nazwę sceny.
		/// </summary>
		public string Nazwa
		{
			get;
			private set;
		}

		/// <summary>
		/// Pobiera lub ustawia kolor tła sceny.
		/// </summary>
		public Kolor KolorTła
		{
			get;
			set;
		}

		/// <summary>
		/// Pobiera lub ustawia nazwę rysunku tła sceny.
		/// </summary>
		public string NazwaRysunkuTła
		{
			get;
			set;
		}

		/// <summary>
		/// Pobiera lub ustawia nazwę dźwięku tła sceny.
		/// </summary>
		public string NazwaDźwiękuTła
		{
			get;
			set;
		}

		/// <summary>
		/// Pobiera lub ustawia stopień zaczernienia w procentach.
		/// </summary>
		/// <remarks>Wartość od 0 do 100.</remarks>
		public byte StopieńZaczernienia
		{
			get;
			set;
		}

		/// <summary>
		/// Pobiera lub ustawia kolor zaczernienia.
		/// </summary>
		/// <remarks>Domyślnie czarny.</remarks>
		public Kolor KolorZaczernienia
		{
			get;
			set;
		}

		/// <summary>
		/// Pobiera lub ustawia flagę blokowania obszarów przy aktywnym zaczernieniu.
		/// </summary>
		public bool BlokowanieObszarówPrzyZaczernieniu
		{
			get;
			set;
		}

		/// <summary>
		/// Pobiera lub ustawia flagę, czy obszary mają być resetowane przy wejściu do sceny.
		/// </summary>
		/// <remarks>Resetowanie obszarów jest domyślnie wyłączone.</remarks>
		public bool ResetujPoWejściu
		{
			get;
			set;
		}

		/// <summary>
		/// Pobiera lub ustawia listę nazw obszarów sprawdzanych przy ustalaniu, czy wszystkie obszary są wyłączone.
		/// </summary>
		/// <remarks>Jeśli lista nie jest ustawiona, sprawdzane są wszystkie obszary sceny.</remarks>
		public string[] ListaObszarówDoWyłączenia
		{
			get;
			set;
		}

		/// <summary>
		/// Pobiera lub ustawia nazwę obszaru włączanego po wyłączeniu wszystkich obszarów.
		/// </summary>
		public string NazwaObszaruWłączanegoPoWyłączeniuWszystkichObszarów
		{
			get;
			set;
		}

		/// <summary>
		/// Pobiera lub ustawia flagę, czy używać latarki w tej scenie.
		/// </summary>
		public bool Latarka
		{
			get;
			set;
		}

		/// <summary>
		/// Pobiera lub ustawia promień latarki w pikselach w rozdzielczości oryginalnej.
		/// </summary>
		public int PromieńLatarki
		{
			get;
			set;
		}

		/// <summary>
		/// Pobiera lub ustawia nazwy list przełączanych przy wejściu do sceny.
		/// </summary>
		public string[] NazwyListPrzełączanePrzyWejściu
		{
			get;
			set;
		}

		/// <summary>
		/// Pobiera lub ustawia nazwę obszaru włączanego po zakończeniu listy.
		/// </summary>
		public string NazwaObszaruWłączanegoPoZakończeniuListy
		{
			get;
			set;
		}

		/// <summary>
		/// Pobiera obiekt przechowujący nazwy metod zdarzeniowych w obrębie sceny.
		/// </summary>
		public NazwyMetodZdarzeniowychSceny NazwyMetodZdarzeniowychSceny
		{
			get;
			private set;
		}

		/// <summary>
		/// Pobiera informację, czy zaczernienie jest aktywne.
		/// </summary>
		public bool CzyZaczernienieJestAktywne
		{
			get
			{
				// With a zero degree no area can darken the scene, so the scan over areas is
				// skipped.
				if (this.StopieńZaczernienia > 0)
				{
					// Only Obszar areas can darken the scene; players are skipped.
					foreach (Obszar obszar in this.obszary.Values.OfType<Obszar>())
					{
						if (obszar.MożeAktywowaćZaczernienie)
						{
							// Only areas allowed to trigger darkening count, and only while they
							// react or run the extended post-reaction action.
							if (obszar.Stan == StanObszaru.Reakcja || obszar.Stan == StanObszaru.PrzedłużonaAkcjaPoReakcji)
							{
								return true;
							}
						}
					}
					return false;
				}
				else
				{
					// jeśli zaczernienie jest zerowe, to wystarczy nam jedno sprawdzenie aby upewnić się, że w żadnym przypadku zaczernienia nie będzie
					return false;
				}
			}
		}

		/// <summary>
		/// Pobiera informację, czy zaczernienie jest aktywne i blokuje obszary.
		/// </summary>
		public bool CzyBlokadaObszarówJestAktywna
		{
			get
			{
				return this.CzyZaczernienieJestAktywne && this.BlokowanieObszarówPrzyZaczernieniu;
			}
		}

		/// <summary>
		/// Pobiera słownik obszarów sceny.
		/// </summary>
		/// <remarks>Każdy element słownika to nazwa obszaru i odpowiedni do niego obiekt obszaru.</remarks>
		public Dictionary<string, ObszarBazowy> Obszary
		{
			get
			{
				return this.obszary;
			}
		}

		/// <summary>
		/// Pobiera informację, czy wszystkie obszary wyłączane są wyłączone.
		/// </summary>
		public bool CzyWszystkieObszaryWyłączone
		{
			get
			{
				// A null list means every area of the scene is checked. An empty array checks
				// nothing, so the result is true.
				if (this.ListaObszarówDoWyłączenia == null)
				{
					foreach (ObszarBazowy obszar in this.obszary.Values)
					{
						if (obszar.CzyWłączonyLubWłączany)
						{
							return false;
						}
					}
				}
				else
				{
					foreach (string obszar in this.ListaObszarówDoWyłączenia)
					{
						// An unknown name in ListaObszarówDoWyłączenia throws KeyNotFoundException
						// from the indexer.
						ObszarBazowy obszarBazowy = this.obszary[obszar];
						if (obszarBazowy.CzyWłączonyLubWłączany)
						{
							return false;
						}
					}
				}
				return true;
			}
		}

		/// <summary>
		/// Dodaje obszar do sceny.
		/// </summary>
		/// <param name="nowyObszar">Nowy obszar.</param>
		public void DodajObszar(ObszarBazowy nowyObszar)
		{
			// The name is added first, so a duplicate throws before the reset lists or the key map
			// change.
			this.obszary.Add(nowyObszar.Nazwa, nowyObszar);
			// The area's current state decides which reset list receives its name. A name is added
			// to a list at most once.
			if (nowyObszar.CzyWłączonyLubWłączany)
			{
				if (!this.obszaryWłączanePrzyResetowaniuSceny.Contains(nowyObszar.Nazwa))
				{
					this.obszaryWłączanePrzyResetowaniuSceny.Add(nowyObszar.Nazwa);
				}
			}
			if (!nowyObszar.CzyWłączonyLubWłączany)
			{
				if (!this.obszaryWyłączanePrzyResetowaniuSceny.Contains(nowyObszar.Nazwa))
				{
					this.obszaryWyłączanePrzyResetowaniuSceny.Add(nowyObszar.Nazwa);
				}
			}
			if (nowyObszar is Obszar)
			{
				Obszar obszar = (Obszar)nowyObszar;
				if (obszar.KlawiszReakcji != null)
				{
					// The Nullable value is the key. Areas without a key cannot be forced through
					// WymuśReakcjęObszaru.
					this.klawiszeReakcji.Add(obszar.KlawiszReakcji.Value, obszar);
				}
			}
		}

		/// <summary>
		/// Dodaje obszar do sceny, zastępując istniejący obszar o tej samej nazwie.
		/// </summary>
		/// <param name="obszar">Nowy obszar.</param>
		public void DodajLubZastąpObszar(ObszarBazowy obszar)
		{
			// The old area's key is removed before re-adding, so the replacement may reuse the
			// same key character without a duplicate-key exception.
			if (this.obszary.ContainsKey(obszar.Nazwa))
			{
				ObszarBazowy obszarBazowy = this.obszary[obszar.Nazwa];
				if (obszarBazowy is Obszar)
				{
					Obszar obszarBieżący = (Obszar)obszarBazowy;
					if (obszarBieżący.KlawiszReakcji != null)
					{
						this.klawiszeReakcji.Remove(obszarBieżący.KlawiszReakcji.Value);
					}
				}
				this.obszary.Remove(obszar.Nazwa);
				// The old area's reset state goes with it; the replacement's is recorded anew.
				this.obszaryWłączanePrzyResetowaniuSceny.Remove(obszar.Nazwa);
				this.obszaryWyłączanePrzyResetowaniuSceny.Remove(obszar.Nazwa);
			}
			this.DodajObszar(obszar);
		}

		/// <summary>
		/// Pobiera obszar o określonej nazwie.
		/// </summary>
		/// <param name="nazwaObszaru">Nazwa obszaru.</param>
		/// <returns>Zwraca żądany obszar.</returns>
		/// <exception cref="KeyNotFoundException">Gdy obszar nie zostanie odnaleziony.</exception>
		public ObszarBazowy PobierzObszar(string nazwaObszaru)
		{
			return this.obszary[nazwaObszaru];
		}

		/// <summary>
		/// Wymusza reakcję obszaru reagującego na podany klawisz.
		/// </summary>
		/// <param name="klawiszReakcji">Klawisz reakcji.</param>
		/// <returns>Informacja, czy znaleziono obszar dla klawisza.</returns>
		public bool WymuśReakcjęObszaru(char klawiszReakcji)
		{
			// An unmapped key returns false and leaves every area untouched.
			if (this.klawiszeReakcji.ContainsKey(klawiszReakcji))
			{
				this.klawiszeReakcji[klawiszReakcji].WymuśReakcję();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Pobiera informację debugowania o wszystkich klawiszach reakcji ustawionych w scenie.
		/// </summary>
		/// <returns>Informacja debugowania.</returns>
		public string InformacjaDebugowaniaOKlawiszachReakcji()
		{
			string informacja = "";
			foreach (KeyValuePair<char, Obszar> klawiszReakcji in this.klawiszeReakcji)
			{
				// The output has the form "a (Nazwa); " for each key, in dictionary enumeration
				// order. With no keys it is an empty string.
				informacja = informacja + klawiszReakcji.Key.ToString() + " (" + klawiszReakcji.Value.Nazwa + "); ";
			}
			return informacja;
		}


		/// <summary>
		/// Dezaktywuje wszystkie obszary sceny.
		/// </summary>
		public void DeaktywujObszary()
		{
			// Only Obszar instances have Deaktywuj, so other ObszarBazowy types are left as they
			// are.
			foreach (KeyValuePair<string, ObszarBazowy> obszar in this.Obszary)
			{
				if (obszar.Value is Obszar)
				{
					(obszar.Value as Obszar).Deaktywuj();
				}
			}
		}

		/// <summary>
		/// Resetuje wszystkie obszary sceny.
		/// </summary>
		/// <remarks>Resetuje czas, deaktywuje obszary, włącza żądane i wyłącza nie żądane.</remarks>
		public void ResetujObszary()
		{
			Obszar obszar;
			foreach (KeyValuePair<string, ObszarBazowy> obszarBazowy in this.Obszary)
			{
				if (obszarBazowy.Value is Obszar)
				{
					obszar = (Obszar)obszarBazowy.Value;
					// Each area is deactivated before its time is reset, and all areas get their
					// own DateTime.Now reading, which can differ slightly between them.
					obszar.Deaktywuj();
					obszar.Resetuj(DateTime.Now.Ticks);
					// Włączony is set back to the state the area had when it was added, using the
					// reset lists rather than its current value.
					if (!obszar.Włączony && this.obszaryWłączanePrzyResetowaniuSceny.Contains(obszarBazowy.Key))
					{
						obszar.Włączony = true;
					}
					if (obszar.Włączony && this.obszaryWyłączanePrzyResetowaniuSceny.Contains(obszarBazowy.Key))
					{
						obszar.Włączony = false;
					}
				}
			}
		}

	}
}
