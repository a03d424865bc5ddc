using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using BrivaRix.Geometry;

namespace BrivaRix.Eyetracking.GCAF.Model
{
	public class Rysunek : IRysunek, IElement
	{
		#region Zmienne prywatne
		/// <summary>
		/// Typ animacji obrazu
		/// </summary>
		private enum TypAnimacjiObrazu { Brak, Wewnętrzny, Sekwencja }
		/// <summary>
		/// Bieżąca klatka odtwarzanego rysunku
		/// </summary>
		private int bieżącaRamka = 0;
		/// <summary>
		/// Czy przechowywać w pamięci wszystkie ramki animacji?
		/// </summary>
		private bool przechowujWPamięci;
		/// <summary>
		/// Format obrazu
		/// </summary>
		private FormatObrazu formatObrazu;
		/// <summary>
		/// Sekwencja obrazów animacji
		/// </summary>
		private Image[] sekwencjaObrazów;
		/// <summary>
		/// Sekwencja obrazów animacji
		/// </summary>
		private string[] sekwencjaNazwPlików;
		#endregion
		#region Właściwości
		public string Nazwa { get; private set; }
		/// <summary>
		/// Obraz rysunku
		/// </summary>
		public System.Drawing.Image Obraz { get; private set; }
		/// <summary>
		/// Liczba klatek animacji
		/// </summary>
		public int LiczbaRamek { get; private set; }
		/// <summary>
		/// Odtwarzanie od ramki
		/// </summary>
		public int OdtwarzanieOdRamki { get; private set; }
		/// <summary>
		/// Odtwarzanie do ramki
		/// </summary>
		public int OdtwarzanieDoRamki { get; private set; }
		/// <summary>
		/// Czas odtwarzania rysunku w sekwencji obrazów
		/// </summary>
		public double OkresOdtwarzaniaRamek { get; private set; }
		/// <summary>
		/// Czas rozpoczęcia animacji obrazka
		/// </summary>
		private Int64 czasRozpoczeciaAnimacjiObrazu = -1;
		/// <summary>
		/// Klucz przezroczystości
		/// </summary>
		private Kolor kluczPrzezroczystości = Kolor.DomyślnyKluczPrzezroczystości;
		/// <summary>
		/// Typ animacji obrazka (sekwencja lub ze wbudowanej animacji obrazka
		/// </summary>
		private TypAnimacjiObrazu typAnimacjiObrazu = TypAnimacjiObrazu.Wewnętrzny;
		#endregion
		#region Konstruktor
		/// <summary>
		/// Tworzenie nowego obszaru reprezentującego rysunek
		/// </summary>
		/// <param name="ścieżkaPliku">ścieżka pliku</param>
		public Rysunek(string nazwa, string ścieżkaPliku, Kolor kluczPrzezroczystości, int okresOdtwarzaniaRamek, int odtwarzanieOdRamki = 0, int odtwarzanieDoRamki = -1, bool przechowujWPamięci=false)
		{
			this.Nazwa = nazwa;
			this.przechowujWPamięci = przechowujWPamięci;
			// A '*' in the file name makes it a frame sequence: all files in the directory that
			// match the pattern, sorted by name. Numbers need zero padding, because "10" sorts
			// before "2".
			if (ścieżkaPliku.Contains("*"))
			{
				// using sequence
				String ścieżka = Path.GetDirectoryName(ścieżkaPliku);
				string wzorzec = Path.GetFileName(ścieżkaPliku);
				
				typAnimacjiObrazu = TypAnimacjiObrazu.Sekwencja;
				string[] zsortowanePliki = System.IO.Directory.GetFiles(ścieżka, wzorzec);
				Array.Sort(zsortowanePliki);
				// The range is clamped: a negative start becomes 0, and a negative or too large
				// end becomes the last file. Example: 5 files with the defaults give frames 0 to
				// 4, so LiczbaRamek is 5.
				if (odtwarzanieOdRamki < 0)
					odtwarzanieOdRamki = 0;
				if (odtwarzanieDoRamki >= zsortowanePliki.Length || odtwarzanieDoRamki < 0)
					odtwarzanieDoRamki = zsortowanePliki.Length - 1;
				// The end must be above the start, so a single matching file, no matching files,
				// or a collapsed range throws here.
				if (odtwarzanieDoRamki <= odtwarzanieOdRamki)
					throw new GCAFException("Niepoprawny zakres ramek w rysunku");
				this.OdtwarzanieOdRamki = odtwarzanieOdRamki;
				this.OdtwarzanieDoRamki = odtwarzanieDoRamki;
				this.LiczbaRamek = OdtwarzanieDoRamki - OdtwarzanieOdRamki + 1;
				// The frames are either all loaded now, or loaded one at a time while playing,
				// keeping only their file names.
				if (przechowujWPamięci)
				{
					sekwencjaObrazów = new Image[this.LiczbaRamek];
					for (int i = OdtwarzanieOdRamki; i <= OdtwarzanieDoRamki; i++)
					{
						sekwencjaObrazów[i - OdtwarzanieOdRamki] = Image.FromFile(zsortowanePliki[i]);
					}
					Obraz = sekwencjaObrazów[0];
				}
				else
				{
					sekwencjaNazwPlików = zsortowanePliki;
					Obraz = Image.FromFile(sekwencjaNazwPlików[OdtwarzanieOdRamki]);	
				}
			}
			else
			{
				// using image animation
				typAnimacjiObrazu = TypAnimacjiObrazu.Wewnętrzny;
				if (System.IO.File.Exists(ścieżkaPliku) == false)
					throw new GCAFException("Plik " + ścieżkaPliku + " nie istnieje");
				Obraz = System.Drawing.Image.FromFile(ścieżkaPliku);
				try
				{
					// GetFrameCount throws for formats without a time dimension. Those are treated
					// as having no frames.
					LiczbaRamek = Obraz.GetFrameCount(System.Drawing.Imaging.FrameDimension.Time);
				}
				catch
				{
					LiczbaRamek = 0;
				}
			}
			// sprawdzanie czy nie ma tylko bardzo krótkiej animacji
			if (LiczbaRamek <= 1)
			{
				typAnimacjiObrazu = TypAnimacjiObrazu.Brak;
			}
			// ustalanie formatu obrazu
			ImageFormat f = Obraz.RawFormat;
			// Formats not listed here leave formatObrazu at its default value.
			if (f.Guid == ImageFormat.Bmp.Guid)
				formatObrazu = FormatObrazu.BMP;
			if (f.Guid == ImageFormat.Png.Guid)
				formatObrazu = FormatObrazu.PNG;
			if (f.Guid == ImageFormat.Jpeg.Guid)
				formatObrazu = FormatObrazu.JPEG;
			if (f.Guid == ImageFormat.Gif.Guid)
				formatObrazu = FormatObrazu.GIF;
			
			// ustalanie okresu odtwarzania
			this.OkresOdtwarzaniaRamek = okresOdtwarzaniaRamek;
			// ustalanie klucza przezroczystości
			this.kluczPrzezroczystości = kluczPrzezroczystości;
		}
		#endregion
		#region Właściwości
		/// <summary>
		/// Zwraca informację, czy rysunek obszaru posiada animację
		/// </summary>
		public bool CzyAnimacja { get { return !(typAnimacjiObrazu == TypAnimacjiObrazu.Brak); } }
		/// <summary>
		/// Format obrazu
		/// </summary>
		public FormatObrazu FormatObrazu { get { return this.formatObrazu; } }
		/// <summary>
		/// Oblicza bieżącą ramkę animacji
		/// </summary>
		/// <param name="ticks">Czas w ticks</param>
		public int ObliczBieżącąRamkę(Int64 ticks)
		{
			// Inicjalizuj czas
			if (czasRozpoczeciaAnimacjiObrazu < 0 || czasRozpoczeciaAnimacjiObrazu > ticks)
				czasRozpoczeciaAnimacjiObrazu = ticks;
			// A zero period also gives a still frame.
			if (LiczbaRamek == 0 || LiczbaRamek==1)
				return 0;
			if (OkresOdtwarzaniaRamek == 0)
				return 0;
			double czas = Stałe.Ticks2Milisekundy( ticks - czasRozpoczeciaAnimacjiObrazu);
			// OkresOdtwarzaniaRamek is one full cycle in milliseconds. Example: 10 frames, a 1000
			// ms period and 1250 ms elapsed give (int)(12.5) % 10 = 2. The index counts from
			// OdtwarzanieOdRamki.
			bieżącaRamka = (int)(LiczbaRamek * czas / OkresOdtwarzaniaRamek) % LiczbaRamek;
			switch (typAnimacjiObrazu)
			{
				case TypAnimacjiObrazu.Wewnętrzny:
					Obraz.SelectActiveFrame(System.Drawing.Imaging.FrameDimension.Time, bieżącaRamka);
					break;
				case TypAnimacjiObrazu.Sekwencja:
					if (przechowujWPamięci)
					{	
						Obraz = sekwencjaObrazów[this.bieżącaRamka];
					}
					else
					{
						// When frames are loaded on demand, the previous image is disposed before
						// the next one is loaded. A reference to Obraz taken earlier then points
						// to a disposed image.
						this.Obraz.Dispose();
						Obraz = Image.FromFile(sekwencjaNazwPlików[OdtwarzanieOdRamki + this.bieżącaRamka]);; 
					}
					break;
			}
			return bieżącaRamka;
		}
		/// <summary>
		/// Pobiera numer bieżącej ramki animacji
		/// </summary>
		public int BieżącaRamka { get { return bieżącaRamka; } }
		/// <summary>
		/// Regionu, który ma stać się przezroczysty
		/// </summary>
		public Kolor KluczPrzezroczystości { get { return kluczPrzezroczystości; } }
		#endregion
	}
}
