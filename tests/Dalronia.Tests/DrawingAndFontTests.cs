using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dalronia;
using Dalronia.Drawing.OptionalContent;
using Dalronia.Drawing.WMF.Options;
using Dalronia.Fonts;
using Dalronia.Fonts.Layout;
using Dalronia.IO;
using Dalronia.Publisher;
using Dalronia.Publisher.Output;
using Xunit;

namespace Dalronia.Tests
{
    /// <summary>
    /// Optional-content visibility, metafile fonts and TrueType fonts (an installed TrueType file, read
    /// alone, as the one entry of a collection built from it in memory, and subset and saved), through the
    /// formatter's own classes.
    /// </summary>
    public class DrawingAndFontTests
    {
        private static OutputContext NewDocument()
        {
            return new APDestination(new APEngine(true), new APConfig()).Document;
        }

        [Fact]
        public void AnyIsVisibleWithOneVisibleOperandAndInverseOfHiddenIsVisible()
        {
            OutputContext document = NewDocument();
            ContentGroup hidden = document.OptionalContent.Add("hidden", null);
            ContentGroup shown = document.OptionalContent.Add("shown", null);
            ViewContext view = new ViewContext();
            view.VisibilityOverrides[hidden] = false;
            view.VisibilityOverrides[shown] = true;

            Assert.True(document.OptionalContent.ExclusiveOf(hidden, shown).IsVisible(view));
            Assert.True(document.OptionalContent.InverseOf(hidden).IsVisible(view));
            Assert.False(document.OptionalContent.InverseOf(shown).IsVisible(view));
        }

        [Theory]
        [InlineData(240)]
        [InlineData(-240)]
        public void AMetafileFontOf240TwipsIsTwelvePoints(short height)
        {
            MemoryStream wmf = new MemoryStream();
            BinaryWriter w = new BinaryWriter(wmf);
            w.Write((ushort)1); w.Write((ushort)9); w.Write((ushort)0x300); w.Write(0); w.Write((ushort)1); w.Write(0); w.Write((ushort)0);
            // CreateFontIndirect: height, width, escapement, orientation, weight, eight flag bytes, "Arial"
            w.Write(15); w.Write((ushort)0x2fb); w.Write(height); w.Write((short)0); w.Write((short)0); w.Write((short)0); w.Write((short)400);
            w.Write(new byte[8]); w.Write(new byte[] { (byte)'A', (byte)'r', (byte)'i', (byte)'a', (byte)'l', 0 });
            // SelectObject 0, then the end record
            w.Write(4); w.Write((ushort)0x12d); w.Write((ushort)0);
            w.Write(3); w.Write((ushort)0);
            wmf.Position = 0;
            OutputContext document = NewDocument();
            WmfParser parser = new WmfParser();

            parser.Parse(wmf, new GraphicsContext(document, new BoundingRect(0, 0, 100, 100), document.CreateGraphicsState()));

            Assert.Equal(12.0, parser.CurrentTypeface.FontSize, 6);
        }

        private static string InstalledTrueTypeFile()
        {
            var files = InstalledFontLocator.GetInstalledFontFiles()
                .Where(f => f.Value.EndsWith(".ttf", StringComparison.OrdinalIgnoreCase))
                .OrderBy(f => f.Value == "DejaVuSans.ttf" ? 0 : 1).ThenBy(f => f.Key, StringComparer.Ordinal)
                .Select(f => f.Key);
            return files.First(f => File.ReadAllBytes(f).Take(4).SequenceEqual(new byte[] { 0, 1, 0, 0 }));
        }

        [Fact]
        public void ATrueTypeFontsNoticeIsItsCopyrightNotItsVersion()
        {
            Font font = Font.Create(new UriResolver(false).Create(InstalledTrueTypeFile()));

            Assert.Equal(CidFontKind.CIDFontType2, font.Kind);
            Assert.Contains("Copyright", font.Notice, StringComparison.OrdinalIgnoreCase);
            Assert.NotEqual(font.Version, font.Notice);
        }

        [Fact]
        public void ATrueTypeEntryOfACollectionReadsAsTheLoneFile()
        {
            string path = InstalledTrueTypeFile();
            byte[] ttf = File.ReadAllBytes(path);
            // A collection of one: 'ttcf', version 1.0, one font at offset 16, whose table offsets move by 16.
            byte[] ttc = new byte[16 + ttf.Length];
            new byte[] { (byte)'t', (byte)'t', (byte)'c', (byte)'f', 0, 1, 0, 0, 0, 0, 0, 1, 0, 0, 0, 16 }.CopyTo(ttc, 0);
            ttf.CopyTo(ttc, 16);
            int tables = (ttf[4] << 8) | ttf[5];
            for (int i = 0; i < tables; i++)
            {
                int at = 16 + 12 + 16 * i + 8;
                uint offset = (uint)((ttc[at] << 24) | (ttc[at + 1] << 16) | (ttc[at + 2] << 8) | ttc[at + 3]) + 16;
                ttc[at] = (byte)(offset >> 24); ttc[at + 1] = (byte)(offset >> 16); ttc[at + 2] = (byte)(offset >> 8); ttc[at + 3] = (byte)offset;
            }
            Font lone = Font.Create(new UriResolver(false).Create(path));

            Font entry = FontCollectionReader.OpenFont(new UriResolver(false).Create(new MemoryStream(ttc, 0, ttc.Length, false, true)), 0);

            Assert.Equal(lone.Kind, entry.Kind);
            Assert.Equal(lone.Width(36), entry.Width(36));
            Assert.Equal(lone.BBox(36), entry.BBox(36));
        }

        private class FontInfo : IFontInfo
        {
            public string GetFontName() { return "ABCDEF+Test"; }

            public DateTime CreationTime { get { return new DateTime(2020, 5, 17, 10, 30, 0); } }
        }

        [Fact]
        public void ASubsetFontsModifiedTimeIsTheDocumentsCreationTime()
        {
            MemoryStream saved = new MemoryStream();
            using (FileStream file = File.OpenRead(InstalledTrueTypeFile()))
            {
                FontFile font = new FontFile(file);
                font.Subset(new List<int> { 0, 1, 2 }, new FontInfo());
                font.Save(saved, new FontInfo());
            }
            saved.Seek(0, SeekOrigin.Begin);

            HeadTable head = (HeadTable)new FontFile(saved).GetTable("head");

            Assert.Equal(new FontInfo().CreationTime, head.Modified);
        }
    }
}
