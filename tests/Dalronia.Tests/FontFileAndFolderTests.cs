using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;
using Dalronia.Fonts;
using Dalronia.Fonts.Layout;
using Dalronia.IO;
using Xunit;

namespace Dalronia.Tests
{
    /// <summary>
    /// A saved font cache read back after its folder changed, the hint-zone metrics of a bare CFF font
    /// built in memory, and a plain-text Type 1 font.
    /// </summary>
    public class FontFileAndFolderTests
    {
        [Fact]
        public void ACachedFolderWithANonFontFileRefreshesAfterTheFolderChanged()
        {
            string dir = Path.Combine(Path.GetTempPath(), "fontfolder-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                string ttf = InstalledFontLocator.GetInstalledFontFiles().Keys
                    .Where(f => f.EndsWith(".ttf", StringComparison.OrdinalIgnoreCase)).OrderBy(f => f, StringComparer.Ordinal).First();
                File.Copy(ttf, Path.Combine(dir, "face.ttf"));
                File.WriteAllText(Path.Combine(dir, "readme.txt"), "fonts");
                foreach (string file in Directory.GetFiles(dir))
                    File.SetLastWriteTime(file, DateTime.Now.AddHours(-1));
                UriResolver resolver = new UriResolver(false);
                FontCache saved = new FontCache();
                saved.AddFolder(FontFolder.Create(dir, resolver, saved));
                StringWriter xml = new StringWriter();
                saved.Save(new XmlTextWriter(xml));
                File.WriteAllText(Path.Combine(dir, "added.txt"), "later");
                Directory.SetLastWriteTime(dir, DateTime.Now.AddMinutes(1));

                FontCache cache = FontCache.Create(XmlReader.Create(new StringReader(xml.ToString())), resolver);

                Assert.Single(cache.Fonts);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        // CFF operands as 16-bit integers (prefix 28), each dictionary entry ending with its operator.
        private static List<byte> Dict(params int[][] entries)
        {
            List<byte> bytes = new List<byte>();
            foreach (int[] entry in entries)
            {
                for (int i = 0; i < entry.Length - 1; i++)
                    bytes.AddRange(new byte[] { 28, (byte)(entry[i] >> 8), (byte)entry[i] });
                bytes.Add((byte)entry[entry.Length - 1]);
            }
            return bytes;
        }

        private static Font CffFontWithZones()
        {
            // Blue zones as the file stores them, each value a delta from the one before:
            // BlueValues -12 0 700 712 450 460, FamilyBlues -20 0 680 690 430 440.
            List<byte> priv = Dict(new[] { -12, 12, 700, 12, -262, 10, 6 }, new[] { -20, 20, 680, 10, -260, 10, 8 });
            List<byte> top = Dict(new[] { 0, -200, 1000, 900, 5 }, new[] { priv.Count, 0, 18 });
            List<byte> cff = new List<byte> { 1, 0, 4, 1, 0, 1, 1, 1, 2, (byte)'A', 0, 1, 1, 1, (byte)(1 + top.Count) };
            int privateAt = cff.Count + top.Count + 4;
            top = Dict(new[] { 0, -200, 1000, 900, 5 }, new[] { priv.Count, privateAt, 18 });
            cff.AddRange(top);
            cff.AddRange(new byte[] { 0, 0, 0, 0 });
            cff.AddRange(priv);
            return new CompactFontFormatFont(new MemoryStream(cff.ToArray(), 0, cff.Count, false, true), new UriResolver(false).Create("zones.cff"));
        }

        [Fact]
        public void ACffFontsCapHeightComesFromItsBlueValues()
        {
            Assert.Equal(700, CffFontWithZones().CapHeight);
        }

        [Fact]
        public void ACffFontsXHeightAndAscentAreTheSummedBlueValues()
        {
            Font font = CffFontWithZones();

            Assert.Equal(450, font.XHeight);
            Assert.Equal(900, font.Ascent);
            Assert.Equal(-200, font.Descent);
        }

        [Fact]
        public void APlainTextType1FontIsReadToItsEnd()
        {
            byte[] pfa = System.Text.Encoding.ASCII.GetBytes("%!PS-AdobeFont-1.0: Test 001.000\n10 dict begin\n/FontName /Test def\n" +
                "/FontType 1 def\n/FontMatrix [0.001 0 0 0.001 0 0] readonly def\n/FontBBox {0 -200 1000 900} readonly def\n" +
                "/Encoding StandardEncoding def\n/Private 1 dict def\n/CharStrings 1 dict def\ncurrentdict end\n/Test exch definefont pop\n");

            // The constructor Font.Create picks for a file that starts with %!PS-AdobeFont.
            Task<Type1Font> load = Task.Run(() => new Type1Font(new MemoryStream(pfa, 0, pfa.Length, false, true), new UriResolver(false).Create("test.pfa")));

            Assert.True(load.Wait(10000));
            Assert.Equal("Test", load.Result.PostScriptName);
        }
    }
}
