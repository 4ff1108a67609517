/*
 * Builds PDF file syntax as text in a ByteBufferWriter and drains it into the current target
 * stream whenever the buffer reports full or FlushBuffer runs. Dictionaries and arrays are written
 * through nested writers kept on a stack, and they must be closed in reverse order of opening
 * before an object ends. Any object gets its object number from GetIndirect on first use and is
 * queued there to be saved later. BeginObject records each object's file offset so that
 * WriteTrailer can build the cross-reference table from those offsets. Stream bodies go through
 * ApplyFilters and RemoveFilters, which swap the target for a chain of encryption and encoding
 * streams. Strings are encrypted with the number of the object being written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Dalronia.Collections;
using Dalronia.Drawing;
using Dalronia.Drawing.Colors;
using Dalronia.Publisher.Configuration;

namespace Dalronia.PDF
{
    /// <summary>
    /// Helper class for creating valid PDF documents.
    /// </summary>
    internal class PdfContentWriter
    {
        /// <summary>
        /// Owning document writer; it supplies the encryption and handles Emit. It stays null when
        /// the two-argument constructor is used.
        /// </summary>
        internal readonly PdfDocumentWriter writer;
        public PdfContentWriter.ContentWriter ContentStream
        {
            get { return contentStream; }
        }

        /// <summary>
        /// Returns the top of the element stack when it is a dictionary and null when it is an
        /// array; Stack.Peek throws if nothing is open.
        /// </summary>
        public PdfContentWriter.DictionaryWriter CurrentDictionary
        {
            get { return elements.Peek() as PdfContentWriter.DictionaryWriter; }
        }

        public PdfContentWriter.ArrayWriter CurrentArray
        {
            get { return elements.Peek() as PdfContentWriter.ArrayWriter; }
        }

        /// <summary>
        /// When set, WriteTrailer clears its Skipped flag and flushes the deferred objects a second
        /// time before it builds the cross-reference table.
        /// </summary>
        internal PDFIndirect currentIndirect;
        
        /// <summary>
        /// When null, text strings are written as literals and no encryption stream is put in front
        /// of stream data.
        /// </summary>
        private readonly PdfEncryption encryption;
        /// <summary>
        /// Open dictionaries, arrays and nested writers; each Begin call pushes and each Close pops
        /// the top. EndObject and OpenContentStream require the stack to be empty.
        /// </summary>
        private readonly Stack<PdfContentWriter.PdfElement> elements = new Stack<PdfContentWriter.PdfElement>();
        /// <summary>
        /// Maps every referenced object to its PDFIndirect. Numbers are Count + 1 at allocation, so
        /// they run 1, 2, 3… in the order of first request.
        /// </summary>
        private readonly ChainedDictionary<object, PDFIndirect> indirects = new ChainedDictionary<object, PDFIndirect>();
        /// <summary>
        /// Objects that FlushPendingObjects saves in first-in, first-out order.
        /// </summary>
        private readonly Queue<PDFIndirect> pendingObjects = new Queue<PDFIndirect>();
        /// <summary>
        /// Objects saved by FlushDeferredObjects. The queue is replaced on each flush so that
        /// objects whose save fails can be queued again for a later pass.
        /// </summary>
        private Queue<PDFIndirect> deferredObjects = new Queue<PDFIndirect>();
        /// <summary>
        /// Current write target. ApplyFilters replaces it with the outermost filter stream, and
        /// RemoveFilters restores it.
        /// </summary>
        internal Stream stream;
        /// <summary>
        /// Holds text that has not been written yet. The true position in the file is always
        /// stream.Position + buffer.Length.
        /// </summary>
        internal ByteBufferWriter buffer;
        /// <summary>
        /// Object between BeginObject and EndObject; its object number is the key used to encrypt
        /// strings and stream data.
        /// </summary>
        private object currentObject;
        private PdfContentWriter.ContentWriter contentStream;
        internal PdfOutputSettings outputSettings;
        /// <summary>
        /// Color space taken from an sRGB white color value.
        /// </summary>
        internal ColorModel defaultColorSpace = new ColorValue(1, SRgbColorSpace.Instance, new[] { 1.0, 1.0, 1.0 }).ColorSpace;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="stream"></param>
        /// <param name="outputSettings">PDF output settings</param>
        public PdfContentWriter(PdfDocumentWriter writer, Stream stream, PdfOutputSettings outputSettings)
        {
            this.stream = stream;
            this.outputSettings = outputSettings;
            this.writer = writer;
            encryption = writer.Encryption;
            buffer = new ByteBufferWriter(4, 65536);
            // Without this handler the buffer would never be drained into the stream.
            buffer.BufferFull += OnBufferFull;
        }

        public PdfContentWriter(Stream stream, PdfOutputSettings outputSettings)
        {
            this.stream = stream;
            this.outputSettings = outputSettings;
            buffer = new ByteBufferWriter(4, 65536);
            buffer.BufferFull += OnBufferFull;
        }

        /// <summary>
        /// Writes the buffered bytes to whatever stream is current, which may be a filter chain,
        /// and then empties the buffer.
        /// </summary>
        void OnBufferFull(ByteBufferWriter sender)
        {
            if (buffer.Length > 0)
            {
                stream.Write(buffer.Buffer, 0, buffer.Length);
                buffer.Length = 0;
            }
        }

        internal delegate void TrailerAction(PdfContentWriter writer);

        /// <summary>
        /// Opens a new content stream.
        /// </summary>
        public void OpenContentStream()
        {
            // A content stream may only be started when no dictionary or array is still open.
            if(elements.Count != 0)
            {
                throw new InvalidOperationException();
            }
            contentStream = new ContentWriter(this);
            contentStream.Open();
        }

        /// <summary>
        /// Closes the content stream.
        /// </summary>
        public void CloseContentStream()
        {
            // Writes endstream only if the content stream is open, because ContentWriter.Close
            // ignores repeated calls.
            contentStream.Close();
        }

        public void Write(double[] values)
        {
            buffer.Append(values);
        }

        internal void Write(Stream source)
        {
            // Copies the source straight to the stream and bypasses the buffer. Any buffered text
            // must therefore be flushed first, or it would land after the source bytes;
            // WriteEmbeddedStream ensures this through ApplyFilters.
            CommonUtilities.WriteTo(source, stream);
        }

        private void Append(bool value)
        {
            buffer.Append(value ? "true" : "false");
        }

        /// <summary>
        /// Written in left, bottom, right, top order.
        /// </summary>
        private void Append(BoundingRect rect)
        {
            buffer.Append('[');
            buffer.Append(rect.Left);
            buffer.Append(' ');
            buffer.Append(rect.Bottom);
            buffer.Append(' ');
            buffer.Append(rect.Right);
            buffer.Append(' ');
            buffer.Append(rect.Top);
            buffer.Append(']');
        }

        /// <summary>
        /// Written in Left, Top, Right, Bottom order of the System.Drawing rectangle.
        /// </summary>
        private void Append(System.Drawing.Rectangle rect)
        {
            buffer.Append('[');
            buffer.Append(rect.Left);
            buffer.Append(' ');
            buffer.Append(rect.Top);
            buffer.Append(' ');
            buffer.Append(rect.Right);
            buffer.Append(' ');
            buffer.Append(rect.Bottom);
            buffer.Append(']');
        }

        /// <summary>
        /// Accepts a PDFIndirect as is. Any other object gets a number, and is queued for saving,
        /// the first time it is referenced. Object 12 is written as "12 0 R ".
        /// </summary>
        private void AppendReference(object value)
        {
            if (value is PDFIndirect)
                buffer.Append((value as PDFIndirect).ObjectNumber);
            else
                buffer.Append(GetIndirect(value).ObjectNumber);
            buffer.Append(" 0 R ");
        }

        /// <summary>
        /// Puts a backslash before each (, ) and \. For example, a(b\c is written as (a\(b\\c).
        /// </summary>
        internal void AppendLiteralString(string value)
        {
            buffer.Append('(');
            foreach (var c in value)
            {
                switch (c)
                {
                    case '(':
                    case ')':
                    case '\\':
                        buffer.Append('\\');
                        break;
                }
                buffer.Append(c);
            }
            buffer.Append(')');
        }

        /// <summary>
        /// Encrypts the bytes with the current object's number unless they are already encrypted,
        /// no object is open, or the object is the encryption object itself. Each byte is then
        /// written as two hex digits between angle brackets, so {0x0A, 0xFF} gives &lt;0AFF&gt;.
        /// </summary>
        private void AppendHexString(byte[] value, bool encrypted)
        {
            if (encryption != null && currentObject != null && !(encryption.Equals(currentObject)) && !encrypted)
            {
                value = encryption.Encrypt(value, GetIndirect(currentObject).ObjectNumber, 0);
            }
            buffer.Append('<');
            for (var i = 0; i < value.Length; i++)
            {
                buffer.AppendHexByte(value[i]);
            }
            buffer.Append('>');
        }

        /// <summary>
        /// The flag named encrypt is set as soon as any character is above 255. In that case the
        /// whole string is written as UTF-16BE behind the bytes FE FF, in hex; otherwise it is
        /// written as a literal string, or as encrypted hex when encryption is on.
        /// </summary>
        private void AppendTextString(string value)
        {
            var encrypt = false;
            foreach (var c in value)
            {
                if (c > 255)
                {
                    encrypt = true;
                    break;
                }
            }
            if (encrypt)
            {
                // Two bytes for FE FF plus two per UTF-16 code unit. The three-character string
                // "Hi€" therefore needs 8 bytes: FE FF 00 48 00 69 20 AC.
                var bytes = new byte[value.Length * 2 + 2];
                bytes[0] = 0xfe;
                bytes[1] = 0xff;
                Encoding.BigEndianUnicode.GetBytes(value, 0, value.Length, bytes, 2);
                // On the encrypted path the bytes are encrypted here and passed with encrypted =
                // true, so AppendHexString does not encrypt them a second time.
                if (encryption == null)
                    AppendHexString(bytes, false);
                else
                    AppendHexString(encryption.Encrypt(bytes, GetIndirect(currentObject).ObjectNumber, 0), true);
                return;
            }
            if (encryption == null)
            {
                AppendLiteralString(value);
            }
            else
            {
                AppendHexString(encryption.Encrypt(value, GetIndirect(currentObject).ObjectNumber, 0), true);
            }
        }

        /// <summary>
        /// "zzz" gives an offset such as "-05:30". Characters 0 to 2 ("-05") and 4 to 5 ("30") are
        /// rebuilt as -05'30', which is appended after D:yyyyMMddHHmmss.
        /// </summary>
        public static string FormatPdfDate(DateTime date)
        {
            var s = date.ToString("zzz");
            return date.ToString("D:yyyyMMddHHmmss") + s.Substring(0, 3) + '\'' + s.Substring(4, 2) + '\'';
        }

        /// <summary>
        /// Keeps the offset with its colon, for example "+02:00"; the result of the first ToString
        /// is discarded.
        /// </summary>
        public static string FormatPdfDateFull(DateTime date)
        {
            date.ToString("zzz");
            return date.ToString("D:yyyyMMddHHmmsszzz");
        }

        public static string FormatIsoDate(DateTime date)
        {
            return date.ToString("yyyy-MM-ddTHH:mm:sszzz");
        }

        /// <summary>
        /// Writes the remaining objects, the cross-reference table and the trailer.
        /// </summary>
        /// <param name="writeTrailerEntries">Writes the entries of the trailer dictionary.</param>
        internal void WriteTrailer(TrailerAction writeTrailerEntries)
        {
            // Objects whose Save returns false stay in the deferred queue after this pass.
            FlushDeferredObjects();
            if (currentIndirect != null)
            {
                currentIndirect.Skipped = false;
                FlushDeferredObjects();
            }
            // Taken before "xref" is appended, and it counts buffered bytes, so it is the exact
            // file offset of the keyword.
            long xrefOffset = stream.Position + buffer.Length;
            buffer.Append("xref");
            buffer.Append('\r');
            buffer.Append("0 ");
            // One more than the object count, because entry 0 is the head of the free list written
            // on the next line.
            buffer.Append(IndirectObjects.Count + 1);
            buffer.Append('\r');
            Write(string.Format("{0:D10} {1:D5} f\r\n", 0, 65535));
            // Entries follow the order of indirects.Values, and the table gives them consecutive
            // numbers from 1, so that order has to match the object numbers. An object at offset
            // 1234 gives "0000001234 00000 n\r\n".
            foreach (var indirect in IndirectObjects)
            {
                Write(string.Format("{0:D10} {1:D5} n\r\n", indirect.Offset, 0));
            }
            buffer.Append("trailer");
            buffer.Append('\r');
            // The trailer dictionary is pushed here; the callback adds its entries, and Close pops
            // it again.
            BeginDictionary();
            writeTrailerEntries(this);
            CurrentDictionary.Close();
            buffer.Append('\r');
            buffer.Append("startxref");
            buffer.Append('\r');
            // Number of bytes from the start of the file to "xref", followed by a space.
            AppendNumber(xrefOffset);
            buffer.Append('\r');
            Write("%%EOF");
        }

        public void WriteHeader()
        {
            // Version line followed by a comment line made of characters outside ASCII.
            Write("%PDF-1.5\r%âãÏÓ\r\n");
        }

        /// <summary>
        /// Base for the element writers. EscapeString applies the same backslash escaping as
        /// AppendLiteralString but adds no parentheses.
        /// </summary>
        public abstract class PdfElement
        {
            public StringBuilder EscapeString(string value)
            {
                StringBuilder buffer = new StringBuilder();
                foreach (var c in value)
                {
                    switch (c)
                    {
                        case '(':
                        case ')':
                        case '\\':
                            buffer.Append('\\');
                            break;
                    }
                    buffer.Append(c);
                }
                return buffer;
            }
        }

        /// <summary>
        /// Writes a dictionary into the owner's buffer. A dictionary that is not inline starts
        /// every entry after the first on a new line with \r; an inline one puts a space after each
        /// entry. Keys are written as given, so they must include the leading slash.
        /// </summary>
        public class DictionaryWriter : PdfElement
        {
            private readonly PdfContentWriter owner;
            private readonly bool inline;
            private int entryCount;

            public DictionaryWriter(PdfContentWriter owner)
            {
                this.owner = owner;
                inline = false;
            }

            public DictionaryWriter(PdfContentWriter owner, bool inline)
            {
                this.owner = owner;
                this.inline = inline;
            }

            protected internal void Open()
            {
                owner.buffer.Append("<<");
            }

            /// <summary>
            /// Pops whatever is on top of the element stack, so nested elements must be closed
            /// before their parent.
            /// </summary>
            internal void Close()
            {
                owner.buffer.Append(">>");
                owner.elements.Pop();
            }

            private void WriteKey(string key)
            {
                if (entryCount != 0 && !inline)
                    owner.buffer.Append('\r');
                owner.buffer.Append(key);
                owner.buffer.Append(' ');
            }

            private void EndEntry()
            {
                if (inline) owner.buffer.Append(' ');
                entryCount++;
            }

            internal void WriteEntry(string key, string value)
            {
                WriteKey(key);
                owner.buffer.Append(value);
                EndEntry();
            }

            /// <summary>
            /// Increments the count itself because no EndEntry follows; the caller closes the array
            /// later through CurrentArray.Close.
            /// </summary>
            public void BeginArrayEntry(string key)
            {
                WriteKey(key);
                ArrayWriter a = new ArrayWriter(owner);
                owner.elements.Push(a);
                a.Open();
                entryCount++;
            }

            /// <summary>
            /// Nested dictionaries are always inline.
            /// </summary>
            public void BeginDictionaryEntry(string key)
            {
                WriteKey(key);
                var a = new DictionaryWriter(owner, true);
                owner.elements.Push(a);
                a.Open();
                entryCount++;
            }

            /// <summary>
            /// Writes a number and opens a dictionary after it without a key. It does not count as
            /// an entry of this dictionary; the number is written through the double overload.
            /// </summary>
            public void BeginDictionaryAfterNumber(long number)
            {
                owner.buffer.Append((double)number);
                owner.buffer.Append(' ');
                var a = new DictionaryWriter(owner);
                owner.elements.Push(a);
                a.Open();
            }

            /// <summary>
            /// Goes through AppendTextString, so the value may be encrypted or written as UTF-16
            /// hex.
            /// </summary>
            public void AddString(string key, string value)
            {
                WriteKey(key);
                owner.AppendTextString(value);
                EndEntry();
            }

            public void AddDate(string key, DateTime date)
            {
                // The formatted date is stored as a text string, so it is also encrypted when
                // encryption is on.
                AddString(key, PdfContentWriter.FormatPdfDate(date));
            }

            public void AddHexString(string key, byte[] value, bool encrypted)
            {
                WriteKey(key);
                owner.AppendHexString(value, encrypted);
                EndEntry();
            }

            /// <summary>
            /// Value is written verbatim, just as in WriteEntry, so names and operators must
            /// already be in PDF syntax.
            /// </summary>
            public void AddRawEntry(string key, string value)
            {
                WriteKey(key);
                owner.buffer.Append(value);
                EndEntry();
            }

            public void AddNumber(string key, int value)
            {
                WriteKey(key);
                owner.buffer.Append(value);
                EndEntry();
            }

            public void AddRectangle(string key, BoundingRect value)
            {
                WriteKey(key);
                owner.Append(value);
                EndEntry();
            }

            public void AddRectangle(string key, System.Drawing.Rectangle value)
            {
                WriteKey(key);
                owner.Append(value);
                EndEntry();
            }

            public void AddNumber(string key, long value)
            {
                WriteKey(key);
                owner.buffer.Append(value.ToString());
                EndEntry();
            }

            /// <summary>
            /// Brackets the six matrix values written by the buffer's AffineMatrix overload.
            /// </summary>
            public void AddMatrix(string key, AffineMatrix value)
            {
                WriteKey(key);
                owner.buffer.Append('[');
                owner.buffer.Append(value);
                owner.buffer.Append(']');
                EndEntry();
            }

            /// <summary>
            /// Closes with " ]", with a space before the bracket.
            /// </summary>
            public void AddNumberArray(string key, double[] value)
            {
                WriteKey(key);
                owner.buffer.Append('[');
                owner.buffer.Append(value);
                owner.buffer.Append(" ]");
                EndEntry();
            }

            public void AddNumber(string key, double value)
            {
                WriteKey(key);
                owner.buffer.Append(value);
                EndEntry();
            }

            public void AddBoolean(string key, bool value)
            {
                WriteKey(key);
                owner.Append(value);
                EndEntry();
            }

            public void AddReference(string key, object value)
            {
                WriteKey(key);
                owner.AppendReference(value);
                EndEntry();
            }
        }

        /// <summary>
        /// Writes an array into the owner's buffer, with a single space between items. The inline
        /// flag becomes false only when the first item is a dictionary; from then on, every later
        /// dictionary starts on a new line.
        /// </summary>
        public class ArrayWriter : PdfElement
        {
            private readonly PdfContentWriter owner;
            private bool inline = true;
            private int itemCount;

            public ArrayWriter(PdfContentWriter owner)
            {
                this.owner = owner;
            }

            internal void Open()
            {
                owner.buffer.Append('[');
            }

            internal void Close()
            {
                owner.buffer.Append(']');
                owner.elements.Pop();
            }

            /// <summary>
            /// Opens a nested array and pushes it, so it becomes CurrentArray until it is closed.
            /// </summary>
            public void BeginNestedArray()
            {
                ArrayWriter a = new ArrayWriter(owner);
                if (itemCount != 0)
                    owner.buffer.Append(' ');
                a.Open();
                owner.elements.Push(a);
                itemCount++;
            }

            /// <summary>
            /// A dictionary that is the first item puts the array in block mode. Later dictionaries
            /// are then separated by \r, while in an array that began with another item they are
            /// separated by a space.
            /// </summary>
            public void BeginDictionary()
            {
                var a = new DictionaryWriter(owner);
                if (itemCount == 0)
                    inline = false;
                if (itemCount != 0)
                    owner.buffer.Append(!inline ? '\r' : ' ');
                a.Open();
                owner.elements.Push(a);
                itemCount++;
            }

            public void AddString(string value)
            {
                if (itemCount != 0)
                    owner.buffer.Append(' ');
                owner.AppendTextString(value);
                itemCount++;
            }

            public void AddHexString(byte[] value)
            {
                if (itemCount != 0)
                    owner.buffer.Append(' ');
                owner.AppendHexString(value, false);
                itemCount++;
            }

            public void AddDate(DateTime value)
            {
                AddString(PdfContentWriter.FormatPdfDate(value));
            }

            public void AddRaw(string value)
            {
                if (itemCount != 0)
                    owner.buffer.Append(' ');
                owner.buffer.Append(value);
                itemCount++;
            }

            public void AddReference(object value)
            {
                if (itemCount != 0)
                    owner.buffer.Append(' ');
                owner.AppendReference(value);
                itemCount++;
            }

            public void AddNumber(int value)
            {
                if (itemCount != 0)
                    owner.buffer.Append(' ');
                owner.buffer.Append(value);
                itemCount++;
            }

            /// <summary>
            /// Opens a nested array, fills it, and closes it again; CurrentArray is the nested
            /// array pushed just before.
            /// </summary>
            public void AddNumberArray(double[] values)
            {
                BeginNestedArray();
                AddNumbers(values);
                owner.CurrentArray.Close();
            }

            /// <summary>
            /// Adds the values directly to this array, without a nested array.
            /// </summary>
            public void AddNumbers(double[] values)
            {
                for (int i = 0; i < values.Length; i++)
                {
                    AddNumber(values[i]);
                }
            }

            public void AddNumber(long value)
            {
                if (itemCount != 0)
                    owner.buffer.Append(' ');
                owner.buffer.Append(value.ToString());
                itemCount++;
            }

            public void AddNumber(double value)
            {
                if (itemCount != 0)
                    owner.buffer.Append(' ');
                owner.buffer.Append(value);
                itemCount++;
            }
        }

        /// <summary>
        /// Saves objects in the order they were queued. Count is checked again on every pass, so
        /// objects queued by a Save, for example through references, are saved in the same loop.
        /// </summary>
        public void FlushPendingObjects()
        {
            while (pendingObjects.Count > 0)
            {
                PDFIndirect indirect = pendingObjects.Dequeue();
                indirect.Save(this);
            }
        }

        /// <summary>
        /// Takes the current queue and replaces it first. Objects that fail to save, or that are
        /// deferred while saving, go into the new queue, so one call never loops on them; any
        /// pending objects are saved afterwards.
        /// </summary>
        public void FlushDeferredObjects()
        {
            var queueToSave = deferredObjects;
            deferredObjects = new Queue<PDFIndirect>();
            while (queueToSave.Count > 0)
            {
                var indirect = queueToSave.Dequeue();
                if (!indirect.Save(this))
                    deferredObjects.Enqueue(indirect);
            }
            FlushPendingObjects();
        }

        public PDFIndirect GetIndirect(object value)
        {
            return GetIndirect(value, false);
        }

        /// <summary>
        /// Gets the reference of an object in the document, allocating a new one on first use.
        /// </summary>
        /// <param name="value">Object</param>
        /// <param name="deferred">Whether the object is saved with the deferred objects.</param>
        /// <returns>PDF reference</returns>
        public PDFIndirect GetIndirect(object value, bool deferred)
        {
            // An object asked for again returns its existing entry, and the deferred argument is
            // then ignored. A new entry gets generation 0 and offset -1 until BeginObject sets the
            // offset; for example, the third distinct object gets number 3.
            PDFIndirect result;
            if (indirects.TryGetValue(value, out result))
                return result;
            result = new PDFIndirect(value, indirects.Count + 1, 0, -1L);
            indirects.Add(value, result);
            if (deferred)
                deferredObjects.Enqueue(result);
            else
                pendingObjects.Enqueue(result);
            return result;
        }

        /// <summary>
        /// A null or empty text is ignored.
        /// </summary>
        internal void Write(string text)
        {
            if (!string.IsNullOrEmpty(text))
                buffer.Append(text);
        }
        
        internal void WriteLine(string text)
        {
            Write(text);
            buffer.Append('\r');
        }

        private void AppendNumber(int number)
        {
            buffer.Append(number);
            buffer.Append(' ');
        }

        internal void AppendNumber(long number)
        {
            buffer.Append(number.ToString());
            buffer.Append(' ');
        }

        /// <summary>
        /// Records the offset where "N 0 obj" begins, counting bytes still in the buffer, so
        /// stream.Position must equal the file offset. An object not seen before is also queued as
        /// pending here.
        /// </summary>
        public void BeginObject(object value)
        {
            GetIndirect(value).Offset = stream.Position + buffer.Length;
            AppendNumber(GetIndirect(value).ObjectNumber);
            currentObject = value;
            Write("0 obj");
            buffer.Append('\r');
        }

        /// <summary>
        /// Throws while any dictionary or array is still open, because the object would otherwise
        /// be cut off inside it.
        /// </summary>
        public void EndObject()
        {
            if (elements.Count != 0)
            {
                throw new InvalidOperationException("Not all object elements are closed");
            }
            buffer.Append("\nendobj\r");
            currentObject = null;
        }

        /// <summary>
        /// Top-level dictionary; its Close pops it from the element stack.
        /// </summary>
        internal void BeginDictionary()
        {
            var a = new DictionaryWriter(this);
            a.Open();
            elements.Push(a);
        }

        internal void BeginArray()
        {
            var a = new ArrayWriter(this);
            a.Open();
            elements.Push(a);
        }

        /// <summary>
        /// Drains the buffer into the current stream at once instead of waiting for it to fill.
        /// </summary>
        internal void FlushBuffer()
        {
            OnBufferFull(buffer);
        }

        /// <summary>
        /// Writes the stream keyword, then the source data through the encryption and filter chain,
        /// and returns the number of encoded bytes. Both measurements are taken on the base stream
        /// and include buffered text, so the "\nstream\r\n" header and the trailing \r are not
        /// counted. With closeStream false, endstream is left to the caller.
        /// </summary>
        internal long WriteEmbeddedStream(Stream source, bool skipFilters, bool closeStream)
        {
            // Rewinds the source so that all of its data is copied even if it was read before.
            if (source.CanSeek)
                source.Position = 0;
            if (contentStream == null || !contentStream.IsOpen)
            {
                contentStream = new PdfContentWriter.ContentWriter(this);
            }
            contentStream.Open();
            long length = stream.Position + buffer.Length;
            ApplyFilters(skipFilters);
            Write(source);
            // Pushes bytes held inside the filter streams on toward the base stream before the
            // chain is closed.
            stream.Flush(); // some streams has own internal buffering functionality
            RemoveFilters();
            length = stream.Position + buffer.Length - length;
            buffer.Append('\r');
            if (closeStream)
            {
                contentStream.Close();
            }
            return length;
        }
        
        /// <summary>
        /// Returns a new list on every call; WriteTrailer reads it twice, once for the count and
        /// once for the entries.
        /// </summary>
        public List<PDFIndirect> IndirectObjects
        {
            get { return new List<PDFIndirect>(indirects.Values); }
        }

        public void Emit(PdfSourceKind kind)
        {
            writer.ApplyStreamFilters(kind);
        }

        /// <summary>
        /// Writes /Filter with the filter names in list order, or nothing when the list is empty. A
        /// dictionary must be on top of the stack. Since ApplyFilters wraps each filter around the
        /// one before, the first listed filter's encoder sits nearest the file, so a reader decodes
        /// the array in order.
        /// </summary>
        public void WriteFilters()
        {
            if (filters.Count > 0)
            {
                CurrentDictionary.BeginArrayEntry("/Filter");
                foreach (var stage in filters)
                {
                    CurrentArray.AddRaw(stage.Name);
                }
                CurrentArray.Close();
            }
        }
        
        /// <summary>
        /// Filters for the next stream body; RemoveFilters empties the list, so it has to be filled
        /// again for each stream.
        /// </summary>
        internal List<IPdfFilter> filters = new List<IPdfFilter>();
        /// <summary>
        /// Streams in the order they were wrapped; the last one is where data enters.
        /// </summary>
        private readonly List<Stream> filterStreams = new List<Stream>();
        private Stream baseStream;

        /// <summary>
        /// Flushes first so that the text already buffered reaches the file unfiltered. Encryption
        /// is wrapped first, so it sits nearest the file and is applied after the filters.
        /// skipFilters leaves out the filters but not the encryption.
        /// </summary>
        public void ApplyFilters(bool skipFilters)
        {
            FlushBuffer();
            baseStream = stream;
            if (encryption != null)
            {
                filterStreams.Add(stream = encryption.EncryptStream(stream, GetIndirect(currentObject).ObjectNumber, 0));
            }
            if (skipFilters == false)
            {
                foreach (var stage in filters)
                {
                    filterStreams.Add(stream = stage.Encode(stream));
                }
            }
        }

        /// <summary>
        /// Flushes buffered data into the chain, then closes the streams from outermost to
        /// innermost. Each stream thus hands its remaining output to the next before that one is
        /// closed. The Flate encoders from FlateFilter are created with OwnsStream false.
        /// </summary>
        public void RemoveFilters()
        {
            FlushBuffer();
            for (int i = filterStreams.Count - 1; i >= 0; i--)
            {
                filterStreams[i].Close();
            }
            filters.Clear();
            filterStreams.Clear();
            stream = baseStream;
        }

        /// <summary>
        /// Writes stream keywords and content-stream operators to the owner's buffer. Open and
        /// Close do nothing when the stream is already open or closed.
        /// </summary>
        public class ContentWriter : PdfElement
        {
            private readonly PdfContentWriter owner;
            private bool isOpen;

            public ContentWriter(PdfContentWriter owner)
            {
                this.owner = owner;
                isOpen = false;
            }

            public bool IsOpen
            {
                get { return isOpen; }
            }

            /// <summary>
            /// The keyword is written only once, even when several calls reuse an open content
            /// stream.
            /// </summary>
            public void Open()
            {
                if (!isOpen)
                    owner.buffer.Append("\nstream\r\n");
                isOpen = true;
            }

            public void Close()
            {
                if (!isOpen)
                    return;
                owner.buffer.Append("endstream");
                owner.buffer.Append("\r");
                isOpen = false;
            }

            public void FillAndStroke()
            {
                owner.buffer.Append("B\n");
            }

            public void FillEvenOddAndStroke()
            {
                owner.buffer.Append("B*\n");
            }

            public void CloseFillAndStroke()
            {
                owner.buffer.Append("b\n");
            }

            /// <summary>
            /// Starts a marked-content section for the optional content named name; it must be
            /// ended with EndMarkedContent.
            /// </summary>
            public void BeginOptionalContent(string name)
            {
                owner.buffer.Append("/OC");
                owner.buffer.Append(' ');
                owner.buffer.Append(name);
                owner.buffer.Append(" BDC\r");
            }

            public void CurveTo(double x1, double y1, double x2, double y2, double x3, double y3)
            {
                owner.buffer.Append(x1);
                owner.buffer.Append(' ');
                owner.buffer.Append(y1);
                owner.buffer.Append(' ');
                owner.buffer.Append(x2);
                owner.buffer.Append(' ');
                owner.buffer.Append(y2);
                owner.buffer.Append(' ');
                owner.buffer.Append(x3);
                owner.buffer.Append(' ');
                owner.buffer.Append(y3);
                owner.buffer.Append(" c\r");
            }

            public void ClosePath()
            {
                owner.buffer.Append("h\n");
            }

            /// <summary>
            /// The buffer's AffineMatrix overload writes the six operands.
            /// </summary>
            public void ConcatenateMatrix(AffineMatrix matrix)
            {
                owner.buffer.Append(matrix);
                owner.buffer.Append(" cm\r");
            }

            /// <summary>
            /// The last value of the list is written as the phase, outside the brackets. The values
            /// {3, 2, 0} give "[3 2 ] 0 d", and an empty list cannot be written because the last
            /// value is read by index.
            /// </summary>
            public void SetDashPattern(NumberList pattern)
            {
                owner.buffer.Append('[');
                for (int i = 0; i < pattern.Values.Length - 1; i++)
                {
                    owner.buffer.Append(pattern.Values[i]);
                    owner.buffer.Append(' ');
                }
                owner.buffer.Append("] ");
                owner.buffer.Append(pattern.Values[pattern.Values.Length - 1]);
                owner.buffer.Append(" d\r");
            }

            public void PaintXObject(string name)
            {
                owner.buffer.Append(name);
                owner.buffer.Append(" Do\r");
            }

            public void EndMarkedContent()
            {
                owner.buffer.Append("EMC\n");
            }

            public void FillPath()
            {
                owner.buffer.Append("F\n");
            }

            public void SetFillColorSpace(string colorSpace)
            {
                owner.buffer.Append(colorSpace);
                owner.buffer.Append(" cs\r");
            }

            public void SetFillColor(double[] components)
            {
                owner.buffer.Append(components);
                owner.buffer.Append("  scn\r");
            }

            public void SetFillColor(string color)
            {
                owner.buffer.Append(color);
                owner.buffer.Append(" scn\r");
            }

            public void FillPathNonZero()
            {
                owner.buffer.Append("f\n");
            }

            public void FillPathEvenOdd()
            {
                owner.buffer.Append("f*\n");
            }

            public void SetCmykFillColor(double[] components)
            {
                owner.buffer.Append(components);
                owner.buffer.Append(" k\r");
            }

            public void SetGrayFillColor(double[] components)
            {
                owner.buffer.Append(components);
                owner.buffer.Append(" g\r");
            }

            public void SetRgbFillColor(double[] components)
            {
                owner.buffer.Append(components);
                owner.buffer.Append(" rg\r");
            }

            public void SetGraphicsState(string name)
            {
                owner.buffer.Append(name);
                owner.buffer.Append(" gs\r");
            }

            public void LineTo(double x, double y)
            {
                owner.buffer.Append(x);
                owner.buffer.Append(' ');
                owner.buffer.Append(y);
                owner.buffer.Append(" l\r");
            }

            public void SetLineCap(int lineCap)
            {
                owner.buffer.Append(lineCap);
                owner.buffer.Append(" J\r");
            }

            public void SetLineJoin(int lineJoin)
            {
                owner.buffer.Append(lineJoin);
                owner.buffer.Append(" j\r");
            }

            public void SetLineWidth(double width)
            {
                owner.buffer.Append(width);
                owner.buffer.Append(" w\r");
            }

            public void SetMiterLimit(double miterLimit)
            {
                owner.buffer.Append(miterLimit);
                owner.buffer.Append(" M\r");
            }

            public void MoveTo(double x, double y)
            {
                owner.buffer.Append(x);
                owner.buffer.Append(' ');
                owner.buffer.Append(y);
                owner.buffer.Append(" m\r");
            }

            public void EndPath()
            {
                owner.buffer.Append("n\n");
            }

            public void SaveGraphicsState()
            {
                owner.buffer.Append("q\n");
            }

            public void RestoreGraphicsState()
            {
                owner.buffer.Append("Q\n");
            }

            public void AppendRectangle(double x, double y, double width, double height)
            {
                owner.buffer.Append(x);
                owner.buffer.Append(' ');
                owner.buffer.Append(y);
                owner.buffer.Append(' ');
                owner.buffer.Append(width);
                owner.buffer.Append(' ');
                owner.buffer.Append(height);
                owner.buffer.Append(" re\r");
            }

            public void ClosePathAndStroke()
            {
                owner.buffer.Append("s\n");
            }

            public void StrokePath()
            {
                owner.buffer.Append("S\n");
            }

            public void SetCmykStrokeColor(double[] components)
            {
                owner.buffer.Append(components);
                owner.buffer.Append(" K\r");
            }

            public void SetGrayStrokeColor(double[] components)
            {
                owner.buffer.Append(components);
                owner.buffer.Append(" G\r");
            }

            public void SetRgbStrokeColor(double[] components)
            {
                owner.buffer.Append(components);
                owner.buffer.Append(" RG\r");
            }

            public void SetStrokeColorSpace(string colorSpace)
            {
                owner.buffer.Append(colorSpace);
                owner.buffer.Append(" CS\r");
            }

            public void SetStrokeColor(double[] components)
            {
                owner.buffer.Append(components);
                owner.buffer.Append("  SCN\r");
            }

            public void SetStrokeColor(string color)
            {
                owner.buffer.Append(color);
                owner.buffer.Append(" SCN\r");
            }

            /// <summary>
            /// Sets the clipping path with the nonzero rule and ends the path with n without
            /// painting it.
            /// </summary>
            public void ClipNonZero()
            {
                owner.buffer.Append("W n\n");
            }

            public void ClipEvenOdd()
            {
                owner.buffer.Append("W* n\n");
            }

            public void BeginText()
            {
                owner.buffer.Append("BT\n");
            }

            public void SetCharacterSpacing(double spacing)
            {
                owner.buffer.Append(spacing);
                owner.buffer.Append(" Tc\r");
            }

            public void EndText()
            {
                owner.buffer.Append("ET\n");
            }

            public void SetFont(string fontName, double fontSize)
            {
                owner.buffer.Append(fontName);
                owner.buffer.Append(' ');
                owner.buffer.Append(fontSize);
                owner.buffer.Append(" Tf\r");
            }

            /// <summary>
            /// Maps each LineOptions value to an operand of Tr: None gives 3, StrokeFlag 1,
            /// FillFlag 0 and NoPaint 2. Any other value throws.
            /// </summary>
            public void SetTextRenderMode(LineOptions renderMode)
            {
                switch (renderMode)
                {
                    case LineOptions.None:
                        owner.buffer.Append('3');
                        break;
                    case LineOptions.StrokeFlag:
                        owner.buffer.Append('1');
                        break;
                    case LineOptions.FillFlag:
                        owner.buffer.Append('0');
                        break;
                    case LineOptions.NoPaint:
                        owner.buffer.Append('2');
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("rMode");
                }
                owner.buffer.Append(" Tr\r");
            }

            public void SetTextCharacterSpacing(double spacing)
            {
                owner.buffer.Append(spacing);
                owner.buffer.Append(" Tc\r");
            }

            public void SetHorizontalScaling(double scaling)
            {
                owner.buffer.Append(scaling);
                owner.buffer.Append(" Tz\r");
            }

            public void MoveTextPosition(double x, double y)
            {
                owner.buffer.Append(x);
                owner.buffer.Append(' ');
                owner.buffer.Append(y);
                owner.buffer.Append(" Td\r");
            }

            public void SetTextMatrix(AffineMatrix matrix)
            {
                owner.buffer.Append(matrix);
                owner.buffer.Append(" Tm\r");
            }

            public void SetWordSpacing(double spacing)
            {
                owner.buffer.Append(spacing);
                owner.buffer.Append(" Tw\r");
            }

            /// <summary>
            /// The text is written verbatim up to \n, so a line break inside it would end the
            /// comment early and the rest would be read as content.
            /// </summary>
            public void Comment(string text)
            {
                owner.buffer.Append("% ");
                owner.buffer.Append(text);
                owner.buffer.Append('\n');
            }
        }
    }
}
