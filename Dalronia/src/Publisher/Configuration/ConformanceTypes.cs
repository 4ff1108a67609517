/*
 * Lists the PDF/X and PDF/A conformance targets a caller can choose, with Default at zero, plus an
 * internal set of conformance modes.
 */
namespace Dalronia.Publisher.Configuration
{
    public enum PDFConformance : int
    {
        Default = 0,
        PDFX_1_2001 = 1,
        PDFX_1a_2001 = 2,
        PDFX_1a_2003 = 3,
        PDFX_3_2002 = 4,
        PDFX_3_2003 = 5,
        PDFX_4 = 6,
        PDFA_1a = 7,
        PDFA_1b = 8,
    }

    internal enum ConformanceMode : int
    {
        None = 0,
        Level1 = 1,
        Level2 = 2,
        Level3 = 3,
        Flate = 4,
        Dct = 5,
        Rgb = 6,
    }
}
