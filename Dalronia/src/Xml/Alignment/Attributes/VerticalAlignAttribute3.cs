using Dalronia.Collections;
using Dalronia.Xml.Attributes;
using Dalronia.Xml.Css.Attributes2;

namespace Dalronia.Xml.Alignment.Attributes
{
    /// <summary>
    /// Параметр, задающий вертикальное выравнивание.
    /// </summary>
    internal class VerticalAlignAttribute3 : CssValueParser
    {
        /// <summary>
        /// The table below maps each keyword to one of these numbers, so they must stay distinct.
        /// Code that compares stored values depends on these exact numbers.
        /// </summary>
        public const int Top = 1;
        public const int Bottom = 2;
        public const int Center = 3;
        public const int Baseline = 4;
        public const int Axis = 5;

        /// <summary>
        /// Таблица имен параметра.
        /// </summary>
        private readonly StringSegmentTable<IAttributeValue> valueTable =
            AttributeDefinition.CreateValueTable(new object[] { Top, "top",
                                                                Bottom, "bottom",
                                                                Center, "center",
                                                                Baseline, "baseline",
                                                                Axis, "axis" });

        /// <summary>
        /// Конструктор для тега <see cref="Tag.AttributeDefinition" />.
        /// </summary>
        public VerticalAlignAttribute3()
        {}

        /// <summary>
        /// Конструктор для тегов <see cref="Tag.AttributeList" /> и <see cref="Tag.If" />.
        /// </summary>
        /// <param name="initialDefinition">Тег InitialDefinition.</param>
        /// <param name="definition">Тег Definition.</param>
        public VerticalAlignAttribute3(Tag initialDefinition, Tag definition) : base(initialDefinition, definition)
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
            int position = 0;
            // The list is read from position 0, and position is left where reading stopped. The
            // check below continues from that point.
            ListAttribute value = this.ReadAttributeList(values, ref position, node, valueTable);
            // If values.SkipWhitespace is true after the read, the attribute is reported as unknown and
            // nothing is stored on the node. A partly valid value is dropped, not kept.
            if (values.SkipWhitespace(ref position))
            {
                // Параметр есть, но значение сложное.
                ReportUnknownValue(values, node, lineInfo, context);
            }
            else
            {
                // Параметр есть и значение простое.
                node.Attributes[this] = value;
            }
        }

        /// <summary>
        /// Значение по умолчанию.
        /// </summary>
        protected override IAttributeValue DefaultValue
        {
            // The default is looked up by keyword, so this string must match the "baseline" entry
            // in the table exactly.
            get { return valueTable["baseline"]; }
        }
    }
}
