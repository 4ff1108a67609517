using System.IO;
using System.Linq;
using System.Text;
using LorroTia.EvriVia.Utilities.Exceptions;
using LorroTia.EvriVia.Utilities.FileArchive;
using Xunit;

namespace LorroTia.EvriVia.Utilities.Tests
{
    public class TaxArchiveTests
    {
        [Fact]
        public void SavedArchiveLoadsWithEntriesAndContentVersion()
        {
            var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".tax");
            try
            {
                var archive = ArchiveManager.CreateArchive(ArchiveType.Tax);
                archive.ContentVersion = 7;
                var entry = archive.AddEntry(Encoding.UTF8.GetBytes("dump"), "DATA/sqLiteDump.dmp");
                entry.Key = "{271431DD-7B0A-47FA-B704-1BFC21C94ED3}";
                entry.Version = 3;
                archive.AddEntry(Encoding.UTF8.GetBytes("<content/>"), "content.xml");
                // Key and Version are set after AddEntry and must still be written by Save.
                archive.Save(path, true);

                var loaded = ArchiveManager.LoadArchive(path);

                Assert.Equal(7, loaded.ContentVersion);
                var entries = loaded.GetEntries();
                // Entries load back in the order they were added.
                Assert.Equal(new[] { "DATA/sqLiteDump.dmp", "content.xml" }, entries.Select(e => e.Path));
                Assert.Equal("dump", Encoding.UTF8.GetString(entries[0].GetContent()));
                Assert.Equal("{271431DD-7B0A-47FA-B704-1BFC21C94ED3}", entries[0].Key);
                Assert.Equal(3, entries[0].Version);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void LoadingAFileThatIsNotAZipThrowsTaxArchiveException()
        {
            // GetTempFileName creates the file. It is then overwritten with plain text, so it
            // exists but is no zip.
            var path = Path.GetTempFileName();
            try
            {
                File.WriteAllText(path, "not a zip");

                var exception = Assert.Throws<TaxArchivException>(() => ArchiveManager.LoadArchive(path));
                // The message names the file, so the failing archive can be told apart.
                Assert.Contains(path, exception.Message);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
