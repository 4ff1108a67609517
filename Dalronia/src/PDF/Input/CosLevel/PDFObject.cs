using System;
using System.IO;
using System.Collections.Generic;
using Dalronia.Collections;

namespace Dalronia.PDF.Input.CosLevel {
  /// <summary>
  /// Used for a compound object - either a Null, Number, Boolean, String, Name, Reference, Array or Dictionary.
  /// </summary>
  internal abstract class PDFObject {
    /// <summary>
    /// Get parent Dictionary to this object. This value can be a reference. Null in inappropriate level (Catalog). 
    /// </summary>
    private PDFObject parent;

    /// <summary>
    /// PDF document that contains given object.
    /// </summary>
    private PDFDocument document;

    protected PDFObject(PDFDocument document) {
      // Assigns the field to itself, so parent stays null for every object built through this
      // constructor.
      parent = parent;
      this.document = document;
    }

    /// <summary>
    /// Type of the object: Null, Integer, Real, Boolean, String, Name, Array, Dictionary, Reference, Stream.
    /// </summary>
    public abstract CosType Type();

    public abstract double AsNumber();

    public abstract int AsInteger();

    /// <summary>
    /// Get the value as string. Only valid for COSNumber or COSString objects.
    /// </summary>
    public abstract string AsString();

    /// <summary>
    /// Get the value as string. Only valid for COSBoolean or COSName objects.
    /// </summary>
    public abstract string AsName();

    /// <summary>
    /// Get object as PDFDirect type if it is not a reference.
    /// </summary>
    public abstract PDFDirect AsDirect();

    /// <summary>
    /// Get object as PDFArray type if it is not a reference.
    /// </summary>
    public abstract PDFArray AsArray();

    /// <summary>
    /// Get object as Dictionary type if it is not a reference.
    /// </summary>
    public abstract PDFDict AsDictionary();

    /// <summary>
    /// Document that contains this object
    /// </summary>
    public PDFDocument Document {
      get {
        return document;
      }
    }
      
    public virtual void Save(PdfContentWriter writer) {}

    public abstract PDFObject Clone(PDFDocument document, Collections.ChainedDictionary<int, int> idMap);
  }

  internal abstract class PDFDirect : PDFObject {
    private bool isIndirect;

    public object Content;
    
    protected PDFDirect(PDFDocument document) : base(document) {}

    public bool IsIndirect {
      get {
        return isIndirect;
      }
      set {
        isIndirect = value;
      }
    }

    /// <summary>
    /// Non-PDFObject values write nothing of their own; EndObject on the writer is always called
    /// afterwards, whatever the value.
    /// </summary>
    public static void Save(PdfContentWriter writer, object value) {
      if (value is PDFObject) {
        ((PDFObject) value).Save(writer);
      }

      writer.EndObject();
    }

    public override PDFDirect AsDirect() {
      return this;
    }

    public override double AsNumber() {
      return Double.NaN;
    }

    public override int AsInteger() {
      // With no numeric value, this returns the object's hash code instead of throwing.
      return GetHashCode();
    }

    public override string AsString() {
      return null;
    }

    public override string AsName() {
      return null;
    }

    public override PDFArray AsArray() {
      return null;
    }

    public override PDFDict AsDictionary() {
      return null;
    }

    public object Value2 {
      get {
        return Content;
      }
      set {
        Content = value;
      }
    }
  }

  internal class PDFNull : PDFDirect {
    public PDFNull(PDFDocument document) : base(document) {}

    public override CosType Type() {
      return CosType.Null;
    }

    public override bool Equals(object value) {
      // Null objects are equal only within the same document; a null from another document
      // compares unequal.
      if (!(value is PDFNull) || !((PDFNull) value).Document.Equals(Document)) {
        return false;
      }

      return true;
    }

    public override void Save(PdfContentWriter writer) {
      writer.Write("null");
    }

    public override PDFObject Clone(PDFDocument document, Collections.ChainedDictionary<int, int> idMap) {
      // Takes the target document and ignores idMap, since a null carries no references.
      return new PDFNull(document);
    }
  }

  // Tags
  internal class TagTable : StringSegmentTable<Tag> {
    private int nextId = 1;

    /// <summary>
    /// Secondary index so GetById can find tags by code without scanning the string table.
    /// </summary>
    private IntDictionary<Tag> tagsById = new IntDictionary<Tag>(1000);

    public TagTable(int capacity, bool flag) : base(capacity, flag) {}

    public TagTable(bool flag, params NamedValue<Tag>[] entries) : base(flag, entries) {}

    public Tag AddWithId(string key, int id) {
      // Inserts without a lookup first, so the caller must not pass a key that is already present.
      int h = GetHashCode(key);

      Tag tag = new Tag(id, key);

      Insert(h, key, tag);

      // Keeps automatically assigned ids above every explicit one. For example, AddWithId with 41
      // makes the next GetOrAdd use 42 if nextId was lower.
      nextId = System.Math.Max(nextId, id + 1);

      // Add on an id that is already present is expected to fail, so explicit ids must be
      // distinct.
      tagsById.Add(id, tag);

      return tag;
    }

    public Tag GetOrAdd(string key) {
      int h = GetHashCode(key);

      int i = FindEntry(key, h);

      Tag tag;

      if (i >= 0) {
        tag = Entries[i].value;
      } else {
        // Auto ids start at 1 and only increase, so they never collide with an id already added
        // through AddWithId.
        tag = new Tag(nextId++, key);

        Insert(h, key, tag);

        tagsById.Add(tag.Code, tag);
      }

      return tag;
    }

    public Tag GetById(int id) {
      return tagsById[id];
    }
  }
}
