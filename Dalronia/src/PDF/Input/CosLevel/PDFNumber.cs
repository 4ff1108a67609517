/*
 * Represents COS numbers. The abstract PDFNumber fixes Type() to CosType.Number, and PDFInteger
 * and PDFDouble each hold one value that AsNumber, AsInteger and Save read. Equals requires the
 * same concrete class, document and value, so an integer 1 and a double 1.0 are never equal.
 */
using System;

using Dalronia.Collections;
using Dalronia.PDF;

namespace Dalronia.PDF.Input.CosLevel
{
	internal abstract class PDFNumber : PDFDirect
	{
		protected PDFNumber(PDFDocument document):base(document)
		{
		}

		public override CosType Type()
		{
			return CosType.Number;
		}
	}

	/// <summary>
	/// Wrapper simple type integer
	/// </summary>
	internal class PDFInteger : PDFNumber
	{
		private int value;

		public int Value 
		{
			get
			{
				return value;
			}
		}
		
		public override bool Equals(object obj)
		{
            // The type and document checks come first, so equal values from two different
            // documents compare unequal.
            if(!(obj is PDFInteger)||!((PDFInteger)obj).Document.Equals(Document))
			    return false;
		    if(((PDFInteger)obj).value != value)
			    return false;
		    return true;
		}

		/// <summary>
		/// Create integer with value
		/// </summary>
		/// <param name="value">Integer value</param>
		/// <param name="document">Parent document </param>
		public PDFInteger(int value, PDFDocument document):base(document)
		{
			this.value	= value;
		}
		
		public override double AsNumber()
		{
			return value;
		}

		public override int AsInteger()
		{
			return value;
		}

		public override void Save(PdfContentWriter writer)
		{
			writer.AppendNumber(value);
		}

		/// <summary>
		/// Numbers hold no references, so the map is ignored.
		/// </summary>
		public override PDFObject Clone(PDFDocument document, ChainedDictionary<int, int> map)
		{
			return new PDFInteger(value, document);
		}
	}

	/// <summary>
	/// Wrapper simple type double 
	/// </summary>
	internal class PDFDouble : PDFNumber
	{
		private double value;

		public PDFDouble(double value,PDFDocument document):base(document)
		{
			this.value = value;
		}

		public double Value
		{
			get	{return value;}
		}
		/// <summary>
		/// Compare constants
		/// </summary>
		public override bool Equals(object obj)
		{
            if(!(obj is PDFDouble)||!((PDFDouble)obj).Document.Equals(Document))
			    return false;
		    if(((PDFDouble)obj).value != value)
			    return false;
		    return true;
		}

		public override void Save(PdfContentWriter writer)
		{
			// Saves the truncated integer, so 2.7 is written as 2 and -2.7 as -2. The exact value
			// stays available through Value and AsNumber.
			writer.AppendNumber(AsInteger());
		}
		public override PDFObject Clone(PDFDocument document, ChainedDictionary<int, int> map)
		{
			return new PDFDouble(value,document);
		}

		#region overrides

		public override double AsNumber()
		{
			return value;
		}

		public override int AsInteger()
		{
			return (int)value;
		}
		#endregion
	}
}
