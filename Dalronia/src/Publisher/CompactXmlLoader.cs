/*
 * Reads a compact numeric text encoding of an element schema and rebuilds it as linked
 * ElementDefinition and AttributeDefinition objects. Load keeps the caller's tag table, factories,
 * attribute loaders and predefined attributes in fields and reads four heap capacities. It then
 * reads the '$' and '^' array sections and the top-level list, then LoadChild records until the
 * stream ends. All parsing goes through ReadByte over one 4096-byte buffer and ReadNumber, whose
 * stopping delimiter is checked afterwards with LastByte. Records refer back by number to objects
 * that earlier records stored in the heaps, so record order matters.
 */
using System;
using System.IO;
using Dalronia.Xml;
using Dalronia.Collections;

namespace Dalronia.Publisher {
  /// <summary>
  /// One instance holds a single read position and one set of heaps in its fields, so one Load must
  /// finish before another starts on the same instance.
  /// </summary>
  internal class CompactXmlLoader {

    /// <summary>
    /// Read-ahead buffer: _Current indexes the next unread byte and _BytesInBuffer counts the valid
    /// bytes. Both start at zero, so the first ReadByte fills it.
    /// </summary>
    private readonly byte[] Buffer = new byte[4096];
    private Stream _Stream;
    private int _BytesInBuffer;
    private int _Current;
    /// <summary>
    /// Set when a Read returns zero bytes. The outer loops of LoadNames and Load stop on it, and
    /// LoadNames clears it before opening its second file.
    /// </summary>
    private bool _NoMoreBytes;

    private TagTable _Set;
    /// <summary>
    /// Node factories supplied by the caller, keyed by the number that ends each element
    /// definition.
    /// </summary>
    private IntDictionary<NodeFactory> _TagDefHeap;
    /// <summary>
    /// Delegates supplied by the caller, keyed by number, that build a new AttributeDefinition from
    /// a namespace tag and a local tag.
    /// </summary>
    private IntDictionary<NodeComparer> _AttributeLoaderHolder;
    /// <summary>
    /// Predefined attributes supplied by the caller, keyed by the namespace hash XOR the local tag
    /// hash; '@' entries look them up here.
    /// </summary>
    private IntDictionary<AttributeDefinition> _AttributeHolder;
    /// <summary>
    /// These four heaps are filled during one Load, with capacities taken from the stream header.
    /// Anything a record stores under a key here can be reused by later '#', '$' and '^'
    /// references.
    /// </summary>
    private IntDictionary<ElementDefinition> _TagHeap;
    private IntDictionary<AttributeDefinition> _AttributeHeap;
    private IntDictionary<ElementDefinition[]> _TagArrayHeap;
    private IntDictionary<AttributeDefinition[]> _AttributeArrayHeap;


    // //////////////////////////////////////////////////////////////////

    private bool ReadByte(out byte Byte) {
      // Refills only once every buffered byte is used. A zero-byte Read marks the end: it yields
      // 0, returns false and leaves both indexes at zero, so a later call reads from whatever
      // _Stream then holds.
      if(_Current == _BytesInBuffer) {
        _BytesInBuffer = _Stream.Read(Buffer, 0, Buffer.Length);
        _Current = 0;
        if(_BytesInBuffer == 0) {
          _NoMoreBytes = true;
          Byte = 0;
          return false;
        }
      }
      Byte = Buffer[_Current++];
      return true;
    }

    /// <summary>
    /// Un-reads the byte just returned, so a number parser sees it as the first digit. After a
    /// successful ReadByte, _Current is at least 1, so one step back stays in range.
    /// </summary>
    private void ReadBack() {
      _Current--;
    }
    /// <summary>
    /// The byte ReadByte returned last. After ReadNumber this is the delimiter that stopped the
    /// number, which is how callers tell ':' from '*' or '*' from ' '.
    /// </summary>
    private byte LastByte {
      get { return Buffer[_Current-1]; }
    }

    /// <summary>
    /// Parses decimal digits up to the delimiter, which is consumed. For the bytes "417\n" the
    /// value goes 4, 41, 417. An immediate delimiter yields 0, and at end of stream the digits read
    /// so far are returned.
    /// </summary>
    private int ReadNumber(char Delimiter) {
      byte b;
      int value = 0;
      while(ReadByte(out b) && b != Delimiter)
        value = value * 10 + (b - '0');
      return value;
    }

    /// <summary>
    /// Stops at whichever delimiter comes first; LastByte then says which one it was.
    /// </summary>
    private int ReadNumber(char Delimiter1, char Delimiter2) {
      byte b;
      int value = 0;
      while(ReadByte(out b) && b != Delimiter1 && b != Delimiter2) {
        value = value * 10 + (b - '0');
      }
      return value;
    }

