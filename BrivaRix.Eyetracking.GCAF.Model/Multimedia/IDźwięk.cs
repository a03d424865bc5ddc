using BrivaRix.Eyetracking.GCAF.Model;

namespace BrivaRix.Eyetracking.GCAF.Multimedia
{
    /// <summary>
    /// Stan odtwarzania dźwięku.
    /// </summary>
    public enum StanOdtwarzaniaDźwięku
    {
        NieOdtwarzany,
        OczekującyNaRozpoczęcieOdtwarzania,
        Odtwarzany,
        Wstrzymany
    }

    /// <summary>
    /// Zgłaszane po zakończeniu ostatniego odtwarzania dźwięku uruchomionego przez obszar.
    /// </summary>
    public delegate void ZakończenieOdtwarzaniaDźwiękuEventHandler(IObszar obszar, IDźwięk dźwięk);

    /// <summary>
    /// Dźwięk odtwarzany przez obszar lub scenę.
    /// </summary>
    public interface IDźwięk : IElement
    {
        /// <summary>
        /// Czy dźwięk gra w tle (nie jest zatrzymywany przy zmianie stanu obszaru).
        /// </summary>
        bool WTle { get; }

        StanOdtwarzaniaDźwięku StanOdtwarzaniaDźwięku { get; }

        event ZakończenieOdtwarzaniaDźwiękuEventHandler ZakończenieOdtwarzania;

        void OdtwarzajDźwięk(IObszar obszar);

        void ZatrzymajDźwięk(bool poZakończeniuBieżącego);
    }

    /// <summary>
    /// Film: rysunek i dźwięk zarazem.
    /// </summary>
    public interface IFilm : IRysunek, IDźwięk
    {
    }
}
