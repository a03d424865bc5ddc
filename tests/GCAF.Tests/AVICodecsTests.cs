/*
 * Checks that AVICodecs lists the uncompressed entry first, named RAW with FourCC "DIB " including
 * its trailing space.
 */
using AForge.Video.VFW;
using Xunit;

namespace GCAF.Tests
{
    public class AVICodecsTests
    {
        [Fact]
        public void UncompressedEntryComesFirst()
        {
            using (var kodeki = new AVICodecs())
            {
                var lista = kodeki.GetCodecs();
                Assert.Equal("RAW", lista[0].name);
                Assert.Equal("DIB ", lista[0].FourCC);
            }
        }
    }
}
