using System.Collections.Generic;
using System.IO.Compression;

namespace LorroTia.EvriVia.Utilities.FileArchive.Tax
{
    /// <summary>
    /// Reads and writes the content entries of one tax archive layout version.
    /// </summary>
    internal interface IArchiveLogic
    {
        ICollection<TaxArchiveEntry> LoadArchive(ICollection<ZipArchiveEntry> entries);

        void SaveArchive(ZipArchive zipArchive, ICollection<TaxArchiveEntry> entries);
    }
}
