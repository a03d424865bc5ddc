using System;
using System.Linq.Expressions;

namespace BrivaRix.Eyetracking.GCAF.Model
{
	/// <summary>
	/// Wartość atrybutu GIML odczytywana za każdym razem przez Pobierz (stała, losowa, z listy lub złożona).
	/// </summary>
	public abstract class Wartość<T>
	{
		public abstract T Pobierz();

		/// <summary>
		/// Pusta wartość (null) daje wartość domyślną typu.
		/// </summary>
		public static implicit operator T(Wartość<T> wartość)
		{
			return wartość == null ? default(T) : wartość.Pobierz();
		}

		/// <summary>
		/// Czy wartość jest pusta (null lub pusty napis).
		/// </summary>
		public bool CzyPusty
		{
			get
			{
				T wartość = Pobierz();
				return wartość == null || wartość is string && ((string)(object)wartość).Length == 0;
			}
		}
	}

	/// <summary>
	/// Wartość stała.
	/// </summary>
	public class PojedynczaWartość<T> : Wartość<T>
	{
		private T wartość;

		public PojedynczaWartość(T wartość)
		{
			this.wartość = wartość;
		}

		public override T Pobierz()
		{
			return wartość;
		}
	}

	/// <summary>
	/// Wartość obliczana przy każdym odczycie: losowana z zakresu lub brana z bieżącego elementu listy.
	/// </summary>
	public class WartośćObliczana<T> : Wartość<T>
	{
		private Func<T> oblicz;

		public WartośćObliczana(Func<T> oblicz)
		{
			this.oblicz = oblicz;
		}

		public override T Pobierz()
		{
			return oblicz();
		}
	}

	/// <summary>
	/// Działanie na dwóch wartościach, obliczane przy każdym odczycie.
	/// </summary>
	public class KombinacjaWartości<T> : Wartość<T>
	{
		/// <summary>
		/// Suma a + b.
		/// </summary>
		public static readonly Func<T, T, T> Sumowanie = Działanie(Expression.Add);

		private Wartość<T> a;
		private Wartość<T> b;
		private Func<T, T, T> działanie;

		public KombinacjaWartości(Wartość<T> a, Wartość<T> b, Func<T, T, T> działanie)
		{
			this.a = a;
			this.b = b;
			this.działanie = działanie;
		}

		public override T Pobierz()
		{
			return działanie(a, b);
		}

		private static Func<T, T, T> Działanie(Func<Expression, Expression, BinaryExpression> wyrażenie)
		{
			ParameterExpression x = Expression.Parameter(typeof(T)), y = Expression.Parameter(typeof(T));
			return Expression.Lambda<Func<T, T, T>>(wyrażenie(x, y), x, y).Compile();
		}
	}
}
