// Small replacement for AForge.Video.VFW.AVIReader, which reads AVI files through Video for
// Windows (a Windows subsystem; AForge is not served here). It reads the RIFF structure itself and
// decodes only uncompressed (DIB, BI_RGB) 24- and 32-bit frames, the members FilmAForge calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;

namespace AForge.Video.VFW
{
    public class AVIReader
    {
        private byte[] dane;
        private List<int> początkiRamek = new List<int>();
        private int bitówNaPiksel;
        private int position;

        /// <summary>Width of the frames in pixels.</summary>
        public int Width { get; private set; }

        /// <summary>Height of the frames in pixels.</summary>
        public int Height { get; private set; }

        /// <summary>Frames per second of the video stream.</summary>
        public float FrameRate { get; private set; }

        /// <summary>Number of frames in the video stream.</summary>
        public int Length { get { return początkiRamek.Count; } }

        /// <summary>Index of the frame GetNextFrame reads next.</summary>
        public int Position
        {
            get { return position; }
            set { position = Math.Max(0, Math.Min(value, Length)); }
        }

        /// <summary>Opens an AVI file and indexes the frames of its first video stream.</summary>
        public void Open(string fileName)
        {
            Close();
            dane = File.ReadAllBytes(fileName);
            if (dane.Length < 12 || FourCC(0) != "RIFF" || FourCC(8) != "AVI ")
                throw new ArgumentException("Not an AVI file: " + fileName);
            CzytajListę(12, dane.Length);
            if (Width == 0 || Length == 0)
                throw new ArgumentException("No video stream in " + fileName);
            if (bitówNaPiksel != 24 && bitówNaPiksel != 32)
                throw new ArgumentException("Only uncompressed 24- and 32-bit frames can be read");
        }

        /// <summary>Reads the frame at Position as a new bitmap and moves to the next one; null past the end.</summary>
        public Bitmap GetNextFrame()
        {
            if (dane == null || position >= Length)
                return null;
            int początek = początkiRamek[position];
            int bajtówNaPiksel = bitówNaPiksel / 8;
            int długośćWiersza = (Width * bajtówNaPiksel + 3) & ~3;
            Bitmap ramka = new Bitmap(Width, Height, PixelFormat.Format24bppRgb);
            // DIB rows run bottom-up in blue, green, red order.
            for (int y = 0; y < Height; y++)
            {
                int wiersz = początek + (Height - 1 - y) * długośćWiersza;
                for (int x = 0; x < Width; x++)
                {
                    int p = wiersz + x * bajtówNaPiksel;
                    ramka.SetPixel(x, y, Color.FromArgb(dane[p + 2], dane[p + 1], dane[p]));
                }
            }
            position++;
            return ramka;
        }

        /// <summary>Releases the file's data.</summary>
        public void Close()
        {
            dane = null;
            początkiRamek.Clear();
            position = 0;
        }

        private string FourCC(int offset)
        {
            return Encoding.ASCII.GetString(dane, offset, 4);
        }

        private int Int(int offset)
        {
            return BitConverter.ToInt32(dane, offset);
        }

        /// <summary>Walks the chunks between start and end, descending into LIST chunks.</summary>
        private void CzytajListę(int start, int koniec)
        {
            int i = start;
            while (i + 8 <= koniec)
            {
                string id = FourCC(i);
                int rozmiar = Int(i + 4);
                int treść = i + 8;
                if (id == "LIST")
                {
                    CzytajListę(treść + 4, Math.Min(treść + rozmiar, koniec));
                }
                else if (id == "avih")
                {
                    // Microseconds per frame, until the stream header gives the exact rate.
                    int mikrosekundNaRamkę = Int(treść);
                    if (mikrosekundNaRamkę > 0) FrameRate = 1000000f / mikrosekundNaRamkę;
                }
                else if (id == "strh" && FourCC(treść) == "vids")
                {
                    int skala = Int(treść + 20), tempo = Int(treść + 24);
                    if (skala > 0 && tempo > 0) FrameRate = (float)tempo / skala;
                }
                else if (id == "strf" && Width == 0)
                {
                    Width = Int(treść + 4);
                    Height = Math.Abs(Int(treść + 8));
                    bitówNaPiksel = BitConverter.ToInt16(dane, treść + 14);
                    if (Int(treść + 16) != 0)
                        throw new ArgumentException("Compressed AVI frames cannot be read");
                }
                else if ((id == "00db" || id == "00dc") && rozmiar > 0)
                {
                    początkiRamek.Add(treść);
                }
                // Chunks are padded to an even size.
                i = treść + rozmiar + (rozmiar & 1);
            }
        }
    }
}
