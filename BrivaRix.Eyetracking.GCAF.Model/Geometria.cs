namespace BrivaRix.Geometry
{
	/// <summary>
	/// Punkt o współrzędnych całkowitych.
	/// </summary>
	public struct Point
	{
		public int X;
		public int Y;

		/// <summary>
		/// Punkt (0,0): oznacza brak położenia wzroku.
		/// </summary>
		public static readonly Point Zero = new Point(0, 0);

		public Point(int x, int y)
		{
			X = x;
			Y = y;
		}

		public static bool operator ==(Point a, Point b)
		{
			return a.X == b.X && a.Y == b.Y;
		}

		public static bool operator !=(Point a, Point b)
		{
			return !(a == b);
		}

		public override bool Equals(object obj)
		{
			return obj is Point && this == (Point)obj;
		}

		public override int GetHashCode()
		{
			return X * 397 ^ Y;
		}
	}

	/// <summary>
	/// Punkt o współrzędnych rzeczywistych.
	/// </summary>
	public struct PointF
	{
		public float X;
		public float Y;

		public PointF(float x, float y)
		{
			X = x;
			Y = y;
		}
	}

	/// <summary>
	/// Rozmiar o składowych całkowitych.
	/// </summary>
	public struct Size
	{
		public int Width;
		public int Height;

		public Size(int width, int height)
		{
			Width = width;
			Height = height;
		}
	}
}
