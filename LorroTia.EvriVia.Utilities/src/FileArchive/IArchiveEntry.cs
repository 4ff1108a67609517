namespace LorroTia.EvriVia.Utilities.FileArchive
{
    /// <summary>
    /// One file of an archive with the version, path and key stored beside it.
    /// </summary>
    public interface IArchiveEntry
    {
        int Version { get; set; }

        string Path { get; set; }

        string Key { get; set; }

        byte[] GetContent();
    }
}
