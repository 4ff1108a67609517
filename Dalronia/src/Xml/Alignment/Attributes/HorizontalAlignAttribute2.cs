using Dalronia.Collections;
using Dalronia.Xml.Attributes;
using Dalronia.Xml.Css.Attributes2;

namespace Dalronia.Xml.Alignment.Attributes
{
    /// <summary>
    /// Параметр, задающий горизонтальное выравнивание.
    /// </summary>
    internal class HorizontalAlignAttribute2 : CssValueParser
    {
        /// <summary>
        /// Each keyword in the table below is stored as one of these numbers. The two overlap
        /// variants are separate values, not flags combined with Left or Right.
        /// </summary>
        public const int Left = 1;
        public const int Right = 2;
        public const int LeftOverlap = 3;
        public const int RightOverlap = 4;

        /// <summary>
        /// Таблица имен параметра.
        /// </summary>
        private readonly StringSegmentTable<IAttributeValue> valueTable =
            AttributeDefinition.CreateValueTable(Left, "left", Right,
                                                 "right",
                                                 LeftOverlap, "leftoverlap",
                                                 RightOverlap, "rightoverlap");

        /// <summary>
        /// Конструктор для тега <see cref="Tag.AttributeDefinition" />.
        /// </summary>
        public HorizontalAlignAttribute2()
        {}

        /// <summary>
        /// Конструктор для тегов <see cref="Tag.AttributeList" /> и <see cref="Tag.If" />.
        /// </summary>
        /// <param name="initialDefinition">Тег InitialDefinition.</param>
        /// <param name="definition">Тег Definition.</param>
        internal HorizontalAlignAttribute2(Tag initialDefinition, Tag definition)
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
            // Keywords are matched against the table below. A value that is not in the table, such
            // as "center", fails here and is reported as unknown.
            if (!TryParseKeyword(values, node, valueTable))
            {
                ReportUnknownValue(values, node, lineInfo, context);
            }
        }

        /// <summary>
        /// Значение по умолчанию.
        /// </summary>
        protected override IAttributeValue DefaultValue
        {
            // The default is found by its keyword string, so it must match the "left" entry in the
            // table. Renaming the keyword without changing this string breaks the default.
            get { return valueTable["left"]; }
        }
    }
}
