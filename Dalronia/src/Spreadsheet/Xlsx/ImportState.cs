namespace Dalronia.Spreadsheet.Xlsx
{
    /// <summary>
    /// Whether a workbook import is under way; XlsxInput clears it before it reads a package.
    /// </summary>
    internal static class ImportState
    {
        public static bool IsActive;
    }
}
