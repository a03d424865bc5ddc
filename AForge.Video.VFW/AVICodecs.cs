/*
 * Lists the video codecs installed through Video for Windows as InstalledCodecInfo entries.
 * GetCodecs builds a new VideoCodecs helper, keeps the list it returns in ici and hands it back.
 * The helper first adds an uncompressed entry, then walks the codecs by index with ICInfo, opens
 * each in query mode, reads its details and closes it.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace AForge.Video.VFW
{
    public class AVICodecs : IDisposable
    {
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct InstalledCodecInfo
        {
            public int fccType;
            public int fccHandler;
            public string FourCC;
            public int dwVersion;
            public string name;
            public string description;
            public string driver;
        }

        #region "Variables"

        // Codecs Available on the Machine
        private List<InstalledCodecInfo> ici;
        #endregion

        public List<InstalledCodecInfo> GetCodecs()
        {
            VideoCodecs vc = new VideoCodecs();
            // Each call rebuilds the list from scratch and replaces the previous one in ici.
            ici = vc.RetriveCodecs();

            return ici;
        }

        ~AVICodecs()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        private class VideoCodecs
        {
            public List<InstalledCodecInfo> RetriveCodecs()
            {
                int index = 0;
                Win32.ICINFO icinfo = new Win32.ICINFO();
                // di is a struct reused on every pass, and Add stores a copy, so later field
                // changes do not alter entries already listed.
                InstalledCodecInfo di = new InstalledCodecInfo();
                List<InstalledCodecInfo> ici = new List<InstalledCodecInfo>();

                di.fccType = 0;
                di.fccHandler = 0;
                di.dwVersion = 0;

                di.name = "RAW";
                di.description = "Uncompressed";
                di.driver = "-";
                di.FourCC = "DIB ";

                ici.Add(di);

                // Codecs are enumerated by index, which rises even when a codec fails to open, so
                // the loop ends only when ICInfo returns false.
                while (Win32.ICInfo(Win32.VidFOURCC.ICTYPE_VIDEO, index, ref icinfo))
                {
                    // A handle of zero means the codec could not be opened, so it is skipped.
                    int hic = Win32.ICOpen(icinfo.fccType, icinfo.fccHandler, Win32.ICMODE.ICMODE_QUERY);
                    if (hic != 0)
                    {
                        Win32.ICGetInfo(hic, ref icinfo, Marshal.SizeOf(icinfo));

                        di.fccType = icinfo.fccType;
                        di.fccHandler = icinfo.fccHandler;

                        // The four bytes of the handler code become the FourCC text; BitConverter
                        // uses machine byte order, so on little-endian systems the lowest byte
                        // gives the first character.
                        byte[] ba = BitConverter.GetBytes(icinfo.fccHandler);
                        di.FourCC = System.Text.Encoding.Default.GetString(ba);

                        di.dwVersion = icinfo.dwVersion;

                        di.name = icinfo.szName;
                        di.description = icinfo.szDescription;
                        di.driver = icinfo.szDriver;

                        // Contains compares struct fields by value, so only an exact duplicate of
                        // an earlier entry is dropped.
                        if (!ici.Contains(di))
                        {
                            ici.Add(di);
                        }
                        Win32.ICClose(hic);
                    }

                    index++;
                }
                return ici;
            }
        }
    }
}
