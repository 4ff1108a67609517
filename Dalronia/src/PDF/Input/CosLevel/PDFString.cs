/*
 * Literal PDF string. It stores text, writes that text as it is between parentheses, and lets
 * internal callers add text in front of it through Prepend.
 */
using Dalronia.Collections;

namespace Dalronia.PDF.Input.CosLevel
{
	internal class PDFString : PDFDirect
	{
		private string value;

		public PDFString(string value, PDFDocument document):base(document)
		{
			this.value = value;
		}

		public override void Save(PdfContentWriter writer)
		{
			writer.Write("(");
			writer.Write(value);
			writer.Write(")");
		}

		internal void Prepend(string append)
		{
			// The new text goes before the old: with value "abc", Prepend("x") leaves "xabc".
			value = append + value;
		}

		public override PDFObject Clone(PDFDocument document, ChainedDictionary<int, int> map)
		{
			return new PDFString(value,document);
		}

		public override CosType Type()
		{
			return CosType.String;
		}

		public override string AsString()
		{
			return value;
		}

		public string Value
		{
			get {return value;}
		}

		public override bool Equals(object obj)
		{           
            if (!(obj is PDFString)||!((PDFString)obj).Document.Equals(Document))
			    return false;
		    // Uses the string == operator, an ordinal comparison, so letter case and every
		    // character count.
		    if(((PDFString)obj).Value != Value)
			    return false;
		    return true;
		}
	}
}
