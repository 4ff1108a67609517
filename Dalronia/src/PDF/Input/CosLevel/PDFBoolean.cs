/*
 * Holds one PDF boolean value tied to a document, writes it as a keyword, and compares by value
 * and document.
 */
namespace Dalronia.PDF.Input.CosLevel
{
    internal class PDFBoolean : Dalronia.PDF.Input.CosLevel.PDFDirect
    {
        private bool value;

        public PDFBoolean(bool value, PDFDocument document) : base(document)
        {
            this.value = value;
        }

        /// <summary>
        /// Declared without override, so it hides object.ToString; calls made through an object or
        /// base-class reference still use the inherited version.
        /// </summary>
        public string ToString()
        {
            if (value)
            {
                return "true";
            }
            else
            {
                return "false";
            }
        }

        public bool Value
        {
            get
            {
                return value;
            }
        }

        /// <summary>
        /// Writes the keyword and a trailing space straight to the writer, keeping it apart from
        /// the next token.
        /// </summary>
        public override void Save(PdfContentWriter writer)
        {
            if (value)
            {
                writer.Write("true ");
            }
            else
            {
                writer.Write("false ");
            }
        }

        public override Dalronia.PDF.Input.CosLevel.CosType Type()
        {
            return Dalronia.PDF.Input.CosLevel.CosType.Boolean;
        }

        /// <summary>
        /// Two booleans are equal only when they belong to the same document and hold the same
        /// value.
        /// </summary>
        public override bool Equals(object obj)
        {
            if ((obj is PDFBoolean) == false)
            {
                return false;
            }

            PDFBoolean other = (obj as PDFBoolean);
            if ((other.Document.Equals(this.Document) == false)
                        || (other.value != this.value))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Copies only the value into the target document; the id map is not consulted.
        /// </summary>
        public override PDFObject Clone(PDFDocument document, Dalronia.Collections.ChainedDictionary<int, int> idMap)
        {
            return new PDFBoolean(value, document);
        }
    }
}
