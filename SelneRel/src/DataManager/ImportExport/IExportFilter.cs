namespace LorroTia.SelneRel.DataManager.ImportExport
{
    /// <summary>
    /// A format the program can save the open dossier to besides its own dossier files.
    /// </summary>
    public interface IExportFilter : IImportExportFilter
    {
        /// <summary>
        /// Writes the open dossier to the file.
        /// </summary>
        void SaveData(string fileName);
    }
}
