using System.Collections.Generic;

namespace LorroTia.EvriVia.Utilities.FileArchive
{
    /// <summary>
    /// An archive of entries that is saved to and loaded from one file.
    /// </summary>
    public interface IArchive
    {
        int ContentVersion { get; set; }

        IArchiveEntry AddEntry(byte[] content, string path = null);

        void Save(string path, bool overrideExistingFile);

        IList<IArchiveEntry> GetEntries();
    }
}
