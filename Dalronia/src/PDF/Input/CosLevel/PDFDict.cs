/*
 * Represents a parsed PDF dictionary whose keys are integer codes for names in the owning
 * document's Names table, and writes it back out. Codes are turned back into name text through
 * Names.GetById when saving or cloning, and on Clone the names are looked up or added in the
 * target document's table. SaveEntries is the shared writing path, used by Save, by PDFArray, and
 * recursively for nested dictionaries. SetStringValues walks chosen keys through nested
 * dictionaries and arrays, prepending a prefix to each string it reaches.
 */
using System.Collections.Generic;

namespace Dalronia.PDF.Input.CosLevel
{
    internal class PDFDict : Dalronia.PDF.Input.CosLevel.PDFDirect
    {
        /// <summary>
        /// Entries are keyed by name code; the two indexers below store values through different
        /// calls.
        /// </summary>
        private Dalronia.Collections.IntDictionary<Dalronia.PDF.Input.CosLevel.PDFObject> entries = new Dalronia.Collections.IntDictionary<Dalronia.PDF.Input.CosLevel.PDFObject>();

        public PDFDict(Dalronia.PDF.Input.PDFDocument document) : 
                base(document)
        {
        }
        
        /// <summary>
        /// The setter goes through entries.Set, while the Tag indexer uses AddIfAbsent; Clone and
        /// MergeEntries both store through this int form.
        /// </summary>
        public Dalronia.PDF.Input.CosLevel.PDFObject this[int key]
        {
            get
            {
                return this.entries[key];
            }
            set
            {
                this.entries.Set(key, value);
            }
        }

        /// <summary>
        /// Looks up by the tag's Code; assignment here calls AddIfAbsent rather than Set, so it is
        /// not interchangeable with the int indexer's setter.
        /// </summary>
        public Dalronia.PDF.Input.CosLevel.PDFObject this[Tag name]
        {
            get
            {
                return this.entries[ name.Code ];
            }
            set
            {
                this.entries.AddIfAbsent( name.Code, value );
            }
        }
        /// <summary>
        /// Forwards to the dictionary's TryGetValue but discards its result, so the only sign of a
        /// missing key is whatever that call leaves in value.
        /// </summary>
        public void TryGetValue(int key, out Dalronia.PDF.Input.CosLevel.PDFObject value)
        {
            this.entries.TryGetValue(key, out value);
        }

        public void Remove(int key)
        {
            this.entries.Remove(key);
        }

        public bool ContainsKey(int key)
        {
            return this.entries.ContainsKey(key);
        }

