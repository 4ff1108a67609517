/*
 * Wraps a Tag as a PDF name. Save, AsString and AsName all return Token.Name unchanged, so any
 * leading slash has to be part of the tag's own name.
 */
using Dalronia.Collections;
using Dalronia.PDF;

namespace Dalronia.PDF.Input.CosLevel
{
	internal class PDFName : PDFDirect
	{
	    public Tag Token;
		public PDFName(Tag tag, PDFDocument document):base(document)
		{
			this.Token		= tag;
		}
		
		/// <summary>
		/// Two names match only when both their Tag and their document are equal.
		/// </summary>
		public override bool Equals(object obj)			
		{
			if(!(obj is PDFName))
                return false;
		    if(!Token.Equals(((PDFName)obj).Token))
			    return false;
		    if(!Document.Equals(((PDFName)obj).Document))
			    return false;
		    return true;
		}
		
		public override void Save(PdfContentWriter writer)
		{
			writer.Write(Token.Name);
		}
		
		/// <summary>
		/// The same Tag instance is reused in the target document; only the wrapper is new, and map
		/// is not needed.
		/// </summary>
		public override PDFObject Clone(PDFDocument document, ChainedDictionary<int, int> map)
		{
			return new PDFName(Token, document);
		}

		public override CosType Type()
		{
			return CosType.Name;
		}

		public override string AsString()
		{
			return Token.Name;
		}

		public override string AsName()
		{
			return Token.Name;
		}
	}
}
