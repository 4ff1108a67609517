/*
 * Parses a slide layout keyword into one of thirty-six codes, 0 to 35, declared as constants
 * below. The numbering follows the alphabetical order of the keywords without gaps, so each
 * constant equals the number paired with its keyword in the table. Parse matches the text against
 * that table and reports an unknown value when no keyword matches.
 */
using System.Xml;

using Dalronia.Collections;
using Dalronia.Xml;

namespace Dalronia.Attributes
{
    class SlideLayoutType : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public
        const int Blank = 0;
        public
        const int Chart = 1;
        public
        const int ChartAndTx = 2;
        public
        const int ClipArtAndTx = 3;
        public
        const int ClipArtAndVertTx = 4;
        /// <summary>
        /// The keyword for this code is the short form "cust"; several other keywords are
        /// abbreviated too, such as "dgm", "tbl" and "tx".
        /// </summary>
        public
        const int Cust = 5;
        public
        const int Dgm = 6;
        /// <summary>
        /// FourObj is 7 because its keyword "fourObj" sorts between "dgm" and "mediaAndTx".
        /// </summary>
        public
        const int FourObj = 7;
        public
        const int MediaAndTx = 8;
        public
        const int Obj = 9;
        public
        const int ObjAndTwoObj = 10;
        public
        const int ObjAndTx = 11;
        public
        const int ObjOnly = 12;
        public
        const int ObjOverTx = 13;
        public
        const int ObjTx = 14;
        public
        const int PicTx = 15;
        public
        const int SecHead = 16;
        public
        const int Tbl = 17;
        /// <summary>
        /// Title is 18 and TitleOnly 19; "title" is a prefix of "titleOnly" and sorts first.
        /// </summary>
        public
        const int Title = 18;
        public
        const int TitleOnly = 19;
        public
        const int TwoColTx = 20;
        public
        const int TwoObj = 21;
        public
        const int TwoObjAndObj = 22;
        public
        const int TwoObjAndTx = 23;
        public
        const int TwoObjOverTx = 24;
        public
        const int TwoTxTwoObj = 25;
        /// <summary>
        /// Tx is 26, and the six keywords that begin with "tx" follow it at 27 to 32.
        /// </summary>
        public
        const int Tx = 26;
        public
        const int TxAndChart = 27;
        public
        const int TxAndClipArt = 28;
        public
        const int TxAndMedia = 29;
        public
        const int TxAndObj = 30;
        public
        const int TxAndTwoObj = 31;
        public
        const int TxOverObj = 32;
        public
        const int VertTitleAndTx = 33;
        public
        const int VertTitleAndTxOverChart = 34;
        /// <summary>
        /// VertTx at 35 is the highest code; the final table pair uses the same number.
        /// </summary>
        public
        const int VertTx = 35;

        /// <summary>
        /// 36 pairs; renumbering one constant means changing its number here too, because both have
        /// to agree for a parsed code to match its constant.
        /// </summary>
        readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] { 0, "blank", 1, "chart", 2, "chartAndTx", 3, "clipArtAndTx", 4, "clipArtAndVertTx", 5, "cust", 6, "dgm", 7, "fourObj", 8, "mediaAndTx", 9, "obj", 10, "objAndTwoObj", 11, "objAndTx", 12, "objOnly", 13, "objOverTx", 14, "objTx", 15, "picTx", 16, "secHead", 17, "tbl", 18, "title", 19, "titleOnly", 20, "twoColTx", 21, "twoObj", 22, "twoObjAndObj", 23, "twoObjAndTx", 24, "twoObjOverTx", 25, "twoTxTwoObj", 26, "tx", 27, "txAndChart", 28, "txAndClipArt", 29, "txAndMedia", 30, "txAndObj", 31, "txAndTwoObj", 32, "txOverObj", 33, "vertTitleAndTx", 34, "vertTitleAndTxOverChart", 35, "vertTx" });

        public SlideLayoutType() { }

        internal SlideLayoutType(Tag tag, Tag ownerTag)
            : base(tag, ownerTag)
        { }

        public
        override
        void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
        {
            // A matched layout keyword ends Parse; any other text goes to the unknown-value report
            // with the line information and parse context.
            if (!TryParseKeyword(context, node, keywords))
            {
                ReportUnknownValue(context, node, lineInfo, xmlContext);
            }
        }
    }
}
