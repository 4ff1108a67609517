/*
 * Maps fifty-four keywords, "cross" to "zigZag", onto the integers 0 to 53, one per constant,
 * numbered in the alphabetical order in which the keywords are listed. Parse looks a value up
 * through TryParseKeyword and calls ReportUnknownValue only when that lookup fails. The constants
 * let callers compare a result by name, so each must stay equal to the number beside its keyword
 * in the table.
 */
namespace Dalronia.Attributes
{
    using Dalronia.Collections;
    using Dalronia.Xml;
    using System.Runtime.CompilerServices;

    internal class PatternPreset : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int Cross = 0;
        /// <summary>
        /// Numbers appear partly in hexadecimal and partly in decimal (20, 30, 40, 50). Both forms
        /// are plain integers, so 0x10 is 16 and 0x15 is 21, giving an unbroken run with no gaps or
        /// repeats.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] { 
            0, "cross", 1, "dashDnDiag", 2, "dashHorz", 3, "dashUpDiag", 4, "dashVert", 5, "diagBrick", 6, "diagCross", 7, "divot", 8, "dkDnDiag", 9, "dkHorz", 
            10, "dkUpDiag", 11, "dkVert", 12, "dnDiag", 13, "dotDmnd", 14, "dotGrid", 15, "horz", 0x10, "horzBrick", 0x11, "lgCheck", 0x12, "lgConfetti", 0x13, "lgGrid", 
            20, "ltDnDiag", 0x15, "ltHorz", 0x16, "ltUpDiag", 0x17, "ltVert", 0x18, "narHorz", 0x19, "narVert", 0x1a, "openDmnd", 0x1b, "pct10", 0x1c, "pct20", 0x1d, "pct25", 
            30, "pct30", 0x1f, "pct40", 0x20, "pct5", 0x21, "pct50", 0x22, "pct60", 0x23, "pct70", 0x24, "pct75", 0x25, "pct80", 0x26, "pct90", 0x27, "plaid", 
            40, "shingle", 0x29, "smCheck", 0x2a, "smConfetti", 0x2b, "smGrid", 0x2c, "solidDmnd", 0x2d, "sphere", 0x2e, "trellis", 0x2f, "upDiag", 0x30, "vert", 0x31, "wave", 
            50, "wdDnDiag", 0x33, "wdUpDiag", 0x34, "weave", 0x35, "zigZag"
         });
        public const int DashedDownwardDiagonal = 1;
        public const int DashedHorizontal = 2;
        public const int DashedUpwardDiagonal = 3;
        public const int DashedVertical = 4;
        public const int DiagonalBrick = 5;
        public const int DiagonalCross = 6;
        public const int Divot = 7;
        public const int DarkDownwardDiagonal = 8;
        public const int DarkHorizontal = 9;
        public const int DarkUpwardDiagonal = 10;
        public const int DarkVertical = 11;
        public const int DownwardDiagonal = 12;
        public const int DottedDiamond = 13;
        public const int DottedGrid = 14;
        public const int Horizontal = 15;
        /// <summary>
        /// HorizontalBrick, at 16, follows Horizontal, at 15, because "horzBrick" comes after
        /// "horz" in the list.
        /// </summary>
        public const int HorizontalBrick = 0x10;
        public const int LargeCheck = 0x11;
        public const int LargeConfetti = 0x12;
        public const int LargeGrid = 0x13;
        public const int LightDownwardDiagonal = 20;
        public const int LightHorizontal = 0x15;
        public const int LightUpwardDiagonal = 0x16;
        public const int LightVertical = 0x17;
        public const int NarrowHorizontal = 0x18;
        public const int NarrowVertical = 0x19;
        public const int OpenDiamond = 0x1a;
        /// <summary>
        /// Percent values follow text order, not numeric order. "pct10" is 0x1b (27), running up to
        /// "pct40" at 0x1f (31); then comes "pct5" at 0x20 (32), before "pct50" at 0x21 (33).
        /// </summary>
        public const int Percent10 = 0x1b;
        public const int Percent20 = 0x1c;
        public const int Percent25 = 0x1d;
        public const int Percent30 = 30;
        public const int Percent40 = 0x1f;
        public const int Percent5 = 0x20;
        public const int Percent50 = 0x21;
        public const int Percent60 = 0x22;
        public const int Percent70 = 0x23;
        public const int Percent75 = 0x24;
        public const int Percent80 = 0x25;
        public const int Percent90 = 0x26;
        public const int Plaid = 0x27;
        public const int Shingle = 40;
        public const int SmallCheck = 0x29;
        public const int SmallConfetti = 0x2a;
        public const int SmallGrid = 0x2b;
        public const int SolidDiamond = 0x2c;
        public const int Sphere = 0x2d;
        public const int Trellis = 0x2e;
        public const int UpwardDiagonal = 0x2f;
        public const int Vertical = 0x30;
        public const int Wave = 0x31;
        /// <summary>
        /// WideDownwardDiagonal is written as 50 in decimal and sits between Wave at 0x31 (49) and
        /// WideUpwardDiagonal at 0x33 (51).
        /// </summary>
        public const int WideDownwardDiagonal = 50;
        public const int WideUpwardDiagonal = 0x33;
        public const int Weave = 0x34;
        public const int ZigZag = 0x35;

        public PatternPreset()
        {
        }

        internal PatternPreset(Tag firstTag, Tag secondTag) : base(firstTag, secondTag)
        {
        }

        /// <summary>
        /// Parse stores nothing itself. A match is left to TryParseKeyword, and a miss goes to
        /// ReportUnknownValue with the node, line info and parse context.
        /// </summary>
        public override void Parse(NumberReader context, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
        {
            if (!TryParseKeyword(context, node, this.keywords))
            {
                ReportUnknownValue(context, node, lineInfo, xmlContext);
            }
        }
    }
}
