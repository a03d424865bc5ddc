using System;
using BrivaRix.Geometry;

namespace BrivaRix.Eyetracking.GCAF.Model
{
	/// <summary>
	/// Podstawa obszarów sceny: nazwa, kształt oraz włączanie i wyłączanie z opóźnieniem.
	/// </summary>
	public abstract class ObszarBazowy : IElement
	{
		/// <summary>
		/// Delegat zdarzenia zmiany włączenia
		/// </summary>
		public delegate void ZmianaWłączeniaHandler(ObszarBazowy obszar, bool włączony);
		/// <summary>
		/// Zdarzenie włączenia lub wyłączenia obszaru
		/// </summary>
		public event ZmianaWłączeniaHandler ZmianaWłączenia;

		protected string nazwaObszaru;
		protected Kształt kształt;
		protected ParametryEksperymentu parametry;
		protected long opóźnienieWłączeniaTicks;
		protected long opóźnienieZaprogramowanegoWyłączeniaTicks;
		/// <summary>
		/// Flaga żądania włączenia, wykonywanego przez ObsługaWłączania po opóźnieniu
		/// </summary>
		protected bool czyWłączyć;
		private bool włączony;
		private long czasŻądaniaWłączeniaTicks;
		private long czasOstatniegoWłączeniaTicks;

		/// <param name="opóźnienieWłączeniaMs">Opóźnienie włączenia od żądania; ujemne - brak</param>
		/// <param name="opóźnienieZaprogramowanegoWyłączeniaMs">Czas od włączenia do wyłączenia; ujemny - brak</param>
		protected ObszarBazowy(string nazwaObszaru, Kształt kształt, ParametryEksperymentu parametry, Double opóźnienieWłączeniaMs, Double opóźnienieZaprogramowanegoWyłączeniaMs)
		{
			this.nazwaObszaru = nazwaObszaru;
			this.kształt = kształt;
			this.parametry = parametry;
			this.opóźnienieWłączeniaTicks = Stałe.Milisekundy2Ticks((decimal)opóźnienieWłączeniaMs);
			this.opóźnienieZaprogramowanegoWyłączeniaTicks = Stałe.Milisekundy2Ticks((decimal)opóźnienieZaprogramowanegoWyłączeniaMs);
		}

		public string Nazwa { get { return nazwaObszaru; } }
		public string NazwaObszaru { get { return nazwaObszaru; } }
		public Kształt Kształt { get { return kształt; } }

		/// <summary>
		/// Flaga resetowania obszaru po każdym włączeniu
		/// </summary>
		public bool ResetujPoWłączeniu { get; set; }

		/// <summary>
		/// Ustawienie true żąda włączenia (po opóźnieniu, w ObsługaWłączania); false wyłącza od razu
		/// </summary>
		public bool Włączony
		{
			get { return włączony; }
			set
			{
				if (value)
				{
					if (!włączony)
					{
						czyWłączyć = true;
						czasŻądaniaWłączeniaTicks = DateTime.Now.Ticks;
					}
				}
				else
				{
					czyWłączyć = false;
					if (włączony)
					{
						włączony = false;
						if (ZmianaWłączenia != null) ZmianaWłączenia(this, false);
					}
				}
			}
		}

		public bool CzyWłączonyLubWłączany { get { return włączony || czyWłączyć; } }

		/// <summary>
		/// Włącza obszar, gdy od żądania włączenia upłynęło opóźnienie włączenia
		/// </summary>
		public void ObsługaWłączania(long ticks)
		{
			if (czyWłączyć && ticks - czasŻądaniaWłączeniaTicks >= opóźnienieWłączeniaTicks)
			{
				czyWłączyć = false;
				włączony = true;
				czasOstatniegoWłączeniaTicks = ticks;
				if (ResetujPoWłączeniu) Resetuj(ticks);
				if (ZmianaWłączenia != null) ZmianaWłączenia(this, true);
			}
		}

		/// <summary>
		/// Wyłącza obszar, gdy od włączenia upłynął zaprogramowany czas (jeśli nie jest ujemny)
		/// </summary>
		public void ObsługaWyłączania(long ticks)
		{
			if (włączony && opóźnienieZaprogramowanegoWyłączeniaTicks >= 0 && CzasOdOstatniegoWłączeniaTicks(ticks) >= opóźnienieZaprogramowanegoWyłączeniaTicks)
				Włączony = false;
		}

		public long CzasOdOstatniegoWłączeniaTicks(long ticks)
		{
			return ticks - czasOstatniegoWłączeniaTicks;
		}

		public bool CzyPunktJestWewnątrzObszaru(Point punkt)
		{
			return kształt.CzyPunktJestWewnątrz(punkt);
		}

		/// <summary>
		/// Liczy czas włączenia od nowa i przywraca kształt do położenia początkowego
		/// </summary>
		public virtual void Resetuj(long ticks)
		{
			czasOstatniegoWłączeniaTicks = ticks;
			kształt.Resetuj();
		}
	}
}
