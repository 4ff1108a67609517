/*
 * Public enums for the destination and source formats a caller picks, plus internal engine states,
 * engine status messages and a resolver that returns text by id.
 */
namespace Dalronia.Publisher
{
    public enum APDestinationFormat : int
    {
        /// <summary>No format chosen yet; not a valid destination format.</summary>
        Unknown = -1,
        /// <summary>
        /// Unknown is -1, so a default-valued field holds PDF, not Unknown.
        /// </summary>
        PDF = 0,
        XPS = 1,
        PS = 2,
        SVG = 3,
        ALT = 4,
        XAML = 5,
        [System.Obsolete("This element is obsolete. Only for compatibility with Xml2PDF 2007")]
        GDIPlus = 6,
        /// <summary>
        /// No member has the value 7, so BMP follows GDIPlus at 8.
        /// </summary>
        BMP = 8,
        EMF = 9,
        GIF = 10,
        JPEG = 11,
        PNG = 12,
        TIFF = 13,
    }

    /// <summary>
    /// Its numbers match Input.SourceKind member for member from 0 to 13, so a cast between the two
    /// keeps the same position.
    /// </summary>
    public enum APSourceFormat : int
    {
        [System.Obsolete("XSLT sources are obsolete. Use APSource.ApplyXSLT methods instead.")]
        XSLT = 0,
        FO = 1,
        SVG = 2,
        SVGZ = 3,
        XHTML = 4,
        /// <summary>
        /// It is listed before WordDoc, but the value 6 decides its place, not the order in the
        /// list.
        /// </summary>
        Word2003Xml = 6,
        WordDoc = 5,
        WordXml = 7,
        WordDocX = 8,
        ExcelXlsX = 9,
        PowerPointPptX = 10,
        ALT = 11,
        MHT = 12,
        Unknown = 13,
    }

    internal enum EngineState : int
    {
        NotLoaded = 0,
        Loading2 = 1,
        Initialized = 2,
        Ready = 3,
        Unloading = 4,
        Disposed = 5,
    }

    internal static class EngineMessages
    {
        public const string LoadingMessage = "APEngine loading";
        public const string UnloadingMessage = "APEngine unloading";
    }

    internal interface ITextResolver
    {
        string ResolveText(int id);
    }
}
