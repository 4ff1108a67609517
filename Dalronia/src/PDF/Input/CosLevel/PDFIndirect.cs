/*
 * Refers to a document object by its number. Target looks that number up in the document's Objects
 * table on every access, and each As* conversion forwards to that target. Clone copies the
 * referenced graph into another document through a shared number map. Equality uses only the
 * document and the object number.
 */
using System;

using Dalronia.Collections;
using Dalronia.PDF;

namespace Dalronia.PDF.Input.CosLevel
{
	/// <remarks>
	/// Ref to object in document
	/// </remarks>
	internal class PDFIndirect : PDFObject
	{
		private int num;
		private int gen;
		private PDFObject obj;
		private PDFDocument docuemnt;
		
		public PDFDocument Document
		{
		    get{
		        return docuemnt;
		    }
		}
		
		internal PDFIndirect(PDFDirect obj, int num, int gen, PDFDocument document, PDFObject _obj):base(document)
		{
			this.num 	= num;
			this.gen	= gen;
			this.obj	= obj;
			this.docuemnt = document;
		}
		
		public int ObjectNumber
		{
			get {return num;}
		}
		
		public int Generation
		{
		    get {return gen;}
		}
		
		public PDFObject Target
		{
			get 
			{
				// The object is looked up again on every read, because TryGetValue overwrites the
				// cached obj. An absent number leaves null, and an object added to the document
				// later is found on the next read.
				docuemnt.Objects.TryGetValue(num, out obj);
				// Object number 0 always resolves to a fresh PDFNull, whatever the lookup
				// returned.
				if(num == 0) // prevent from dead reference
				{
				    obj = new PDFNull(Document);
				}
			    return obj;
			}
		}

		public override CosType Type()
		{
			return CosType.Array2;
		}

		public override void Save(PdfContentWriter writer)
		{
		    PDFDirect direct = AsDirect();
		    // The target is written only when it resolves to a direct object whose IsIndirect is
		    // false; in every other case Save writes nothing.
		    if (direct != null && !direct.IsIndirect)
		    {
		        Target.Save(writer);
		    }
		}
		
		
		public override PDFObject Clone(PDFDocument document, ChainedDictionary<int, int> map)
		{
			// The map goes from source number to new number and is filled before the target is
			// cloned. So if object 5's target refers back to 5, the second visit finds the pair
			// 5→n and returns a reference to n instead of recursing without end.
			if(map.ContainsKey(num))
			{
				return document.GetIndirect(map[num]);
			}
			else
			{
				PDFIndirect objRef = document.NewIndirect();
			    map.Add(num, objRef.ObjectNumber);
				PDFObject target = Target;
				document.Add(objRef.ObjectNumber, target == null ? new PDFNull(document) : target.Clone(document,map));
				return document.GetIndirect(objRef.ObjectNumber);
			}
		}
		
		public override double AsNumber()
		{
			return Target.AsNumber();
		}

		public override int AsInteger()
		{
			return Target.AsInteger();
		}

		public override string AsString()
		{
			return Target.AsString();
		}

		public override string AsName()
		{
			return Target.AsName();
		}

		public override PDFDirect AsDirect()
		{
			if(Target is PDFDirect)
				return Target as PDFDirect;
			if(Target == null)
				return null;
			return Target.AsDirect();
		}

		public override PDFArray AsArray()
		{
			return Target.AsArray();
		}
		
		public override PDFDict AsDictionary()
		{
			return Target.AsDictionary();
		}

        #region Overrides of System.Object

        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is PDFIndirect))
            {
                return false;
            }
            if (!docuemnt.Equals(((PDFIndirect)obj).docuemnt) || num != ((PDFIndirect)obj).num)
            {
                return false;
            }
            return true;
        }

		public override int GetHashCode ()
		{
			return docuemnt.GetHashCode () & num;
		}
		#endregion

    }
}
