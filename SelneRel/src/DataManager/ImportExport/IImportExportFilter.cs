namespace LorroTia.SelneRel.DataManager.ImportExport
{
    /// <summary>
    /// A file format that modules register with <see cref="DataImporterExporterManager"/>; the open and
    /// save dialogs list it by name and pattern.
    /// </summary>
    public interface IImportExportFilter
    {
        /// <summary>
        /// The file pattern of the format, e.g. "*.txwe".
        /// </summary>
        string FileFilter { get; }

        /// <summary>
        /// The name the dialogs show for the format.
        /// </summary>
        string FilterName { get; }
    }
}
