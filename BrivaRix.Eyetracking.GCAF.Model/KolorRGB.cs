namespace BrivaRix.Eyetracking.GCAF.Model
{
    /// <summary>Kolor zapisany składowymi RGB.</summary>
    public struct KolorRGB
    {
        public byte R;
        public byte G;
        public byte B;
    }
}
