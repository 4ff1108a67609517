using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dalronia.Fonts;
using Dalronia.Fonts.Layout;
using Xunit;

namespace Dalronia.Tests
{
    /// <summary>
    /// The head table of a TrueType font subset for embedding, written and read back.
    /// </summary>
    public class FontHeadTableTests
    {
        private class FontInfo : IFontInfo
        {
            public string GetFontName() { return "ABCDEF+Test"; }

            public DateTime CreationTime { get { return new DateTime(2020, 5, 17, 10, 30, 0); } }
        }

        [Fact]
        public void ASubsetFontsModifiedTimeIsTheDocumentsCreationTime()
        {
            string path = InstalledFontLocator.GetInstalledFontFiles().Select(f => f.Key)
                .OrderBy(f => Path.GetFileName(f) == "DejaVuSans.ttf" ? 0 : 1).ThenBy(f => f, StringComparer.Ordinal)
                .First(f => File.ReadAllBytes(f).Take(4).SequenceEqual(new byte[] { 0, 1, 0, 0 }));
            MemoryStream saved = new MemoryStream();
            using (FileStream file = File.OpenRead(path))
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
