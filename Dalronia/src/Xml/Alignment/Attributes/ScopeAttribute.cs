using Dalronia.Collections;
using Dalronia.Xml.Attributes;
using Dalronia.Xml.Css.Attributes2;

namespace Dalronia.Xml.Alignment.Attributes
{
    /// <summary>
    /// Параметр, задающий область действия.
    /// </summary>
    internal class ScopeAttribute : CssValueParser
    {
        /// <summary>
        /// These are the numbers stored for "local" and "global". They must stay distinct because
        /// the table maps each keyword to one of them.
        /// </summary>
        public const int Local = 1;
        public const int Global = 2;

        /// <summary>
        /// Таблица имен параметра.
        /// </summary>
        private readonly StringSegmentTable<IAttributeValue> valueTable =
            AttributeDefinition.CreateValueTable(Local, "local", Global,
                                                 "global");

        /// <summary>
        /// Конструктор для тега <see cref="Tag.AttributeDefinition" />.
        /// </summary>
        public ScopeAttribute()
        {}

        /// <summary>
        /// Конструктор для тегов <see cref="Tag.AttributeList" /> и <see cref="Tag.If" />.
        /// </summary>
        /// <param name="initialDefinition">Тег InitialDefinition.</param>
        /// <param name="definition">Тег Definition.</param>
        internal ScopeAttribute(Tag initialDefinition, Tag definition)
            : base(initialDefinition, definition)
        {}

        /// <summary>
        /// Разбор атрибута.
        /// </summary>
        /// <param name="values">Массив значений атрибута.</param>
        /// <param name="node">Контекст.</param>
        /// <param name="lineInfo">За каким XML-элементом следует.</param>
        /// <param name="context">Описание атрибута.</param>
        public override void Parse(NumberReader values, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, ParseContext context)
        {
            // TryParseKeyword is given the node and does the lookup and store itself. Here only a
            // failed lookup is handled. This class does not override DefaultValue, unlike the two
            // alignment parsers.
            if (!TryParseKeyword(values, node, valueTable))
            {
                // An unknown keyword is reported with the line info, and nothing is written to the
                // node here.
                ReportUnknownValue(values, node, lineInfo, context);
            }
        }
    }
}
