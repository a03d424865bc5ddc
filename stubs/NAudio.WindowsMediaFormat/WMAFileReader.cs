// Stand-in for NAudio.WindowsMediaFormat.WMAFileReader (the NAudio.Wma package, not served here):
// WMA and WMV files are decoded by a Windows Media component this machine lacks. It gives a PCM
// stream with no samples, so a WMA sound loads and plays nothing.
using NAudio.Wave;

namespace NAudio.WindowsMediaFormat
{
    public class WMAFileReader : WaveStream
    {
        private readonly WaveFormat format = new WaveFormat(44100, 16, 2);

        public WMAFileReader(string ścieżkaPliku)
        {
        }

        public override WaveFormat WaveFormat { get { return format; } }

        public override long Length { get { return 0; } }

        public override long Position { get; set; }

        public override int Read(byte[] buffer, int offset, int count)
        {
            return 0;
        }
    }
}
