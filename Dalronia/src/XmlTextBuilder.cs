/*
 * Writes XML text into the character buffer inherited from TextBuilder, driven by writerState and
 * an element depth. A start tag stays open in Element state, so WriteEndElement can close it as />
 * if nothing follows; the first child, text or capacity request writes the pending '>' first. Text
 * and attribute values passed to the Append overrides are escaped one character at a time, and Put
 * only copies, so callers Reserve first. WriteStartDocument is optional but allowed only first, a
 * second root element throws, and WriteEndDocument only checks that every element is closed.
 */
using System;
using System.IO;

namespace Dalronia {
	internal class XmlTextBuilder : TextBuilder {
        /// <summary>
        /// Number of open elements; WriteIndent writes this many copies of indent.
        /// </summary>
        private int depth;

        private WriterState writerState;

        /// <summary>
        /// Indentation unit; null turns off all newlines and indentation.
        /// </summary>
        private string indent;

        /// <summary>
        /// Set from a start tag until the next end tag, so that end tag stays on the same line as
        /// its start tag and any text.
        /// </summary>
        private bool elementJustOpened;

        /// <summary>
        /// While false in Content state, the next text starts on a new indented line;
        /// PrepareContent sets it.
        /// </summary>
        private bool textWritten;

        public XmlTextBuilder() {
        }

        public XmlTextBuilder(int capacity)
            : base(capacity) {
        }

        public string Indent {
            get { return indent; }
            set { indent = value; }
        }

        /// <summary>
        /// The CRLF goes through the escaping Append, so a pending start tag is closed first;
        /// lineBreaks reaches OnBase64Flush as the stream's state object.
        /// </summary>
        public Stream OpenBase64Stream(int bufferSize, bool lineBreaks) {
            Append("\r\n");
            BufferedCallbackStream stream = new BufferedCallbackStream(bufferSize) { state = lineBreaks };
            stream.Flushing += new BufferedCallbackStream.BufferFlushHandler(OnBase64Flush);
            return stream;
        }

        /// <summary>
        /// Encodes data in runs of at most 57 bytes, which base64 turns into 76 characters, 78 with
        /// CRLF. Unless final, with line breaks only full 57-byte lines go out, and without them
        /// runs are cut to a multiple of 3 so no padding appears mid-stream. Unencoded bytes move
        /// to the front of data and count becomes their number. E.g. count 130, not final: with
        /// line breaks two lines are written and 16 bytes remain; without, 57, 57 and 15 bytes are
        /// written and 1 remains.
        /// </summary>
        private void OnBase64Flush(byte[] data, ref int count, bool final, object state) {
            bool lineBreaks = (bool)state;
            int offset = 0;
            while (true) {
                int chunk = Math.Min(57, count - offset);
                if (!final && !lineBreaks) {
                    chunk -= chunk % 3;
                }
                if (!final && lineBreaks && chunk < 57 || chunk == 0) {
                    break;
                }
                Reserve(78);
                int written = Convert.ToBase64CharArray(data, offset, chunk, buffer, charCount, Base64FormattingOptions.None);
                // Three input bytes give four characters, a partial group padded to four: 57 bytes
                // give 76, 16 give 24.
                if (written != (chunk + 2) / 3 * 4) {
                    throw new InvalidOperationException();
                }
                charCount += written;
                if (lineBreaks) {
                    buffer[charCount++] = '\r';
                    buffer[charCount++] = '\n';
                }
                offset += chunk;
            }
            if (count > offset) {
                System.Buffer.BlockCopy(data, offset, data, 0, count - offset);
            }
            count -= offset;
        }

        /// <summary>
        /// After the declaration, text throws until the root element starts, and that root starts
        /// on a new line.
        /// </summary>
        public void WriteStartDocument() {
            if (writerState != WriterState.Initial) {
                throw new InvalidOperationException();
            }
            string declaration = "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>";
            Reserve(declaration.Length);
            Put(declaration);
            writerState = WriterState.Document;
        }

