/*
 * Turns one of ten relative date range keywords into 0 through 9 by table lookup, in the same
 * alphabetical order as the constants, and reports unmatched text through ReportUnknownValue.
 */
namespace Dalronia.Attributes {
    using System.Xml;
    using Dalronia.Xml;
    using Dalronia.Collections;
    
    //Generated code    
    internal class DateRangeFilter : Dalronia.Xml.Css.Attributes2.CssValueParser {
        public const int Last7Days = 0;
        public const int LastMonth = 1;
        public const int LastWeek = 2;
        public const int NextMonth = 3;
        public const int NextWeek = 4;
        public const int ThisMonth = 5;
        public const int ThisWeek = 6;
        public const int Today = 7;
        public const int Tomorrow = 8;
        public const int Yesterday = 9;
        /// <summary>
        /// The table holds number-then-keyword pairs: for example, 7 precedes "today", matching
        /// Today = 7, and 9 precedes "yesterday". An added keyword needs both a pair here and a
        /// constant with the same number.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] {
			0, 
			"last7Days", 1, 
			"lastMonth", 2, 
			"lastWeek", 3, 
			"nextMonth", 4, 
			"nextWeek", 5, 
			"thisMonth", 6, 
			"thisWeek", 7, 
			"today", 8, 
			"tomorrow", 9, 
			"yesterday"});


        public DateRangeFilter() : base() { }

        internal DateRangeFilter(Tag startTag, Tag parent) : base(startTag, parent) { }

        public override void Parse(NumberReader context, IXmlNode reader, IXmlLineInfo xmlLineInfo, Dalronia.Xml.ParseContext xsiNil) {
			if (!TryParseKeyword(context, reader, keywords)){
				
				ReportUnknownValue(context, reader, xmlLineInfo, xsiNil);
			}
		}
    }
}
