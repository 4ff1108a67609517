using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Dalronia.Fonts;
using Dalronia.Fonts.Layout;
using Dalronia.IO;
using Xunit;

namespace Dalronia.Tests
{
    /// <summary>
    /// A saved font cache read back after its folder changed.
    /// </summary>
    public class FontFolderAndCffMetricsTests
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
    }
}