    /// <summary>
    /// Each entry is a name line followed by a line holding its decimal code. The loop ends when an
    /// empty name line meets end of stream. Bytes are cast straight to char, so names are read as
    /// single-byte text.
    /// </summary>
    public void LoadNames(TagTable TagSet) {
      _Stream = File.OpenRead("D:\\New Cores\\XmlTags.names.txt");
      char[] chars = new char[77];
      while(!_NoMoreBytes) {
        int count = 0;
        byte b;
        while(ReadByte(out b) && b != '\n')
          chars[count++] = (char) b;
        if(count == 0 && _NoMoreBytes)
          break;
        // The code is parsed after the name, so "page\n3893\n" registers page under 3893.
        TagSet.RegisterTag(new String(chars, 0, count), ReadNumber('\n'));
      }
      _Stream.Close();

      // The first stream ended with both buffer indexes at zero, so only _NoMoreBytes needs
      // resetting before the next ReadByte refills from this stream.
      _Stream = File.OpenRead("D:\\New Cores\\XmlTags.nss.txt");
      _NoMoreBytes = false;
      while(!_NoMoreBytes) {
        int count = 0;
        byte b;
        while(ReadByte(out b) && b != '\n')
          chars[count++] = (char) b;
        if(count == 0 && _NoMoreBytes)
          break;
        // Codes from this list are shifted left 24 bits, the same shift records apply to a
        // namespace number before LookupTag; 5 becomes 83886080.
        TagSet.RegisterTag(new String(chars, 0, count), ReadNumber('\n')<<24);
      }
      _Stream.Close();
    }

    /// <summary>
    /// Rebuilds the schema in stream order, reading the stream to its end, and returns the
    /// top-level elements. The heaps it fills stay in the fields afterwards.
    /// </summary>
    public ElementDefinition[] Load(Stream stream, TagTable TagSet, IntDictionary<NodeFactory> Factories, IntDictionary<NodeComparer> AttributeLoaders, IntDictionary<AttributeDefinition> Attributes) {
      _Set = TagSet;
      _TagDefHeap = Factories;
      _AttributeLoaderHolder = AttributeLoaders;
      _AttributeHolder = Attributes;

      // Only the end flag is reset. The buffer indexes are already zero, either from construction
      // or from the previous stream reaching its end.
      _NoMoreBytes = false;
      _Stream = stream;

      byte b;
      // Each of the four header lines begins with one skipped byte. It then gives one heap
      // capacity, in the order elements, attributes, element arrays, attribute arrays.
      ReadByte(out b);
      _TagHeap = new IntDictionary<ElementDefinition>(ReadNumber('\n'));

      ReadByte(out b);
      _AttributeHeap = new IntDictionary<AttributeDefinition>(ReadNumber('\n'));

      ReadByte(out b);
      _TagArrayHeap = new IntDictionary<ElementDefinition[]>(ReadNumber('\n'));

      ReadByte(out b);
      _AttributeArrayHeap = new IntDictionary<AttributeDefinition[]>(ReadNumber('\n'));

      // Any number of array sections come first, in any mix. The first byte that is neither '$'
      // nor '^' is consumed and discarded, and the top-level count follows it.
      while(true) {
        ReadByte(out b); // byte code for heap arrays or single heap
        if(b == '$') {
          LoadTagArrayHeap();
          continue;
        }
        else if(b == '^') {
          LoadAttributeArrayHeap();
          continue;
        }
        else
          break;
      }

      // Top-level count, then entries closed by '%'. The list must not hold more entries than this
      // count.
      ElementDefinition[] head = new ElementDefinition[ReadNumber('\n')];
      int current = 0;
      bool fExit = false;
      while(!fExit) {
        ReadByte(out b);
        switch((char) b) {
          case '%':
            fExit = true;
            break;

          case '#':
            // '#' reuses an element that an earlier section stored in _TagHeap under the key that
            // follows.
            head[current++] = _TagHeap[ReadNumber('\n')];
            break;

          case '$':
          default:
            // An inline definition such as "12:345*7=9\n" puts back its first digit and reads
            // namespace 12, local code 345, heap key 7 and factory key 9. Without a colon, as in
            // "345*7=9\n", the namespace stays null and 345 is the local code.
            ReadBack();
            int tmpInt = ReadNumber(':', '*');
            int tagDefID = -1;
            if(LastByte == ':')
              tagDefID = ReadNumber('*');
            // A namespace number is shifted left 24 bits before lookup, matching the codes
            // LoadNames registers from its second list; 12 looks up 201326592.
            Tag tagDef = tagDefID != -1 ? _Set.LookupTag(tmpInt << 24) : null;
            Tag targetTag = tagDefID == -1 ? _Set.LookupTag(tmpInt) : _Set.LookupTag(tagDefID);
            ElementDefinition numberedArrayTag = new ElementDefinition();
            // The element is stored in the heap before its fields are set, so every later '#'
            // reference gets this same object.
            _TagHeap.Add(ReadNumber('='), numberedArrayTag);
            NodeFactory tagDefinition = _TagDefHeap[ReadNumber('\n')];
            numberedArrayTag.Namespace = tagDef;
            numberedArrayTag.LocalName = targetTag;
            numberedArrayTag.Factory = tagDefinition;
            head[current++] = numberedArrayTag;
            break;
        }
      }

      // Skips the byte after '%', then reads records until end of stream.
      ReadByte(out b);
      while(!_NoMoreBytes) {
        LoadChild();
      }

      return head;
    }

