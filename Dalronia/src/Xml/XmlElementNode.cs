/*
 * Builds an in-memory element tree from an XML stream by walking an XmlReader against a table of
 * element definitions, and writes such trees back out through an XmlWriter. XmlTreeParser.Parse
 * finds the first element and matches it to a root definition by the sum of its name and namespace
 * tag codes. ParseElement then recurses: each start tag becomes a node through its definition,
 * attributes go to matching attribute definitions, text becomes text nodes, and unknown children
 * are logged and skipped. A ParseContext carries the source, log, line info, first and last node
 * and extension data through the parse and is handed back to the caller. The parser keeps the
 * reader, context, log and default-namespace state in fields for the length of one call, so calls
 * on one instance must not overlap.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Dalronia.Collections;
using Dalronia.IO;
using Dalronia.Publisher;
using Dalronia.Publisher.Logs;
using Dalronia.Xml.Collections;
using Dalronia.Xml.Css;

namespace Dalronia.Xml {
  internal class ReservedNode {
    public ReservedNode() {
    }
  }

  internal class XmlElementNode : IXmlNode, IXmlLineInfo {
    protected readonly ElementDefinition name;
    protected int orderIndex;
    protected readonly AttributeCollection2 attributeList;
    protected readonly IList<IXmlNode> childNodes;
    protected IXmlNode parentNode;
    protected readonly ParseContext parseContext;

    private readonly int lineNumber;
    private readonly int linePosition;

    /// <summary>
    /// Line info is copied from the context at construction, so each node remembers where its start
    /// tag was read; -1 marks a context without line info, whose LineNumber getter would throw.
    /// </summary>
    public XmlElementNode(ElementDefinition name, IXmlNode parent, ParseContext parseContext) {
      this.name = name;
      this.parentNode = parent;
      this.parseContext = parseContext;
      attributeList = new AttributeCollection2(this);
      childNodes = new List<IXmlNode>();
      if (parseContext.HasLineInfo()) {
        lineNumber   = parseContext.LineNumber;
        linePosition = parseContext.LinePosition;
      }
      else {
        lineNumber   = -1;
        linePosition = -1;
      }
    }

    public ElementDefinition Name {
      get {
        return name;
      }
    }
    /// <summary>
    /// Depth reads and writes orderIndex; nothing in this class sets it.
    /// </summary>
    public int Depth {
      get {
        return orderIndex;
      }
      set {
        orderIndex = value;
      }
    }
    public AttributeCollection2 Attributes {
      get {
        return attributeList;
      }
    }
    public IList<IXmlNode> Children3 {
      get {
        return childNodes;
      }
    }
    public IXmlNode Parent {
      get {
        return parentNode;
      }
      set {
        parentNode = value;
      }
    }
    /// <summary>
    /// Owner and Parent both return the same field.
    /// </summary>
    public IXmlNode Owner {
      get {
        return parentNode;
      }
    }
    public ParseContext Info {
      get {
        return parseContext;
      }
    }
    public string BaseURI {
      get {
        return Info.Source.Location;
      }
    }

    
    /// <summary>
    /// Writes the element with the prefix mapped to its namespace, or no prefix when the namespace
    /// is null or unmapped, then its attributes and children recursively in list order.
    /// </summary>
    public virtual void WriteTo(XmlWriter xml, IDictionary<string, string> prefixes) {
      string prefix;
      if (name.Namespace == null || !prefixes.TryGetValue(name.Namespace.Name, out prefix)) {
        prefix = "";
      }

      xml.WriteStartElement(prefix, name.LocalName.Name, name.Namespace == null ? null : name.Namespace.Name);
      
      TextBuilder aw;
      foreach (KeyValuePair<AttributeDefinition, Dalronia.Xml.Attributes.IAttributeValue> a in attributeList) {
        aw = new TextBuilder();
        a.Value.ToString(aw);
        // An attribute in a namespace with a positive code is written only when a prefix is mapped
        // for that namespace and is dropped otherwise; any other attribute is written without a
        // namespace.
        if (a.Key.Namespace != null && a.Key.Namespace.Code > 0) {
          if (prefixes.TryGetValue(a.Key.Namespace.Name, out prefix)) {
            xml.WriteAttributeString(prefix, a.Key.LocalName.Name, a.Key.Namespace.Name, aw.ToString());
          }
        }
        else {
          xml.WriteAttributeString(a.Key.LocalName.Name, aw.ToString());
        }
      }
      foreach (IXmlNode child in childNodes) {
        child.WriteTo(xml, prefixes);
      }
      xml.WriteEndElement();
    }

    public APLogWarningType UnknownAttribute {
      get {
        return APLogWarningType.Unknown;
      }
    }

    #region Члены IXmlLineInfo
    /// <summary>
    /// Always reports true, even for a node built without line info, whose numbers are then -1.
    /// </summary>
    public bool HasLineInfo() {
      return true;
    }

    public int LineNumber {
      get {
        return lineNumber;
      }
    }

    public int LinePosition {
      get {
        return linePosition;
      }
    }
    #endregion
  }

  /// <summary>
  /// Per-call state lives in the reader, context, log and namespace fields; the tag table, root
  /// table, CSS objects and value buffer are shared by every call.
  /// </summary>
  internal class XmlTreeParser {
  
    private ParseContext parseContext;
    private readonly ChainedDictionary<int, ElementDefinition> rootTags;
    private readonly TagTable tags;
    private XmlReader xml;
    private readonly Tag pcdataTag;
    private Log parseLog;
    private readonly ChainedDictionary<Tag, Tag> defaultNamespaces;
    private Tag currentNamespace;
    private bool hasDefaultNamespace;
    
    private readonly StyleSheet styleSheet;
    private readonly CssParser cssParser;
    private readonly bool parseStyles;
    
    private readonly InputFormatRegistry inputFormats;
    private readonly NumberReader.FormatIndexParser valueBuffer = new NumberReader.FormatIndexParser();

    /// <summary>
    /// Root definitions are keyed by their hash code; passing a non-null properties table turns on
    /// CSS parsing of style text into one shared style sheet.
    /// </summary>
    public XmlTreeParser(IEnumerable<ElementDefinition> rootTags, TagTable tags, InputFormatRegistry inputFormats, ChainedDictionary<Tag, Tag> defaultNamespaces, ChainedDictionary<int, AttributeDefinition> properties)
    {
      if (rootTags == null) {
        throw new ArgumentNullException("rootTags");
      }
      if (tags == null) {
        throw new ArgumentNullException("tags");
      }
      this.rootTags = new ChainedDictionary<int, ElementDefinition>();
      foreach (ElementDefinition root in rootTags) {
        this.rootTags.Add(root.GetHashCode(), root);
      }
      this.tags = tags;
      this.defaultNamespaces = defaultNamespaces;
      this.inputFormats = inputFormats;
      this.pcdataTag = tags.RegisterTag("zzz-pcdata", 1);
      if (properties != null) {
        cssParser = new CssParser(tags, properties);
        styleSheet = new StyleSheet();
        parseStyles = true;
      }
    }

    public XmlTreeParser(IEnumerable<ElementDefinition> rootTags, TagTable tags, InputFormatRegistry inputFormats, ChainedDictionary<Tag, Tag> defaultNamespaces)
    : this(rootTags, tags, inputFormats, defaultNamespaces, null) {
    }

    /// <summary>
    /// Builds the node for the element under the reader and all of its content, leaving the reader
    /// just past its end tag; the result is whatever the final Read returned, so false means the
    /// input ended.
    /// </summary>
    private bool ParseElement(ElementDefinition elementName, IXmlNode parent) {
      IXmlNode node = elementName.CreateInstance(parent, parseContext.LineInfo, parseContext);

      // The first node created in a parse becomes the root; every node in turn overwrites
      // LastElement, so it ends as the last start tag in document order.
      if (parseContext.RootNode == null) parseContext.RootNode = node;
      parseContext.LastElement = node;

      // One value buffer is reused for every attribute; SetText refills it each time, and
      // attributes with no matching definition are ignored without a log entry.
      if (xml.MoveToFirstAttribute()) {
        node.Attributes.EnsureCapacity(xml.AttributeCount);
        do {
          Tag localName = tags.LookupTag(xml.LocalName);
          Tag namespaceUri = tags.LookupTag(xml.NamespaceURI);
          valueBuffer.SetText(xml.Value);
          AttributeDefinition attribute = elementName.FindAttribute(localName, namespaceUri);
          if (attribute != null)
          {
            attribute.Parse(valueBuffer, node, parseContext.LineInfo, parseContext);
          }
        } while (xml.MoveToNextAttribute());
        // Returns the reader from the last attribute to the element, because IsEmptyElement and
        // Read below must act on the element node.
        xml.MoveToElement();
      }

      if (!xml.IsEmptyElement) {
        bool more = xml.Read();
        while (more) {
          switch (xml.NodeType) {
            case XmlNodeType.Element:
              Tag childName = tags.LookupTag(xml.LocalName);
              Tag childNamespace = tags.LookupTag(xml.NamespaceURI);

              // The default-namespace state is saved before a child and restored after it, so a
              // default found for one child reaches only that child's descendants, not its
              // siblings.
              bool savedHasDefault = hasDefaultNamespace;
              Tag savedNamespace = currentNamespace;
              // The resolver needs defaultNamespaces unless a default is already in force, so it
              // runs only when one of the two is present.
              if (hasDefaultNamespace || defaultNamespaces != null) {
                childNamespace = ResolveNamespace(childName, childNamespace);
              }

              ElementDefinition childDefinition = elementName.FindChild(childName, childNamespace);
              if (childDefinition != null) {
                more = ParseElement(childDefinition, node);
              }
              else {
                // Unknown children produce a warning, with position when available, and their
                // whole subtree is consumed by Skip; the reader is then on the child's end tag or
                // empty tag, and Read moves past it.
                if (parseContext.LineInfo != null && parseContext.LineInfo.HasLineInfo()) {
                  parseLog.Warning(node.UnknownAttribute, "Unknown child", string.Format("{0} in {1} at line {2} pos {3}",
                    xml.Name, elementName, parseContext.LineInfo.LineNumber, parseContext.LineInfo.LinePosition));
                }
                else {
                  parseLog.Warning(node.UnknownAttribute, "Unknown child", string.Format("{0} in {1}",
                    xml.Name, elementName));
                }
                Skip();
                more = xml.Read();
              }

              hasDefaultNamespace = savedHasDefault;
              currentNamespace = savedNamespace;
              break;

            case XmlNodeType.EndElement:
              // Reaching this element's end tag finishes it; reading once more makes the caller
              // resume on the following sibling.
              return xml.Read();

            case XmlNodeType.Text:
            case XmlNodeType.CDATA:
              // For an element whose local name has code 5203, and only when CSS parsing is on,
              // text goes to the CSS parser instead of becoming a node.
              if (elementName.LocalName.Code == 5203 && parseStyles) {
                cssParser.Parse(styleSheet, xml.Value, parseContext, PrintFlags.All);
              }
              else {
                // Text becomes a child only when the element's definition lists the pcdata tag as
                // a child; otherwise it is dropped.
                ElementDefinition textDefinition = elementName.FindChild(pcdataTag, null);
                if (textDefinition != null) {
                  textDefinition.CreateNamedInstance(xml.Value, false, node, parseContext.LineInfo, parseContext);
                }
              }
              more = xml.Read();
              break;

            case XmlNodeType.Whitespace:
            case XmlNodeType.SignificantWhitespace:
                {
                  ElementDefinition textDefinition = elementName.FindChild(pcdataTag, null);
                  if (textDefinition != null) {
                    // Whitespace uses the same pcdata definition but is flagged true, which
                    // XmlTextNode prints as #wsp.
                    textDefinition.CreateNamedInstance(xml.Value, true, node, parseContext.LineInfo, parseContext);
                  }
                }
              more = xml.Read();
              break;
            default:
              more = xml.Read();
              break;
          }
        }
      }
      else {
        return xml.Read();
      }
      // Reached only when Read returns false before this element's end tag.
      return false;
    }
    
    /// <summary>
    /// An explicit namespace with a nonzero code wins; else a default already in force applies;
    /// else defaultNamespaces is looked up by local name, and a hit becomes the default for the
    /// rest of this subtree.
    /// </summary>
    private Tag ResolveNamespace(Tag localName, Tag namespaceUri) {
      if (namespaceUri.Code != 0) return namespaceUri;
      if (hasDefaultNamespace) return currentNamespace;
      
      Tag defaultNamespace;
      if (defaultNamespaces.TryGetValue(localName, out defaultNamespace)) {
        hasDefaultNamespace = true;
        currentNamespace = defaultNamespace;
        return defaultNamespace;
      }
      return namespaceUri;
    }

    /// <summary>
    /// Consumes the element under the reader through its matching end tag, recursing into nested
    /// elements so that inner end tags do not stop it early; an empty element needs no reading.
    /// </summary>
    private void Skip() {
      if (xml.IsEmptyElement) return;

      while (xml.Read()) {
        if (xml.NodeType == XmlNodeType.Element) Skip();
        else if (xml.NodeType == XmlNodeType.EndElement) return;
      }
    }

    /// <summary>
    /// Drops all per-call state, so Parse must copy parseContext before calling this.
    /// </summary>
    private void Close() {
      if (xml != null) xml.Close();
      xml = null;
      parseContext = null;
      parseLog = null;
    }

    /// <summary>
    /// Returns null when the stream has no element or fails before the first one, throws
    /// XmlParseException for an unmatched root, and otherwise returns the filled context with its
    /// style sheet.
    /// </summary>
    public ParseContext Parse(InputSource source, Log log) {
      XmlReaderSettings settings = new XmlReaderSettings();
        
      settings.XmlResolver = new DtdBlockingXmlResolver();
      settings.ProhibitDtd = false;
      XmlNameTable nameTable = new NameTable();
      XmlNamespaceManager namespaces = new XmlNamespaceManager(nameTable);
      // Pre-bound prefixes let documents use svg and xlink without declaring them.
      namespaces.AddNamespace("svg", "http://www.w3.org/2000/svg");
      namespaces.AddNamespace("xlink", "http://www.w3.org/1999/xlink");
      XmlParserContext ctx = new XmlParserContext(nameTable, namespaces, "", XmlSpace.None);
      ctx.BaseURI = source.Location;

      xml = XmlReader.Create(source.GetStream(), settings, ctx);
      // The style sheet is shared between calls, so it is emptied before each parse.
      if (parseStyles) styleSheet.Clear();

      parseLog = log;

      hasDefaultNamespace = false;
      currentNamespace = null;

      try {
        // Skips the prolog up to the first element; a reader exception here counts as no document.
        while (xml.NodeType != XmlNodeType.Element)
        if (!xml.Read()) {
          Close();
          return null;
        }
      }
      catch {
        Close();
        return null;
      }

      parseContext = new ParseContext(source, parseLog, CommonUtilities.GetLineInfo(xml));
      // Nodes can reach the input format registry through the context's extensions.
      parseContext.Extensions.Add(NodeKind.InputFormatRegistry, inputFormats);

      Tag rootName = tags.LookupTag(xml.LocalName);
      Tag rootNamespace = tags.LookupTag(xml.NamespaceURI);
      // Root lookup key is the plain sum of the two tag codes; with codes 3 and 10 the key is 13.
      int key = rootName.Code + rootNamespace.Code;
      ElementDefinition tag;
      // An unprefixed root is always re-resolved, so an entry in defaultNamespaces can supply its
      // namespace; a found tag is replaced by the second lookup's result, which may be null.
      if (!rootTags.TryGetValue(key, out tag) || string.IsNullOrEmpty(xml.Prefix)) {
        rootNamespace = ResolveNamespace(rootName, rootNamespace);
        key = rootName.Code + rootNamespace.Code;
        rootTags.TryGetValue(key, out tag);
      }
      if (tag == null) {
        Close();
        throw new XmlParseException("Unknown root tag."); 
      }
        
      IXmlNode element;
      // A definition that is itself an IXmlParser reads the whole root from the reader on its own,
      // and its result becomes the root if none was set.
      if (tag is IXmlParser) {
        element = ((IXmlParser) tag).Parse(xml);
        if (parseContext.RootNode == null) parseContext.RootNode = element;
      }
      else {
        try {
        ParseElement(tag, null);
        }
        catch {
          Close();
          // For a root whose name has code 2579 a failure gives null; for any other root the
          // exception propagates after the reader is closed.
          if (rootName.Code == 2579)
            return null;
          else
            throw;
        }
      }
      // Detaching line info before the reader closes makes HasLineInfo false afterwards, and
      // LineNumber then throws.
      parseContext.LineInfo = null;

      ParseContext output = parseContext;
      Close();

      // Cloning keeps the returned styles intact when the next Parse clears the shared sheet.
      if (parseStyles) output.TextState = styleSheet.Clone();

      return output;
    }

    /// <summary>
    /// Matches the root the same way Parse does but builds no tree and returns null instead of
    /// throwing; the reader is closed on every path.
    /// </summary>
    public ElementDefinition PeekRootElement(InputSource source, Log log) {
      XmlReaderSettings settings = new XmlReaderSettings();
        
      settings.XmlResolver = new DtdBlockingXmlResolver();
      settings.ProhibitDtd = false;
      XmlNameTable nameTable = new NameTable();
      XmlNamespaceManager namespaces = new XmlNamespaceManager(nameTable);
      namespaces.AddNamespace("svg", "http://www.w3.org/2000/svg");
      namespaces.AddNamespace("xlink", "http://www.w3.org/1999/xlink");
      XmlParserContext ctx = new XmlParserContext(nameTable, namespaces, "", XmlSpace.None);
      ctx.BaseURI = source.Location;

      xml = XmlReader.Create(source.GetStream(), settings, ctx);

      parseLog = log;

      hasDefaultNamespace = false;
      currentNamespace = null;

      try {
        while (xml.NodeType != XmlNodeType.Element)
        if (!xml.Read()) {
          Close();
          return null;
        }
      }
      catch {
        Close();
        return null;
      }

      Tag rootName = tags.LookupTag(xml.LocalName);
      Tag rootNamespace = tags.LookupTag(xml.NamespaceURI);
      int key = rootName.Code + rootNamespace.Code;
      ElementDefinition tag;
      if (!rootTags.TryGetValue(key, out tag) || string.IsNullOrEmpty(xml.Prefix)) {
        rootNamespace = ResolveNamespace(rootName, rootNamespace);
        key = rootName.Code + rootNamespace.Code;
        if (!rootTags.TryGetValue(key, out tag)) {
          Close();
          return null;
        }
      }

      Close();

      return tag;
    }
  }
  
  /// <summary>
  /// Thrown by Parse when the first element matches no root definition.
  /// </summary>
  [Serializable]
  internal class XmlParseException : Exception
  {
    public XmlParseException() { }
    public XmlParseException(string message) : base(message) { }
    public XmlParseException(string message, Exception innerException) : base(message, innerException) { }
    protected XmlParseException(
      System.Runtime.Serialization.SerializationInfo info,
      System.Runtime.Serialization.StreamingContext context)
      : base(info, context) { }
  }

  /// <summary>
  /// Leaf node for character data; it writes only its text, which XmlWriter escapes, and never its
  /// attributes or children.
  /// </summary>
  internal class XmlTextNode : XmlElementNode {
    internal readonly string text;
    internal readonly bool isWhitespace;

    public XmlTextNode(ElementDefinition name, IXmlNode parent, ParseContext parseContext, string text, bool isWhitespace) : base(name, parent, parseContext) {
      this.text = text;
      this.isWhitespace = isWhitespace;
    }

    public override void WriteTo(XmlWriter xml, IDictionary<string, string> prefixes) {
      xml.WriteString(text);
    }

    public override string ToString() {
      return(isWhitespace?"#wsp":string.Format("#Text: {0}",text));
    }
  }

  /// <summary>
  /// Shared state for one parse, returned to callers afterwards; it implements IXmlLineInfo by
  /// forwarding to the reader's line info while that is attached.
  /// </summary>
  internal class ParseContext : IXmlLineInfo {
    protected IXmlNode rootNode;
    
    private readonly Log log;
    
    private InputSource source;
    
    private StyleSheet textState;

    internal int nestingLevel;
    private IXmlLineInfo lineInfo;
    private object userData;
    

    /// <summary>
    /// Initialised empty for every context; nothing in these classes adds to it.
    /// </summary>
    internal Dictionary<string, IXmlNode> nodesByName 
      = new Dictionary<string, IXmlNode>();
    
    private ChainedDictionary<NodeKind, object> extensions
      = new ChainedDictionary<NodeKind, object>();

    public ParseContext(InputSource source, Log log, IXmlLineInfo lineInfo) {
      this.log = log;
      this.source = source;
      this.lineInfo = lineInfo;
    }


 
    public object UserData {
      get { return userData; }
      set { userData = value; }
    }
    public StyleSheet TextState {
      get { return textState; }
      set { textState = value; }
    }

    public InputSource Source {
      get { return source; }
      internal set { source = value; }
    }
    public IXmlNode RootNode {
      get { return rootNode; }
      internal set { rootNode = value; }
    }
    /// <summary>The element whose start tag the parser read last, the last in document order.</summary>
    public IXmlNode LastElement { get; internal set; }


    public Log Log {
      get { return log; }
    }

    private object userState;
    public object UserState {
      get { return userState; }
      set { userState = value; }
    }
    
    public delegate InputSource SourceResolver(string uri, string mediaType, UriResolver resolver, ParseContext context, IXmlNode node);
    
    private SourceResolver sourceResolver;
    
    /// <summary>
    /// Only the first handler added is kept; later adds and every remove are ignored.
    /// </summary>
    public event SourceResolver SourceResolving {
      add { if (sourceResolver == null) sourceResolver = value; }
      remove { }
    }

    
    /// <summary>
    /// The registered resolver gets the first try; when there is none or it returns null, the
    /// source is created from the URI with this context's source passed in.
    /// </summary>
    public InputSource CreateSource(string uri, string mediaType, UriResolver resolver, IXmlNode node) {
      if (sourceResolver != null) {
        InputSource output;
        if ((output = sourceResolver(uri, mediaType, resolver, this, node)) != null)
          return output;
      }
      return InputSource.Create(uri, mediaType, Source, null, resolver);
    }

    public Dictionary<string, IXmlNode> NodesByName {
      get { return nodesByName; }
    }
    public ChainedDictionary<NodeKind, object> Extensions {
      get { return extensions; }
    }

    #region Члены IXmlLineInfo
    public bool HasLineInfo() {
      if (lineInfo != null) return true;
      return false;
    }

    /// <summary>
    /// Throws rather than returning a placeholder once line info is absent, which after Parse
    /// returns is always the case.
    /// </summary>
    public int LineNumber {
      get {
        if (lineInfo != null) return lineInfo.LineNumber;
        throw new InvalidOperationException("XmlTree.LineNumber has no sense.");
      }
    }

    public int LinePosition {
      get {
        if (lineInfo != null) return lineInfo.LinePosition;
        throw new InvalidOperationException("XmlTree.LinePosition has no sense.");
      }
    }

    public IXmlLineInfo LineInfo {
      get {
        return lineInfo;
      }
      set {
        lineInfo = value;
      }
    }
    #endregion
  }
}
