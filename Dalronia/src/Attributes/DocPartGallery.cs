/*
 * Parses one of thirty-eight gallery keywords by looking the text up in a keyword table, and
 * reports any text outside it as an unknown value. Most keywords are abbreviations of the constant
 * names, so a maintainer has to read the table, not the names, to know which text is accepted.
 */
using Dalronia.Collections;
using Dalronia.Xml;
using System.Xml;

using Dalronia.Publishing;
namespace Dalronia.Attributes
{
    internal class DocPartGallery : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        /// <summary>
        /// Constants run from 0 to 37 without gaps. Each value is repeated as the number paired
        /// with its keyword in the table below.
        /// </summary>
        public const int Any = 0;
        public const int AutoText = 1;
        public const int Bibliography = 2;
        public const int CoverPage = 3;
        public const int CustomAutoText = 4;
        public const int CustomBibliography = 5;
        public const int CustomCoverPage = 6;
        public const int CustomEquation = 7;
        public const int CustomFooters = 8;
        public const int CustomHeaders = 9;
        /// <summary>
        /// Custom1 to Custom5 take 10 to 14 and sit between CustomHeaders (9) and CustomPageNumber
        /// (15). Adding a constant in the middle would shift every number after it, both here and
        /// in the table.
        /// </summary>
        public const int Custom1 = 10;
        public const int Custom2 = 11;
        public const int Custom3 = 12;
        public const int Custom4 = 13;
        public const int Custom5 = 14;
        public const int CustomPageNumber = 15;
        public const int CustomPageNumberBottom = 16;
        public const int CustomPageNumberMargins = 17;
        public const int CustomPageNumberTop = 18;
        public const int CustomQuickParts = 19;
        public const int CustomTableOfContents = 20;
        public const int CustomTables = 21;
        public const int CustomTextBox = 22;
        public const int CustomWatermarks = 23;
        public const int Default = 24;
        public const int DocParts = 25;
        public const int Equation = 26;
        public const int Footers = 27;
        public const int Headers = 28;
        public const int PageNumber = 29;
        public const int PageNumberBottom = 30;
        public const int PageNumberMargins = 31;
        public const int PageNumberTop = 32;
        public const int Placeholder = 33;
        public const int TableOfContents = 34;
        public const int Tables = 35;
        public const int TextBox = 36;
        public const int Watermarks = 37;
        /// <summary>
        /// The keywords are abbreviated: "custPgNumB" is 16 (CustomPageNumberBottom), "eq" is 26
        /// (Equation) and "tbls" is 35 (Tables). Each number appears once, so every constant has
        /// exactly one accepted spelling.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> values = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[] {0, "any", 
			1, "autoTxt", 
			2, "bib", 
			3, "coverPg", 
			4, "custAutoTxt", 
			5, "custBib", 
			6, "custCoverPg", 
			7, "custEq", 
			8, "custFtrs", 
			9, "custHdrs", 
			10, "custom1", 
			11, "custom2", 
			12, "custom3", 
			13, "custom4", 
			14, "custom5", 
			15, "custPgNum", 
			16, "custPgNumB", 
			17, "custPgNumMargins", 
			18, "custPgNumT", 
			19, "custQuickParts", 
			20, "custTblOfContents", 
			21, "custTbls", 
			22, "custTxtBox", 
			23, "custWatermarks", 
			24, "default", 
			25, "docParts", 
			26, "eq", 
			27, "ftrs", 
			28, "hdrs", 
			29, "pgNum", 
			30, "pgNumB", 
			31, "pgNumMargins", 
			32, "pgNumT", 
			33, "placeholder", 
			34, "tblOfContents", 
			35, "tbls", 
			36, "txtBox", 
			37, "watermarks"});
        public DocPartGallery()
        {
        }

        internal DocPartGallery(Tag elementTag, Tag attributeTag)
            : base(elementTag, attributeTag)
        {
        }

        /// <summary>
        /// Parse does the same lookup as the smaller keyword parsers. The large table changes only
        /// which text is accepted.
        /// </summary>
        public override void Parse(NumberReader context, IXmlNode node,
            IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
        {
            if (!TryParseKeyword(context, node, values))
            {
                // Full names such as "coverPage" are not in the table, so they end up here.
                ReportUnknownValue(context, node, lineInfo, xmlContext);
            }
        }
    }
}
