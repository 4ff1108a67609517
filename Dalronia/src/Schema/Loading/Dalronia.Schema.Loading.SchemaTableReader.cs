/*
 * Parses two compact byte-encoded schema tables, a base one and a derived one, into element and
 * attribute definitions, after registering tag names and namespaces from two embedded resources.
 * ReadSchema is the entry point. It calls LoadNames and reads the base stream through the group
 * loaders, the top-level element list and LoadElement. It then swaps the current stream, the
 * factory map and the dictionaries, and repeats the process with the derived loaders, whose
 * SchemaElement results fall back to base definitions. All parsing goes through one shared buffer
 * via MoveNext, Back, Current and ReadNumber, so each loader starts where the previous one left
 * the stream. Numbers are decimal text closed by a delimiter byte, and a name reference is either
 * one tag id or a namespace id and a tag id separated by ':'.
 */
using System;
using System.IO;
using System.Reflection;
using Dalronia.Collections;
using Dalronia.Elements.Names;
using Dalronia.Xml;

namespace Dalronia.Schema.Loading
{
    /// <summary>
    /// Keeps its parsing state in fields, so an instance reads one schema at a time. The
    /// dictionaries filled by one loader are looked up by the loaders that run after it.
    /// </summary>
    internal class SchemaTableReader
    {
        #region Constants

        /// <summary>
        /// A single 4096-byte read buffer shared by every stream read. length is the count of valid
        /// bytes from the last Read, and position is the next byte to hand out.
        /// </summary>
        private readonly Byte[] Buffer = new Byte[4096];
        #endregion

        #region Fields

        /// <summary>
        /// Source stream
        /// </summary>
        private Stream stream;

        /// <summary>
        /// Buffer length and position
        /// </summary>
        private Int32 length, position;

        /// <summary>
        /// End of stream flag
        /// </summary>
        private Boolean endOfStream;

        /// <summary>
        /// Map of element factories
        /// </summary>
        private IntDictionary<NodeFactory> factories;

        /// <summary>
        /// Map of attribute creators
        /// </summary>
        private IntDictionary<NodeComparer> attributeCreators;

        /// <summary>
        /// Map of derived attribute creators
        /// </summary>
        private IntDictionary<NodeVisitor> derivedAttributeCreators;

        /// <summary>
        /// Map of shared attribute definitions
        /// </summary>
        private IntDictionary<AttributeDefinition> sharedAttributes;

        /// <summary>
        /// Map of tag names and namespaces
        /// </summary>
        private TagTable tags;
        #endregion

        #region Tags

        /// <summary>
        /// Elements list
        /// </summary>
        private IntDictionary<ElementDefinition> elements;

        /// <summary>
        /// Attributes list
        /// </summary>
        private IntDictionary<AttributeDefinition> attributes;

        /// <summary>
        /// Element groups
        /// </summary>
        private IntDictionary<ElementDefinition[]> elementGroups;

        /// <summary>
        /// Attribute groups
        /// </summary>
        private IntDictionary<AttributeDefinition[]> attributeGroups;
        #endregion

        #region Methods

        #region MoveNext, Back, Current

        /// <summary>
        /// Hands out the next byte and refills the buffer only when every buffered byte has been
        /// consumed. On a zero-byte Read it sets endOfStream, yields 0 and returns false, leaving
        /// position and length both 0. The next call therefore reads again, which is what lets a
        /// new stream be assigned after the previous one ran out.
        /// </summary>
        private Boolean MoveNext(out Byte value)
        {
            if (position == length)
            {
                length = stream.Read(Buffer, 0, Buffer.Length);
                position = 0;
                if (length == 0)
                {
                    endOfStream = true;
                    value = 0;
                    return false;
                }
            }
            // The post-increment leaves this byte at position - 1, which is where Current and Back
            // expect it.
            value = Buffer[position++];
            return true;
        }
        /// <summary>
        /// Un-reads the last byte so that the next MoveNext returns it again. This holds only right
        /// after a successful MoveNext, which leaves position at least 1 with the byte still
        /// buffered, since refills happen only before a read.
        /// </summary>
        private void Back()
        {
            position--;
        }
        /// <summary>
        /// The last byte consumed. After ReadNumber this is the delimiter that stopped the number,
        /// and callers test it to tell ':' from '*' or '='.
        /// </summary>
        private Byte Current
        {
            get { return Buffer[position - 1]; }
        }
        #endregion

