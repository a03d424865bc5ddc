using System;
using BrivaRix.Geometry;

namespace BrivaRix.Eyetracking.GCAF.Model
{
	/// <summary>
	/// Kształt obszaru: środek i rozmiar (odczytywane przy tworzeniu i przy resecie), przesunięcie
	/// reakcji oraz zmiany wynikające z animacji.
	/// </summary>
	public abstract class Kształt
	{
		private PointW położenieŚrodka;
		private SizeW rozmiarW;
		private Point środek;
		private Size rozmiar;
		private int zmianaRozmiaru;
		private Point kołysanie;

		/// <summary>
		/// Czy kształt podlega animacji obszaru.
		/// </summary>
		public bool CzyPodlegaAnimacji { get; set; }

		/// <summary>
		/// Przesunięcie względem położenia początkowego (reakcja Przesunięcie).
		/// </summary>
		public Point Przesunięcie { get; set; }

		/// <summary>
		/// Kąt obrotu w stopniach, zgodnie z ruchem wskazówek zegara.
		/// </summary>
		public double Kąt { get; private set; }

		protected Kształt(PointW położenieŚrodka, SizeW rozmiar)
		{
			this.położenieŚrodka = położenieŚrodka;
			this.rozmiarW = rozmiar;
			CzyPodlegaAnimacji = true;
			Resetuj();
		}

		/// <summary>
		/// Odczytuje od nowa środek i rozmiar, zeruje przesunięcie i animację.
		/// </summary>
		public void Resetuj()
		{
			środek = położenieŚrodka.ToPoint();
			rozmiar = rozmiarW.ToSize();
			Przesunięcie = new Point(0, 0);
			Animuj(null, 0);
		}

		/// <summary>
		/// Kopia kształtu z własnym przesunięciem i animacją.
		/// </summary>
		public Kształt Klonuj()
		{
			return (Kształt)MemberwiseClone();
		}

		/// <summary>
		/// Bieżący środek kształtu.
		/// </summary>
		public Point Środek
		{
			get { return new Point(środek.X + Przesunięcie.X + kołysanie.X, środek.Y + Przesunięcie.Y + kołysanie.Y); }
		}

		/// <summary>
		/// Bieżący rozmiar kształtu.
		/// </summary>
		public Size Rozmiar
		{
			get { return new Size(rozmiar.Width + zmianaRozmiaru, rozmiar.Height + zmianaRozmiaru); }
		}

		/// <summary>
		/// Prostokąt otaczający kształt bez obrotu.
		/// </summary>
		public System.Drawing.Rectangle Obramowanie
		{
			get { return new System.Drawing.Rectangle(Środek.X - Rozmiar.Width / 2, Środek.Y - Rozmiar.Height / 2, Rozmiar.Width, Rozmiar.Height); }
		}

		/// <summary>
		/// Ustawia zmiany kształtu dla animacji w danej chwili; brak animacji przywraca kształt podstawowy.
		/// </summary>
		public void Animuj(Animacja animacja, long ticks)
		{
			zmianaRozmiaru = 0;
			kołysanie = new Point(0, 0);
			Kąt = 0;
			if (animacja == null || !CzyPodlegaAnimacji) return;
			switch (animacja.TypAnimacji)
			{
				case TypAnimacji.Powiększanie:
					zmianaRozmiaru = (int)Math.Round(animacja.Odchylenie(ticks));
					break;
				case TypAnimacji.ObrotyWLewo:
					Kąt = (360 - animacja.Amplituda * animacja.LiczbaOkresów(ticks) % 360) % 360;
					break;
				case TypAnimacji.ObrotyWPrawo:
					Kąt = animacja.Amplituda * animacja.LiczbaOkresów(ticks) % 360;
					break;
				case TypAnimacji.KołysanieWPoziomie:
					kołysanie = new Point((int)Math.Round(animacja.Odchylenie(ticks)), 0);
					break;
				case TypAnimacji.KołyskanieWPionie:
					kołysanie = new Point(0, (int)Math.Round(animacja.Odchylenie(ticks)));
					break;
			}
		}

		/// <summary>
		/// Czy punkt leży wewnątrz kształtu, z uwzględnieniem obrotu.
		/// </summary>
		public bool CzyPunktJestWewnątrz(Point punkt)
		{
			double kąt = -Kąt * Math.PI / 180;
			double dx = punkt.X - Środek.X, dy = punkt.Y - Środek.Y;
			return CzyWewnątrz(dx * Math.Cos(kąt) - dy * Math.Sin(kąt), dx * Math.Sin(kąt) + dy * Math.Cos(kąt), Rozmiar.Width / 2.0, Rozmiar.Height / 2.0);
		}

		/// <summary>
		/// Czy punkt (dx, dy) względem środka leży wewnątrz nieobróconego kształtu o podanych półosiach.
		/// </summary>
		protected abstract bool CzyWewnątrz(double dx, double dy, double półszerokość, double półwysokość);
	}

	/// <summary>
	/// Kształt prostokątny.
	/// </summary>
	public class KształtProstokąta : Kształt
	{
		public KształtProstokąta(PointW położenieŚrodka, SizeW rozmiar) : base(położenieŚrodka, rozmiar)
		{
		}

		protected override bool CzyWewnątrz(double dx, double dy, double półszerokość, double półwysokość)
		{
			return Math.Abs(dx) <= półszerokość && Math.Abs(dy) <= półwysokość;
		}
	}

	/// <summary>
	/// Kształt eliptyczny (także koło).
	/// </summary>
	public class KształtElipsy : Kształt
	{
		public KształtElipsy(PointW położenieŚrodka, SizeW rozmiar) : base(położenieŚrodka, rozmiar)
		{
		}

		protected override bool CzyWewnątrz(double dx, double dy, double półszerokość, double półwysokość)
		{
			return półszerokość > 0 && półwysokość > 0 && dx * dx / (półszerokość * półszerokość) + dy * dy / (półwysokość * półwysokość) <= 1;
		}
	}
}
