namespace LorroTia.EvriVia.Utilities.FileArchive
{
    /// <summary>
    /// Archive formats ArchiveManager can create and load.
    /// </summary>
    public enum ArchiveType
    {
        Tax
    }
}
