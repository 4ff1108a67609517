using System.IO;
using Apitron.PDF.Rasterizer;

/// <summary>
///     Determines the number of pages of a pdf
/// </summary>
internal static class PdfPageCounter
{
    /// <summary>
    /// Opens the file read-only with shared read access, so other readers may hold it open at the
    /// same time.
    /// </summary>
    public static int CountPages(string szfileName)
    {
        using (var fs = new FileStream(szfileName, FileMode.Open, FileAccess.Read, FileShare.Read))
        using (var doc = new Document(fs))
        {
            return doc.Pages.Count;
        }
    }
}
