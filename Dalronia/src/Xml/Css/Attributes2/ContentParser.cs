/*
 * Parses the content property into node.Attributes, keyed by this parser. The value is either a
 * sequence of strings, attr(), counter(), counters() and url() items, or a single keyword from the
 * keywords table. Each helper reader advances the shared pos and returns null on malformed input,
 * which makes Parse report the value and stop. counters() and counter() look up their optional
 * style name in listStyles, and any unknown style rejects the item. The buffer field collects the
 * counters() separator string and is cleared before each use.
 */
using System.Xml;
using Dalronia.Collections;
using Dalronia.Xml.Attributes;

namespace Dalronia.Xml.Css.Attributes2
{
    using System.Text;

    internal class ContentParser : CssValueParser
    {
        public const int None = 1;
        public const int Normal = 2;
        public const int OpenQuote = 3;
        public const int CloseQuote = 4;
        public const int NoOpenQuote = 5;
        public const int NoCloseQuote = 6;
        public const int Counter = 7;
        public const int Counters = 8;
        public const int String = 9;
        public const int Attr = 10;
        /// <summary>
        /// Maps list-style names to ValueKind for the optional style argument of counter() and
        /// counters().
        /// </summary>
        private readonly StringSegmentTable<ValueKind> listStyles;

        /// <summary>
        /// Each keyword is paired with its id, so none and normal get ids 1 and 2, matching the
        /// None and Normal constants.
        /// </summary>
        private readonly StringSegmentTable<IAttributeValue> keywords = AttributeDefinition.CreateValueTable(new object[]
        {
            2, "normal", 1, "none", 3, "open-quote", 4, "close-quote", 5, "no-open-quote", 6, "no-close-quote"
        });
        private readonly StringBuilder buffer = new StringBuilder();
        public ContentParser(Tag name, Tag group) : base(name, group)
        {
            listStyles = new StringSegmentTable<ValueKind>(15, true)
            {
                { "none", ValueKind.None },
                { "circle", ValueKind.Circle },
                { "disc", ValueKind.Disc },
                { "square", ValueKind.Square },
                { "armenian", ValueKind.Armenian },
                { "georgian", ValueKind.Georgian },
                { "lower-roman", ValueKind.LowerRoman },
                { "upper-roman", ValueKind.UpperRoman },
                { "decimal", ValueKind.Decimal },
                { "decimal-leading-zero", ValueKind.DecimalLeadingZero },
                { "lower-alpha", ValueKind.LowerAlpha },
                { "lower-greek", ValueKind.LowerGreek },
                { "lower-latin", ValueKind.LowerLatin },
                { "upper-alpha", ValueKind.UpperAlpha },
                { "upper-latin", ValueKind.UpperLatin }
            };
        }

        
        public override void Parse(NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            MultipleAttribute items = new MultipleAttribute();
            // The position has the form "#line#column" and is passed with url() items.
            System.String position = System.String.Format("#{0}#{1}", node.Info.LineNumber, node.Info.LinePosition);
            int pos = 0;
            while (pos < text.Length)
            {
                if (!text.SkipWhitespace(ref pos))
                {
                    break;
                }

                IAttributeValue item;
                char first = text[pos];
                // The first character selects the reader; "counter(" and "counters(" cannot both
                // match, because the ninth character differs.
                if (first == '"' || first == '\'')
                {
                    item = ReadString(text, ref pos);
                }
                else if (first == 'a' && text.StartsWith("attr(", pos))
                {
                    item = ReadAttr(text, ref pos, node);
                }
                else if (first == 'c' && text.StartsWith("counter(", pos))
                {
                    item = ReadCounter(text, ref pos);
                }
                else if (first == 'c' && text.StartsWith("counters(", pos))
                {
                    item = ReadCounters(text, ref pos);
                }
                else if (first == 'u' && text.StartsWith("url(", pos))
                {
                    item = ReadUrl(text, ref pos, context.Source.Location, position);
                }
                else
                {
                    item = CssValueParser.ReadTableValue(text, ref pos, node, keywords);
                }

                if (item != null)
                {
                    // Items with Type 1 or 2, the None and Normal ids, must stand alone. If
                    // earlier items were read, the whole value is reported; otherwise the keyword
                    // alone is stored. Either way parsing stops here.
                    if (item.Type == 1 || item.Type == 2)
                    {
                        if (items.Children.Count > 0)
                        {
                            ReportUnknownValue(text, node, lineInfo, context);
                        }
                        else
                        {
                            node.Attributes[this] = item;
                        }

                        return;
                    }
                    else
                    {
                        items.Children.Add(item);
                    }
                }
                else
                {
                    ReportUnknownValue(text, node, lineInfo, context);
                    return;
                }
            }

            // An input with no items, such as only whitespace, is reported rather than stored.
            if (items.Children.Count > 0)
            {
                node.Attributes[this] = items;
            }
            else
            {
                ReportUnknownValue(text, node, lineInfo, context);
            }
        }

