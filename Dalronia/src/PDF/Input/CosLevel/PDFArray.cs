/*
 * Represents a parsed PDF array as an ordered list of objects and writes it back out. SaveElements
 * is the shared writing path: Save calls it for a standalone array, PDFDict calls it for array
 * entries, and it calls itself for nested arrays. Nested arrays and dictionaries are written
 * inline, while streams go out as indirect references. Clone copies each element into another
 * document, passing the id map down to every element's own Clone.
 */
using System.Collections;
using System.Collections.Generic;

namespace Dalronia.PDF.Input.CosLevel
{
    internal class PDFArray : Dalronia.PDF.Input.CosLevel.PDFDirect
    {
        
        private System.Collections.Generic.List<Dalronia.PDF.Input.CosLevel.PDFObject> items = new System.Collections.Generic.List<Dalronia.PDF.Input.CosLevel.PDFObject>();

        /// <summary>
        /// Each stored element is resolved with AsDirect before comparison, so an element held as a
        /// reference matches when its target equals obj; obj itself is not resolved. IndexOf and
        /// Remove, by contrast, compare items as they are stored.
        /// </summary>
        public bool Contains(Dalronia.PDF.Input.CosLevel.PDFObject obj )
        {
            foreach ( PDFObject item in items )
            {
                if ( item.AsDirect(  ).Equals( obj ) )
                    return true;
            }

            return false;
        }
        
        public PDFArray(Dalronia.PDF.Input.PDFDocument document) : 
                base(document)
        {
        }
        
        /// <summary>
        /// Fills the array with count PDFNull placeholders so the indexer can assign positions 0 to
        /// count-1 directly; for example count 3 gives [null null null].
        /// </summary>
        public PDFArray(Dalronia.PDF.Input.PDFDocument document, int count) : 
                base(document)
        {
            for (int i = 0; i < count; i++)
            {
                items.Add(new PDFNull(document));
            }
        }
        
        /// <summary>
        /// Returns or replaces the object as stored, without resolving references; an index outside
        /// 0..Count-1 throws from the list.
        /// </summary>
        public Dalronia.PDF.Input.CosLevel.PDFObject this[int index]
        {
            get
            {
                return this.items[index];
            }
            set
            {
                this.items[index] = value;
            }
        }
        
        public int Count
        {
            get
            {
                return this.items.Count;
            }
        }
        
        public void Add(Dalronia.PDF.Input.CosLevel.PDFObject item)
        {
            this.items.Add(item);
        }
        
        public void Add(params Dalronia.PDF.Input.CosLevel.PDFObject[] objects)
        {
            foreach ( Dalronia.PDF.Input.CosLevel.PDFObject item in objects )
                this.items.Add(item);
        }
        
        public void Remove(Dalronia.PDF.Input.CosLevel.PDFObject obj)
        {
            this.items.Remove(obj);
        }
        
        /// <summary>
        /// Takes the object first and the index second, the reverse of List.Insert.
        /// </summary>
        public void Insert(Dalronia.PDF.Input.CosLevel.PDFObject obj, int index)
        {
            this.items.Insert(index, obj);
        }
        
        public int IndexOf(Dalronia.PDF.Input.CosLevel.PDFObject obj)
        {
            return this.items.IndexOf(obj);
        }
        
        /// <summary>
        /// Requires the same length and the same owning document, so arrays with identical content
        /// from different documents are never equal. Elements are then compared pairwise in order,
        /// using the other array's element Equals.
        /// </summary>
        public override bool Equals(object obj)
        {
            if ((obj is PDFArray) == false)
            {
                return false;
            }
            PDFArray other = (obj as PDFArray);
            if ((other.Count != this.Count))
            {
                return false;
            }
            if (!other.Document.Equals(this.Document))
            {
                return false;
            }
            for (int i = 0; (i < this.Count); i = (i + 1))
            {
                if (other[i].Equals(this[i]) == false)
                {
                    return false;
                }
            }
            return true;
        }
        
        public override void Save(PdfContentWriter writer)
        {
            writer.BeginArray();
            this.SaveElements(writer);
            writer.CurrentArray.Close();
        }
        
        /// <summary>
        /// Builds the copy in the target document, cloning each element in turn, so nested arrays
        /// and dictionaries are copied through their own Clone.
        /// </summary>
        public override Dalronia.PDF.Input.CosLevel.PDFObject Clone(Dalronia.PDF.Input.PDFDocument document, Dalronia.Collections.ChainedDictionary<int, int> idMap)
        {
            PDFArray result = new PDFArray(document);
            foreach (PDFObject item in this.items)
                result.Add(item.Clone(document, idMap));
            return result;
        }
        
