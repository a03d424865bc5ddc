using System;

namespace BrivaRix.Eyetracking.GCAF.Model
{
	/// <summary>
	/// Animacja kształtu obszaru: powiększanie, obroty lub kołysanie o amplitudzie w pikselach
	/// (w stopniach na okres dla obrotów), powtarzane co okres w milisekundach.
	/// </summary>
	public class Animacja
	{
		private long początekTicks = -1;

		public TypAnimacji TypAnimacji { get; private set; }
		public double Amplituda { get; private set; }
		public double OkresMs { get; private set; }

		public Animacja(TypAnimacji typAnimacji, double amplituda, double okresMs)
		{
			TypAnimacji = typAnimacji;
			Amplituda = amplituda;
			OkresMs = okresMs;
		}

		/// <summary>
		/// Uruchamia zegar animacji od nowa.
		/// </summary>
		public void Resetuj(long ticks)
		{
			początekTicks = ticks;
		}

		/// <summary>
		/// Liczba okresów od początku animacji; zegar rusza przy pierwszym odczycie.
		/// </summary>
		public double LiczbaOkresów(long ticks)
		{
			if (początekTicks < 0) początekTicks = ticks;
			return OkresMs > 0 ? Stałe.Ticks2Milisekundy(ticks - początekTicks) / OkresMs : 0;
		}

		/// <summary>
		/// Odchylenie o przebiegu sinusoidalnym, od -Amplituda do Amplituda.
		/// </summary>
		public double Odchylenie(long ticks)
		{
			return Amplituda * Math.Sin(2 * Math.PI * LiczbaOkresów(ticks));
		}

		public Animacja Klonuj()
		{
			return new Animacja(TypAnimacji, Amplituda, OkresMs);
		}
	}
}
