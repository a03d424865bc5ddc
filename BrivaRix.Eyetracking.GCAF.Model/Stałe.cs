using System;
using System.Globalization;

namespace BrivaRix.Eyetracking.GCAF.Model
{
	/// <summary>
	/// Stałe i przeliczenia wspólne dla modelu.
	/// </summary>
	public static class Stałe
	{
		/// <summary>
		/// Format liczb w plikach GIML (kropka dziesiętna, niezależnie od ustawień komputera).
		/// </summary>
		public static readonly IFormatProvider FormatLiczb = CultureInfo.InvariantCulture;

		public static long Milisekundy2Ticks(decimal milisekundy)
		{
			return (long)(milisekundy * TimeSpan.TicksPerMillisecond);
		}

		public static double Ticks2Milisekundy(long ticks)
		{
			return (double)ticks / TimeSpan.TicksPerMillisecond;
		}
	}
}
