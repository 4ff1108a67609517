using System;
using System.IO;
using LorroTia.EvriVia.Utilities.FileArchive;
using Xunit;

namespace LorroTia.EvriVia.Utilities.Tests
{
    public class FileTransactionTests
    {
        [Fact]
        public void FailedWorkRestoresTheFileAndRemovesTheBackup()
        {
            // A fresh random folder per run, so the "~$" backup checked below can only come from
            // this transaction.
            var directory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(directory);
            var path = Path.Combine(directory, "dossier.tax");
            try
            {
                File.WriteAllText(path, "old");

                // The throw leaves the using block while the transaction is still open. The
                // asserts below show that Dispose then puts "old" back and deletes the backup.
                Action failingWork = () =>
                {
                    using (var transaction = new FileTransaction(path))
                    {
                        transaction.BeginTransaction();
                        File.WriteAllText(path, "half written");
                        throw new InvalidOperationException("work failed");
                    }
                };

                Assert.Throws<InvalidOperationException>(failingWork);

                Assert.Equal("old", File.ReadAllText(path));
                Assert.False(File.Exists(Path.Combine(directory, "~$dossier.tax")));
            }
            finally
            {
                Directory.Delete(directory, true);
            }
        }
    }
}
