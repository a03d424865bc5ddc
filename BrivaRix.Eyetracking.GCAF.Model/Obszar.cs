using System;

using BrivaRix.Geometry;


namespace BrivaRix.Eyetracking.GCAF.Model
{
	/// <summary>
	/// Obszar transparentny wykrywający interakcję z użytkownikiem oraz wyświetlający mu informację o swoim stanie (rysunek, dźwięk, napis itp.)
	/// </summary>
	public class Obszar : ObszarBazowy, IObszar, IElement
	{
		#region Pola prywatne
		/// <summary>
		/// Kształt rysunku
		/// </summary>
		protected KształtProstokąta kształtRysunku;
		/// <summary>
		/// Flaga kończenia odtwarzania dźwięku
		/// </summary>
		private bool czyOdtwarzanieDźwiękuZakończone = false;
		/// <summary>
		/// Opis zachowania obszaru w stanie nieaktywnym
		/// </summary>
		private OpisStanu nieaktywny;
		/// <summary>
		/// Opis zachowania obszaru w stanie aktywnym
		/// </summary>
		private OpisStanu aktywacja;
		/// <summary>
		/// Opis zachowania obszaru w stanie reakcji
		/// </summary>
		private OpisStanu reakcja;
		/// <summary>
		/// Czas ostatniej aktywacji
		/// </summary>
		private Int64 czasOstatniejAktywacjiTicks = 0;
		/// <summary>
		/// Czas ostatniej reakcji
		/// </summary>
		private Int64 czasOstatniejReakcjiTicks = 0;
		/// <summary>
		/// Flaga przedłużenia akcji po zakończeniu reakcji
		/// </summary>
		private bool trwaAkcjaPoReakcji = false;
		/// <summary>
		/// Flaga wymuszenia reakcji programowo
		/// </summary>
		private bool wymuszenieReakcji;
		#endregion
		#region Definiowanie właściwości
		/// <summary>
		/// Warunek zakończenia reakcji
		/// </summary>
		public WarunekZakończeniaReakcji WarunekZakończeniaReakcji { get; set; }
		/// <summary>
		/// Czas utrzymywania reakcji w ms
		/// </summary>
        public Int32 CzasUtrzymywaniaReakcjiMs { get; set; }
		/// <summary>
		/// Flaga odłożenia przejścia do sceny do zakończenia reakcji
		/// </summary>
		public bool OdłóżPrzejścieDoScenyDoZakończeniaReakcji { get; set; }
		/// <summary>
		/// Czas automatycznej aktywacji po pojawieniu się obszaru
		/// </summary>
		public Int32 AutomatycznaReakcjaPoCzasieMs { get; set; }
		/// <summary>
		/// Flaga aktywacji powodującej zaczernienie ekranu (jednego na raz)
		/// </summary>
		public Boolean MożeAktywowaćZaczernienie { get; set; }
		/// <summary>
		/// Flaga ignorowania spojrzenia obszaru
		/// </summary>
		public bool IgnorujSpojrzenie { get; set; }
		public char? KlawiszReakcji { get; set; }
		//przesunięcie względem środka obszaru, przy założeniu że (0,0) to lewy górny róg ekranu
		/// <summary>
		/// Przesunięcie napisu
		/// </summary>
		public Point PrzesunięcieNapisu { get; set; }
		/// <summary>
		/// Przesunięcie paska aktywacji
		/// </summary>
		public Point PrzesunięciePaskaAktywacji { get; set; }