        /// <summary>
        /// For each entry, turns the key code back into its name using the document of the entry's
        /// value, not this dictionary's. It then writes the value into the writer's current
        /// dictionary according to its CosType. Any type not listed throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        internal void SaveEntries(PdfContentWriter writer)
        {
            foreach (System.Collections.Generic.KeyValuePair<int, Dalronia.PDF.Input.CosLevel.PDFObject> entry in this.entries)
            {
                string key = entry.Value.Document.Names.GetById(entry.Key).Name;
                switch (entry.Value.Type())
                {
                    // Nested arrays and dictionaries are opened as entries under the key, filled
                    // by recursion and closed, so they are written inline.
                    case Dalronia.PDF.Input.CosLevel.CosType.Array:
                        writer.CurrentDictionary.BeginArrayEntry(key);
                        ((PDFArray)(entry.Value)).SaveElements(writer);
                        writer.CurrentArray.Close();
                        break;
                    case Dalronia.PDF.Input.CosLevel.CosType.Boolean:
                        // Booleans go through AddBoolean here, whereas PDFArray lets them write
                        // themselves.
                        writer.CurrentDictionary.AddBoolean(key, ((PDFBoolean)(entry.Value)).Value);
                        break;
                    case Dalronia.PDF.Input.CosLevel.CosType.Dictionary:
                        {
                            writer.CurrentDictionary.BeginDictionaryEntry(key);
                            ((PDFDict)(entry.Value)).SaveEntries(writer);
                            writer.CurrentDictionary.Close();
                            break;
                        }
                    case Dalronia.PDF.Input.CosLevel.CosType.Name:
                        writer.CurrentDictionary.AddRawEntry(key, ((PDFName)(entry.Value)).Token.Name);
                        break;
                    case Dalronia.PDF.Input.CosLevel.CosType.Number:
                        writer.CurrentDictionary.AddNumber(key, entry.Value.AsNumber());
                        break;
                    case Dalronia.PDF.Input.CosLevel.CosType.Stream:
                        writer.CurrentDictionary.AddReference(key, entry.Value);
                        break;
                    case Dalronia.PDF.Input.CosLevel.CosType.String:
                        writer.CurrentDictionary.AddString(key, ((Dalronia.PDF.Input.CosLevel.PDFString)(entry.Value)).Value);
                        break;
                    // Follows the same rules as PDFArray.SaveElements, but also guards against a
                    // null AsDirect. When Content is set, it is referenced here without being
                    // passed to GetIndirect.
                    case Dalronia.PDF.Input.CosLevel.CosType.Array2:
                        {
                            if (entry.Value.AsDirect() != null && entry.Value.AsDirect().IsIndirect == false)
                            {
                                if ((entry.Value.AsDirect().Content == null))
                                {
                                    writer.CurrentDictionary.AddReference(key, entry.Value.AsDirect());
                                    Dalronia.PDF.PDFIndirect indirect = writer.GetIndirect(entry.Value.AsDirect());
                                    indirect.Saving += new Dalronia.PDF.ObjectWriteHandler(PDFDirect.Save);
                                }
                                else
                                {
                                    writer.CurrentDictionary.AddReference(key, entry.Value.AsDirect().Content);
                                }
                            }
                            break;
                        }
                    case Dalronia.PDF.Input.CosLevel.CosType.HexString:
                        writer.CurrentDictionary.AddHexString(key, ((Dalronia.PDF.Input.CosLevel.HexString)(entry.Value)).Bytes, false);
                        break;
                    case Dalronia.PDF.Input.CosLevel.CosType.Null:
                        // Null is written as the raw keyword under the key.
                        writer.CurrentDictionary.AddRawEntry(key, "null");
                        break;
                    default:
                        throw new System.ArgumentOutOfRangeException();
                }
            }
        }
        
        /// <summary>
        /// Checks the owning document first, since key codes only make sense within one Names
        /// table; values are then compared with the other dictionary's value Equals.
        /// </summary>
        public override bool Equals(object obj)
        {
            if ((obj is PDFDict) == false)
            {
                return false;
            }

            PDFDict other = (obj as PDFDict);
            if ((other.Document.Equals(this.Document) == false))
            {
                return false;
            }

            // Both dictionaries must hold the same keys with equal values.
            foreach (int key in this.entries.Keys)
            {
                if (other.ContainsKey(key) == false)
                {
                    return false;
                }
            }
            // This pass covers the other's keys and compares values, while the first pass catches
            // keys only this dictionary has, so together they require identical key sets.
            foreach (int key in other.entries.Keys)
            {
                if ((this.ContainsKey(key) == false)
                            || (other[key].Equals(this[key]) == false))
                {
                    return false;
                }
            }
            return true;
        }
        
        public override void Save(PdfContentWriter writer)
        {
            writer.BeginDictionary();
            this.SaveEntries(writer);
            writer.CurrentDictionary.Close();
        }
        
        public override Dalronia.PDF.Input.CosLevel.CosType Type()
        {
            return Dalronia.PDF.Input.CosLevel.CosType.Dictionary;
        }
        
        public override Dalronia.PDF.Input.CosLevel.PDFDict AsDictionary()
        {
            return this;
        }
        
        /// <summary>
        /// Re-keys every entry for the target document: the code is turned into its name using this
        /// document's table, then looked up or added in the target table, and the value is cloned
        /// recursively. For example, a key coded 7 here may get code 12 in the target.
        /// </summary>
        public override Dalronia.PDF.Input.CosLevel.PDFObject Clone(Dalronia.PDF.Input.PDFDocument document, Dalronia.Collections.ChainedDictionary<int, int> idMap)
        {
            PDFDict result = new PDFDict(document);
            foreach (KeyValuePair<int, PDFObject> keyVal in this.entries)
                result[document.Names.GetOrAdd(this.Document.Names.GetById(keyVal.Key).Name).Code] = keyVal.Value.Clone(document, idMap);
            return result;
        }
        
