/*
 * Holds a PDF hex string. The base PDFString keeps the hex text, the constructor also keeps one
 * byte per character of that text, and Save writes the text back between angle brackets.
 */
using System;

using Dalronia.Collections;

namespace Dalronia.PDF.Input.CosLevel
{
	internal class HexString : PDFString
	{
		private byte[] data;
		public HexString(string value, PDFDocument document):base(value, document)
		{
			char[] values = value.ToCharArray();
			data = new byte[values.Length];
			for(int index=0;index<values.Length;index++)
			{
				// Each character is cut to its low 8 bits, so Bytes holds the character codes of
				// the hex digits and not decoded pairs; for example "4F" gives 0x34 and 0x46.
				data[index] = (byte)values[index];
			}
		}

		public byte[] Bytes
		{
		    get {return data;}
		}
		
		public override bool Equals(object obj)
		{
		    if (!(obj is HexString) || !((HexString)obj).Document.Equals(Document))
			    return false;
		    if(((HexString)obj).Value != Value)
				return false;
			return true;
		}

		public override void Save(PdfContentWriter writer)
		{
			writer.Write("<");
			writer.Write(Value);
			writer.Write(">");
		}

		public override CosType Type()
		{
			return CosType.HexString;
		}

		public override PDFObject Clone(PDFDocument document, ChainedDictionary<int, int> map)
		{
			return new HexString(Value, document);
		}
	}
}
