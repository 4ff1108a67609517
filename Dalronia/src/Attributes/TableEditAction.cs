/*
 * Maps "deleteCol", "deleteRow", "insertCol" and "insertRow" to 0 through 3, the values of the
 * constants. Parse reports any other value through ReportUnknownValue with the node, line info and
 * parse context.
 */
namespace Dalronia.Attributes
{
    using Dalronia.Collections;
    using Dalronia.Xml;
    using System.Runtime.CompilerServices;

    internal class TableEditAction : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int DeleteColumn = 0;
        /// <summary>
        /// Numbers follow alphabetical order, so both delete keywords come before the insert ones;
        /// for example, "insertCol" gives 2 (InsertColumn).
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] { 0, "deleteCol", 1, "deleteRow", 2, "insertCol", 3, "insertRow" });
        public const int DeleteRow = 1;
        public const int InsertColumn = 2;
        public const int InsertRow = 3;

        public TableEditAction()
        {
        }

        internal TableEditAction(Tag firstTag, Tag secondTag) : base(firstTag, secondTag)
        {
        }

        public override void Parse(NumberReader context, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
        {
            if (!TryParseKeyword(context, node, this.keywords))
            {
                ReportUnknownValue(context, node, lineInfo, xmlContext);
            }
        }
    }
}
