/*
 * Base for value parsers built on a single Read method. Parse runs Read from position 0 and stores
 * the value in node.Attributes, keyed by the parser. On success, and also for inherit, it ORs the
 * parser's Flags into node.Depth. The protected helpers read keywords, lengths, integers, colors,
 * raw primitives, separated sequences and unordered slot groups. They share a tokenLength
 * protocol: -1 means the identifier length at pos is not yet known, and ReadKeyword caches it
 * there so later alternatives at the same spot can reuse it. A reader that consumes input resets
 * tokenLength to -1, and a failing reader restores pos.
 */
using System.Xml;
using Dalronia.Collections;
using Dalronia.Xml.Attributes;
using Dalronia.Xml.Collections;

namespace Dalronia.Xml.Css.Attributes2
{
    /// <summary>
    /// The node flags a parsed value sets (node.Depth): the border readers read only nodes that
    /// carry Border (Border.BorderReader tests Depth &amp; 2).
    /// </summary>
    internal static class ParseOptions2
    {
        internal const RenderOptions Default2 = 0;
        internal const RenderOptions Border = (RenderOptions)2;
    }

    internal abstract class CssValueParser2 : CssValueParser
    {
        /// <summary>
        /// Bits ORed into node.Depth on a successful parse or on inherit; see ParseOptions2.
        /// </summary>
        internal RenderOptions Flags;
        internal IAttributeValue ParsedValue;
        internal bool IsRequired;
        protected CssValueParser2(Tag name, Tag group, bool isRequired, RenderOptions flags) : base(name, group)
        {
            this.IsRequired = isRequired;
            this.Flags = flags;
        }


        public override void Parse(NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            int i = 0;
            IAttributeValue parsed;
            // -1 means no identifier length is cached yet.
            int tokenLength = -1;
            if (!Read(text, ref i, ref tokenLength, false, node, out parsed))
            {
                // inherit stores nothing through this method but still sets the flags, so
                // flag-based readers see the node.
                if (TryParseInherit(text, node))
                {
                    node.Depth |= (int)Flags;
                }
                else
                {
                    ReportUnknownValue(text, node, lineInfo, context);
                }

                return;
            }

            node.Attributes[this] = parsed;
            node.Depth |= (int)Flags;
        }

        protected internal abstract bool Read(NumberReader text, ref int pos, ref int tokenLength, bool inList, IXmlNode node,
            out IAttributeValue value);

        /// <summary>
        /// A separator of '\0' means items are separated by whitespace alone; any other character
        /// is skipped through TrySkipOptional.
        /// </summary>
        protected bool SkipSeparator(NumberReader text, ref int pos, char separator)
        {
            if (separator == '\0')
            {
                return text.SkipWhitespace(ref pos);
            }
            return text.TrySkipOptional(separator, ref pos);
        }

        /// <summary>
        /// Reads items with ReadItem, separated as SkipSeparator decides, into a MultipleAttribute.
        /// An item may be wrapped in its own parentheses, as in "a (b) c". lastEnd and
        /// lastTokenLength record the state after the last good item, so a trailing separator or a
        /// failed item leaves pos just after that item. If no item is read but the text opens a
        /// parenthesis, the whole sequence is read recursively inside it, as in "(a b)".
        /// </summary>
        protected bool ReadSequence(NumberReader text, ref int pos, ref int tokenLength, bool inList, IXmlNode node,
            out IAttributeValue value, char separator)
        {
            value = null;
            if (!text.SkipWhitespace(ref pos))
            {
                return false;
            }

            int start = pos, lastEnd = pos;
            int lastTokenLength = tokenLength;
            System.Collections.Generic.List<IAttributeValue> items = new System.Collections.Generic.List<IAttributeValue>();
            do
            {
                if (!ReadItem(text, ref pos, ref tokenLength, inList, node, out var item))
                {
                    // A failed item is retried only when a '(' follows; otherwise the sequence
                    // ends at the last good item.
                    if (text[pos] != '(')
                    {
                        break;
                    }

                    pos++;
                    if (!ReadItem(text, ref pos, ref tokenLength, inList, node, out item)
                        || !text.SkipWhitespace(ref pos) || text[pos++] != ')')
                    {
                        break;
                    }
                }

                items.Add(item);
                lastEnd = pos;
                lastTokenLength = tokenLength;
            } while (SkipSeparator(text, ref pos, separator));

            // Rewinds past whatever the failed attempt or the final separator consumed.
            pos = lastEnd;
            tokenLength = lastTokenLength;
            if (items.Count > 0)
            {
                // The raw text ends with the last good item.
                value = new MultipleAttribute(items, text.Substring(start, pos - start));
                return true;
            }

            // This fallback applies only when no item was read. It needs both the inner sequence
            // and its closing ')'.
            if (text[pos] == '(')
            {
                pos++;
                if (ReadSequence(text, ref pos, ref tokenLength, inList, node, out value, separator) && text.SkipWhitespace(ref pos) &&
                    text[pos++] == ')')
                {
                    return true;
                }
            }

            pos = lastEnd;
            tokenLength = lastTokenLength;
            value = null;
            return false;
        }

