/*
 * Plays one sound file through NAudio, repeating it a set number of times and raising
 * ZakończenieOdtwarzania after the last pass. The constructor picks a decoder from the file
 * extension and wraps it in one WaveChannel32, which holds the volume and the read position. The
 * output device is either built once there or rebuilt on each OdtwarzajDźwięk call.
 * OdtwarzajDźwięk sets up a countdown and starts playback, and each PlaybackStopped from the
 * device then runs PoZakończeniuOdtwarzania, which rewinds and either replays or finishes.
 * ZatrzymajDźwięk, WstrzymajDźwięk and WznówDźwięk act on the same device and counter, and the
 * state field follows each of these calls.
 */
using System;
using System.IO;
using BrivaRix.Eyetracking.GCAF.Model;
using NAudio.Wave;
using NAudio.WindowsMediaFormat;

namespace BrivaRix.Eyetracking.GCAF.Multimedia
{
    public class DźwiękNAudio : IDźwięk
    {
        private string nazwa;
        private int liczbaPowtórzeń;
        private bool wTle;
        private StanOdtwarzaniaDźwięku stanOdtwarzania;
        /// <summary>
        /// When true, one WaveOut is built in the constructor and reused; when false, each
        /// OdtwarzajDźwięk builds its own.
        /// </summary>
        private bool stałaAlokacjaPamięci;
        private IWavePlayer urządzenieWyjścioweDźwięku;
        private WaveChannel32 czytnikPlikówDźwiękowych;
        /// <summary>
        /// Passes still to play in the current run. It starts from liczbaPowtórzeń, is counted down
        /// by PoZakończeniuOdtwarzania, and is forced to 1 by ZatrzymajDźwięk so that the next end
        /// finishes the run.
        /// </summary>
        private int bieżącaLiczbaPowtórzeń;
        /// <summary>
        /// Area given to the last OdtwarzajDźwięk, handed back to ZakończenieOdtwarzania
        /// subscribers.
        /// </summary>
        private IObszar obszar;

        public string Nazwa
        {
            get { return nazwa; }
        }

        public bool WTle
        {
            get { return wTle; }
        }

        public StanOdtwarzaniaDźwięku StanOdtwarzaniaDźwięku
        {
            get { return stanOdtwarzania; }
        }

        public event ZakończenieOdtwarzaniaDźwiękuEventHandler ZakończenieOdtwarzania;

        /// <summary>
        /// Called only from the final pass of a counted run, never by an immediate ZatrzymajDźwięk.
        /// </summary>
        private void OnZakończenieOdtwarzania(IObszar obszar, IDźwięk dźwięk)
        {
            if (ZakończenieOdtwarzania != null)
                ZakończenieOdtwarzania(obszar, dźwięk);
        }

        public DźwiękNAudio(string nazwa, string ścieżkaPliku, int liczbaPowtórzeń, bool wTle, float głośność = 1f, bool stałaAlokacjaPamięci = false)
        {
            this.nazwa = nazwa;
            this.liczbaPowtórzeń = liczbaPowtórzeń;
            this.wTle = wTle;
            this.stałaAlokacjaPamięci = stałaAlokacjaPamięci;
            stanOdtwarzania = StanOdtwarzaniaDźwięku.NieOdtwarzany;

            if (stałaAlokacjaPamięci)
                urządzenieWyjścioweDźwięku = new WaveOut();

            // Matching is case-insensitive through ToLower; an extension outside these cases,
            // including none at all, ends in GCAFException.
            switch (Path.GetExtension(ścieżkaPliku).ToLower())
            {
                case ".avi":
                    czytnikPlikówDźwiękowych =
                        new WaveChannel32(new AudioFileReader(ścieżkaPliku));
                    break;
                case ".mp3":
                    {
                        // The MP3 data is converted to PCM and wrapped in
                        // BlockAlignReductionStream, so reads and Position changes need not fall
                        // on block boundaries; the WMA branch does the same.
                        var mp3 = WaveFormatConversionStream.CreatePcmStream(
                            new Mp3FileReader(ścieżkaPliku));

                        var blockAligned =
                            new BlockAlignReductionStream(mp3);
                        czytnikPlikówDźwiękowych =
                            new WaveChannel32(blockAligned);
                        break;
                    }
                case ".wav":
                    czytnikPlikówDźwiękowych =
                        new WaveChannel32(new WaveFileReader(
                                              ścieżkaPliku));
                    break;
                case ".wma":
                case ".wmv":
                    {
                        var wma = WaveFormatConversionStream
                            .CreatePcmStream(new WMAFileReader(
                                                 ścieżkaPliku));

                        var blockAligned =
                            new BlockAlignReductionStream(wma);
                        czytnikPlikówDźwiękowych =
                            new WaveChannel32(blockAligned);
                        break;
                    }
                default:
                    throw new GCAFException(
                        "Nieobsługiwany format dźwięku " + Path.GetExtension(ścieżkaPliku));
            }

            // Without padding the reader returns no data at end of file, so the device stops and
            // raises PlaybackStopped, which drives the repeat logic.
            czytnikPlikówDźwiękowych.PadWithZeroes = false;
            czytnikPlikówDźwiękowych.Volume = głośność;

            if (stałaAlokacjaPamięci)
                urządzenieWyjścioweDźwięku.Init(czytnikPlikówDźwiękowych);

            stanOdtwarzania = StanOdtwarzaniaDźwięku.OczekującyNaRozpoczęcieOdtwarzania;
        }

