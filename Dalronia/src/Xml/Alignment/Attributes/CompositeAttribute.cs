using Dalronia.Xml.Attributes;
using Dalronia.Xml.Css.Attributes2;

namespace Dalronia.Xml.Alignment.Attributes
{
    /// <summary>
    /// Составной параметр, задающий список чисел.
    /// </summary>
    internal class CompositeAttribute : CssValueParser
    {
        /// <summary>
        /// Конструктор для тега <see cref="Tag.AttributeDefinition" />.
        /// </summary>
        public CompositeAttribute()
        {}

        /// <summary>
        /// Конструктор для тегов <see cref="Tag.AttributeList" /> и <see cref="Tag.If" />.
        /// </summary>
        /// <param name="initialDefinition">Тег InitialDefinition.</param>
        /// <param name="definition">Тег Definition.</param>
        internal CompositeAttribute(Tag initialDefinition, Tag definition)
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
            int position = 0;
            // Numbers are gathered here and stored only if the whole input passes the check below.
            MultipleAttribute value = new MultipleAttribute(10);
            while (position < values.Length)
            {
                // Цикл по всем значениям сложного параметра.
                NumberAttribute number = ParseNumber(values, ref position);
                // A null result means no number could be read at this position. The loop stops,
                // and whatever is left goes to the SkipWhitespace check.
                if (number == null)
                {
                    break;
                }
                // Numbers are kept in input order. Repeated values are not merged.
                value.Children.Add(number);
            }
            // With empty input the loop never runs and position stays 0, so the result depends
            // only on SkipWhitespace at the start.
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
    }
}
