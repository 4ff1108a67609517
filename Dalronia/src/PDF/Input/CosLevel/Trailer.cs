namespace Dalronia.PDF.Input.CosLevel
{
    /// <summary>
    /// User-level PDF Trailer manager
    /// </summary>
    internal class Trailer : PDFDict
    {
        public Trailer(PDFDocument document)
            : base(document)
        {
        }
    }
}
