/*
 * Turns a dash-style attribute into a ListAttribute of numbers. A keyword found in the table
 * expands into a fixed pattern, while any other text is read as a comma-separated list of lengths.
 * Either way, the result is stored on the node under this parser only if nothing but whitespace
 * follows; otherwise it is reported as unknown.
 */
using System;

using Dalronia.Collections;
using Dalronia.Publishing;

namespace Dalronia.Documents.Formatting.Attributes
{
    internal class DashStyleParser : AttributeValueParser
    {
        /// <summary>
        /// Type codes the keyword table attaches to each name. Parse switches on keyword.Type, so
        /// the six used as case labels must stay distinct or the switch will not compile; Solid has
        /// no case and yields an empty list.
        /// </summary>
        public const int Solid = 51;
        public const int Dot = 52;
        public const int Dash = 53;
        public const int DashDot = 54;
        public const int LongDash = 55;
        public const int LongDashDot = 56;
        public const int LongDashDotDot = 57;

        /// <summary>
        /// The object array alternates a code and the name it is found under, so each code must sit
        /// directly before its name.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = Dalronia.Xml.AttributeDefinition.CreateValueTable(new object[] {
            Solid,
            "solid",
            Dot,
            "dot",
            Dash,
            "dash",
            DashDot,
            "dashDot",
            LongDash,
            "longDash",
            LongDashDot,
            "longDashDot",
            LongDashDotDot,
            "longDashDotDot" });

        public DashStyleParser()
        {
        }

        internal DashStyleParser(Tag nameTag, Tag namespaceTag)
            : base(nameTag, namespaceTag)
        {
        }

        /// <summary>
        /// The node is written only on the success path; the reporting path stores nothing.
        /// </summary>
        public override void Parse(NumberReader value, Dalronia.Xml.IXmlNode node, System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext context)
        {
            int index = 0;
            // A null result means the text does not start with a keyword, and sends the value to
            // the length-list branch below.
            Dalronia.Xml.Attributes.IAttributeValue keyword = Dalronia.Xml.Css.Attributes2.CssValueParser.ReadTableValue(value, ref index, node, keywords);

            Dalronia.Xml.Attributes.ListAttribute dashes = new Dalronia.Xml.Attributes.ListAttribute();

            if (keyword != null)
            {
                // Each pattern has an even number of entries, in pairs whose second value is
                // always 3; for example, dashDot gives 4, 3, 1, 3.
                switch (keyword.Type)
                {
                    case Dot:
                        dashes.Children.Add(new Dalronia.Xml.Attributes.NumberAttribute(1));
                        dashes.Children.Add(new Dalronia.Xml.Attributes.NumberAttribute(3));
                        break;

                    case Dash:
                        dashes.Children.Add(new Dalronia.Xml.Attributes.NumberAttribute(4));
                        dashes.Children.Add(new Dalronia.Xml.Attributes.NumberAttribute(3));
                        break;

                    case DashDot:
                        dashes.Children.Add(new Dalronia.Xml.Attributes.NumberAttribute(4));
                        dashes.Children.Add(new Dalronia.Xml.Attributes.NumberAttribute(3));
                        dashes.Children.Add(new Dalronia.Xml.Attributes.NumberAttribute(1));
                        dashes.Children.Add(new Dalronia.Xml.Attributes.NumberAttribute(3));
                        break;

                    case LongDash:
                        dashes.Children.Add(new Dalronia.Xml.Attributes.NumberAttribute(8));
                        dashes.Children.Add(new Dalronia.Xml.Attributes.NumberAttribute(3));
                        break;

                    case LongDashDot:
                        dashes.Children.Add(new Dalronia.Xml.Attributes.NumberAttribute(8));
                        dashes.Children.Add(new Dalronia.Xml.Attributes.NumberAttribute(3));
                        dashes.Children.Add(new Dalronia.Xml.Attributes.NumberAttribute(1));
                        dashes.Children.Add(new Dalronia.Xml.Attributes.NumberAttribute(3));
                        break;

                    case LongDashDotDot:
                        dashes.Children.Add(new Dalronia.Xml.Attributes.NumberAttribute(8));
                        dashes.Children.Add(new Dalronia.Xml.Attributes.NumberAttribute(3));
                        dashes.Children.Add(new Dalronia.Xml.Attributes.NumberAttribute(1));
                        dashes.Children.Add(new Dalronia.Xml.Attributes.NumberAttribute(3));
                        dashes.Children.Add(new Dalronia.Xml.Attributes.NumberAttribute(1));
                        dashes.Children.Add(new Dalronia.Xml.Attributes.NumberAttribute(3));
                        break;
                }
            }
            else
            {
                Dalronia.Xml.Attributes.LengthAttribute length;
                // Each pass skips an optional comma and reads one length. A failed read ends the
                // list, and the trailing check below then decides whether the value is accepted.
                while (value.TrySkipOptional(',', ref index))
                {
                    if ((length = ReadNumber(value, ref index, node)) == null)
                    {
                        break;
                    }
                    dashes.Children.Add(length);
                }
            }

            // Text left after a keyword or list, such as "dash 5", rejects the whole value instead
            // of storing a partial result.
            if (!value.SkipWhitespace(ref index))
            {
                node.Attributes[this] = dashes;
                return;
            }

            ReportUnknownValue(value, node, lineInfo, context);
        }
    }
}