        /// <summary>
        /// Parses decimal digits up to and including terminator, which is consumed. Digits are not
        /// checked: each byte adds ch - 48. For "125*" with terminator '*' the value goes 1, 12,
        /// 125; a terminator straight away gives 0, and running out of stream also ends the number.
        /// </summary>
        private Int32 ReadNumber(Char terminator)
        {
            Byte ch;
            Int32 n = 0;
            while (MoveNext(out ch) && ch != terminator)
            {
                n = (n * 10) + (ch - 48);
            }
            return n;
        }
        /// <summary>
        /// Works like the single-terminator overload but stops on either byte. Read Current
        /// afterward to learn which one ended the number: "3:" gives 3 with Current ':', while "3*"
        /// gives 3 with Current '*'.
        /// </summary>
        private Int32 ReadNumber(Char first, Char second)
        {
            Byte ch;
            Int32 n = 0;
            while (MoveNext(out ch) && (ch != first && ch != second))
            {
                n = (n * 10) + (ch - 48);
            }
            return n;
        }

        /// <summary>
        /// Loads names
        /// </summary>
        private void LoadNames(TagTable table)
        {
            Assembly a = Assembly.GetExecutingAssembly();
            // Each resource line holds a name, then the next line holds its decimal id. The name
            // bytes are copied one by one into arr.
            Char[] arr = new Char[77];
            // The resource is assigned to the stream field because MoveNext reads only from that
            // field.
            using (stream = a.GetManifestResourceStream("XmlTags.names.txt"))
            {
                while (!endOfStream)
                {
                    Int32 i = 0;
                    Byte ch;
                    while (MoveNext(out ch) && ch != 10) arr[i++] = (Char)ch;
                    // Plain tag names are registered under their id as read.
                    table.RegisterTag(new String(arr, 0, i), ReadNumber('\n'));
                }
            }
            using (stream = a.GetManifestResourceStream("XmlTags.nss.txt"))
            {
                // The first resource ended with endOfStream set, so it must be cleared before
                // looping. position and length are already 0, so the next MoveNext reads from this
                // resource.
                endOfStream = false;
                while (!endOfStream)
                {
                    Int32 i = 0;
                    Byte ch;
                    while (MoveNext(out ch) && ch != 10) arr[i++] = (Char)ch;
                    // Namespace ids are shifted into the top byte, so namespace n is found later
                    // with LookupTag(n << 24), apart from plain tag ids. For example, namespace 2
                    // is registered as 33554432.
                    table.RegisterTag(new String(arr, 0, i), ReadNumber('\n') << 24);
                }
            }
        }
        /// <summary>
        /// Reads the base stream first, which fills allElements, then the derived stream, which
        /// fills derivedElements. LoadNames must run before any tag lookup. The maps passed in are
        /// kept in fields and used by the loaders.
        /// </summary>
        public void ReadSchema(Stream baseStream, Stream derivedStream, TagTable tagTable, IntDictionary<NodeFactory> baseFactories, IntDictionary<NodeFactory> derivedFactories, IntDictionary<NodeComparer> creators, IntDictionary<NodeVisitor> derivedCreators, IntDictionary<AttributeDefinition> shared, out IntDictionary<ElementDefinition> allElements, out ElementDefinition[] derivedElements)
        {
            LoadNames(tagTable);
            tags = tagTable;
            sharedAttributes = shared;
            factories = baseFactories;
            attributeCreators = creators;

            // Resets the end flag for the base stream. position and length were left at 0 by the
            // last resource, so the first MoveNext reads baseStream.
            endOfStream = false;
            stream = baseStream;
            Byte data_type;
            Boolean flag;
            Int32 n5;
            Int32 ii;
            // The header is four lines, each a skipped marker byte and a count. The counts are the
            // initial capacities of the elements, attributes, element group and attribute group
            // dictionaries, in that order.
            MoveNext(out data_type);
            elements = new IntDictionary<ElementDefinition>(ReadNumber('\n'));
            MoveNext(out data_type);
            attributes = new IntDictionary<AttributeDefinition>(ReadNumber('\n'));
            MoveNext(out data_type);
            elementGroups = new IntDictionary<ElementDefinition[]>(ReadNumber('\n'));
            MoveNext(out data_type);
            attributeGroups = new IntDictionary<AttributeDefinition[]>(ReadNumber('\n'));

            // Groups come next, each introduced by '$' for an element group or '^' for an
            // attribute group. They are loaded before the element records, which refer to them by
            // key.
            while (true)
            {
                MoveNext(out data_type);
                if (data_type == '$')
                {
                    LoadElementGroup();
                }
                else if (data_type == '^')
                {
                    LoadAttributeGroup();
                }
                else
                {
                    // The first byte that is neither marker ends the group list and is discarded.
                    // The number after it is the capacity of allElements.
                    break;
                }
            }

            allElements = new IntDictionary<ElementDefinition>(ReadNumber('\n'));
            flag = true;

            while (flag)
            {
                MoveNext(out data_type);

                switch (data_type)
                {
                    case (Byte)'%':
                        //stop
                        flag = false;
                        break;

                    // '#' takes an element already defined, for example inside a group, by its key
                    // and lists it under its hash key.
                    case (Byte)'#':
                        var r1 = elements[ReadNumber('\n')];
                        allElements.Add(r1.HashKey, r1);
                        break;

                    default:
                        // Any other byte is the first digit of a new definition, so it is pushed
                        // back. The layout is name*key=factory or ns:name*key=factory, closed by a
                        // newline. For example, "2:12*5=3" looks up namespace 2 << 24 and tag 12,
                        // stores the element under key 5 and uses factory 3.
                        Back();
                        n5 = ReadNumber(':', '*');
                        ii = -1;
                        if (Current == ':') ii = ReadNumber('*');

                        // A namespace exists only in the two-part form. In the one-part form the
                        // first number is the local name itself.
                        var r2 = ii != -1 ? tags.LookupTag(n5 << 24) : null;
                        var r3 = ii == -1 ? tags.LookupTag(n5) : tags.LookupTag(ii);

                        n5 = ReadNumber('=');

                        //append
                        var r4 = new ElementDefinition { Namespace = r2, LocalName = r3, Factory = factories[ReadNumber('\n')] };
                        // Stored both by key, for later '#' references, and by hash key in the
                        // output.
                        elements.Add(n5, r4);
                        allElements.Add(r4.HashKey, r4);

                        break;
                }
            }

            // Skips the byte after '%', then reads full element records until the base stream runs
            // out. These records add attributes and children to elements defined so far.
            MoveNext(out data_type);
            while (!endOfStream) LoadElement();

            {
                // The base tables are kept so that derived records can name the base element or
                // attribute they fall back to. From here on, elements and attributes refer to the
                // derived tables only.
                var la = elements;
                var lb = attributes;

                // New elements now take factories from the derived map. Inline attributes are
                // built by the derived creators, which also receive a base attribute.
                factories = derivedFactories;
                derivedAttributeCreators = derivedCreators;

                // The derived stream has the same header and group layout as the base stream and
                // is read into fresh dictionaries.
                endOfStream = false;
                stream = derivedStream;
                MoveNext(out data_type);
                elements = new IntDictionary<ElementDefinition>(ReadNumber('\n'));
                MoveNext(out data_type);
                attributes = new IntDictionary<AttributeDefinition>(ReadNumber('\n'));
                MoveNext(out data_type);
                elementGroups = new IntDictionary<ElementDefinition[]>(ReadNumber('\n'));
                MoveNext(out data_type);
                attributeGroups = new IntDictionary<AttributeDefinition[]>(ReadNumber('\n'));

                while (true)
                {
                    MoveNext(out data_type);
                    if (data_type == '$')
                    {
                        LoadDerivedElementGroup(la);
                    }
                    else if (data_type == '^')
                    {
                        LoadDerivedAttributeGroup(lb);
                    }
                    else
                    {
                        break;
                    }
                }

                // The derived top-level list. Its count sizes the output array, and each '#' or
                // new definition takes the next slot. Unlike the base list, these entries are not
                // added to allElements.
                derivedElements = new ElementDefinition[ReadNumber('\n')];
                {
                    int i = 0;
                    {
                        var f = true;
                        {
                            while (f)
                            {
                                MoveNext(out data_type);
                                switch (data_type)
                                {
                                    case (Byte)'%':
                                        //stop
                                        f = false;
                                        break;

                                    case (Byte)'#':
                                        // This looks up the derived elements table, which so far
                                        // holds only elements defined in derived groups.
                                        derivedElements[i++] = elements[ReadNumber('\n')];
                                        break;

                                    default:
                                        // A derived definition adds '&' and a base element key
                                        // after the factory index. For example, "12*5=3&7" makes a
                                        // SchemaElement with derived factory 3 that falls back to
                                        // base element 7.
                                        Back();
                                        n5 = ReadNumber(':', '*');
                                        ii = -1;
                                        if (Current == ':') ii = ReadNumber('*');

                                        var namespacez = ii != -1 ? tags.LookupTag(n5 << 24) : null;
                                        var name = ii == -1 ? tags.LookupTag(n5) : tags.LookupTag(ii);

                                        n5 = ReadNumber('=');

                                        //append

                                        var save = factories[ReadNumber('&')];
                                        var ns = new SchemaElement { Namespace = namespacez, LocalName = name, Factory = save, Fallback = la[ReadNumber('\n')] };
                                        elements.Add(n5, ns);
                                        derivedElements[i++] = ns;
                                        break;
                                }
                            }
                            // As with the base stream, skips the byte after '%' and reads full
                            // derived element records to the end.
                            MoveNext(out data_type);
                            while (!endOfStream)
                            {
                                LoadDerivedElement(la, lb);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads element
        /// </summary>
        private void LoadElement()
        {
            // Reads one element record: a head naming the element, an attribute section closed by
            // a newline, then a child section closed by '/'. A '/' in the attribute section ends
            // the record with no children. Head and attribute items end with spaces, child items
            // with newlines.
            Byte ch;
            // Returns when the stream is exhausted. endOfStream is then set, which ends the
            // caller's loop.
            if (!MoveNext(out ch)) return;
            ElementDefinition ns;
            // '#' names an element already defined by key. Otherwise the head defines a new
            // element in the element-list layout, except that the factory index is closed by a
            // space.
            if (ch == '#')
            {
                ns = elements[ReadNumber(' ')];
            }
            else
            {
                Back();
                int n = ReadNumber(':', '*');
                int i = -1;
                if (Current == ':') i = ReadNumber('*');

                var ns1 = i != -1 ? tags.LookupTag(n << 24) : null;
                var ns2 = i == -1 ? tags.LookupTag(n) : tags.LookupTag(i);

                int nm = ReadNumber('=');

                ns = new ElementDefinition { Namespace = ns1, LocalName = ns2, Factory = factories[ReadNumber(' ')] };
                elements.Add(nm, ns);
            }
            Boolean flag = true;
            while (flag)
            {
                MoveNext(out ch);
                switch (ch)
                {
                    // '/' closes the record at once, and the byte after it is consumed too, before
                    // the next record starts.
                    case (Byte)'/':
                        MoveNext(out ch);
                        return;
                    case (Byte)'\n':
                        flag = false;
                        break;

                    // '^' adds every attribute of a group, and '#' adds one attribute stored
                    // earlier under a key.
                    case (Byte)'^':
                        ns.AddAttributes(attributeGroups[ReadNumber(' ')]);
                        break;

                    case (Byte)'#':
                        ns.AddAttribute(attributes[ReadNumber(' ')]);
                        break;

                    // '@' names a shared attribute as a tag id or ns:tag id. It is found in
                    // sharedAttributes under the namespace hash XOR the name hash, where the
                    // namespace is null in the one-part form.
                    case (Byte)'@':
                        int u1 = ReadNumber(' ', ':');
                        int ns3 = -1;
                        if (Current == ':') ns3 = ReadNumber(' ');
                        var rn1 = ns3 != -1 ? tags.LookupTag(u1 << 24) : null;
                        var rn2 = ns3 == -1 ? tags.LookupTag(u1) : tags.LookupTag(ns3);
                        ns.AddAttribute(sharedAttributes[CommonUtilities.GetHashCode(rn1) ^ rn2.GetHashCode()]);
                        break;

                    default:
                        // An inline attribute reads [ns:]name=creator, then optionally '*' and a
                        // key, closed by a space. The creator index picks a delegate from
                        // attributeCreators, which builds the definition from the namespace and
                        // name tags.
                        Back();
                        int n1 = ReadNumber('=', ':');
                        int n2 = -1;
                        if (Current == ':') n2 = ReadNumber('=');

                        //attr namespace
                        var rz = n2 != -1 ? tags.LookupTag(n1 << 24) : null;
                        //attr name
                        var rx = n2 == -1 ? tags.LookupTag(n1) : tags.LookupTag(n2);
                        var n3 = ReadNumber(' ', '*');
                        //factory
                        var n4 = attributeCreators[n3](rz, rx);
                        //compulsory flag
                        if (Current == '*')
                        {
                            // With '*', the new attribute is also stored under the key that
                            // follows, so later '#' items can reuse it. For example, "4=2*9 "
                            // builds tag 4 with creator 2 and keys it as 9.
                            attributes.Add(ReadNumber(' '), n4);
                        }
                        ns.AddAttribute(n4);
                        break;
                }
            }
            // Child section: '$' adds an element group, '#' adds an existing element, and anything
            // else defines a new child inline. '/' ends the record.
            while (true)
            {
                MoveNext(out ch);
                switch (ch)
                {
                    case (Byte)'/':
                        //skip...
                        MoveNext(out ch);
                        return;

                    case (Byte)'$':
                        ns.AddChildren(elementGroups[ReadNumber('\n')]);
                        continue;
                    case (Byte)'#':
                        ns.AddChild(elements[ReadNumber('\n')]);
                        continue;
                }
                // The byte was the first digit of an inline child definition, so it is pushed back
                // before parsing the child like a list entry.
                Back();
                int n5 = ReadNumber(':', '*');
                int i = -1;
                if (Current == ':') i = ReadNumber('*');

                var ns1 = i != -1 ? tags.LookupTag(n5 << 24) : null;
                var ns2 = i == -1 ? tags.LookupTag(n5) : tags.LookupTag(i);

                n5 = ReadNumber('=');

                // Inline children are keyed so that a later record starting with '#' can fill in
                // their own attributes and children.
                var child = new ElementDefinition { Namespace = ns1, LocalName = ns2, Factory = factories[ReadNumber('\n')] };
                elements.Add(n5, child);
                ns.AddChild(child);
            }
        }

        /// <summary>
        /// Loads attribute group
        /// </summary>
        private void LoadAttributeGroup()
        {
            Int32 n5, ii, j;
            Tag ijj, i;
            // The group header is key-count. The count sizes the array, which must hold every
            // entry; entries are read one per line until '/'. The group enters attributeGroups
            // only when '/' is reached.
            Int32 n = ReadNumber('-');
            Int32 n3 = ReadNumber('\n');
            AttributeDefinition[] arr = new AttributeDefinition[n3];
            Int32 ix = 0;
            while (!endOfStream)
            {
                Byte ch;
                MoveNext(out ch);
                switch (ch)
                {
                    case (Byte)'/':
                        //skip...
                        MoveNext(out ch);
                        attributeGroups.Add(n, arr);
                        return;

                    case (Byte)'#':
                        arr[ix++] = attributes[ReadNumber('\n')];
                        break;

                    // A shared attribute reference as in LoadElement, but closed by a newline.
                    case (Byte)'@':
                        n5 = ReadNumber('\n', ':');
                        ii = -1;
                        if (Current == ':') ii = ReadNumber('\n');

                        ijj = ii != -1 ? tags.LookupTag(n5 << 24) : null;
                        i = ii == -1 ? tags.LookupTag(n5) : tags.LookupTag(ii);

                        arr[ix++] = sharedAttributes[CommonUtilities.GetHashCode(ijj) ^ i.GetHashCode()];
                        break;

                    default:
                        Back();
                        n5 = ReadNumber('=', ':');
                        ii = -1;
                        if (Current == ':') ii = ReadNumber('=');

                        //attr namespace
                        ijj = ii != -1 ? tags.LookupTag(n5 << 24) : null;
                        //attr name
                        i = ii == -1 ? tags.LookupTag(n5) : tags.LookupTag(ii);
                        // Inline attributes here use newline terminators. '*' plus a key also
                        // records the attribute in attributes.
                        j = ReadNumber('\n', '*');
                        AttributeDefinition n4 = attributeCreators[j](ijj, i);
                        if (Current == '*')
                        {
                            attributes.Add(ReadNumber('\n'), n4);
                        }
                        arr[ix++] = n4;
                        break;
                }
            }
        }

        /// <summary>
        /// Loads element group
        /// </summary>
        private void LoadElementGroup()
        {
            Int32 n5, ii;
            // Uses the same key-count header and '/' ending as attribute groups. Entries are '#'
            // references to keyed elements or inline definitions, which are keyed in elements as
            // well as placed in the group.
            Int32 n = ReadNumber('-');
            Int32 n3 = ReadNumber('\n');
            ElementDefinition[] arr = new ElementDefinition[n3];
            Int32 ix = 0;
            while (!endOfStream)
            {
                Byte ch;
                MoveNext(out ch);
                switch (ch)
                {
                    case (Byte)'#':
                        arr[ix++] = elements[ReadNumber('\n')];
                        break;
                    case (Byte)'/':
                        //skip...
                        MoveNext(out ch);
                        elementGroups.Add(n, arr);
                        return;
                    default:
                        Back();
                        n5 = ReadNumber(':', '*');
                        ii = -1;
                        if (Current == ':') ii = ReadNumber('*');
                        var ns1 = ii != -1 ? tags.LookupTag(n5 << 24) : null;
                        var ns2 = ii == -1 ? tags.LookupTag(n5) : tags.LookupTag(ii);
                        n5 = ReadNumber('=');

                        var ns = new ElementDefinition { Namespace = ns1, LocalName = ns2, Factory = factories[ReadNumber('\n')] };
                        elements.Add(n5, ns);
                        arr[ix++] = ns;
                        break;
                }
            }
        }
        /// <summary>
        /// Works like LoadElement with the same record layout. New elements, whether the head or
        /// inline children, are SchemaElements whose Fallback is the base element keyed after
        /// '&amp;'. Inline attributes carry '&amp;' and a base attribute key.
        /// </summary>
        private void LoadDerivedElement(IntDictionary<ElementDefinition> baseElements, IntDictionary<AttributeDefinition> baseAttributes)
        {
            Byte ch;
            if (!MoveNext(out ch)) return;
            ElementDefinition ns;
            if (ch == '#')
            {
                ns = elements[ReadNumber(' ')];
            }
            else
            {
                Back();
                int n = ReadNumber(':', '*');
                int i = -1;
                if (Current == ':') i = ReadNumber('*');

                var ns1 = i != -1 ? tags.LookupTag(n << 24) : null;
                var ns2 = i == -1 ? tags.LookupTag(n) : tags.LookupTag(i);

                int nm = ReadNumber('=');

                var ns3 = factories[ReadNumber('&')];
                ns = new SchemaElement { Fallback = baseElements[ReadNumber(' ')], Namespace = ns1, LocalName = ns2, Factory = ns3 };
                elements.Add(nm, ns);
            }
            Boolean flag = true;
            while (flag)
            {
                MoveNext(out ch);
                switch (ch)
                {
                    case (Byte)'/':
                        MoveNext(out ch);
                        return;
                    case (Byte)'\n':
                        flag = false;
                        break;

                    case (Byte)'^':
                        ns.AddAttributes(attributeGroups[ReadNumber(' ')]);
                        break;

                    case (Byte)'#':
                        ns.AddAttribute(attributes[ReadNumber(' ')]);
                        break;

                    case (Byte)'@':
                        int n = ReadNumber(' ', ':');
                        int i = -1;
                        if (Current == ':') i = ReadNumber(' ');

                        var ns1 = i != -1 ? tags.LookupTag(n << 24) : null;
                        var ns2 = i == -1 ? tags.LookupTag(n) : tags.LookupTag(i);
                        ns.AddAttribute(sharedAttributes[CommonUtilities.GetHashCode(ns1) ^ ns2.GetHashCode()]);
                        break;

                    default:
                        Back();
                        int n1 = ReadNumber('=', ':');
                        int n2 = -1;
                        if (Current == ':') n2 = ReadNumber('=');

                        //attr namespace
                        var ns11 = n2 != -1 ? tags.LookupTag(n1 << 24) : null;
                        //attr name
                        var ns21 = n2 == -1 ? tags.LookupTag(n1) : tags.LookupTag(n2);

                        // An inline derived attribute reads [ns:]name=creator, an optional '*key',
                        // then '&' and the base attribute key, closed by a space. For example,
                        // "4=2*9&6 " calls derived creator 2 with tag 4 and base attribute 6, and
                        // keys the result as 9.
                        int n3 = ReadNumber('&', '*'), z1 = -1;
                        if (Current == '*') z1 = ReadNumber('&');

                        var vv1 = baseAttributes[ReadNumber(' ')];

                        var n4 = derivedAttributeCreators[n3].Invoke(ns11, ns21, vv1);

                        //compulsory flag
                        if (z1 >= 0)
                        {
                            // z1 stays -1 when no '*' was present, so only keyed attributes are
                            // stored.
                            attributes.Add(z1, n4);
                        }
                        ns.AddAttribute(n4);
                        break;
                }
            }
            while (true)
            {
                MoveNext(out ch);
                switch (ch)
                {
                    case (Byte)'/':
                        //skip...
                        MoveNext(out ch);
                        return;

                    case (Byte)'$':
                        ns.AddChildren(elementGroups[ReadNumber('\n')]);
                        continue;
                    case (Byte)'#':
                        ns.AddChild(elements[ReadNumber('\n')]);
                        continue;
                }
                Back();
                int n5 = ReadNumber(':', '*');
                int i = -1;
                if (Current == ':') i = ReadNumber('*');

                var ns1 = i != -1 ? tags.LookupTag(n5 << 24) : null;
                var ns2 = i == -1 ? tags.LookupTag(n5) : tags.LookupTag(i);

                n5 = ReadNumber('=');

                var nss = factories[ReadNumber('&')];
                // An inline derived child reads its factory index up to '&', then the base element
                // key up to the newline.
                var child = new SchemaElement { Fallback = baseElements[ReadNumber('\n')], Namespace = ns1, LocalName = ns2, Factory = nss };
                elements.Add(n5, child);
                ns.AddChild(child);
            }
        }
        /// <summary>
        /// Works like LoadAttributeGroup, except that inline items add an optional '*key' and a
        /// '&amp;' base attribute key and are built by derivedAttributeCreators.
        /// </summary>
        private void LoadDerivedAttributeGroup(IntDictionary<AttributeDefinition> baseAttributes)
        {
            Int32 n5, ii, j;
            Tag ijj, i;
            Int32 n = ReadNumber('-');
            Int32 n3 = ReadNumber('\n');
            AttributeDefinition[] arr = new AttributeDefinition[n3];
            Int32 ix = 0;
            while (!endOfStream)
            {
                Byte ch;
                MoveNext(out ch);
                switch (ch)
                {
                    case (Byte)'/':
                        //skip...
                        MoveNext(out ch);
                        attributeGroups.Add(n, arr);
                        return;

                    case (Byte)'#':
                        arr[ix++] = attributes[ReadNumber('\n')];
                        break;

                    case (Byte)'@':
                        n5 = ReadNumber('\n', ':');
                        ii = -1;
                        if (Current == ':') ii = ReadNumber('\n');

                        ijj = ii != -1 ? tags.LookupTag(n5 << 24) : null;
                        i = ii == -1 ? tags.LookupTag(n5) : tags.LookupTag(ii);

                        arr[ix++] = sharedAttributes[CommonUtilities.GetHashCode(ijj) ^ i.GetHashCode()];
                        break;

                    default:
                        Back();
                        n5 = ReadNumber('=', ':');
                        ii = -1;
                        if (Current == ':') ii = ReadNumber('=');

                        //attr namespace
                        ijj = ii != -1 ? tags.LookupTag(n5 << 24) : null;
                        //attr name
                        i = ii == -1 ? tags.LookupTag(n5) : tags.LookupTag(ii);
                        j = ReadNumber('&', '*');
                        int jj = -1;
                        if (Current == '*')
                        {
                            jj = ReadNumber('&');
                        }

                        // The base attribute handed to the derived creator alongside the namespace
                        // and name.
                        var n4 = baseAttributes[ReadNumber('\n')];

                        var n44 = derivedAttributeCreators[j].Invoke(ijj, i, n4);
                        if (jj >= 0)
                        {
                            attributes.Add(jj, n44);
                        }
                        arr[ix++] = n44;
                        break;
                }
            }
        }
        /// <summary>
        /// Works like LoadElementGroup, except that inline definitions become SchemaElements
        /// falling back to the base element keyed after '&amp;'.
        /// </summary>
        private void LoadDerivedElementGroup(IntDictionary<ElementDefinition> baseElements)
        {
            Int32 n5, ii;
            Int32 n = ReadNumber('-');
            Int32 n3 = ReadNumber('\n');
            ElementDefinition[] arr = new ElementDefinition[n3];
            Int32 ix = 0;
            while (!endOfStream)
            {
                Byte ch;
                MoveNext(out ch);
                switch (ch)
                {
                    case (Byte)'#':
                        arr[ix++] = elements[ReadNumber('\n')];
                        break;
                    case (Byte)'/':
                        //skip...
                        MoveNext(out ch);
                        elementGroups.Add(n, arr);
                        return;
                    default:
                        Back();
                        n5 = ReadNumber(':', '*');
                        ii = -1;
                        if (Current == ':') ii = ReadNumber('*');
                        var ns1 = ii != -1 ? tags.LookupTag(n5 << 24) : null;
                        var ns2 = ii == -1 ? tags.LookupTag(n5) : tags.LookupTag(ii);
                        n5 = ReadNumber('=');

                        var z2 = factories[ReadNumber('&')];

                        var ns = new SchemaElement { Namespace = ns1, LocalName = ns2, Factory = z2, Fallback = baseElements[ReadNumber('\n')] };
                        elements.Add(n5, ns);
                        arr[ix++] = ns;
                        break;
                }
            }
        }
        #endregion
    }
}