        /// <summary>
        /// A newline plus depth copies of indent: with two spaces and depth 2 this writes a newline
        /// and four spaces.
        /// </summary>
        private void WriteIndent() {
            if (indent != null) {
                Reserve(1 + depth * indent.Length);
                Put('\n');
                for (int i = 0; i < depth; i++) {
                    Put(indent);
                }
            }
        }

        /// <summary>
        /// Writes nothing; throws unless the state is Content and depth is back to 0.
        /// </summary>
        public void WriteEndDocument() {
            if (writerState != WriterState.Content || depth != 0) {
                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Copies without any capacity check; callers reserve first.
        /// </summary>
        private void Put(char value) {
            buffer[charCount++] = value;
        }

        private void Put(string value) {
            value.CopyTo(0, buffer, charCount, value.Length);
            charCount += value.Length;
        }

        /// <summary>
        /// Calls the base method directly, so reserving space never runs PrepareContent through the
        /// override below.
        /// </summary>
        private void Reserve(int count) {
            base.EnsureCapacity(count);
        }

        /// <summary>
        /// Closes a pending start tag with '&gt;', or in Content after an end tag starts a new
        /// indented line. Initial, Attribute and CDATA write in place; Document throws, since text
        /// may not come before the root.
        /// </summary>
        private void PrepareContent() {
            switch (writerState) {
                case WriterState.Content:
                    if (!textWritten) {
                        WriteIndent();
                    }
                    break;
                case WriterState.Element:
                    Reserve(1);
                    Put('>');
                    writerState = WriterState.Content;
                    break;
                case WriterState.Initial:
                case WriterState.Attribute:
                case WriterState.CDATA:
                    break;
                default:
                    throw new InvalidOperationException();
            }
            textWritten = true;
        }

        /// <summary>
        /// A capacity request through this virtual method counts as content, so a pending start tag
        /// is closed first.
        /// </summary>
        public override void EnsureCapacity(int count) {
            PrepareContent();
            base.EnsureCapacity(count);
        }

        public void WriteStartElement(string prefix, string name) {
            if (string.IsNullOrEmpty(prefix)) {
                WriteStartElement(name);
                return;
            }
            PrepareStartElement();
            textWritten = false;
            Reserve(2 + name.Length + prefix.Length);
            Put('<');
            Put(prefix);
            Put(':');
            Put(name);
            // Depth rises here, so children indent one level deeper; the matching end element
            // lowers it again.
            depth++;
            writerState = WriterState.Element;
            elementJustOpened = true;
        }

        public void WriteStartElement(string name) {
            PrepareStartElement();
            textWritten = false;
            Reserve(1 + name.Length);
            Put('<');
            Put(name);
            depth++;
            writerState = WriterState.Element;
            elementJustOpened = true;
        }

        /// <summary>
        /// After the declaration or inside content this starts an indented line; inside an open
        /// parent start tag it first writes the parent's '&gt;'. In Content at depth 0 a new
        /// element would be a second root and throws, as do Attribute and CDATA.
        /// </summary>
        private void PrepareStartElement() {
            switch (writerState) {
                case WriterState.Initial:
                    break;
                case WriterState.Document:
                    WriteIndent();
                    break;
                case WriterState.Content:
                    if (depth == 0) {
                        throw new InvalidOperationException("Start second root element");
                    }
                    WriteIndent();
                    break;
                case WriterState.Element:
                    Reserve(1);
                    Put('>');
                    WriteIndent();
                    break;
                default:
                    throw new InvalidOperationException("Can not start element in current state");
            }
        }

        /// <summary>
        /// Valid only inside an open start tag; the value is then written through the Append
        /// overrides, which turn '"' into &amp;quot; in Attribute state.
        /// </summary>
        public void WriteStartAttribute(string name) {
            if (writerState != WriterState.Element) {
                throw new InvalidOperationException();
            }
            textWritten = false;
            Reserve(1 + name.Length + 2);
            Put(' ');
            Put(name);
            Put("=\"");
            writerState = WriterState.Attribute;
        }

        public void WriteEndAttribute() {
            if (writerState != WriterState.Attribute) {
                throw new InvalidOperationException();
            }
            textWritten = false;
            Reserve(1);
            Put('"');
            writerState = WriterState.Element;
        }

        /// <summary>
        /// In Element state nothing followed the start tag, so it closes as /&gt; and name is
        /// unused. In Content the end tag stays on the start tag's line while elementJustOpened is
        /// set, and goes on a new line after a child's end tag.
        /// </summary>
        public void WriteEndElement(string name) {
            switch (writerState) {
                case WriterState.Element:
                    depth--;
                    Reserve(2);
                    Put("/>");
                    break;
                case WriterState.Content:
                    // Depth drops before WriteIndent so the end tag lines up with its start tag.
                    depth--;
                    if (!elementJustOpened) {
                        WriteIndent();
                    }
                    Reserve(2 + name.Length + 1);
                    Put("</");
                    Put(name);
                    Put('>');
                    break;
                default:
                    throw new InvalidOperationException();
            }
            textWritten = false;
            elementJustOpened = false;
            writerState = WriterState.Content;
        }

        public void WriteEndElement(string prefix, string name) {
            if (string.IsNullOrEmpty(prefix)) {
                WriteEndElement(name);
                return;
            }
            switch (writerState) {
                case WriterState.Element:
                    depth--;
                    Reserve(2);
                    Put("/>");
                    break;
                case WriterState.Content:
                    depth--;
                    if (!elementJustOpened) {
                        WriteIndent();
                    }
                    Reserve(3 + name.Length + 1 + prefix.Length);
                    Put("</");
                    Put(prefix);
                    Put(':');
                    Put(name);
                    Put('>');
                    break;
                default:
                    throw new InvalidOperationException();
            }
            textWritten = false;
            elementJustOpened = false;
            writerState = WriterState.Content;
        }

        public void WriteAttribute(string name, string value) {
            WriteStartAttribute(name);
            Append(value);
            WriteEndAttribute();
        }

        /// <summary>
        /// Two nulls are equal, null against non-null is not. For a value type, ReferenceEquals
        /// with null is false, so the call goes straight to IEquatable&lt;A&gt;.Equals.
        /// </summary>
        private static bool Equals<A>(A first, A second) where A : IEquatable<A> {
            if (ReferenceEquals(first, null)) {
                return ReferenceEquals(second, null);
            }
            return first.Equals(second);
        }

        /// <summary>
        /// Leaves the attribute out entirely when value equals defaultValue.
        /// </summary>
        public void WriteAttributeIfChanged<A>(string name, A value, A defaultValue) where A : IEquatable<A> {
            if (!Equals<A>(value, defaultValue)) {
                WriteStartAttribute(name);
                this.AppendArg<A>(value);
                WriteEndAttribute();
            }
        }

        public void WriteAttribute<A>(string name, A value) {
            WriteStartAttribute(name);
            this.AppendArg<A>(value);
            WriteEndAttribute();
        }

        /// <summary>
        /// Skips the attribute when value has no characters, so no empty attribute is written.
        /// </summary>
        public void WriteNonEmptyAttribute(string name, TextBuilder value) {
            if (value.Length > 0) {
                WriteStartAttribute(name);
                this.AppendArg<TextBuilder>(value);
                WriteEndAttribute();
            }
        }

        public void WriteBufferAttribute(string name, TextBuilder value) {
            WriteStartAttribute(name);
            this.AppendArg<TextBuilder>(value);
            WriteEndAttribute();
        }

        public void WriteAttributeIfChanged<A>(string name, string format, A arg0, A defaultValue) where A : IEquatable<A> {
            if (!Equals<A>(arg0, defaultValue)) {
                WriteStartAttribute(name);
                this.Append<A>(format, arg0);
                WriteEndAttribute();
            }
        }

        public void WriteAttribute<A>(string name, string format, A arg0) {
            WriteStartAttribute(name);
            this.Append<A>(format, arg0);
            WriteEndAttribute();
        }

        public void WriteFormattedAttributeIfChanged<A>(string name, string format, A arg0, A defaultValue) where A : IEquatable<A> {
            if (!Equals<A>(arg0, defaultValue)) {
                WriteStartAttribute(name);
                this.AppendFormatted<A>(format, arg0);
                WriteEndAttribute();
            }
        }

        public void WriteFormattedAttribute<A>(string name, string format, A arg0) {
            WriteStartAttribute(name);
            this.AppendFormatted<A>(format, arg0);
            WriteEndAttribute();
        }

        public void WriteAttribute<A, B>(string name, string format, A arg0, B arg1) {
            WriteStartAttribute(name);
            this.Append<A, B>(format, arg0, arg1);
            WriteEndAttribute();
        }

        public void WriteFormattedAttribute<A, B>(string name, string format, A arg0, B arg1) {
            WriteStartAttribute(name);
            this.AppendFormatted<A, B>(format, arg0, arg1);
            WriteEndAttribute();
        }

        public void WriteAttribute<A, B, C>(string name, string format, A arg0, B arg1, C arg2) {
            WriteStartAttribute(name);
            this.Append<A, B, C>(format, arg0, arg1, arg2);
            WriteEndAttribute();
        }

        public void WriteFormattedAttribute<A, B, C>(string name, string format, A arg0, B arg1, C arg2) {
            WriteStartAttribute(name);
            this.AppendFormatted<A, B, C>(format, arg0, arg1, arg2);
            WriteEndAttribute();
        }

        /// <summary>
        /// Writes the character as it is and skips PrepareContent, so a pending start tag stays
        /// open and the state is unchanged.
        /// </summary>
        public void WriteUnescaped(char value) {
            Reserve(1);
            Put(value);
        }

        /// <summary>
        /// Reserves after PrepareContent, which may itself add "&gt;" or indentation.
        /// </summary>
        public void WriteUnescaped(string value) {
            PrepareContent();
            Reserve(value.Length);
            Put(value);
        }

        /// <summary>
        /// Inside attribute values the double quote used as delimiter is written as an entity.
        /// </summary>
        private void AppendEscaped(char value) {
            // Only '<', '>', '&' and, in attributes, '"' become entities; every other character,
            // apostrophe included, is copied as it is.
            switch (value) {
                case '<':
                    Reserve(4);
                    Put("&lt;");
                    break;
                case '>':
                    Reserve(4);
                    Put("&gt;");
                    break;
                case '&':
                    Reserve(5);
                    Put("&amp;");
                    break;
                case '"':
                    if (writerState == WriterState.Attribute) {
                        Reserve(6);
                        Put("&quot;");
                    } else {
                        Reserve(1);
                        Put(value);
                    }
                    break;
                default:
                    Reserve(1);
                    Put(value);
                    break;
            }
        }

        public override void Append(char value) {
            PrepareContent();
            AppendEscaped(value);
        }

        public override void Append(string value) {
            PrepareContent();
            for (int i = 0; i < value.Length; i++) {
                AppendEscaped(value[i]);
            }
        }

        public override void Append3(string value, int start, int count) {
            PrepareContent();
            for (int i = 0; i < count; i++) {
                AppendEscaped(value[start + i]);
            }
        }

        public override void Append2(char[] value, int start, int count) {
            // Null or empty input returns before PrepareContent, so a pending start tag stays
            // open.
            if (value == null || count <= 0) {
                return;
            }
            PrepareContent();
            for (int i = 0; i < count; i++) {
                AppendEscaped(value[start + i]);
            }
        }

        /// <summary>
        /// A null or empty prefix declares the default namespace as xmlns; otherwise the attribute
        /// is xmlns:prefix.
        /// </summary>
        public void WriteNamespaceDeclaration(string prefix, string namespaceUri) {
            if (string.IsNullOrEmpty(prefix)) {
                WriteAttribute("xmlns", namespaceUri);
                return;
            }
            WriteAttribute("xmlns:" + prefix, namespaceUri);
        }

        /// <summary>
        /// Initial: nothing written yet; Document: declaration written; Element: inside a start tag
        /// before '&gt;'; Attribute: inside a quoted value; Content: after '&gt;' or an end tag.
        /// </summary>
        private enum WriterState {
            Initial = 0,
            Document = 1,
            Content = 2,
            Attribute = 3,
            CDATA = 4,
            Element = 5,
        }
	}
}
