/*
 * Prints each video codec from AVICodecs as FourCC, name, description and driver, one
 * tab-separated line each, with the codec list disposed by the using block.
 */
using System;
using AForge.Video.VFW;

namespace CodecsExample
{
    /// <summary>Lists the video codecs installed on this machine.</summary>
    class Program
    {
        static void Main()
        {
            using (var kodeki = new AVICodecs())
            {
                foreach (var kodek in kodeki.GetCodecs())
                    Console.WriteLine("'" + kodek.FourCC + "'\t" + kodek.name + "\t" + kodek.description + "\t" + kodek.driver);
            }
        }
    }
}
