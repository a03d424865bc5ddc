/*
 * Turns GIML attribute text into Wartość objects that are read later. Fixed numbers become
 * PojedynczaWartość, while ranges and list references become WartośćObliczana, whose delegate runs
 * on each read. The *ValueParse methods first test for a %name% list reference and otherwise fall
 * back to the Rand parsers or a literal. Every number goes through Liczba, which parses with
 * Stałe.FormatLiczb and resolves percentages against a base.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace BrivaRix.Eyetracking.GCAF.Model
{
	/// <summary>
	/// Odczyt wartości atrybutów GIML: "N" liczba, "N%" procent podstawy, "%nazwa%" bieżący element
	/// listy (metody *ValueParse), "A..B" liczba losowana z zakresu przy każdym odczycie.
	/// Napis null daje wartość null.
	/// </summary>
	public static class ParsowanieWartości
	{
		/// <summary>
		/// One generator shared by every range value, so all draws come from a single sequence.
		/// </summary>
		private static readonly Random los = new Random();

		public static Wartość<int> IntValueParse(this string tekst, int? podstawa, ListyWartości listy)
		{
			return CzyNazwaListy(tekst) ? ZListy(tekst, listy, l => l.ListyLiczbCałkowitych) : tekst.IntRandParse(podstawa);
		}

		public static Wartość<double> DoubleValueParse(this string tekst, ListyWartości listy)
		{
			return CzyNazwaListy(tekst) ? ZListy(tekst, listy, l => l.ListyLiczbRzeczywistych) : tekst.DoubleRandParse();
		}

		public static Wartość<string> StringValueParse(this string tekst, ListyWartości listy)
		{
			if (tekst == null) return null;
			return CzyNazwaListy(tekst) ? ZListy(tekst, listy, l => l.ListyŁańcuchów) : new PojedynczaWartość<string>(tekst);
		}

		public static Wartość<Kolor> KolorValueParse(this string tekst, ListyWartości listy)
		{
			if (tekst == null) return null;
			return CzyNazwaListy(tekst) ? ZListy(tekst, listy, l => l.ListyKolorów) : new PojedynczaWartość<Kolor>(new Kolor(tekst));
		}

		public static Wartość<int> IntRandParse(this string tekst, int? podstawa = null)
		{
			if (tekst == null) return null;
			// "1..5" splits into two parts and "7" into one. Any other count, such as "1..2..3",
			// goes whole to Liczba, which cannot parse it and throws.
			string[] zakres = tekst.Split(new[] { ".." }, StringSplitOptions.None);
			if (zakres.Length == 2)
			{
				// Bounds are rounded and may be percentages: "10%..20%" with base 200 gives
				// 20..40. Min, Max and +1 make the range inclusive in either order, so "5..3"
				// draws 3, 4 or 5.
				int a = (int)Math.Round(Liczba(zakres[0], podstawa)), b = (int)Math.Round(Liczba(zakres[1], podstawa));
				return new WartośćObliczana<int>(() => los.Next(Math.Min(a, b), Math.Max(a, b) + 1));
			}
			return new PojedynczaWartość<int>((int)Math.Round(Liczba(tekst, podstawa)));
		}

		public static Wartość<double> DoubleRandParse(this string tekst)
		{
			if (tekst == null) return null;
			string[] zakres = tekst.Split(new[] { ".." }, StringSplitOptions.None);
			if (zakres.Length == 2)
			{
				double a = Liczba(zakres[0], null), b = Liczba(zakres[1], null);
				// A uniform draw from a towards b; b itself is not reached when a < b, because
				// NextDouble is below 1.
				return new WartośćObliczana<double>(() => a + los.NextDouble() * (b - a));
			}
			return new PojedynczaWartość<double>(Liczba(tekst, null));
		}

		private static bool CzyNazwaListy(string tekst)
		{
			// Longer than two characters, so "%" and "%%" are not list names; "50%" does not start
			// with % and stays a percentage.
			return tekst != null && tekst.Length > 2 && tekst.StartsWith("%") && tekst.EndsWith("%");
		}

		/// <summary>
		/// Wartość czyta bieżący element listy, odszukanej po nazwie przy każdym odczycie.
		/// </summary>
		private static Wartość<T> ZListy<T>(string tekst, ListyWartości listy, Func<ListyWartości, Dictionary<string, ListaWartości<T>>> słownik)
		{
			string nazwa = tekst.Substring(1, tekst.Length - 2);
			// The name is checked now only when listy is given; the dictionary lookup repeats on
			// every read.
			if (listy != null && !słownik(listy).ContainsKey(nazwa))
				throw new GCAFException("Nie zdefiniowano listy o nazwie '" + nazwa + "' i typie " + typeof(T).Name);
			return new WartośćObliczana<T>(() => słownik(listy)[nazwa].BieżącaWartość);
		}

		private static double Liczba(string tekst, int? podstawa)
		{
			tekst = tekst.Trim();
			bool procent = tekst.EndsWith("%");
			double liczba;
			// A percentage needs a base: "50%" with base 300 gives 150, and without a base it
			// throws like unparseable text.
			if (!double.TryParse(procent ? tekst.TrimEnd('%') : tekst, NumberStyles.Float, Stałe.FormatLiczb, out liczba) || (procent && podstawa == null))
				throw new GCAFException("Niepoprawna wartość liczbowa '" + tekst + "'");
			return procent ? liczba * podstawa.Value / 100.0 : liczba;
		}
	}
}
