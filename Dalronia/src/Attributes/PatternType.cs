/*
 * Parses a fill pattern keyword into one of thirty-eight codes declared as constants below. Codes
 * 1 to 37 follow the alphabetical order of the keywords from diagCross to vertStripe, while clear
 * takes 38. Parse looks the text up in the keyword table and reports the value as unknown when the
 * lookup fails.
 */
using System.Xml;

using Dalronia.Collections;
using Dalronia.Xml;

namespace Dalronia.Attributes
{
    class PatternType : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        /// <summary>
        /// Clear is 38, not 0, and the table pairs "clear" with 38 as well, so the codes run from 1
        /// to 38 and no keyword in this table yields 0.
        /// </summary>
        public
        const int Clear = 38;
        public
        const int DiagCross = 1;
        public
        const int DiagStripe = 2;
        public
        const int HorzCross = 3;

        public
        const int HorzStripe = 4;
        public
        const int Nil = 5;
        /// <summary>
        /// The PctN codes are positions in the keyword order, not percentages: Pct10 is 6 and Pct12
        /// is 7.
        /// </summary>
        public
        const int Pct10 = 6;
        public
        const int Pct12 = 7;
        public
        const int Pct15 = 8;
        public
        const int Pct20 = 9;
        public
        const int Pct25 = 10;
        public
        const int Pct30 = 11;
        public
        const int Pct35 = 12;
        public
        const int Pct37 = 13;
        public
        const int Pct40 = 14;
        public
        const int Pct45 = 15;
        /// <summary>
        /// Pct5 is 16 because "pct5" sorts after "pct45" when compared character by character;
        /// comparing a code with 5 would not select this pattern.
        /// </summary>
        public
        const int Pct5 = 16;
        public
        const int Pct50 = 17;
        public
        const int Pct55 = 18;
        public
        const int Pct60 = 19;
        public
        const int Pct62 = 20;
        public
        const int Pct65 = 21;
        public
        const int Pct70 = 22;
        public
        const int Pct75 = 23;
        public
        const int Pct80 = 24;
        public
        const int Pct85 = 25;

        public
        const int Pct87 = 26;
        public
        const int Pct90 = 27;
        public
        const int Pct95 = 28;
        /// <summary>
        /// ReverseDiagStripe at 29 is followed by Solid at 30 and then the five Thin patterns at 31
        /// to 35.
        /// </summary>
        public
        const int ReverseDiagStripe = 29;
        public
        const int Solid = 30;
        public
        const int ThinDiagCross = 31;
        public
        const int ThinDiagStripe = 32;
        public
        const int ThinHorzCross = 33;
        public
        const int ThinHorzStripe = 34;
        public
        const int ThinReverseDiagStripe = 35;
        public
        const int ThinVertStripe = 36;
        public
        const int VertStripe = 37;

        /// <summary>
        /// 38 pairs in all; the numbers must stay equal to the constants above, so "pct5" is paired
        /// with 16 and "clear" with 38.
        /// </summary>
        readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] { 38, "clear", 1, "diagCross", 2, "diagStripe", 3, "horzCross", 4, "horzStripe", 5, "nil", 6, "pct10", 7, "pct12", 8, "pct15", 9, "pct20", 10, "pct25", 11, "pct30", 12, "pct35", 13, "pct37", 14, "pct40", 15, "pct45", 16, "pct5", 17, "pct50", 18, "pct55", 19, "pct60", 20, "pct62", 21, "pct65", 22, "pct70", 23, "pct75", 24, "pct80", 25, "pct85", 26, "pct87", 27, "pct90", 28, "pct95", 29, "reverseDiagStripe", 30, "solid", 31, "thinDiagCross", 32, "thinDiagStripe", 33, "thinHorzCross", 34, "thinHorzStripe", 35, "thinReverseDiagStripe", 36, "thinVertStripe", 37, "vertStripe" });

        public PatternType() { }

        internal PatternType(Tag tag, Tag ownerTag)
            : base(tag, ownerTag)
        { }

        public
        override
        void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
        {
            // A keyword found in the table ends the parse here; any other text goes to the
            // unknown-value report.
            if (!TryParseKeyword(context, node, keywords))
            {
                ReportUnknownValue(context, node, lineInfo, xmlContext);
            }
        }
    }
}