    #region Load

    /// <summary>
    /// Reads one element record. Its head either reuses a stored element ('#key ') or defines a new
    /// one ended by a space. Attributes follow up to a newline, then children up to '/'. A '/'
    /// among the attributes ends the record with no child section, and an exhausted stream returns
    /// at once.
    /// </summary>
    private void LoadChild() {
      byte b;
      if(!ReadByte(out b))
        return;

      ElementDefinition numberedTag;
      if(b == '#') {
        numberedTag = _TagHeap[ReadNumber(' ')];
      } else { // now let's assume that it is <tag>
        // Same definition syntax as in Load, but the factory key ends with a space because
        // attributes follow on the same line.
        ReadBack();
        int tmpInt = ReadNumber(':', '*');
        int tagDefID = -1;
        if(LastByte == ':')
          tagDefID = ReadNumber('*');
        Tag tagDef = tagDefID != -1 ? _Set.LookupTag(tmpInt << 24) : null;
        Tag tag = tagDefID == -1 ? _Set.LookupTag(tmpInt) : _Set.LookupTag(tagDefID);
        numberedTag = new ElementDefinition();
        _TagHeap.Add(ReadNumber('='), numberedTag);
        NodeFactory tagDefinition = _TagDefHeap[ReadNumber(' ')];
        numberedTag.Namespace = tagDef;
        numberedTag.LocalName = tag;
        numberedTag.Factory = tagDefinition;
      }

      bool fExit = false;
      // Loop for attributes
      while(!fExit) {
        ReadByte(out b);
        switch((char) b) {
          case '/':
            ReadByte(out b);
            return;

          case '\n': 
            fExit = true;
            break;

          // '^' appends a whole stored attribute array by key; '#' appends one stored attribute.
          case '^':
            numberedTag.AddAttributes(_AttributeArrayHeap[ReadNumber(' ')]);
            break;

          case '#':
            numberedTag.AddAttribute(_AttributeHeap[ReadNumber(' ')]);
            break;

          case '@':
            int tmpInt = ReadNumber(' ', ':');
            int tagDefID = -1;
            if(LastByte == ':')
              tagDefID = ReadNumber(' ');
            Tag tagDef = tagDefID != -1 ? _Set.LookupTag(tmpInt<<24) : null;
            Tag tag = tagDefID == -1 ? _Set.LookupTag(tmpInt) : _Set.LookupTag(tagDefID);
            // The namespace and local tags are hashed the same way as _AttributeHolder's keys,
            // namespace hash XOR local hash. The existing definition is reused, not built anew.
            numberedTag.AddAttribute(_AttributeHolder[CommonUtilities.GetHashCode(tagDef)^tag.GetHashCode()]);
            break;

          default:
            // A new attribute "ns:local=loader" or "local=loader" is built by the loader delegate.
            // A trailing "*key" also stores it in _AttributeHeap for later '#' entries; "3:17=4*9
            // " builds with loader 4 and stores under 9.
            ReadBack();
            tmpInt = ReadNumber('=', ':');
            tagDefID = -1;
            if(LastByte == ':')
              tagDefID = ReadNumber('=');
            tagDef = tagDefID != -1 ? _Set.LookupTag(tmpInt<<24) : null;
            tag = tagDefID == -1 ? _Set.LookupTag(tmpInt) : _Set.LookupTag(tagDefID);
            int hashCode = ReadNumber(' ', '*');
            AttributeDefinition attr = _AttributeLoaderHolder[hashCode](tagDef, tag);
            if(LastByte == '*') {
              _AttributeHeap.Add(ReadNumber(' '), attr);
            }
            numberedTag.AddAttribute(attr);
          break;
        }
      }

      // Loop for child tags
      while(true) {
        ReadByte(out b);
        switch((char) b) {
          case '$':
            // '$' appends a whole stored element array as children; '#' appends one stored
            // element.
            numberedTag.AddChildren(_TagArrayHeap[ReadNumber('\n')]);
            continue;

          case '#':
            numberedTag.AddChild(_TagHeap[ReadNumber('\n')]);
            continue;

          case '/':
            // The byte after '/' is consumed so the next LoadChild starts on a fresh record.
            ReadByte(out b);
            return;

          default:
            // An inline child gets only its tags and factory here. Because it is stored in
            // _TagHeap, a later record starting with '#' and its key can add attributes and
            // children to it.
            ReadBack();
            int tmpInt = ReadNumber(':', '*');
            int tagDefID = -1;
            if(LastByte == ':')
              tagDefID = ReadNumber('*');
            Tag tagDef = tagDefID != -1 ? _Set.LookupTag(tmpInt<<24) : null;
            Tag tag = tagDefID == -1 ? _Set.LookupTag(tmpInt) : _Set.LookupTag(tagDefID);
            ElementDefinition childTagLink = new ElementDefinition();
            _TagHeap.Add(ReadNumber('='), childTagLink);
            NodeFactory tagDefinition = _TagDefHeap[ReadNumber('\n')];
            childTagLink.Namespace = tagDef;
            childTagLink.LocalName = tag;
            childTagLink.Factory = tagDefinition;
            numberedTag.AddChild(childTagLink);
          continue;
        }
      }
    }