        public override CosType Type()
        {
            return Dalronia.PDF.Input.CosLevel.CosType.Array;
        }
        
        public override Dalronia.PDF.Input.CosLevel.PDFArray AsArray()
        {
            return this;
        }
        
        /// <summary>
        /// Writes each element into the writer's current array according to its CosType; any type
        /// not listed throws ArgumentOutOfRangeException.
        /// </summary>
        internal void SaveElements(PdfContentWriter writer)
        {
            foreach (PDFObject element in this.items)
            {
                switch (element.Type())
                {
                    // A nested array is opened, filled by recursing into its elements and closed,
                    // so its content lands inside it rather than in the outer array.
                    case Dalronia.PDF.Input.CosLevel.CosType.Array:
                        writer.CurrentArray.BeginNestedArray();
                        ((PDFArray)(element)).SaveElements(writer);
                        writer.CurrentArray.Close();
                        break;
                    case Dalronia.PDF.Input.CosLevel.CosType.Boolean:
                        // Booleans write their own keyword straight to the writer instead of going
                        // through CurrentArray.
                        element.Save(writer);
                        break;
                    case Dalronia.PDF.Input.CosLevel.CosType.Dictionary:
                        {
                            writer.CurrentArray.BeginDictionary();
                            ((PDFDict)(element)).SaveEntries(writer);
                            writer.CurrentDictionary.Close();
                            break;
                        }
                    case Dalronia.PDF.Input.CosLevel.CosType.Name:
                        // The name token is written raw, exactly as stored.
                        writer.CurrentArray.AddRaw(((PDFName)(element)).Token.Name);
                        break;
                    case Dalronia.PDF.Input.CosLevel.CosType.Number:
                        writer.CurrentArray.AddNumber(element.AsNumber());
                        break;
                    case Dalronia.PDF.Input.CosLevel.CosType.Stream:
                        // Streams are never inlined; only a reference to them is placed in the
                        // array.
                        writer.CurrentArray.AddReference(element);
                        break;
                    case Dalronia.PDF.Input.CosLevel.CosType.String:
                        writer.CurrentArray.AddString(((Dalronia.PDF.Input.CosLevel.PDFString)(element)).Value);
                        break;
                    // Acts only when the element's AsDirect view is not itself indirect, and
                    // writes nothing otherwise. With no Content, the direct object is referenced
                    // and registered so that its PDFIndirect gets PDFDirect.Save as its handler.
                    // With Content, the reference points at Content, which is only registered.
                    case Dalronia.PDF.Input.CosLevel.CosType.Array2:
                        {
                            if (element.AsDirect().IsIndirect == false)
                            {
                                if ((element.AsDirect().Content == null))
                                {
                                    writer.CurrentArray.AddReference(element.AsDirect());
                                    Dalronia.PDF.PDFIndirect indirect = writer.GetIndirect(element.AsDirect());
                                    // Saving keeps only the first handler, so repeating this for
                                    // an object that already has a handler leaves that handler in
                                    // place.
                                    indirect.Saving += new Dalronia.PDF.ObjectWriteHandler(PDFDirect.Save);
                                }
                                else
                                {
                                    writer.CurrentArray.AddReference(element.AsDirect().Content);
                                    writer.GetIndirect(element.AsDirect().Content);
                                }
                            }
                            break;
                        }
                    case Dalronia.PDF.Input.CosLevel.CosType.HexString:
                        writer.CurrentArray.AddHexString(((Dalronia.PDF.Input.CosLevel.HexString)(element)).Bytes);
                        break;
                    case Dalronia.PDF.Input.CosLevel.CosType.Null:
                        // Null goes straight to the writer with spaces around it, keeping it apart
                        // from neighbouring tokens.
                        writer.Write(" null ");
                        break;
                    default:
                        throw new System.ArgumentOutOfRangeException();
                }
            }
        }
        
        /// <summary>
        /// A non-generic enumerator over the stored items as held; this is what foreach over a
        /// PDFArray, such as in PDFDict.SetStringValues, walks.
        /// </summary>
        public System.Collections.IEnumerator GetEnumerator()
        {
            return this.items.GetEnumerator();
        }
    }
}