		/// <summary>
		/// Sygnalizuje zakończenie odtwarzania dźwięku, aby można było wyłączyć obszar po zakończeniu reakcji
		/// </summary>
		public void SygnalizujZakończenieOdtwarzaniaDźwięku()
		{
			czyOdtwarzanieDźwiękuZakończone = true;
		}
		#endregion
		#region Definiowanie i obsługa zdarzeń
		/// <summary>
		/// Delegat zdarzenia zmiany stanu
		/// </summary>
		/// <param name="obszar">Obszar obsługujący zmianę</param>
		/// <param name="poprzedniStan">Poprzedni stanu</param>
		/// <param name="nowyStan">Nowy stan</param>
		public delegate void ZmianaStanuHandler(Obszar obszar, StanObszaru poprzedniStan, StanObszaru nowyStan);
		/// <summary>
		/// Zdarzenie zmiany stanu
		/// </summary>
		public event ZmianaStanuHandler ZmianaStanu;
		/// <summary>
		/// Wywoływanie zdarzenia zmiany stanu
		/// </summary>
		/// <param name="poprzedniStan">poprzedniStan</param>
		/// <param name="nowyStan">nowyStan</param>
		protected virtual void OnZmianaStanu(Obszar obszar, StanObszaru poprzedniStan, StanObszaru nowyStan)
		{
			if (ZmianaStanu != null)
				ZmianaStanu(this, poprzedniStan, nowyStan);
		}
		#endregion
		#region Właściwości dostępne tylko do odczytu
		/// <summary>
		/// Flaga zdefiniowania reakcji
		/// </summary>
		public bool CzyZdefiniowanaReakcja { get; private set; }
		public NazwyMetodZdarzeniowychObszaru NazwyMetodZdarzeniowychObszaru { get; private set; }
		/// <summary>
		/// Kształt rysunku
		/// </summary>
        public Kształt KształtRysunku { get { return kształtRysunku; } }
		/// <summary>
		/// Aktualny stan obszaru
		/// </summary>
		public StanObszaru Stan
		{
			get
			{
				// The order of checks sets the priority: the extended action after a reaction wins
				// over the reaction itself, even though reakcja.Aktywna is still true then, and
				// reaction wins over activation.
				if (this.trwaAkcjaPoReakcji)
					return StanObszaru.PrzedłużonaAkcjaPoReakcji;
				else if (reakcja != null && reakcja.Aktywna)
					return StanObszaru.Reakcja;
				else if (aktywacja != null && aktywacja.Aktywna)
					return StanObszaru.Aktywny;
				else
					return StanObszaru.Nieaktywny;
			}
		}
		/// <summary>
		/// Zwraca opis aktualnego stanu obszaru
		/// </summary>
		public OpisStanu OpisBieżącegoStanu
		{
			get
			{
				switch (this.Stan)
				{
					// The extended action has no description of its own, so it shows the
					// reaction's image, sound, caption and animation.
					case StanObszaru.PrzedłużonaAkcjaPoReakcji:
						return this.reakcja;
					case StanObszaru.Reakcja:
						return this.reakcja;
					case StanObszaru.Aktywny:
						return this.aktywacja;
					default: // deaktywacja lub brak obszaru
						return this.nieaktywny;
				}
			}
		}
		/// <summary>
		/// Pobiera nazwę rysunku stanu
		/// </summary>
		public string NazwaRysunkuWStanie(StanObszaru stan)
		{
			// Each state falls back to the inactive description when its own name is null or
			// empty, so the inactive name is the last resort for every state.
			if (stan == StanObszaru.PrzedłużonaAkcjaPoReakcji && this
                .reakcja.NazwaRysunku!=null&& !this.reakcja.NazwaRysunku.CzyPusty)
				return this.reakcja.NazwaRysunku;
			if (stan == StanObszaru.Reakcja && this
                .reakcja.NazwaRysunku!=null&& !this.reakcja.NazwaRysunku.CzyPusty)
				return this.reakcja.NazwaRysunku;
			if (stan == StanObszaru.Aktywny && this
                .aktywacja.NazwaRysunku!=null&& !this.aktywacja.NazwaRysunku.CzyPusty)
				return this.aktywacja.NazwaRysunku;
			return this.nieaktywny.NazwaRysunku;
		}
		/// <summary>
		/// Pobiera nazwę rysunku stanu
		/// </summary>
		public string NazwaRysunku
		{
			get
			{
				return this.NazwaRysunkuWStanie(this.Stan);
			}
		}

