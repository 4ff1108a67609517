/*
 * Collects PDF output constants: source and color kinds, the keyword strings a writer emits, a
 * stream filter contract and an object write callback.
 */
namespace Dalronia.PDF
{
    internal enum PdfSourceKind : int
    {
        Compressed = 0,
        File = 1,
        Image = 2,
    }

    internal enum PdfColorKind : int
    {
        Unknown = 0,
        Kind1 = 1,
        Kind2 = 2,
        Kind3 = 3,
        Kind4 = 4,
    }

    internal static class PdfTokens
    {
        public const string EofToken = "%%EOF";
        public const string EndObjToken = "endobj";
        public const string EndStreamToken = "endstream";
        public const string Padding = "          ";
        public const string PdfHeader = "%PDF-1.6";
        /// <summary>
        /// It has no leading space, so it is written after an object number and a space, giving for
        /// example 12 0 obj with generation zero.
        /// </summary>
        public const string ObjToken = "0 obj";
        /// <summary>
        /// It carries its own spaces, so object number 12 followed by it reads 12 0 R with a
        /// trailing space.
        /// </summary>
        public const string RefToken = " 0 R ";
        public const string StartXrefToken = "startxref";
        public const string stream = "stream";
        public const string TrailerToken = "trailer";
        public const string XrefToken = "xref";
    }

    /// <summary>
    /// Encode returns a stream built from the input stream. Apply receives a PdfContentWriter, and
    /// Name and IsReversible describe the filter.
    /// </summary>
    internal interface IPdfFilter
    {
        System.IO.Stream Encode(System.IO.Stream input);

        string Name { get; }

        void Apply(PdfContentWriter writer);

        bool IsReversible { get; }
    }

    internal delegate void ObjectWriteHandler(PdfContentWriter writer, object obj);
}
