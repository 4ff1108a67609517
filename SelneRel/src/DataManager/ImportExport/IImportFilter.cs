namespace LorroTia.SelneRel.DataManager.ImportExport
{
    /// <summary>
    /// A format the program can open besides its own dossier files.
    /// </summary>
    public interface IImportFilter : IImportExportFilter
    {
        /// <summary>
        /// Reads the file into the open dossier.
        /// </summary>
        void LoadData(string fileName);

        /// <summary>
        /// True when this filter can read the file.
        /// </summary>
        bool CanHandleFile(string fileName);
    }
}