		/// <summary>
		/// Pobiera nazwę dźwięku stanu
		/// </summary>
		public string NazwaDźwiękuWStanie(StanObszaru stan)
		{
			if (stan == StanObszaru.PrzedłużonaAkcjaPoReakcji && this
                .reakcja.NazwaDźwięku!=null&& !this.reakcja.NazwaDźwięku.CzyPusty)
				return this.reakcja.NazwaDźwięku;
			if (stan == StanObszaru.Reakcja && this
                .reakcja.NazwaDźwięku!=null&& !this.reakcja.NazwaDźwięku.CzyPusty)
				return this.reakcja.NazwaDźwięku;
			if (stan == StanObszaru.Aktywny && this
                .aktywacja.NazwaDźwięku!=null&& !this.aktywacja.NazwaDźwięku.CzyPusty)
				return this.aktywacja.NazwaDźwięku;
			return this.nieaktywny.NazwaDźwięku;
		}
		/// <summary>
		/// Pobiera nazwę dźwiękurysunku stanu
		/// </summary>
		public string NazwaDźwięku
		{
			get
			{
				return this.NazwaDźwiękuWStanie(this.Stan);
			}
		}
		/// <summary>
		/// Zwraca napis dla stanu podanego jako parametr
		/// </summary>
		public Napis NapisWStanie(StanObszaru stan)
		{
			if (stan == StanObszaru.PrzedłużonaAkcjaPoReakcji && this
               .reakcja.Napis != null && !this.reakcja.Napis.CzyPusty)
			{
				return this.reakcja.Napis;
			}
			if (stan == StanObszaru.Reakcja && this
               .reakcja.Napis!=null && !this.reakcja.Napis.CzyPusty)
			{
				return this.reakcja.Napis;
			}
			if (stan == StanObszaru.Aktywny && this
               .aktywacja.Napis != null && !this.aktywacja.Napis.CzyPusty)
			{
				return this.aktywacja.Napis;
			}
			return this.nieaktywny.Napis;
		}
		/// <summary>
		/// Zwraca napis obszaru
		/// </summary>
		public Napis Napis
		{
			get
			{
				return this.NapisWStanie(this.Stan);
			}
		}
		/// <summary>
		/// Pobiera animację obszaru
		/// </summary>
		public Animacja Animacja
		{
			get
			{
				// During the extended action the reaction animation is returned even when it is
				// null, while the plain reaction and activation states fall back to the inactive
				// animation.
				if (this.reakcja != null && this.trwaAkcjaPoReakcji)
				{
					return this.reakcja.Animacja;
				}
				else if (this.reakcja != null && this.reakcja.Aktywna && this.reakcja.Animacja != null)
				{
					return this.reakcja.Animacja;
				}
				else if (this.aktywacja != null && this.aktywacja.Aktywna && this.aktywacja.Animacja != null)
				{
					return this.aktywacja.Animacja;
				}
				else
				{
					return this.nieaktywny.Animacja;
				}
			}
		}
		/// <summary>
		/// Pobiera typ akcji aktywacji
		/// </summary>
		public TypAkcji TypAktywacji
		{
			get
			{
				if (aktywacja == null)
					return TypAkcji.Brak;
				return aktywacja.TypAkcji;
			}
		}
		/// <summary>
		/// Pobiera typ akcji reakcji
		/// </summary>
		public TypAkcji TypReakcji
		{
			get
			{
				if (reakcja == null)
					return TypAkcji.Brak;
				return reakcja.TypAkcji;
			}
		}
		/// <summary>
		/// Pobiera identyfikator sceny
		/// </summary>
		public string NazwaDocelowejSceny
		{
			get
			{
				// This throws for every other reaction type, so callers must check TypReakcji
				// first. A scene transition with a null or empty target name also throws.
				if (this.TypReakcji == TypAkcji.PrzejścieDoSceny)
				{
					if (string.IsNullOrEmpty(this.reakcja.NazwaDocelowejSceny))
					{
						throw new GCAFException("Niepoprawna nazwa sceny docelowej");
					}
					return this.reakcja.NazwaDocelowejSceny;
				}
				else
				{
					throw new GCAFException("Pobieranie id docelowej sceny w nieodpowiednim typie zadeklarowanej reakcji");
				}
			}
		}
		#endregion
		#region Konstruktory
		/// <summary>
		/// Konstruktor obszaru
		/// </summary>
		public Obszar(string nazwaObszaru, Kształt kształt, KształtProstokąta kształtRysunku, OpisStanu nieaktywny, OpisStanu aktywacja, OpisStanu reakcja, NazwyMetodZdarzeniowychObszaru nazwyMetodZdarzeniowychObszaru,
            ParametryEksperymentu parametry, Double opóźnienieWłączeniaMs, Double opóźnienieZaprogramowanegoWyłączeniaMs)
			: base(nazwaObszaru, kształt, parametry, opóźnienieWłączeniaMs, opóźnienieZaprogramowanegoWyłączeniaMs)
		{
			this.kształtRysunku = kształtRysunku;
			// Missing descriptions are replaced with empty OpisStanu objects, so the rest of the
			// class never checks them for null. CzyZdefiniowanaReakcja is the only record that no
			// reaction was supplied.
			if (nieaktywny != null)
				this.nieaktywny = nieaktywny;
			else
				this.nieaktywny = new OpisStanu();
			if (aktywacja != null)
				this.aktywacja = aktywacja;
			else
				this.aktywacja = new OpisStanu();
			if (reakcja != null)
			{
				this.reakcja = reakcja;
				this.CzyZdefiniowanaReakcja = true;
			}
			else
			{
				this.CzyZdefiniowanaReakcja = false;
				this.reakcja = new OpisStanu();
			};
			trwaAkcjaPoReakcji = false;
			// By default a reaction ends when the gaze leaves the region.
			WarunekZakończeniaReakcji = WarunekZakończeniaReakcji.WyjścieZObszaru;
            // With UpłynięcieCzasu, a hold time of -1 ends the reaction on the first update after
            // it starts, because elapsed milliseconds are never below zero.
            CzasUtrzymywaniaReakcjiMs = -1;
			this.NazwyMetodZdarzeniowychObszaru = nazwyMetodZdarzeniowychObszaru;
		}
		/// <summary>
		/// Konstruktor kopiujący
		/// </summary>
		/// <param name="obszarWzorcowy">obszar wzorcowy</param>
		public Obszar(string nazwaObszaru, Obszar obszarWzorcowy) : base(nazwaObszaru, obszarWzorcowy.Kształt.Klonuj(), obszarWzorcowy.parametry, Stałe.Ticks2Milisekundy(obszarWzorcowy.opóźnienieWłączeniaTicks), Stałe.Ticks2Milisekundy(obszarWzorcowy.opóźnienieZaprogramowanegoWyłączeniaTicks))
		{
			// The shapes and state descriptions are cloned, so moving or activating the copy does
			// not change the template.
			this.nazwaObszaru = obszarWzorcowy.nazwaObszaru;
			this.kształtRysunku = (KształtProstokąta)obszarWzorcowy.kształtRysunku.Klonuj();
		    this.nieaktywny = obszarWzorcowy.nieaktywny.Klonuj();
		    this.aktywacja = obszarWzorcowy.aktywacja.Klonuj();
		    this.reakcja = obszarWzorcowy.reakcja.Klonuj();
            CzyZdefiniowanaReakcja = obszarWzorcowy.CzyZdefiniowanaReakcja;
			this.trwaAkcjaPoReakcji = obszarWzorcowy.trwaAkcjaPoReakcji;
			this.WarunekZakończeniaReakcji = obszarWzorcowy.WarunekZakończeniaReakcji;
            CzasUtrzymywaniaReakcjiMs = obszarWzorcowy.CzasUtrzymywaniaReakcjiMs;
			this.NazwyMetodZdarzeniowychObszaru = obszarWzorcowy.NazwyMetodZdarzeniowychObszaru;
			OdłóżPrzejścieDoScenyDoZakończeniaReakcji = obszarWzorcowy.OdłóżPrzejścieDoScenyDoZakończeniaReakcji;
            AutomatycznaReakcjaPoCzasieMs = obszarWzorcowy.AutomatycznaReakcjaPoCzasieMs;
			MożeAktywowaćZaczernienie = obszarWzorcowy.MożeAktywowaćZaczernienie;
			KlawiszReakcji = obszarWzorcowy.KlawiszReakcji;
			PrzesunięcieNapisu = obszarWzorcowy.PrzesunięcieNapisu;
			PrzesunięciePaskaAktywacji = obszarWzorcowy.PrzesunięciePaskaAktywacji;
			// Subscribers of the template also receive state changes of the copy.
			this.ZmianaStanu = obszarWzorcowy.ZmianaStanu;
			// The copy is enabled when the template is enabled or about to be, switching on at the
			// current time.
			this.Włączony = obszarWzorcowy.CzyWłączonyLubWłączany;
            this.ObsługaWłączania(DateTime.Now.Ticks);
		}
		/// <summary>
		/// Deep cloning
		/// </summary>
		/// <returns>nowy obszar</returns>
		public Obszar Klonuj()
		{
			return new Obszar(nazwaObszaru, this);
		}
		#endregion
		#region Metody
		/// <summary>
		/// Zwraca czas od ostatniej aktywacji obszaru
		/// </summary>
		/// <param name="ticks">czas bieżący w ticks</param>
		public Int64 CzasOdOstatniejAktywacjiTicks(Int64 ticks)
		{
			return ticks - czasOstatniejAktywacjiTicks;
		}
		/// <summary>
		/// Zwraca wartość względną z zakresu <0;1>, ukazującą stopień poświęcenia czasu potrzebnego do rozpoczęcia reakcji obszaru
		/// </summary>
		/// <param name="ticks">Czas bieżący w ticks</param>
		/// <returns>Wartość względna</returns>
		public double WzględnyCzasOdAktywacjiDoReakcji(Int64 ticks)
		{
			// Gives 0.5 when half of the activation-to-reaction time has passed. The value is not
			// clamped, so it goes above 1 once that time is exceeded.
			double wynik = 1.0 * this.CzasOdOstatniejAktywacjiTicks(ticks) / this.parametry.CzasOdAktywacjiDoReakcjiTicks;
			return wynik;
		}
		/// <summary>
		/// Zwraca czas od ostatniej reakcji obszaru
		/// </summary>
		/// <param name="ticks">Czas bieżący w ticks</param>
		/// <returns>czas w ticks</returns>
		public Int64 CzasOdOstatniejReakcjiTicks(Int64 ticks)
		{
			return ticks - czasOstatniejReakcjiTicks;
		}
		/// <summary>
		/// Deaktywacja wszystkich stanów
		/// </summary>
		public void Deaktywuj()
		{
			aktywacja.Aktywna = false;
			reakcja.Aktywna = false;
			this.trwaAkcjaPoReakcji = false;
		}
		/// <summary>
		/// A forced reaction is only recorded while the region is enabled. The flag is used and
		/// cleared by the next Aktualizuj call.
		/// </summary>
		public void WymuśReakcję()
		{
			if (Włączony)
				wymuszenieReakcji = true;
		}
		/// <summary>
		/// Aktualizacja stanu obiektu
		/// </summary>
		/// <param name="położenieWirtualnegoKursora">położenie wirtualnego kursora</param>
		/// <param name="ticks">czas w ticks</param>
		/// <param name="czyAktywnaBlokadaObszarów">czy aktywna jest blokada obszarów</param>
		public void Aktualizuj(Point położenieWirtualnegoKursora, Int64 ticks, Boolean czyAktywnaBlokadaObszarów)
		{
			// Point.Zero means there is no cursor position, so the whole update is skipped,
			// including switching off and shape animation.
			if (położenieWirtualnegoKursora == Point.Zero)
				return;
			this.ObsługaWyłączania(ticks);
			this.AnimujKształt(ticks);

			// An automatic reaction can start only from the inactive or active state. A negative
			// AutomatycznaReakcjaPoCzasieMs disables it, and 0 fires on the first update after the
			// region is enabled.
			Boolean automatycznaReakcja = false;
			if (this.Stan == StanObszaru.Nieaktywny || this.Stan == StanObszaru.Aktywny)
			{
				if (this.AutomatycznaReakcjaPoCzasieMs >= 0 && this.CzasOdOstatniegoWłączeniaTicks(ticks) > Stałe.Milisekundy2Ticks(this.AutomatycznaReakcjaPoCzasieMs))
				{
					automatycznaReakcja = true;
				}
			}

			// With IgnorujSpojrzenie the region never counts the gaze as inside. It can then react
			// only automatically or when forced, and a reaction ending on WyjścieZObszaru finishes
			// at once.
			Boolean czyUżytkownikWewnątrz = CzyPunktJestWewnątrzObszaru(położenieWirtualnegoKursora) && !this.IgnorujSpojrzenie;
			
			// 1. Nieaktywny -> tylko aktywacja
			if (this.Stan == StanObszaru.Nieaktywny)
			{
				if (czyUżytkownikWewnątrz == true && !czyAktywnaBlokadaObszarów && aktywacja != null)
				{
					aktywacja.Aktywna = true;
					czasOstatniejAktywacjiTicks = ticks;
					OnZmianaStanu(this, StanObszaru.Nieaktywny, StanObszaru.Aktywny);
				}
			}
			
			// 2. Aktywny -> wyłączenie aktywacji albo przejście do reakcji
			
			// 2a. Wyłączenie aktywacji
			if (this.Stan == StanObszaru.Aktywny && czyUżytkownikWewnątrz == false)
			{
				// Deaktwacja
				Deaktywuj();
				if (aktywacja.WyłączPoZakończeniu)
				{
					this.Włączony = false;
                }
				OnZmianaStanu(this, StanObszaru.Aktywny, StanObszaru.Nieaktywny);
			}

			// 2b. przejście do reakcji
			Boolean obszarAktywnyPrzezTrwałyOkres = CzasOdOstatniejAktywacjiTicks(ticks) > parametry.CzasOdAktywacjiDoReakcjiTicks;
			// Because && binds tighter than ||, an automatic or forced reaction starts regardless
			// of the current state and of the region block.
			if (this.Stan == StanObszaru.Aktywny && obszarAktywnyPrzezTrwałyOkres == true && !czyAktywnaBlokadaObszarów || automatycznaReakcja || wymuszenieReakcji)
			{
				if (wymuszenieReakcji)
					wymuszenieReakcji = false;
				reakcja.Aktywna = true;
				czasOstatniejReakcjiTicks = ticks;
				OnZmianaStanu(this, StanObszaru.Aktywny, StanObszaru.Reakcja);

				// A movement reaction moves straight into the extended state in the same update,
				// so the reaction-ending step below is skipped for it.
				if (reakcja.TypAkcji == TypAkcji.Przesunięcie)
				{
					trwaAkcjaPoReakcji = true;
					OnZmianaStanu(this, StanObszaru.Reakcja, StanObszaru.PrzedłużonaAkcjaPoReakcji);
				}
			}
			
			// 3. Po reakcji -> powrót do stanu nieaktywnego
			
			// 3a. Z Reakcji: pozostają akcje wtórne: wyświetlenie innego obrazka ewentualnie odtworzenie dźwięku
			if (this.Stan == StanObszaru.Reakcja)
			{
				bool zakończonoWCzasieReakcji;
				switch (this.WarunekZakończeniaReakcji)
				{
					case WarunekZakończeniaReakcji.ZakończenieOdtwarzaniaDźwięku:
						{
							zakończonoWCzasieReakcji = this.czyOdtwarzanieDźwiękuZakończone;
							break;
						}
                    case WarunekZakończeniaReakcji.WyjścieZObszaru:
                        {
                            zakończonoWCzasieReakcji = !czyUżytkownikWewnątrz;
                            break;
                        }
					case WarunekZakończeniaReakcji.UpłynięcieCzasu:
						{
							zakończonoWCzasieReakcji = Stałe.Ticks2Milisekundy(ticks - this.czasOstatniejReakcjiTicks) > this.CzasUtrzymywaniaReakcjiMs;
							break;
						}
					default:
						{
							zakończonoWCzasieReakcji = false;
							break;
						}
				}
				// The sound-finished signal is cleared on every update in the reaction state. It
				// counts only if it arrives before the next update.
				this.czyOdtwarzanieDźwiękuZakończone = false;
				if (zakończonoWCzasieReakcji)
				{
					// deaktywacja
					Deaktywuj();
					if (reakcja.WyłączPoZakończeniu)
					{
						this.Włączony = false;
					}
					OnZmianaStanu(this, StanObszaru.Reakcja, StanObszaru.Nieaktywny);
				}
			}
			
			// 3b. W trakcie akcji po reakcji (przesunięcie)
			// przypadek typ.Występuje tylko w reakcji.
			if (Stan == StanObszaru.PrzedłużonaAkcjaPoReakcji)
			{
				if (reakcja.Ścieżka == null)
					throw new GCAFException("Nie zdefiniowano ścieżki przesunięcia");
				// Path entries are relative displacement vectors. Each step takes its length in
				// pixels divided by Szybkość, in pixels per second. Example: steps (300,400) and
				// (0,100) at speed 100 give lengths 500 and 100, times 5 s and 1 s, and 6 s in
				// total.
				Double długośćŚcieżki = 0;
				Double czasŚcieżki = 0;
				Double[] długości = new Double[reakcja.Ścieżka.Length];
				Double[] czasy = new Double[długości.Length];
				for (int i = 0; i < długości.Length; i++)
				{
					Point p = reakcja.Ścieżka[i];
					długości[i] = Math.Sqrt(p.X * p.X + p.Y * p.Y);
					długośćŚcieżki += długości[i];
					czasy[i] = długości[i] / reakcja.Szybkość; // przykład: 350px/350px/s=1s
				}
				czasŚcieżki = długośćŚcieżki / reakcja.Szybkość;
				
				double bieżącyCzas = 0;
				Point bieżącePrzesunięcie = new Point(0, 0);
				// Milliseconds are divided by 1000 to get seconds, the same unit as the step
				// times.
				double czasOdPoczątkuReakcji = Stałe.Ticks2Milisekundy(CzasOdOstatniejReakcjiTicks(ticks)) / 1000.0;
				// Finished steps are added in full, and the current step is added in proportion to
				// its elapsed time. In the example above, at 5.5 s the offset is (300,400) +
				// (0,50) = (300,450).
				for (int i = 0; i < czasy.Length; i++)
				{
					if (bieżącyCzas + czasy[i] > czasOdPoczątkuReakcji)
					{
						double stopieńUkończeniaKroku = (czasOdPoczątkuReakcji - bieżącyCzas) / czasy[i];
						bieżącePrzesunięcie.X += (int)(reakcja.Ścieżka[i].X * stopieńUkończeniaKroku);
						bieżącePrzesunięcie.Y += (int)(reakcja.Ścieżka[i].Y * stopieńUkończeniaKroku);
						break;
					}
					else
					{
						bieżącyCzas += czasy[i];
						bieżącePrzesunięcie.X += reakcja.Ścieżka[i].X;
						bieżącePrzesunięcie.Y += reakcja.Ścieżka[i].Y;
					}
				}
				// Both the hit shape and the image shape get the same offset, measured from the
				// starting position.
				this.Kształt.Przesunięcie = bieżącePrzesunięcie;
				this.KształtRysunku.Przesunięcie = bieżącePrzesunięcie;
				
				// The movement ends only once the elapsed time is past the whole path time. The
				// last frame before that keeps the offset reached so far.
				if (czasOdPoczątkuReakcji > czasŚcieżki)
				{
					// deaktywacja
					Deaktywuj();
					if (reakcja.WyłączPoZakończeniu)
					{
						this.Włączony = false;
					}
					OnZmianaStanu(this, StanObszaru.PrzedłużonaAkcjaPoReakcji, StanObszaru.Nieaktywny);
				}
			}
		}
		/// <summary>
		/// Odświeżenie stanu animacji kształtu
		/// </summary>
		/// <param name="ticks">czas w ticks</param>
		private void AnimujKształt(Int64 ticks)
		{
            // Both shapes follow the animation of the current state, as chosen by the Animacja
            // property.
            kształt.Animuj(Animacja, ticks);
            kształtRysunku.Animuj(Animacja, ticks);
		}
		/// <summary>
		/// Resetuje wszystkie animacje obszaru
		/// </summary>
		/// <param name="ticks">czas w ticks</param>
		public override void Resetuj(long ticks)
		{
			// All three animations are reset, not only the current one, so switching state later
			// starts from the beginning.
			this.nieaktywny.Animacja.Resetuj(ticks);
			this.aktywacja.Animacja.Resetuj(ticks);
			this.reakcja.Animacja.Resetuj(ticks);
			base.Resetuj(ticks);
		}
		#endregion
	}
}