        public void OdtwarzajDźwięk(IObszar obszar)
        {
            // Without fixed allocation a fresh WaveOut is made for each playback, and the previous
            // one is released. With it, the one device built in the constructor is reused.
            if (!stałaAlokacjaPamięci)
            {
                if (urządzenieWyjścioweDźwięku != null)
                {
                    urządzenieWyjścioweDźwięku.PlaybackStopped -= PoZakończeniuOdtwarzania;
                    urządzenieWyjścioweDźwięku.Dispose();
                }
                urządzenieWyjścioweDźwięku = new WaveOut();
                urządzenieWyjścioweDźwięku.Init(czytnikPlikówDźwiękowych);
            }

            this.obszar = obszar;
            bieżącaLiczbaPowtórzeń = liczbaPowtórzeń;
            // The handler is attached once on every play, also when a pass left to end by
            // ZatrzymajDźwięk still holds it. It is detached on the final pass or by ZatrzymajDźwięk.
            urządzenieWyjścioweDźwięku.PlaybackStopped -=
                PoZakończeniuOdtwarzania;
            urządzenieWyjścioweDźwięku.PlaybackStopped +=
                PoZakończeniuOdtwarzania;
            // Playback starts at the reader's current Position, which the end handler and an
            // immediate stop leave at zero.
            urządzenieWyjścioweDźwięku.Play();
            stanOdtwarzania = StanOdtwarzaniaDźwięku.Odtwarzany;
        }

        private void PoZakończeniuOdtwarzania(
            object sender, EventArgs e)
        {
            // With a negative counter nothing is replayed. A per-play device is released, so the
            // next play creates a new one.
            if (bieżącaLiczbaPowtórzeń < 0)
            {
                if (!stałaAlokacjaPamięci)
                {
                    urządzenieWyjścioweDźwięku.Dispose();
                    urządzenieWyjścioweDźwięku = null;
                }
                return;
            }

            // Rewinding before the branch means both a replay and a later OdtwarzajDźwięk start
            // from the beginning of the file.
            czytnikPlikówDźwiękowych.Position = 0;

            // Example with liczbaPowtórzeń 3: successive ends see 3, 2, then 1, so the sound plays
            // three times and the third end raises the event. With a count of 0 the counter stays
            // 0, so ends do nothing.
            if (bieżącaLiczbaPowtórzeń == 1)
            {
                urządzenieWyjścioweDźwięku.PlaybackStopped -=
                    PoZakończeniuOdtwarzania;
                stanOdtwarzania =
                    StanOdtwarzaniaDźwięku.OczekującyNaRozpoczęcieOdtwarzania;
                OnZakończenieOdtwarzania(obszar, this);
            }
            else if (bieżącaLiczbaPowtórzeń > 0)
                urządzenieWyjścioweDźwięku.Play();

            // Only a positive configured count is decremented, so a 1 forced by ZatrzymajDźwięk
            // under a count of 0 or less still reaches the finishing branch.
            if (liczbaPowtórzeń > 0) bieżącaLiczbaPowtórzeń--;
        }

        public void ZatrzymajDźwięk(bool poZakończeniuBieżącego)
        {
            // There is nothing to stop before the first play with per-play devices, or once a run
            // has finished.
            if (urządzenieWyjścioweDźwięku == null
                || stanOdtwarzania ==
                StanOdtwarzaniaDźwięku.OczekującyNaRozpoczęcieOdtwarzania)
                return;

            bieżącaLiczbaPowtórzeń = 1;

            // In this case the current pass plays to its end, and the handler then finishes it as
            // the last pass: no repeat follows.
            if (poZakończeniuBieżącego) return;

            // Detaching before Stop keeps any PlaybackStopped from this stop from replaying or
            // reporting the end, so no ZakończenieOdtwarzania follows an immediate stop.
            urządzenieWyjścioweDźwięku.PlaybackStopped -=
                PoZakończeniuOdtwarzania;
            urządzenieWyjścioweDźwięku.Stop();
            czytnikPlikówDźwiękowych.Position = 0;
            stanOdtwarzania =
                StanOdtwarzaniaDźwięku.OczekującyNaRozpoczęcieOdtwarzania;
        }

        public void WstrzymajDźwięk()
        {
            // The device is null before the first play without fixed allocation, or after a
            // negative-count run has released it.
            if (urządzenieWyjścioweDźwięku == null) return;

            urządzenieWyjścioweDźwięku.Pause();
            stanOdtwarzania = StanOdtwarzaniaDźwięku.Wstrzymany;
        }

        public void WznówDźwięk()
        {
            if (urządzenieWyjścioweDźwięku == null) return;

            // Play resumes from where Pause left the device; this call does not check that the
            // sound was actually paused.
            urządzenieWyjścioweDźwięku.Play();
            stanOdtwarzania = StanOdtwarzaniaDźwięku.Odtwarzany;
        }
    }
}
