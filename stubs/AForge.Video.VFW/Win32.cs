// Stand-in for AForge.Video.VFW's internal Win32 class: the few Video for Windows codec calls that
// AVICodecs makes (msvfw32.dll on Windows). This machine has no VFW codec drivers, so ICInfo finds
// none and the codec list holds only the uncompressed entry.
using System.Runtime.InteropServices;

namespace AForge.Video.VFW
{
    internal static class Win32
    {
        /// <summary>Codec description filled by ICInfo and ICGetInfo.</summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct ICINFO
        {
            public int dwSize;
            public int fccType;
            public int fccHandler;
            public int dwFlags;
            public int dwVersion;
            public int dwVersionICM;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string szName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string szDescription;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string szDriver;
        }

        /// <summary>Codec types.</summary>
        public static class VidFOURCC
        {
            /// <summary>'vidc': video compressors.</summary>
            public const int ICTYPE_VIDEO = 0x63646976;
        }

        /// <summary>Modes a codec is opened in.</summary>
        public enum ICMODE
        {
            ICMODE_COMPRESS = 1,
            ICMODE_DECOMPRESS = 2,
            ICMODE_QUERY = 4
        }

        /// <summary>Describes the codec at the given index; false when there is none.</summary>
        public static bool ICInfo(int fccType, int fccHandler, ref ICINFO icinfo)
        {
            return false;
        }

        /// <summary>Opens a codec; 0 when it cannot be opened.</summary>
        public static int ICOpen(int fccType, int fccHandler, ICMODE mode)
        {
            return 0;
        }

        /// <summary>Fills the codec description; returns the bytes written.</summary>
        public static int ICGetInfo(int hic, ref ICINFO icinfo, int cb)
        {
            return 0;
        }

        /// <summary>Closes a codec opened by ICOpen.</summary>
        public static int ICClose(int hic)
        {
            return 0;
        }
    }
}