        /// <summary>
        /// The entry under key is handled first: a string is prefixed, and an array has its
        /// dictionaries recursed into and its strings prefixed. Then each code in keys is visited:
        /// strings are prefixed, arrays and dictionaries are descended into, and the other listed
        /// types are left alone. Recursion passes the same key and keys down. A code that appears
        /// both as key and in keys gets its string prefixed twice.
        /// </summary>
        public void SetStringValues(string prefix, int key, int[] keys)
        {
            if (this.entries.ContainsKey(key))
            {
                PDFDirect direct = this.entries[key].AsDirect();
                if ((direct is PDFString))
                {
                    ((PDFString)(direct)).Prepend(prefix);
                }
                if ((direct is PDFArray))
                {
                    PDFArray arr = ((PDFArray)(direct));
                    // Checks the array's raw items without AsDirect, so dictionaries or strings
                    // held as references are passed over here, unlike in the keys loop below.
                    foreach (object obj in arr)
                    {
                        if (obj is PDFDict)
                            ((PDFDict)obj).SetStringValues(prefix, key, keys);
                        if (obj is PDFString)
                            ((PDFString)obj).Prepend(prefix);
                    }
                }
            }
            foreach (int i in keys)
            {
                if (this.entries.ContainsKey(i))
                {
                    PDFDirect entry = this.entries[i].AsDirect();
                    // Any CosType not listed throws ArgumentOutOfRangeException.
                    switch (entry.Type())
                    {
                        case Dalronia.PDF.Input.CosLevel.CosType.Number:
                            break;

                        case Dalronia.PDF.Input.CosLevel.CosType.Stream:
                            break;

                        case Dalronia.PDF.Input.CosLevel.CosType.Name:
                            break;

                        case Dalronia.PDF.Input.CosLevel.CosType.Array2:
                            break;

                        case Dalronia.PDF.Input.CosLevel.CosType.Null:
                            break;

                        case Dalronia.PDF.Input.CosLevel.CosType.HexString:
                            break;

                        case Dalronia.PDF.Input.CosLevel.CosType.Boolean:
                            break;

                        case Dalronia.PDF.Input.CosLevel.CosType.Array:
                            {
                                PDFArray array = (PDFArray)(entry);
                                foreach (Dalronia.PDF.Input.CosLevel.PDFObject item in array)
                                {
                                    if (((item.AsDirect() is PDFDict)))
                                        ((PDFDict)(item.AsDirect())).SetStringValues(prefix, key, keys);
                                    if (((item.AsDirect() is PDFString)))
                                        ((PDFString)(item.AsDirect())).Prepend(prefix);
                                }
                                break;
                            }
                        case Dalronia.PDF.Input.CosLevel.CosType.Dictionary:
                            ((PDFDict)(entry)).SetStringValues(prefix, key, keys);
                            break;
                        case Dalronia.PDF.Input.CosLevel.CosType.String:
                            ((PDFString)(entry)).Prepend(prefix);
                            break;
                        default:
                            throw new System.ArgumentOutOfRangeException();
                    }
                }
            }
        }

        /// <summary>
        /// foreach casts each enumerated item to KeyValuePair&lt;int, PDFObject&gt; and stores it
        /// through the int indexer. The other dictionary's codes are used as they stand, with no
        /// mapping between Names tables, so they line up only when both dictionaries share a
        /// document.
        /// </summary>
        public void MergeEntries(PDFDict other )
        {
            foreach ( System.Collections.Generic.KeyValuePair<int, PDFObject> p in other )
                this[ p.Key ] = p.Value;
        }
        /// <summary>
        /// A non-generic enumerator yielding the entries as key-value pairs of code and object.
        /// </summary>
        public System.Collections.IEnumerator GetEnumerator()
        {
            return this.entries.GetEnumerator();
        }
    }
}