        private IAttributeValue ReadAttr(NumberReader text, ref int pos, IXmlNode node)
        {
            // 5 is the length of "attr(", which the caller has already matched.
            pos += 5;
            if (!text.SkipWhitespace(ref pos))
            {
                return null;
            }

            int length = text.CountIdentifierChars(pos);
            if (length < 1)
            {
                return null;
            }

            System.String attributeName = text.ToString(pos, length);
            pos += length;
            if (!text.SkipWhitespace(ref pos))
            {
                return null;
            }

            // Only one identifier is allowed; any other character before ')' rejects the item.
            if (text[pos] != ')')
            {
                return null;
            }

            ++pos;
            return new AttrValue(attributeName);
        }

        private IAttributeValue ReadCounters(NumberReader text, ref int pos)
        {
            // 9 is the length of "counters(".
            pos += 9;
            if (!text.SkipWhitespace(ref pos))
            {
                return null;
            }

            int length = text.CountIdentifierChars(pos);

            System.String identifier;
            if (length > 0)
            {
                identifier = text.ToString(pos, length);
            }
            else
            {
                return null;
            }

            pos += length;
            if (!text.SkipWhitespace(ref pos))
            {
                return null;
            }

            if (text[pos] != ',')
            {
                return null;
            }

            ++pos;
            if (!text.SkipWhitespace(ref pos))
            {
                return null;
            }

            // The separator must be a quoted string; its characters go into the shared buffer
            // until the matching quote.
            char quote = text[pos];
            if (quote != '\'' && quote != '"')
            {
                return null;
            }

            ++pos;
            buffer.Remove(0, buffer.Length);
            while (text[pos] != quote && pos < text.Length)
            {
                buffer.Append(text[pos]);
                ++pos;
            }

            if (text[pos] != quote)
            {
                return null;
            }

            ++pos;

            // When SkipWhitespace returns false after the separator, the counter is accepted
            // without a closing parenthesis and with the Decimal style.
            if (!text.SkipWhitespace(ref pos))
            {
                return new CounterAttribute(identifier, buffer.ToString(), ValueKind.Decimal);
            }

            if (text[pos] == ')')
            {
                ++pos;
                return new CounterAttribute(identifier, buffer.ToString(), ValueKind.Decimal);
            }

            if (text[pos] != ',')
            {
                return null;
            }

            ++pos;

            if (!text.SkipWhitespace(ref pos))
            {
                return null;
            }

            int styleLength = text.CountIdentifierChars(pos);
            if (styleLength < 1)
            {
                return null;
            }

            // Example: counters(item, ".", upper-roman) gives identifier "item", separator "." and
            // the UpperRoman style; an unknown style name returns null.
            int hash = text.GetHashCode(listStyles, pos, styleLength);
            int index = text.SearchWith(listStyles, pos, styleLength, hash);

            pos += styleLength;
            ValueKind style;
            if (index != -1)
            {
                style = listStyles.Entries[index].value;
            }
            else
            {
                return null;
            }

            if (!text.SkipWhitespace(ref pos))
            {
                return new CounterAttribute(identifier, buffer.ToString(), style);
            }

            if (text[pos] == ')')
            {
                ++pos;
                return new CounterAttribute(identifier, buffer.ToString(), style);
            }

            return null;
        }

        /// <summary>
        /// Same grammar as ReadCounters without the separator string, producing a CounterValue; 8
        /// is the length of "counter(".
        /// </summary>
        private IAttributeValue ReadCounter(NumberReader text, ref int pos)
        {
            pos += 8;
            if (!text.SkipWhitespace(ref pos))
            {
                return null;
            }

            int length = text.CountIdentifierChars(pos);

            System.String identifier;
            if (length > 0)
            {
                identifier = text.ToString(pos, length);
            }
            else
            {
                return null;
            }

            pos += length;
            if (!text.SkipWhitespace(ref pos))
            {
                // As in ReadCounters, a false result from SkipWhitespace accepts the counter
                // without ')' and with the Decimal style.
                return new CounterValue(identifier, ValueKind.Decimal);
            }

            if (text[pos] == ')')
            {
                ++pos;
                return new CounterValue(identifier, ValueKind.Decimal);
            }

            if (text[pos] != ',')
            {
                return null;
            }

            ++pos;

            if (!text.SkipWhitespace(ref pos))
            {
                return null;
            }

            int styleLength = text.CountIdentifierChars(pos);
            if (styleLength < 1)
            {
                return null;
            }

            int hash = text.GetHashCode(listStyles, pos, styleLength);
            int index = text.SearchWith(listStyles, pos, styleLength, hash);

            // The style is looked up before pos moves past it, so a failed lookup returns null
            // with pos still at the style name.
            ValueKind style;
            if (index != -1)
            {
                style = listStyles.Entries[index].value;
            }
            else
            {
                return null;
            }

            pos += styleLength;
            if (!text.SkipWhitespace(ref pos))
            {
                return new CounterValue(identifier, style);
            }

            if (text[pos] == ')')
            {
                ++pos;
                return new CounterValue(identifier, style);
            }

            return null;
        }
    }
}
