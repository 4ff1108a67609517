// Written from its callers (TextElement and the readers that make text runs, NumberingReader's font
// lookup): the options a text run of a document is made with.
namespace Dalronia.Publishing
{
    internal static class ContentOptions
    {
        /// <summary>Set once the DOCX reader has read a document (DocxInput.Process); a static option, so it
        /// holds for everything formatted afterwards.</summary>
        internal static bool HasReadDocx;

        /// <summary>Which font of a run's font set a text run is set in, or what kind of text it is.</summary>
        internal enum FontType
        {
            Regular,
            Ascii,
            HighAnsi,
            EastAsian,
            CS,
            Decimal,
            Embedded,
            SimpleText,
        }
    }
}