        /// <summary>
        /// Subclasses that call ReadSequence must override this method; the base throws.
        /// </summary>
        protected virtual bool ReadItem(NumberReader text, ref int pos, ref int tokenLength, bool inList, IXmlNode node,
            out IAttributeValue value)
        {
            throw new System.InvalidOperationException();
        }

        /// <summary>
        /// Looks up the identifier at pos in the table. On a hit it advances pos, clears
        /// tokenLength to -1 and returns the shared table entry. On a miss it keeps the computed
        /// tokenLength for the next alternative.
        /// </summary>
        protected bool ReadKeyword(NumberReader text, ref int pos, ref int tokenLength, bool inList, out IAttributeValue value,
            AttributeTable table)
        {
            value = null;
            if (!text.SkipWhitespace(ref pos))
            {
                return false;
            }

            if (tokenLength < 0)
            {
                tokenLength = text.CountIdentifierChars(pos);
            }

            if (tokenLength > 0)
            {
                int hash = text.GetHashCode(table, pos, tokenLength);
                int index = text.SearchWith(table, pos, tokenLength, hash);
                if (index != -1)
                {
                    pos += tokenLength;
                    tokenLength = -1;
                    value = table.Entries[index].value;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Reads a color named or written at pos, checking names against ColorTable.Colors; a null
        /// result means failure.
        /// </summary>
        protected bool ReadDefaultValue(NumberReader text, ref int pos, ref int tokenLength, bool inList, out IAttributeValue value)
        {
            return (value = ReadColor(text, ref pos, ref tokenLength, null, ColorTable.Colors)) != null;
        }

        protected bool ReadLength(NumberReader text, ref int pos, ref int tokenLength, bool inList, out IAttributeValue value)
        {
            // !inList is passed as the fourth argument of ParseExpression; on success pos has
            // moved, so the cached token length is cleared.
            if ((value = ParseExpression(text, ref pos, 0, !inList, false, true)) != null)
            {
                tokenLength = -1;
                return true;
            }

            return false;
        }

        protected bool ReadTypedValue(NumberReader text, ref int pos, ref int tokenLength, bool inList, out IAttributeValue value)
        {
            if ((value = ReadInteger(text, ref pos, null)) != null)
            {
                tokenLength = -1;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Takes a raw token as text and does not interpret it. A quoted string keeps its quotes, a
        /// url(...) keeps only the inner text without quotes, and anything else runs to the end as
        /// SkipToken decides. The value records the source location and a "#line#column" position.
        /// On failure pos returns to the token start.
        /// </summary>
        protected bool ReadPrimitive(NumberReader text, ref int pos, ref int tokenLength, bool inList, out IAttributeValue value, IXmlNode node)
        {
            System.String position = System.String.Format("#{0}#{1}", node.Info.LineNumber, node.Info.LinePosition);
            text.SkipWhitespace(ref pos);
            int start = pos;
            switch (text[pos])
            {
                // An unclosed quote runs to the end of the text, and the extra pos++ then exceeds
                // text.Length, so the final check rejects it. Example: "'ab'" (length 4) ends with
                // pos 4 and value 'ab'; "'abc" ends with pos 5 and fails.
                case '\'':
                    do
                    {
                        pos++;
                    } while (pos < text.Length && text[pos] != '\'');

                    pos++;
                    break;
                case '"':
                    do
                    {
                        pos++;
                    } while (pos < text.Length && text[pos] != '"');

                    pos++;
                    break;
                // A 'u' not followed by "url(" is read as an ordinary token.
                case 'u':
                    if (text.StartsWith("url(", pos))
                    {
                        pos += 4;
                        text.SkipWhitespace(ref pos);
                        int urlStart = pos;
                        int urlEnd;
                        switch (text[pos])
                        {
                            case '"':
                                do
                                {
                                    pos++;
                                } while (pos < text.Length && text[pos] != '"');

                                urlEnd = pos;
                                pos++;
                                urlStart++;
                                text.SkipWhitespace(ref pos);
                                break;
                            case '\'':
                                do
                                {
                                    pos++;
                                } while (pos < text.Length && text[pos] != '\'');

                                urlEnd = pos;
                                pos++;
                                urlStart++;
                                text.SkipWhitespace(ref pos);
                                break;
                            // An unquoted url runs up to ')', so any whitespace before the ')'
                            // stays in the value.
                            default:
                                while (pos < text.Length && text[pos] != ')')
                                {
                                    pos++;
                                }

                                urlEnd = pos;
                                break;
                        }

                        // Without a closing ')' the url is rejected and pos is restored.
                        if (text[pos] == ')')
                        {
                            pos++;
                            text.SkipWhitespace(ref pos);
                            value = new PrimitiveAttribute(text.ToString(urlStart, urlEnd - urlStart), node.Info.Source.Location, position);
                            tokenLength = -1;
                            return true;
                        }

                        pos = start;
                        value = null;
                        return false;
                    }

                    SkipToken(text, ref pos, inList);
                    break;

                default:
                    SkipToken(text, ref pos, inList);
                    break;
            }

            // pos <= text.Length rejects the unclosed-quote case above, and pos > start rejects an
            // empty token.
            if (pos > start && pos <= text.Length)
            {
                value = new PrimitiveAttribute(text.ToString(start, pos - start), node.Info.Source.Location, position);
                tokenLength = -1;
                return true;
            }

            pos = start;
            value = null;
            return false;
        }

        /// <summary>
        /// Inside a list a token stops at whitespace, ',' or ')'. Outside a list it takes the rest
        /// of the text, so "foo bar" yields the whole "foo bar".
        /// </summary>
        private static void SkipToken(NumberReader text, ref int pos, bool inList)
        {
            if (inList)
            {
                while (pos < text.Length && !System.Char.IsWhiteSpace(text[pos]) && text[pos] != ','
                )
                {
                    if (text[pos] == ')')
                    {
                        break;
                    }

                    pos++;
                }
            }
            else
            {
                while (pos < text.Length)
                {
                    pos++;
                }
            }
        }

        /// <summary>
        /// Fills count slots in any order, each at most once, using ReadSlot with inList true. Each
        /// round tries the empty slots by index and stops at the first match; the loop ends when a
        /// round matches nothing or the text is used up. Example with two slots where slot 1
        /// accepts "b" and slot 0 accepts "a": for "b a", round one fills slot 1 and round two
        /// fills slot 0. Slots never matched stay null in the ListAttribute.
        /// </summary>
        protected bool ReadSlots(NumberReader text, ref int pos, ref int tokenLength, bool inList, IXmlNode node,
            out IAttributeValue value, int count)
        {
            int start = pos, savedTokenLength = tokenLength;
            System.Collections.Generic.List<IAttributeValue> slots = new System.Collections.Generic.List<IAttributeValue>();
            for (int i = 0; i < count; i++)
            {
                slots.Add(null);
            }

            bool found = false;
            while (pos < text.Length)
            {
                bool matched = false;
                for (int i = 0; i < count; i++)
                {
                    int itemStart = pos, itemTokenLength = tokenLength;
                    if (slots[i] == null)
                    {
                        if (ReadSlot(text, ref pos, ref tokenLength, true, node, out value, i))
                        {
                            slots[i] = value;
                            matched = true;
                            break;
                        }

                        // As in ReadSequence, a slot value may be wrapped in its own parentheses.
                        if (text[pos] == '(')
                        {
                            pos++;
                            if (ReadSlot(text, ref pos, ref tokenLength, true, node, out value, i) &&
                                text.SkipWhitespace(ref pos) && text[pos++] == ')')
                            {
                                slots[i] = value;
                                matched = true;
                                break;
                            }
                        }
                    }

                    // A failed attempt for one slot must not leave pos or tokenLength changed for
                    // the next slot.
                    pos = itemStart;
                    tokenLength = itemTokenLength;
                }

                if (!matched)
                {
                    break;
                }

                found = true;
            }

            if (found)
            {
                value = new ListAttribute(slots, text.Substring(start, pos - start));
                return true;
            }

            tokenLength = savedTokenLength;
            pos = start;
            value = null;
            return false;
        }

        /// <summary>
        /// Subclasses that call ReadSlots must override this method; index tells which slot to
        /// read.
        /// </summary>
        protected virtual bool ReadSlot(NumberReader text, ref int pos, ref int tokenLength, bool inList, IXmlNode node,
            out IAttributeValue value, int index)
        {
            throw new System.InvalidOperationException();
        }
    }
}
