/*
 * Pairs two Wartość<int> components into a point (PointW) or a size (SizeW). ToPoint and ToSize
 * build a plain Point or Size by calling Pobierz on each component, while FromPoint and FromSize
 * go the other way by wrapping each fixed number in a PojedynczaWartość.
 */
using System;
using BrivaRix.Geometry;

namespace BrivaRix.Eyetracking.GCAF.Model
{
	/// <summary>
	/// Struktura reprezentująca składową mogącą być obliczaną
	/// </summary>
	public struct PointW
	{
		public Wartość<Int32> X;
		public Wartość<Int32> Y;

		public PointW(Wartość<int> x, Wartość<int> y)
		{
			X = x;
			Y = y;
		}

		public Point ToPoint()
		{
			return new Point(X.Pobierz(), Y.Pobierz());
		}
		public static PointW FromPoint(Point p)
		{
			return new PointW(new PojedynczaWartość<int>(p.X), new PojedynczaWartość<int>(p.Y));
		}
	}
	/// <summary>
	/// Struktura reprezentująca rozmiar składowej mogącej być obliczaną
	/// </summary>
	public struct SizeW
	{
		public Wartość<Int32> Width;
		public Wartość<Int32> Height;

		public SizeW(Wartość<int> width, Wartość<int> height)
		{
			Width = width;
			Height = height;
		}

		public Size ToSize()
		{
			return new Size(Width.Pobierz(), Height.Pobierz());
		}
		public static SizeW FromSize(Size s)
		{
			return new SizeW(new PojedynczaWartość<int>(s.Width), new PojedynczaWartość<int>(s.Height));
		}
	}
}