    /// <summary>
    /// Header "key-size\n", then one entry per line in the '#', '@' or loader forms of LoadChild,
    /// closed by '/'. The array is registered only when '/' arrives. Fewer entries than size leave
    /// trailing nulls, and entries must not exceed size.
    /// </summary>
    private void LoadAttributeArrayHeap() {
      int key = ReadNumber('-');
      int size = ReadNumber('\n');
      var array = new AttributeDefinition[size];
      int current = 0;
      while(!_NoMoreBytes) {
        byte b;
        ReadByte(out b);
        switch((char) b) {
          case '/':
            ReadByte(out b); // skip NewLine
            _AttributeArrayHeap.Add(key, array);
            return;

          case '#':
            array[current++] = _AttributeHeap[ReadNumber('\n')];
            break;

          case '@':
            int tmpInt = ReadNumber('\n', ':');
            int tagDefID = -1;
            if(LastByte == ':')
              tagDefID = ReadNumber('\n');
            Tag tagDef = tagDefID != -1 ? _Set.LookupTag(tmpInt<<24) : null;
            Tag tag = tagDefID == -1 ? _Set.LookupTag(tmpInt) : _Set.LookupTag(tagDefID);
            array[current++] = _AttributeHolder[CommonUtilities.GetHashCode(tagDef)^tag.GetHashCode()];
            break;

          default:
            ReadBack();
            tmpInt = ReadNumber('=', ':');
            tagDefID = -1;
            if(LastByte == ':')
              tagDefID = ReadNumber('=');
            tagDef = tagDefID != -1 ? _Set.LookupTag(tmpInt<<24) : null;
            tag = tagDefID == -1 ? _Set.LookupTag(tmpInt) : _Set.LookupTag(tagDefID);
            int hashCode = ReadNumber('\n', '*');
            AttributeDefinition attr = _AttributeLoaderHolder[hashCode](tagDef, tag);
            if(LastByte == '*') {
              _AttributeHeap.Add(ReadNumber('\n'), attr);
            }
            array[current++] = attr;
          break;
        }
      }
    }

    /// <summary>
    /// Same layout as the attribute arrays: "key-size\n", then '#key' references or inline
    /// definitions one per line, closed by '/'. Inline entries also go into _TagHeap, so later
    /// records can fill them in through '#'.
    /// </summary>
    private void LoadTagArrayHeap() {
      int key = ReadNumber('-');
      int size = ReadNumber('\n');
      var array = new ElementDefinition[size];
      int current = 0;
      // The loop also stops at end of stream; an array whose '/' never arrives is then not
      // registered.
      while(!_NoMoreBytes) {
        byte b;
        ReadByte(out b);
        switch((char) b) {
          case '/':
            ReadByte(out b);
            _TagArrayHeap.Add(key, array);
            return;

          case '#':
            array[current++] = _TagHeap[ReadNumber('\n')];
            break;

          default:
            ReadBack();
            int tmpInt = ReadNumber(':', '*');
            int tagDefID = -1;
            if(LastByte == ':')
              tagDefID = ReadNumber('*');
            Tag tagDef = tagDefID != -1 ? _Set.LookupTag(tmpInt<<24) : null;
            Tag tag = tagDefID == -1 ? _Set.LookupTag(tmpInt) : _Set.LookupTag(tagDefID);
            ElementDefinition numberedTag = new ElementDefinition();
            _TagHeap.Add(ReadNumber('='), numberedTag);
            NodeFactory tagDefinition = _TagDefHeap[ReadNumber('\n')];
            numberedTag.Namespace = tagDef;
            numberedTag.LocalName = tag;
            numberedTag.Factory = tagDefinition;
            array[current++] = numberedTag;
            break;
        }
      }
    }

    #endregion
  }
}
