/*
 * Turns an HTML byte stream into a node tree built from ElementDefinition objects, and copes with
 * the missing and misplaced tags common in HTML. HtmlStreamReader decodes the bytes one char at a
 * time, ReadChar tracks line and position and resolves entities, and ReadStartTag, ReadEndTag and
 * the other helpers fill tagBuffer and textBuffer. Read turns that input into one node per call,
 * using a stack of open elements, pendingState and autoOpenState to imply end tags, open the
 * auto-open elements and replay tags that did not fit. ReadElement pulls nodes from Read
 * recursively to create the tree, and hands some elements to ReadStyle, ReadLink, ReadMeta and
 * SkipScript, which feed CSS into a shared style sheet or swap the stream decoder. Callers run
 * CreateTree and then Parse, which resets all reader state, stores a clone of the collected style
 * sheet in the context and detaches it; content the parser drops is recorded in Positions.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using Dalronia.Xml.Css;
using Dalronia.IO;
using Dalronia.Publisher.Logs;

namespace Dalronia.Xml.Html {
  /// <summary>
  /// Converts html code to xml code.
  /// </summary>
  internal class HtmlParser : IXmlLineInfo {

    /// <summary>
    /// Context of the document being built; CreateTree sets it and Parse sets it back to null at
    /// the end, so ReadElement and the Read helpers only work in between.
    /// </summary>
    private ParseContext context;
    /// <summary>
    /// Holds the single root definition keyed by its HashKey; ReadFirstElement finds the first
    /// start tag here only when the sum of its name and namespace codes equals that key.
    /// </summary>
    private readonly Dalronia.Collections.ChainedDictionary<int, ElementDefinition> rootElements;
    private readonly Dalronia.Collections.TagTable tags;
    /// <summary>
    /// Set by CreateTree to this parser and passed to every created node and attribute parse, so
    /// they see the line and position of the char last read.
    /// </summary>
    private IXmlLineInfo lineInfo;
    /// <summary>
    /// Every text check goes through this tag: an element accepts text only when
    /// FindChild(pcdataTag, null) finds a child definition for it.
    /// </summary>
    private readonly Tag pcdataTag;
    private Log log;
    /// <summary>
    /// Line and position of each node Read drops or ignores, such as unknown tags, stray end tags
    /// and text where no text child is allowed; cleared at the start of Parse.
    /// </summary>
    private readonly List<NodePosition> positions;
    /// <summary>
    /// Collects the CSS from ReadStyle, ReadLink and ParseString; Parse stores a clone in the
    /// context and then clears it.
    /// </summary>
    private readonly StyleSheet styleSheet = new StyleSheet();
    private readonly CssParser cssParser;

    /// <summary>
    /// Default namespace set by an unprefixed xmlns attribute; each OpenElement saves it and
    /// closing a child restores the parent's value.
    /// </summary>
    private Tag defaultNamespace;
    private HtmlStreamReader reader;
    /// <summary>
    /// Raw text of the entity last read by ReadEntity, without the leading '&amp;'; ReadText and
    /// attribute values copy it back when the entity stays unresolved.
    /// </summary>
    private readonly StringBuilder entityBuffer;
    /// <summary>
    /// Holds the current tag's lowercased name, attribute names and values; the offsets in NameSpan
    /// and AttributeSpan point into it, so it must stay unchanged until the attributes have been
    /// consumed.
    /// </summary>
    private readonly StringBuilder tagBuffer;
    /// <summary>
    /// One slice reused by AttributeValue for every attribute.
    /// </summary>
    private readonly NumberReader.BuilderSlice attributeValue;
    /// <summary>
    /// Text of the current Text, CDATA or whitespace node, returned by TextContent.
    /// </summary>
    private readonly StringBuilder textBuffer;
    /// <summary>
    /// True when the current element has no content, either written with "/&gt;" or having a code
    /// in emptyElements; such elements are never pushed on openElements.
    /// </summary>
    private bool isEmptyElement;

    /// <summary>
    /// Elements whose end is still expected, each with the namespace scope in force inside it; the
    /// top is the parent of the next node.
    /// </summary>
    private readonly Stack<OpenElement> openElements;
    /// <summary>
    /// Index into attributes of the attribute being read, or -1 before MoveToFirstAttribute and
    /// after the last attribute.
    /// </summary>
    private int attributeIndex;
    /// <summary>
    /// Spans of the attributes of the start tag just read; Read clears them before every node.
    /// </summary>
    private readonly List<AttributeSpan> attributes;

    private Dictionary<string, char> entities;
    /// <summary>
    /// The char last read; '\0' marks end of input and also a failed entity.
    /// </summary>
    private char currentChar = '\0';
    /// <summary>
    /// True when the last ReadChar call turned an entity into currentChar, so Read treats a
    /// resolved '&lt;' as text rather than a tag start.
    /// </summary>
    private bool entityResolved;
    /// <summary>
    /// Chars read on the current line; reset to 1 by a '\n' and to 0 by Parse.
    /// </summary>
    private int linePosition;
    /// <summary>
    /// Set when a tag with one of the codes ReadElement hands to ReadStyle or SkipScript could not
    /// be placed; the next text node is then replaced by "&lt;...&gt;".
    /// </summary>
    private bool bypassInvalidText;
    /// <summary>
    /// True while every char of the text node being read is whitespace; passed to
    /// CreateNamedInstance.
    /// </summary>
    private bool isWhitespaceText;
    /// <summary>
    /// Kind of node Read produced last; once it is EndOfDocument every later Read call returns
    /// false.
    /// </summary>
    private NodeKind nodeKind;

    /// <summary>
    /// Definition of the element the parser is inside, or, right after a start tag, the definition
    /// just entered; FindChild on it decides which tags and text are allowed.
    /// </summary>
    private ElementDefinition currentElement;
    /// <summary>
    /// Line of the char last read, starting at 1; ReadChar increments it on each '\n'.
    /// </summary>
    private int lineNumber = 1;
    /// <summary>
    /// Namespace of the tag last read; kept across calls so pendingState can replay the same tag
    /// against another parent.
    /// </summary>
    private Tag currentNamespace;
    /// <summary>
    /// Name of the tag last read, replayed together with currentNamespace when pendingState is 1 or
    /// 2.
    /// </summary>
    private Tag currentName;
    /// <summary>
    /// Set when ResolveOptionalEndTag implies the end of an element with code 0x09A3 and cleared by
    /// ReadElement when it enters one; ResolveOptionalEndTag throws if a tag of that code comes
    /// while it is set.
    /// </summary>
    private bool headEndResolved;
    /// <summary>
    /// Same as headEndResolved, for the code 0x03A1.
    /// </summary>
    private bool ddEndResolved;
    /// <summary>
    /// Prefix to namespace map in force; UpdateNamespaces copies it before any change, so the maps
    /// saved in openElements keep their own scope.
    /// </summary>
    private Dictionary<string, Tag> namespaces;
    /// <summary>
    /// Scratch space for the fixed headers checked by ReadCData and ReadDoctype.
    /// </summary>
    private readonly StringBuilder headerBuffer;
    /// <summary>
    /// Finds "charset=" anywhere in a value and captures the name after it; for "text/html;
    /// charset=utf-8" group 1 is "utf-8".
    /// </summary>
    private readonly Regex charsetRegex = new Regex(@"[\w\s]*charset\s*=\s*(?<1>[\w-]*)", RegexOptions.Compiled | RegexOptions.IgnoreCase);
    /// <summary>
    /// Sorted codes of elements without content; Contains does a binary search, so this array and
    /// the three below must stay ascending, which the constructor checks.
    /// </summary>
    private readonly int[] emptyElements;
    /// <summary>
    /// Codes of elements whose end may be implied; ResolveOptionalEndTag has a case for each code
    /// listed here.
    /// </summary>
    private readonly int[] optionalEndTagElements;
    /// <summary>
    /// Codes whose start tag closes an open element with code 0x0F22.
    /// </summary>
    private readonly int[] blockElements;
    /// <summary>
    /// FindAutoCloseDepth may look past an open element only when its HashKey is listed here.
    /// </summary>
    private readonly int[] strictElements;
    /// <summary>
    /// Progress of the auto-open chain: 1 after the root, 2 after autoOpenElements[1] was opened, 3
    /// after autoOpenElements[2]; ReadElement also sets 2 and 3 when it enters the elements with
    /// codes 0x09A3 and 0x0200.
    /// </summary>
    private int autoOpenState;
    /// <summary>
    /// True between MoveToFirstAttribute and the end of the attributes; makes LocalName and
    /// NamespaceURI describe the attribute instead of the element.
    /// </summary>
    private bool onAttribute;
    /// <summary>
    /// Work left by the previous Read call: 1 replays the start tag in currentName against the new
    /// currentElement, 2 replays the end tag, 3 continues text handling after an implied close; 0
    /// means read new input.
    /// </summary>
    private int pendingState;
    /// <summary>
    /// Three definitions placed by their GetHashCode: slot 0 is the fallback root, and slots 1 and
    /// 2 are opened in turn when a tag fits nowhere below the root.
    /// </summary>
    private readonly ElementDefinition[] autoOpenElements;
    /// <summary>
    /// Line and position where the node now being read starts; added to positions when that node is
    /// dropped.
    /// </summary>
    private NodePosition currentPosition;
    /// <summary>
    /// Set by Read when a start tag belongs to an ancestor above strict elements; ReadElement
    /// climbs that many parents before creating the node and then resets it.
    /// </summary>
    private int autoCloseDepth;

    /// <param name="htmlRoot"></param>
    /// <param name="tags"></param>
    /// <param name="autoOpenElements"></param>
    /// <param name="cssAttributes"></param>
    public HtmlParser(ElementDefinition htmlRoot, Dalronia.Collections.TagTable tags, IEnumerable<ElementDefinition> autoOpenElements, Dalronia.Collections.ChainedDictionary<int, AttributeDefinition> cssAttributes) {
      onAttribute = false;
      pendingState = 0;
      linePosition = 0;
      if (htmlRoot == null) {
        throw new ArgumentNullException("htmlRoot");
      }
      if (tags == null) {
        throw new ArgumentNullException("tags");
      }
      if (autoOpenElements == null) {
        throw new ArgumentNullException("autoOpenElements");
      }

      // The root definition is the only entry, keyed by its HashKey.
      rootElements = new Dalronia.Collections.ChainedDictionary<int, ElementDefinition>() { { htmlRoot.HashKey, htmlRoot } };
      this.tags = tags;
      pcdataTag = tags["zzz-pcdata"];

      // Each definition goes to the slot that matches its GetHashCode; any other hash throws
      // ArgumentException, and a slot not supplied stays null.
      this.autoOpenElements = new ElementDefinition[3];
      foreach (ElementDefinition a in autoOpenElements) {
        int b = a.GetHashCode();
        switch (b) {
        case 2467:
          this.autoOpenElements[1] = a;
          break;
        case 512:
          this.autoOpenElements[2] = a;
          break;
        case 2579:
          this.autoOpenElements[0] = a;
          break;
        default:
          throw new ArgumentException("autoOpenElements");
        }
      }

      attributes = new List<HtmlParser.AttributeSpan>();
      InitEntities();
      openElements = new Stack<OpenElement>();
      textBuffer = new StringBuilder();
      tagBuffer = new StringBuilder();
      attributeValue = new NumberReader.BuilderSlice();
      entityBuffer = new StringBuilder();
      namespaces = new Dictionary<string, Tag>();
      headerBuffer = new StringBuilder();
      positions = new List<NodePosition>();

      // These codes are compared with Tag.Code values by Contains in Read and
      // ResolveOptionalEndTag.
      emptyElements = new int[] {
        0x0101,
        0x0191,
        0x0197,
        0x0273,
        0x039C,
        0x06F0,
        0x08E8,
        0x0A00,
        0x0A6A,
        0x0AAC,
        0x0AF1,
        0x0C07,
        0x0D30,
        0x0F6B,
      };

      // Contains gives wrong answers on an unsorted array, so a misordered list fails here, at
      // construction, rather than during parsing.
      if (!IsAscending(emptyElements)) {
        throw new XmlParseException("Error while verifying mono growth of emptyElements array.");
      }


      optionalEndTagElements = new int[] {
        0x0200,
        0x03A1,
        0x056D,
        0x06B7,
        0x09A3,
        0x0A13,
        0x0BCE,
        0x0EF1,
        0x0F22,
        0x153B,
        0x1546,
        0x15A5,
        0x15A8,
        0x15A9,
        0x1601,
      };
      if (!IsAscending(optionalEndTagElements)) {
        throw new XmlParseException("Error while verifying mono growth of optionalEndTagElements array.");
      }


      blockElements = new int[] {
        0x003B,
        0x01F8,
        0x0308,
        0x05FE,
        0x0639,
        0x0643,
        0x07DF,
        0x08CC,
        0x0978,
        0x0979,
        0x097A,
        0x097B,
        0x097C,
        0x097D,
        0x0A00,
        0x0AF1,
        0x0D25,
        0x0E05,
        0x0E1F,
        0x0E9E,
        0x0F22,
        0x1002,
        0x14BE,
        0x1657,
      };
      if (!IsAscending(blockElements)) {
        throw new XmlParseException("Error while verifying mono growth of blockElements array.");
      }


      // Unlike the other arrays, these codes are matched against ElementDefinition.HashKey by
      // FindAutoCloseDepth.
      strictElements = new int[] {
        0x0643,
        0x0E9E,
        0x14BE,
        0x153B,
        0x15A5,
        0x15A9,
        0x1601,
        0x1657,
      };
      if (!IsAscending(strictElements)) {
        throw new XmlParseException("Error while verifying mono growth of strictElements array.");
      }

      // A null cssAttributes makes the constructor throw before cssParser is created.
      if (cssAttributes == null) {
        throw new ArgumentNullException("dictCssTagA");
      }

      // The CSS parser shares the tag table used for HTML names.
      cssParser = new CssParser(tags, cssAttributes);
    }

    // Check ascending of array.
    private static bool IsAscending(int[] values) {
      // Returns false at the first pair that decreases; equal neighbours pass, and arrays of zero
      // or one entry count as ascending. Example: {1, 3, 2} fails at index 2.
      for (int i = 1; i < values.Length; i++) {
        if (values[i - 1] > values[i]) {
          return false;
        }
      }
      return true;
    }
    #region Tag processing methods
    /// <summary>
    /// Builds the node for elementName under parentNode, applies its attributes, then pulls nodes
    /// from Read and recurses into child elements until the element ends. The precondition is that
    /// Read has just reported this element as the current Element node. Returns the result of the
    /// last Read, so true while input remains and false once Read reports none; the caller's loop
    /// carries on with the node already read.
    /// </summary>
    private bool ReadElement(ElementDefinition elementName, IXmlNode parentNode) {
      //Found auto opened element -> reset to parent element
      if (autoCloseDepth > 0) {
        // Climbs autoCloseDepth parents so the node attaches to the ancestor FindAutoCloseDepth
        // found; a depth of 2 attaches it to the grandparent.
        for (int i = autoCloseDepth; i > 0; i--) {
          parentNode = parentNode.Parent;
        }
      }

      //Create new tag
      IXmlNode newTag;

      if (autoCloseDepth > 0) {
        // Reset before creating the node so later children attach normally.
        autoCloseDepth = 0;
        if (parentNode.Children3.Count == 0) {
          newTag = elementName.CreateInstance(parentNode, lineInfo, context);
        } else {
          // The ancestor's last child is taken out of Children3 while the new node is created and
          // is then appended back at the end.
          IXmlNode tmpTag = parentNode.Children3[parentNode.Children3.Count - 1];
          parentNode.Children3.RemoveAt(parentNode.Children3.Count - 1);
          newTag = elementName.CreateInstance(parentNode, lineInfo, context);
          parentNode.Children3.Add(tmpTag);
        }
      } else {
        newTag = elementName.CreateInstance(parentNode, lineInfo, context);
      }

      // The first node created becomes the document root.
      if (context.RootNode == null) { context.RootNode = newTag; }

      // Attributes are read before any further Read call, because Read clears tagBuffer and the
      // spans. MoveToFirstAttribute returns false while pendingState is set, so an auto-opened
      // element gets no attributes; they stay with the tag being replayed.
      if (MoveToFirstAttribute()) {
        do {
          // Attributes with no definition on this element are ignored.
          AttributeDefinition attr = elementName.FindAttribute(LocalName, NamespaceURI);
          if (attr != null) {
            attr.Parse(AttributeValue, newTag, lineInfo, context);
          }
        } while (MoveToNextAttribute());
      }

      // An empty element has no content or end tag, so only the following node is read.
      if (!IsEmptyElement) {
        bool ok = Read();
        while (ok) {
          switch (NodeType) {
          case NodeKind.Element:
            // currentElement has already moved to the child's definition, which is why it, not
            // elementName, is dispatched.
            ElementDefinition eName = currentElement;
            if (eName != null) {
              // Dispatch is on the local name code only; each branch reads on to the node after
              // the child, so the loop continues without another Read.
              switch (eName.LocalName.Code) {
              case 0x1453:
                ok = ReadStyle(eName, newTag);
                continue;
              case 0x1208:
                // SkipScript consumes input through the closing sequence and reports EndElement,
                // so Read then moves past it; running into end of input throws.
                if (!SkipScript()) {
                  throw new XmlParseException("Unexpected end of html file.");
                }
                ok = Read();
                continue;
              case 0x09A3:
                // Entering an element with this code sets autoOpenState to 2, so a later tag that
                // fits nowhere makes Read open autoOpenElements[2]; headEndResolved is cleared for
                // the new element.
                autoOpenState = 0x002;
                headEndResolved = false;
                ok = ReadElement(eName, newTag);
                continue;
              case 0x0200:
                // Setting 3 ends the auto-open chain: a later tag that fits nowhere below the root
                // ends the document.
                autoOpenState = 0x003;
                ok = ReadElement(eName, newTag);
                continue;
              case 0x03A1:
                // Cleared so ResolveOptionalEndTag can imply this new element's end once.
                ddEndResolved = false;
                ok = ReadElement(eName, newTag);
                continue;
              case 0x0D30:
                ok = ReadMeta(eName, newTag);
                continue;
              case 0x0C07:
                ok = ReadLink(eName, newTag);
                continue;
              default:
                ok = ReadElement(eName, newTag);
                continue;
              }
            }
            // Skip unknown element.
            if (!IsEmptyElement) { Skip(); }
            ok = Read();
            break;
          case NodeKind.EndElement:
            // The end of this element; reading past it hands the next node to the parent's loop.
            return Read();
          case NodeKind.Text:
          case NodeKind.CDATA:
            // Text is kept only where the definition has a text child; otherwise it is dropped
            // here without being recorded.
            ElementDefinition textElement = currentElement.FindChild(pcdataTag, null);
            if (textElement != null) {
              textElement.CreateNamedInstance(TextContent, isWhitespaceText, newTag, lineInfo, context);
            }
            ok = Read();
            break;
          case NodeKind.SignificantWhitespace:
            textElement = currentElement.FindChild(pcdataTag, null);
            if (textElement != null) {
              // Whitespace nodes hold only line breaks and are always created as whitespace text.
              textElement.CreateNamedInstance(TextContent, true, newTag, lineInfo, context);
            }
            ok = Read();
            break;
          case NodeKind.EndOfDocument:
            // Each level up sees EndOfDocument again and returns true as well, unwinding the
            // recursion.
            return true;
          default:
            ok = Read();
            break;
          }
        }
      } else {
        return Read();
      }

      // Reached when Read returns false, that is at end of input.
      return false;
    }

    /// <summary>
    /// Creates the node and parses each text or CDATA child as CSS into the shared style sheet with
    /// PrintFlags.All; child elements are logged as warnings and skipped, and the method returns
    /// the result of the Read after the end tag.
    /// </summary>
    private bool ReadStyle(ElementDefinition elementName, IXmlNode parentNode) {
      IXmlNode styleTag = elementName.CreateInstance(parentNode, lineInfo, context);

      if (!IsEmptyElement) {
        bool ok = Read();
        while (ok) {
          switch (NodeType) {
          case NodeKind.Element:
            // Line details are added only when lineInfo has them, which CreateTree arranges by
            // setting it to this parser.
            if (lineInfo != null && lineInfo.HasLineInfo()) {
              log.Warning(styleTag.UnknownAttribute,
                          "Unknown child",
                          String.Format("{0} in {1} at line {2} pos {3}", LocalName,
                                                                          elementName,
                                                                          lineInfo.LineNumber,
                                                                          lineInfo.LinePosition));
            } else {
              log.Warning(styleTag.UnknownAttribute,
                          "Unknown child",
                          String.Format("{0} in {1}", LocalName, elementName));

            }
            Skip(); // Skip unknown element
            ok = Read();
            break;
          case NodeKind.EndElement:
            return Read();
          case NodeKind.Text:
          case NodeKind.CDATA:
            cssParser.Parse(styleSheet, TextContent, context, PrintFlags.All);
            ok = Read();
            break;
          default:
            ok = Read();
            break;
          }
        }
      } else {
        return Read();
      }
      return false;
    }

    /// <summary>
    /// Creates the node, applies its attributes and keeps four values, chosen by the GetHashCode of
    /// their definitions. When relValue is "stylesheet" or typeValue is "text/css", hrefValue is
    /// loaded through InputSource and parsed as CSS for the media in mediaValue. Only the start tag
    /// is handled; Read then moves to the next node.
    /// </summary>
    private bool ReadLink(ElementDefinition elementName, IXmlNode parentNode) {
      IXmlNode linkTag = elementName.CreateInstance(parentNode, lineInfo, context);
      string relValue = String.Empty, typeValue = String.Empty, hrefValue = String.Empty, mediaValue = String.Empty;
      if (MoveToFirstAttribute()) {
        do {
          AttributeDefinition attrObj = elementName.FindAttribute(LocalName, NamespaceURI);
          if (attrObj != null) {
            attrObj.Parse(AttributeValue, linkTag, lineInfo, context);
            switch (attrObj.GetHashCode()) {
            case 0x1109:
              // relValue, typeValue and mediaValue are lowercased before the comparisons below;
              // hrefValue keeps its case.
              relValue = AttributeValue.ToLowerCase();
              break;
            case 0x163F:
              typeValue = AttributeValue.ToLowerCase();
              break;
            case 0x0A03:
              hrefValue = AttributeValue.ToString();
              break;
            case 0x0D14:
              mediaValue = AttributeValue.ToLowerCase();
              break;
            }
          }
        } while (MoveToNextAttribute());
      }

      // The comparisons are exact after lowercasing: "StyleSheet" matches, "alternate stylesheet"
      // does not.
      if (relValue == "stylesheet" || typeValue == "text/css") {
        InputSource externalCSSStorage = null;
        bool ambiguousRedirectError = false;

        try {
          // The stylesheet is resolved against context.Source; a failure here is caught, so it is
          // logged and parsing goes on.
          externalCSSStorage = InputSource.Create(hrefValue, typeValue, context.Source, String.Empty, context.Source.Owner);
        } catch (System.Exception ex) {
          // A failure whose message contains "(300) Ambiguous Redirect" is retried once with
          // ".css" appended, so "theme" becomes "theme.css"; a second failure is only logged.
          if (ex.Message.Contains(@"(300) Ambiguous Redirect") && !hrefValue.EndsWith(".css")) {
            ambiguousRedirectError = true;
            hrefValue += ".css";
          } else {
            context.Log.Warning(APLogWarningType.Unknown, ex.Message, hrefValue);
          }
        }

        if (ambiguousRedirectError) {
          try {
            externalCSSStorage = InputSource.Create(hrefValue, typeValue, context.Source, String.Empty, context.Source.Owner);
          } catch (System.Exception ex) {
            context.Log.Warning(APLogWarningType.Unknown, ex.Message, hrefValue);
          }
        }

        if (externalCSSStorage != null) {
          // The media value selects the flags the external rules are parsed with.
          PrintFlags parseMode = cssParser.ParseMediaTypes((NumberReader)mediaValue);
          cssParser.Parse(styleSheet, externalCSSStorage, context, parseMode);
        }
      }

      return Read();
    }

    /// <summary>
    /// Applies the attributes and, when the definition with hash 0x0A17 has the value
    /// "content-type" and the one with hash 0x043A is not empty, switches the stream decoder to the
    /// charset named in that value. Chars already decoded keep the old encoding.
    /// </summary>
    private bool ReadMeta(ElementDefinition elementName, IXmlNode parentNode) {
      IXmlNode metaTag = elementName.CreateInstance(parentNode, lineInfo, context);


      String httpEquivValue = String.Empty, charsetValue = String.Empty;

      if (MoveToFirstAttribute()) {

        do {
          AttributeDefinition attr = elementName.FindAttribute(LocalName, NamespaceURI);
          if (attr != null) {
            attr.Parse(AttributeValue, metaTag, lineInfo, context);
            switch (attr.GetHashCode()) {
            case 0x043A:
              charsetValue = AttributeValue.ToLowerCase();
              break;
            case 0x0A17:
              if (AttributeValue.ToLowerCase() == "content-type") { httpEquivValue = "content-type"; }
              break;
            }
          }
        } while (MoveToNextAttribute());
      }

      if (httpEquivValue != string.Empty && charsetValue != string.Empty) {
        String encodingName = String.Empty;
        
        // Encoding.GetEncoding throws ArgumentException for a name it does not know, and ReadMeta
        // does not catch it.
        Match charsetMatch = charsetRegex.Match(charsetValue);
        if (charsetMatch.Success) { encodingName = charsetMatch.Groups[1].ToString().ToLower(); }
        // Every byte read after this point goes through the new decoder.
        if (encodingName != String.Empty) { reader.Decoder = Encoding.GetEncoding(encodingName).GetDecoder(); }
      }

      return Read();
    }

    // Read all content of script.
    // If found eof before end of script -> return false
    private bool SkipScript() {
      // state counts matched chars of "</script>": 1 after '<', 2 after '/', 3 to 8 after each
      // letter, matched without case; a mismatch resets it to 0.
      int state = 0;
      bool cond = true;

      while (cond) {
        if (ReadChar(false) == CharKind.EndOfInput) {
          break;
        }

        // Checked before the switch so a '<' restarts the match from any state; "</scr</script>"
        // therefore ends at the second closing sequence.
        if (currentChar == '<') {
          state = 1;
          continue;
        }

        switch (state) {
        case 1:
          if (currentChar == '/') {
            state++;
          } else {
            state = 0;
          }
          break;
        case 2:
          if (currentChar == 's' || currentChar == 'S') {
            state++;
          } else {
            state = 0;
          }
          break;
        case 3:
          if (currentChar == 'c' || currentChar == 'C') {
            state++;
          } else {
            state = 0;
          }
          break;
        case 4:
          if (currentChar == 'r' || currentChar == 'R') {
            state++;
          } else {
            state = 0;
          }
          break;
        case 5:
          if (currentChar == 'i' || currentChar == 'I') {
            state++;
          } else {
            state = 0;
          }
          break;
        case 6:
          if (currentChar == 'p' || currentChar == 'P') {
            state++;
          } else {
            state = 0;
          }
          break;
        case 7:
          if (currentChar == 't' || currentChar == 'T') {
            state++;
          } else {
            state = 0;
          }
          break;
        case 8:
          if (currentChar == '>') {
            cond = false;
          } else {
            state = 0;
          }
          break;
        }
      }

      // Without a full match the caller treats the content as running to the end of the file.
      if (state != 8) {
        return false;
      }

      // Pops the entry Read pushed when it entered this element and restores the parent's scope,
      // leaving Read as if it had just read the end tag.
      openElements.Pop();
      OpenElement except = openElements.Peek();

      currentElement = except.Name;
      namespaces = except.Namespaces;
      defaultNamespace = except.DefaultNamespace;
      nodeKind = NodeKind.EndElement;

      return true;
    }
    #endregion

    /// <summary>
    /// Maps each named character reference to one char. Keys are case-sensitive, and ReadEntity
    /// looks a name up only when ';' follows it. 307 is just the dictionary's initial capacity.
    /// </summary>
    private void InitEntities() {
      entities = new Dictionary<string, char>(307);
      entities["nbsp"] = (char)0x00A0;
      entities["iexcl"] = (char)0x00A1;
      entities["cent"] = (char)0x00A2;
      entities["pound"] = (char)0x00A3;
      entities["curren"] = (char)0x00A4;
      entities["yen"] = (char)0x00A5;
      entities["brvbar"] = (char)0x00A6;
      entities["sect"] = (char)0x00A7;
      entities["uml"] = (char)0x00A8;
      entities["copy"] = (char)0x00A9;
      entities["ordf"] = (char)0x00AA;
      entities["laquo"] = (char)0x00AB;
      entities["not"] = (char)0x00AC;
      entities["shy"] = (char)0x00AD;
      entities["reg"] = (char)0x00AE;
      entities["macr"] = (char)0x00AF;
      entities["deg"] = (char)0x00B0;
      entities["plusmn"] = (char)0x00B1;
      entities["sup2"] = (char)0x00B2;
      entities["sup3"] = (char)0x00B3;
      entities["acute"] = (char)0x00B4;
      entities["micro"] = (char)0x00B5;
      entities["para"] = (char)0x00B6;
      entities["middot"] = (char)0x00B7;
      entities["cedil"] = (char)0x00B8;
      entities["sup1"] = (char)0x00B9;
      entities["ordm"] = (char)0x00BA;
      entities["raquo"] = (char)0x00BB;
      entities["frac14"] = (char)0x00BC;
      entities["frac12"] = (char)0x00BD;
      entities["frac34"] = (char)0x00BE;
      entities["iquest"] = (char)0x00BF;
      entities["Agrave"] = (char)0x00C0;
      entities["Aacute"] = (char)0x00C1;
      entities["Acirc"] = (char)0x00C2;
      entities["Atilde"] = (char)0x00C3;
      entities["Auml"] = (char)0x00C4;
      entities["Aring"] = (char)0x00C5;
      entities["AElig"] = (char)0x00C6;
      entities["Ccedil"] = (char)0x00C7;
      entities["Egrave"] = (char)0x00C8;
      entities["Eacute"] = (char)0x00C9;
      entities["Ecirc"] = (char)0x00CA;
      entities["Euml"] = (char)0x00CB;
      entities["Igrave"] = (char)0x00CC;
      entities["Iacute"] = (char)0x00CD;
      entities["Icirc"] = (char)0x00CE;
      entities["Iuml"] = (char)0x00CF;
      entities["ETH"] = (char)0x00D0;
      entities["Ntilde"] = (char)0x00D1;
      entities["Ograve"] = (char)0x00D2;
      entities["Oacute"] = (char)0x00D3;
      entities["Ocirc"] = (char)0x00D4;
      entities["Otilde"] = (char)0x00D5;
      entities["Ouml"] = (char)0x00D6;
      entities["times"] = (char)0x00D7;
      entities["Oslash"] = (char)0x00D8;
      entities["Ugrave"] = (char)0x00D9;
      entities["Uacute"] = (char)0x00DA;
      entities["Ucirc"] = (char)0x00DB;
      entities["Uuml"] = (char)0x00DC;
      entities["Yacute"] = (char)0x00DD;
      entities["THORN"] = (char)0x00DE;
      entities["szlig"] = (char)0x00DF;
      entities["agrave"] = (char)0x00E0;
      entities["aacute"] = (char)0x00E1;
      entities["acirc"] = (char)0x00E2;
      entities["atilde"] = (char)0x00E3;
      entities["auml"] = (char)0x00E4;
      entities["aring"] = (char)0x00E5;
      entities["aelig"] = (char)0x00E6;
      entities["ccedil"] = (char)0x00E7;
      entities["egrave"] = (char)0x00E8;
      entities["eacute"] = (char)0x00E9;
      entities["ecirc"] = (char)0x00EA;
      entities["euml"] = (char)0x00EB;
      entities["igrave"] = (char)0x00EC;
      entities["iacute"] = (char)0x00ED;
      entities["icirc"] = (char)0x00EE;
      entities["iuml"] = (char)0x00EF;
      entities["eth"] = (char)0x00F0;
      entities["ntilde"] = (char)0x00F1;
      entities["ograve"] = (char)0x00F2;
      entities["oacute"] = (char)0x00F3;
      entities["ocirc"] = (char)0x00F4;
      entities["otilde"] = (char)0x00F5;
      entities["ouml"] = (char)0x00F6;
      entities["divide"] = (char)0x00F7;
      entities["oslash"] = (char)0x00F8;
      entities["ugrave"] = (char)0x00F9;
      entities["uacute"] = (char)0x00FA;
      entities["ucirc"] = (char)0x00FB;
      entities["uuml"] = (char)0x00FC;
      entities["yacute"] = (char)0x00FD;
      entities["thorn"] = (char)0x00FE;
      entities["yuml"] = (char)0x00FF;
      entities["fnof"] = (char)0x0192;
      entities["Alpha"] = (char)0x0391;
      entities["Beta"] = (char)0x0392;
      entities["Gamma"] = (char)0x0393;
      entities["Delta"] = (char)0x0394;
      entities["Epsilon"] = (char)0x0395;
      entities["Zeta"] = (char)0x0396;
      entities["Eta"] = (char)0x0397;
      entities["Theta"] = (char)0x0398;
      entities["Iota"] = (char)0x0399;
      entities["Kappa"] = (char)0x039A;
      entities["Lambda"] = (char)0x039B;
      entities["Mu"] = (char)0x039C;
      entities["Nu"] = (char)0x039D;
      entities["Xi"] = (char)0x039E;
      entities["Omicron"] = (char)0x039F;
      entities["Pi"] = (char)0x03A0;
      entities["Rho"] = (char)0x03A1;
      entities["Sigma"] = (char)0x03A3;
      entities["Tau"] = (char)0x03A4;
      entities["Upsilon"] = (char)0x03A5;
      entities["Phi"] = (char)0x03A6;
      entities["Chi"] = (char)0x03A7;
      entities["Psi"] = (char)0x03A8;
      entities["Omega"] = (char)0x03A9;
      entities["alpha"] = (char)0x03B1;
      entities["beta"] = (char)0x03B2;
      entities["gamma"] = (char)0x03B3;
      entities["delta"] = (char)0x03B4;
      entities["epsilon"] = (char)0x03B5;
      entities["zeta"] = (char)0x03B6;
      entities["eta"] = (char)0x03B7;
      entities["theta"] = (char)0x03B8;
      entities["iota"] = (char)0x03B9;
      entities["kappa"] = (char)0x03BA;
      entities["lambda"] = (char)0x03BB;
      entities["mu"] = (char)0x03BC;
      entities["nu"] = (char)0x03BD;
      entities["xi"] = (char)0x03BE;
      entities["omicron"] = (char)0x03BF;
      entities["pi"] = (char)0x03C0;
      entities["rho"] = (char)0x03C1;
      entities["sigmaf"] = (char)0x03C2;
      entities["sigma"] = (char)0x03C3;
      entities["tau"] = (char)0x03C4;
      entities["upsilon"] = (char)0x03C5;
      entities["phi"] = (char)0x03C6;
      entities["chi"] = (char)0x03C7;
      entities["psi"] = (char)0x03C8;
      entities["omega"] = (char)0x03C9;
      entities["thetasym"] = (char)0x03D1;
      entities["upsih"] = (char)0x03D2;
      entities["piv"] = (char)0x03D6;
      entities["bull"] = (char)0x2022;
      entities["hellip"] = (char)0x2026;
      entities["prime"] = (char)0x2032;
      entities["Prime"] = (char)0x2033;
      entities["oline"] = (char)0x203E;
      entities["frasl"] = (char)0x2044;
      entities["weierp"] = (char)0x2118;
      entities["image"] = (char)0x2111;
      entities["real"] = (char)0x211C;
      entities["trade"] = (char)0x2122;
      entities["alefsym"] = (char)0x2135;
      entities["larr"] = (char)0x2190;
      entities["uarr"] = (char)0x2191;
      entities["rarr"] = (char)0x2192;
      entities["darr"] = (char)0x2193;
      entities["harr"] = (char)0x2194;
      entities["crarr"] = (char)0x21B5;
      entities["lArr"] = (char)0x21D0;
      entities["uArr"] = (char)0x21D1;
      entities["rArr"] = (char)0x21D2;
      entities["dArr"] = (char)0x21D3;
      entities["hArr"] = (char)0x21D4;
      entities["forall"] = (char)0x2200;
      entities["part"] = (char)0x2202;
      entities["exist"] = (char)0x2203;
      entities["empty"] = (char)0x2205;
      entities["nabla"] = (char)0x2207;
      entities["isin"] = (char)0x2208;
      entities["notin"] = (char)0x2209;
      entities["ni"] = (char)0x220B;
      entities["prod"] = (char)0x220F;
      entities["sum"] = (char)0x2211;
      entities["minus"] = (char)0x2212;
      entities["lowast"] = (char)0x2217;
      entities["radic"] = (char)0x221A;
      entities["prop"] = (char)0x221D;
      entities["infin"] = (char)0x221E;
      entities["ang"] = (char)0x2220;
      entities["and"] = (char)0x2227;
      entities["or"] = (char)0x2228;
      entities["cap"] = (char)0x2229;
      entities["cup"] = (char)0x222A;
      entities["int"] = (char)0x222B;
      entities["there4"] = (char)0x2234;
      entities["sim"] = (char)0x223C;
      entities["cong"] = (char)0x2245;
      entities["asymp"] = (char)0x2248;
      entities["ne"] = (char)0x2260;
      entities["equiv"] = (char)0x2261;
      entities["le"] = (char)0x2264;
      entities["ge"] = (char)0x2265;
      entities["sub"] = (char)0x2282;
      entities["sup"] = (char)0x2283;
      entities["nsub"] = (char)0x2284;
      entities["sube"] = (char)0x2286;
      entities["supe"] = (char)0x2287;
      entities["oplus"] = (char)0x2295;
      entities["otimes"] = (char)0x2297;
      entities["perp"] = (char)0x22A5;
      entities["sdot"] = (char)0x22C5;
      entities["lceil"] = (char)0x2308;
      entities["rceil"] = (char)0x2309;
      entities["lfloor"] = (char)0x230A;
      entities["rfloor"] = (char)0x230B;
      entities["lang"] = (char)0x2329;
      entities["rang"] = (char)0x232A;
      entities["loz"] = (char)0x25CA;
      entities["spades"] = (char)0x2660;
      entities["clubs"] = (char)0x2663;
      entities["hearts"] = (char)0x2665;
      entities["diams"] = (char)0x2666;
      entities["quot"] = (char)0x0022;
      entities["amp"] = (char)0x0026;
      entities["lt"] = (char)0x003C;
      entities["gt"] = (char)0x003E;
      entities["OElig"] = (char)0x0152;
      entities["oelig"] = (char)0x0153;
      entities["Scaron"] = (char)0x0160;
      entities["scaron"] = (char)0x0161;
      entities["Yuml"] = (char)0x0178;
      entities["circ"] = (char)0x02C6;
      entities["tilde"] = (char)0x02DC;
      entities["ensp"] = (char)0x2002;
      entities["emsp"] = (char)0x2003;
      entities["thinsp"] = (char)0x2009;
      entities["zwnj"] = (char)0x200C;
      entities["zwj"] = (char)0x200D;
      entities["lrm"] = (char)0x200E;
      entities["rlm"] = (char)0x200F;
      entities["ndash"] = (char)0x2013;
      entities["mdash"] = (char)0x2014;
      entities["lsquo"] = (char)0x2018;
      entities["rsquo"] = (char)0x2019;
      entities["sbquo"] = (char)0x201A;
      entities["ldquo"] = (char)0x201C;
      entities["rdquo"] = (char)0x201D;
      entities["bdquo"] = (char)0x201E;
      entities["dagger"] = (char)0x2020;
      entities["Dagger"] = (char)0x2021;
      entities["permil"] = (char)0x2030;
      entities["lsaquo"] = (char)0x2039;
      entities["rsaquo"] = (char)0x203A;
      entities["euro"] = (char)0x20AC;
      entities["percnt"] = (char)0x0025;
    }

    /// <param name="source"></param>
    /// <param name="log"></param>
    /// <returns></returns>
    public ParseContext CreateTree(InputSource source, Log log) {
      // Opens the source stream and creates the context that Parse fills. Returns null when
      // GetStream or the stream reader throws, as it does for a stream shorter than four bytes.
      // Must run before Parse and ParseString.
      if (source == null) {
        throw new ArgumentNullException("source");
      }
      try {
        reader = new HtmlStreamReader(source.GetStream());
      } catch {
        return null;
      }

      // The parser is its own IXmlLineInfo, so nodes and log entries read the position of the char
      // last read.
      lineInfo = this;
      this.log = log;
      context = new ParseContext(source, log, lineInfo);
      return context;
    }

    /// <param name="css"></param>
    public void ParseString(string css) {
      // Uses the context, so it works only between CreateTree and the end of Parse; the rules it
      // adds land in the clone Parse stores in the context.
      cssParser.Parse(styleSheet, css, context, PrintFlags.All);
    }

    /// <summary>
    /// Resets all reader state, finds the first element and builds the whole tree through
    /// ReadElement with a null parent. Throws InvalidOperationException when CreateTree has not
    /// run. Errors before the first element leave RootNode null instead of propagating, while
    /// errors later on propagate.
    /// </summary>
    public void Parse() {
      if (context == null) {
        throw new InvalidOperationException("First create tree.");
      }

      positions.Clear();

      namespaces.Clear();
      // These two prefixes are predefined, so they resolve without any xmlns attribute.
      namespaces.Add("xmlns", tags.LookupTag("http://www.w3.org/2000/xmlns/"));
      namespaces.Add("xml", tags.LookupTag("http://www.w3.org/XML/1998/namespace"));
      pendingState = 0;

      tagBuffer.Remove(0, tagBuffer.Length);
      textBuffer.Remove(0, textBuffer.Length);
      openElements.Clear();
      headerBuffer.Remove(0, headerBuffer.Length);
      // -1 marks that no attribute walk is active.
      attributeIndex = -1;
      attributes.Clear();
      currentElement = null;
      isEmptyElement = false;
      onAttribute = false;
      currentChar = '\0';
      lineNumber = 1;
      linePosition = 0;
   

      currentName = null;
      currentNamespace = null;
      autoOpenState = 0;
      nodeKind = NodeKind.None;
      bypassInvalidText = false;
      autoCloseDepth = 0;

      ElementDefinition firstElement;
      try {
        // Any exception from ReadFirstElement, such as input with no tag or a first tag that
        // cannot be placed, ends parsing with no root.
        firstElement = ReadFirstElement();
      } catch {
        context.RootNode = null;
        return;
      }
      ReadElement(firstElement, null);

      // After the tree is built the collected CSS is copied to the context, the context is
      // detached and the sheet emptied, leaving the parser ready for the next CreateTree.
      context.TextState = styleSheet.Clone();
      context.LineInfo = null;
      context = null;

      log = null;
      styleSheet.Clear();
    }

    public List<NodePosition> Positions {
      get {
        // The same list object is returned each time and Parse clears it, so a caller must copy it
        // before parsing another document.
        return positions;
      }
    }

    private NodeKind NodeType {
      get {
        return nodeKind;
      }
    }

    /// <summary>
    /// Points the shared slice at the current attribute's value in tagBuffer and returns it; every
    /// call re-aims the same object, so a value must be used before the next call. Throws outside
    /// an attribute walk.
    /// </summary>
    private NumberReader AttributeValue {
      get {
        if (attributeIndex == -1) {
          throw new InvalidOperationException("AttributeValue: firstly move to first attribute.");
        }

        AttributeSpan span = attributes[attributeIndex];

        attributeValue.Reset(tagBuffer, span.ValueStart, span.ValueLength);
        return attributeValue;


      }
    }

    /// <summary>
    /// For an attribute the name is looked up in the tag table on each call; for an element it
    /// comes from the current definition.
    /// </summary>
    private Tag LocalName {
      get {
        if (onAttribute) {
          AttributeSpan span = attributes[attributeIndex];
          return tags.LookupTag(tagBuffer.ToString(span.LocalStart, span.LocalLength));


        } else {
          return currentElement.LocalName;
        }
      }
    }

    /// <summary>
    /// An unprefixed attribute gets no namespace (null), not the default namespace; an undeclared
    /// prefix throws XmlParseException. For an element the definition's namespace is returned.
    /// </summary>
    private Tag NamespaceURI {
      get {
        if (onAttribute) {
          AttributeSpan span = attributes[attributeIndex];

          if (span.PrefixStart == -1) {
            return null;
          } else {
            Tag prefix;

            if (namespaces.TryGetValue(tagBuffer.ToString(span.PrefixStart, span.PrefixLength), out prefix)) {
              return prefix;
            } else {
              throw new XmlParseException("Unknown namespace uri.");
            }
          }

        } else {
          return currentElement.Namespace;
        }
      }
    }

    private string TextContent {
      get {
        // Valid only for text, CDATA and whitespace nodes; any other kind throws.
        if (NodeType != NodeKind.Text && NodeType != NodeKind.CDATA && NodeType != NodeKind.SignificantWhitespace) {
          throw new InvalidOperationException("TextContent: no text content in current node type.");
        }
        return textBuffer.ToString();
      }
    }

    #region Read methods
    /// <summary>
    /// Skips everything before the first start tag: text, comments, CDATA, DOCTYPE and xml headers.
    /// The first tag must be the root or a tag one of the auto-open elements accepts as a child; in
    /// the second case autoOpenElements[0] becomes the root and the next Read replays the tag
    /// inside it. End of input and any other token throw XmlParseException.
    /// </summary>
    private ElementDefinition ReadFirstElement() {
      // ReadText stops on the '<' that ends the text, so the next round must use that char instead
      // of reading a new one.
      bool skipRead = false;

      while (true) {
        if (!skipRead && ReadChar(false) == CharKind.EndOfInput) {
          throw new XmlParseException("Unexpected end of html file.");
        } else {
          skipRead = false;
        }

        if (currentChar != '<') {
          // Leading text is read and discarded.
          textBuffer.Remove(0, textBuffer.Length);
          if (!ReadText()) {
            throw new XmlParseException("Unexpected end of html file.");
          } else {
            skipRead = true;
          }
          continue;
        } else {
          if (ReadChar(false) == CharKind.EndOfInput) {
            throw new XmlParseException("Unexpected end of html file.");
          }
        }

        if (Char.IsLetter(currentChar) || currentChar == '_') {
          NameSpan name;
          if (ReadStartTag(out name)) {
            UpdateNamespaces();
            // The tag's own xmlns attributes apply to the tag itself; a prefix not in namespaces
            // makes the indexer throw KeyNotFoundException.
            currentNamespace = (name.PrefixStart != -1) ? namespaces[tagBuffer.ToString(name.PrefixStart, name.PrefixLength)] : defaultNamespace;
            currentName = tags.LookupTag(tagBuffer, name.LocalStart, name.LocalLength);

            // The key adds both codes; a tag in no namespace uses its name code alone.
            int key = currentName.Code + (currentNamespace != null ? currentNamespace.Code : 0);

            ElementDefinition element = null;

            if (!rootElements.TryGetValue(key, out element)) {
              bool found = false;
              // A tag that is not the root is accepted if any of the three auto-open definitions
              // has it as a child.
              foreach (var elem in autoOpenElements) {
                if (elem.FindChild(currentName, currentNamespace) != null) {
                  found = true;
                  break;
                }
              }
              if (!found) {
                throw new XmlParseException("Invalid html file.");
              }
              // pendingState 1 makes the first Read call replay this tag inside the fallback root,
              // where the auto-open chain can place it.
              pendingState = 1;
              element = autoOpenElements[0];
            }

            // State 1 arms the chain in Read: the first tag the root cannot hold opens
            // autoOpenElements[1].
            autoOpenState = 1;
            currentElement = element;
            nodeKind = NodeKind.Element;
            // The root is pushed once; Read treats a stack of one entry as only the root being
            // open.
            openElements.Push(new OpenElement(currentElement, namespaces, defaultNamespace));

            return element;
          } else {
            throw new XmlParseException("Invalid tag section.");
          }
        } else if (currentChar == '!') {
          if (ReadChar(false) == CharKind.EndOfInput) { throw new XmlParseException("Unexpected end of html file."); }
          switch (currentChar) {
          case '-':
            if (ReadComment()) {
              continue;
            } else {
              throw new XmlParseException("Unexpected end of comment section in html");
            }
          case '[': //Is CDATA ?
            textBuffer.Remove(0, textBuffer.Length);
            if (ReadCData()) {
              continue;
            } else {
              throw new XmlParseException("Invalid CDATA section in html.");
            }
          case 'D':
          case 'd':
            if (ReadDoctype()) {
              continue;
            } else {
              throw new XmlParseException("Invalid DOCTYPE section in html.");
            }
          case '?':
            if (ReadXmlHeader()) {
              continue;
            } else {
              throw new XmlParseException("Invalid xml header section.");
            }
          default:
            throw new XmlParseException("Unknown token.");
          }
        } else if (currentChar == '?') {
          if (ReadChar(false) == CharKind.EndOfInput) { throw new XmlParseException("Unexpected end of html file."); }
          switch (currentChar) {
          // "<?" is accepted only when 'x' follows; anything else falls through to the "Unknown
          // token" throw.
          case 'x': //Is XML header?
            if (ReadXmlHeader()) {
              continue;
            } else {
              throw new XmlParseException("Invalid xml header section.");
            }
          }
        }

        throw new XmlParseException("Unknown token.");
      }
    }

    /// <summary>
    /// Produces the next node, sets NodeType and returns true, or returns false at end of input.
    /// Each call first finishes work left in pendingState, then reads text, line breaks, end tags,
    /// start tags or "&lt;!" constructs. A tag that does not fit the current element is handled in
    /// this order: an implied end of the open element, the next auto-open element when only the
    /// root is open, then an ancestor above strict elements; if all fail it is dropped. Unknown
    /// tags, stray end tags and dropped text are recorded in positions.
    /// </summary>
    private bool Read() {
      while (true) {
        // Once EndOfDocument is reached every later call returns false.
        if (nodeKind == NodeKind.EndOfDocument) {
          return false;
        }

        //Sometimes the reader need to return back, that why it has flag pendingState.
        if (pendingState > 0) {
          // Replays the start tag left in currentName and currentNamespace against the element
          // that is now current, after an implied end or an auto-open.
          if (pendingState == 1) { //flag was setted.
            // The saved tag's xmlns attributes are still in attributes because this path runs
            // before they are cleared, and namespaces was restored to the parent's scope, so they
            // are applied again.
            UpdateNamespaces();
            pendingState = 0;

            ElementDefinition child;
            if ((child = currentElement.FindChild(currentName, currentNamespace)) != null) {
              currentElement = child;
              nodeKind = NodeKind.Element;

              // Only tags in no namespace use the empty element list.
              if (currentNamespace == null && Contains(emptyElements, currentName.Code)) {
                //HTML empty element found.
                isEmptyElement = true;
              }

              if (isEmptyElement == false) {
                openElements.Push(new OpenElement(child, namespaces, defaultNamespace));
              }

              return true;
            } else {
              // Only the root is open: open the next auto-open element, or end the document once
              // the chain is used up.
              if (openElements.Count == 1) {
                if (autoOpenState == 1) {
                  pendingState = 1; //Restore the state (pendingState == 1) and try the next auto-opened element.
                  // The auto-opened element is reported as an Element while pendingState stays 1,
                  // so ReadElement enters it with no attributes and the next call replays the tag
                  // inside it.
                  currentElement = autoOpenElements[1];
                  autoOpenState = 2;
                  openElements.Push(new OpenElement(currentElement, namespaces, defaultNamespace));

                  nodeKind = NodeKind.Element;
                  return true;
                } else if (autoOpenState == 2) {
                  pendingState = 1; //Restore the state (pendingState == 1) and try the next auto-opened element.
                  currentElement = autoOpenElements[2];
                  autoOpenState = 3;
                  openElements.Push(new OpenElement(currentElement, namespaces, defaultNamespace));

                  nodeKind = NodeKind.Element;
                  return true;
                } else {
                  openElements.Pop();
                  currentElement = null;
                  nodeKind = NodeKind.EndOfDocument;
                  return true;
                }
              } else {
                // Below other open elements: imply the current element's end if its rules allow,
                // otherwise drop the tag.
                pendingState = 0;
                if (ResolveOptionalEndTag(true)) {
                  openElements.Pop();
                  OpenElement parent;
                  if (openElements.Count > 0) {
                    parent = openElements.Peek();
                  } else {
                    nodeKind = NodeKind.EndOfDocument;
                    return true;
                  }

                  // pendingState 1 again: this EndElement lets ReadElement return, and the next
                  // call replays the tag in the parent.
                  pendingState = 1;
                  currentElement = parent.Name;
                  namespaces = parent.Namespaces;
                  defaultNamespace = parent.DefaultNamespace;
                  nodeKind = NodeKind.EndElement;
                  return true;
                } else {
                  // A dropped tag with one of these codes also turns the next text node into
                  // "<...>"; both branches drop the tag without recording a position.
                  if ((currentName.Code == 0x1453) || (currentName.Code == 0x1208)) {
                    //Bypass next invalid end char.
                    bypassInvalidText = true;
                    continue;
                  }
                  continue;
                }
              }
            }

          } else if (pendingState == 2) { //Previous call of Read method was end of null element.
            // pendingState 2: replays an end tag after the element above its match was closed by
            // implication; each call may close one more optional element until the names match.
            OpenElement parent;
            if (openElements.Count > 0) {
              parent = openElements.Peek();
            } else {
              throw new XmlParseException("Html parsing exception in ReadEndTag().");
            }

            pendingState = 0;
            // Tags are compared by reference, not by text.
            if ((object)currentName != (object)parent.Name.LocalName || (object)currentNamespace != (object)parent.Name.Namespace) {
              if (ResolveOptionalEndTag(false)) {
                pendingState = 2;
              } else {
                // With nothing more to imply, the end tag is ignored and reading goes on.
                nodeKind = NodeKind.EndElement;
                continue;
              }
            }

            /* currentName and currentNamespace are valid. */
            openElements.Pop();
            if (openElements.Count == 0) {
              //This is end of all.
              currentElement = null;
              nodeKind = NodeKind.EndOfDocument;
              return true;
            }
            parent = openElements.Peek();
            currentElement = parent.Name;
            namespaces = parent.Namespaces;
            defaultNamespace = parent.DefaultNamespace;

            nodeKind = NodeKind.EndElement;
            return true;
          } else { //pendingState == 3
            pendingState = 0;
            // Text handling left from an earlier call: if the current element takes text a node is
            // reported, otherwise the current element is closed.
            ElementDefinition textElement = currentElement.FindChild(pcdataTag, null);
            if (textElement != null) {
              nodeKind = (pendingState == 3) ? NodeKind.Text : NodeKind.CDATA;
              return true;
            } else {
              OpenElement parent;
              if (openElements.Count > 0) {
                parent = openElements.Pop();
              } else {
                throw new XmlParseException("Invalid Document structure (alreadyRead3).");
              }

              // An element from optionalEndTagElements is closed without an EndElement node; only
              // a position is recorded.
              if (Contains(optionalEndTagElements, parent.Name.LocalName.Code)) {
                positions.Add(currentPosition);
                continue;
              }

              pendingState = 3;
              namespaces = parent.Namespaces;
              currentElement = parent.Name;
              defaultNamespace = parent.DefaultNamespace;
              nodeKind = NodeKind.EndElement;
              return true;
            }
          }
        }

        // An empty element was never pushed, so the element on top of the stack becomes current
        // again.
        if (isEmptyElement) {
          if (openElements.Count > 0) {
            currentElement = openElements.Peek().Name;
          } else {
            throw new XmlParseException("Exception. Possible invalid document structure.");
          }
        }

        // Per-node state is cleared here, which invalidates the previous tag's attribute spans.
        attributeIndex = -1;
        tagBuffer.Remove(0, tagBuffer.Length);
        attributes.Clear();
        isEmptyElement = false;

        CharKind parsingTokenType = entityResolved ? CharKind.ResolvedEntity : CharKind.Char;

        // After a Text or whitespace node the char that ended it is still in currentChar, so no
        // new char is read; "ab<i>" leaves the '<' from the text read.
        if (NodeType != NodeKind.Text && NodeType != NodeKind.SignificantWhitespace) {
          parsingTokenType = ReadChar(true);
          if (parsingTokenType == CharKind.EndOfInput) {
            // At end of input with one or two entries open, the top is reported as ended so
            // ReadElement can unwind; a deeper stack throws XmlParseException.
            if (openElements.Count == 0) {
              return false;
            } else if (openElements.Count < 3) {
              currentElement = openElements.Pop().Name;
              nodeKind = NodeKind.EndElement;
              return true;
            } else {
              throw new XmlParseException("Unexpected end of html file. Possible invalid document structure.");
            }
          }
        }

        currentPosition = new NodePosition(lineNumber, linePosition);

        // A '<' that came from an entity such as "&lt;" is text, not a tag start.
        if (currentChar != '<' || parsingTokenType == CharKind.ResolvedEntity) {
          bool ok = false;
          NodeKind kind;
          // A node that starts with a line break collects only \r and \n chars; the first other
          // char starts the next node, so "\n  x" gives a whitespace node "\n" and then the text "
          // x".
          if (currentChar == '\r' || currentChar == '\n') {
            ok = ReadWhitespace();
            kind = NodeKind.SignificantWhitespace;
          } else {
            ok = ReadText();
            kind = NodeKind.Text;
          }

          if (ok) {
            nodeKind = kind;

            if (bypassInvalidText && NodeType == NodeKind.Text) {
              textBuffer.Remove(0, textBuffer.Length);
              textBuffer.Append("<...>");
              bypassInvalidText = false;
            }
            // Text where the element has no text child is skipped; only Text nodes, not line
            // breaks, are recorded in positions.
            if (currentElement.FindChild(pcdataTag, null) == null) {
              if (nodeKind == NodeKind.Text) {
                positions.Add(currentPosition);
              }

              continue;
            } else {
              return true;
            }
          } else {
            // ReadText or ReadWhitespace reached end of input.
            return false;
          }
        }

        if (ReadChar(false) == CharKind.EndOfInput) { return false; }
        if (Char.IsLetter(currentChar) || currentChar == '/') {
          bypassInvalidText = false;
          NameSpan name;
          if (currentChar == '/') {
            if (ReadEndTag(out name)) {
              // Lowercased here because ReadEndTag keeps the case of the name.
              String tagName = tagBuffer.ToString(name.LocalStart, name.LocalLength).ToLower();
              currentName = tags.LookupTag(tagName);
              nodeKind = NodeKind.EndElement;


              // Code 0 marks a name the tag table does not know; the end tag is ignored.
              if (currentName.Code == 0) {
                positions.Add(currentPosition);
                continue;
              }

              // End tags resolve their prefix in the scope of the element being closed, with no
              // UpdateNamespaces call, because ReadEndTag reads no attributes.
              currentNamespace = (name.PrefixStart != -1) ? namespaces[tagBuffer.ToString(name.PrefixStart, name.PrefixLength)] : defaultNamespace;

              // End tags of empty elements are ignored.
              if (Contains(emptyElements, currentName.Code)) {
                positions.Add(currentPosition);
                continue;
              }

              OpenElement tagObj;

              if (openElements.Count > 0) {
                tagObj = openElements.Peek();
              } else {
                throw new XmlParseException("Html parsing exception in ReadEndTag().");
              }
              if ((object)currentName != (object)tagObj.Name.LocalName || (object)currentNamespace != (object)tagObj.Name.Namespace) {

                // The end tag may end the top element by implication; it is then popped below, and
                // pendingState 2 replays the end tag against the new top on the next call.
                // Example: with an element of code 0x1601 on top, an end tag of code 0x14BE ends
                // it first.
                if (ResolveOptionalEndTag(false)) {
                  pendingState = 2;
                } else {
                  nodeKind = NodeKind.EndElement;
                  continue;
                }
              }

              /* currentName and currentNamespace are valid. */
              openElements.Pop();
              if (openElements.Count == 0) {
                //This is end of all.
                currentElement = null;
                nodeKind = NodeKind.EndOfDocument;
                return true;
              }
              tagObj = openElements.Peek();

              currentElement = tagObj.Name;
              namespaces = tagObj.Namespaces;
              defaultNamespace = tagObj.DefaultNamespace;

              // nodeKind is still EndElement from above.
              return true;
            } else {
              // ReadEndTag failed at end of input (currentChar 0) or on a malformed end tag, which
              // is dropped; EndElement makes the next pass read a fresh char.
              if (currentChar == 0) {
                throw new XmlParseException("Unexpected end of html file.");
              }
              nodeKind = NodeKind.EndElement;
              positions.Add(currentPosition);
            }
          } else {
            if (ReadStartTag(out name)) {
              String tagName = tagBuffer.ToString(name.LocalStart, name.LocalLength).ToLower();
              nodeKind = NodeKind.Element;


              currentName = tags.LookupTag(tagName);



              // An unknown start tag is dropped, and what follows is read as content of the
              // current element.
              if (currentName.Code == 0) {
                //Unknown tag
                positions.Add(currentPosition);
                continue;
              }

              // The scope kept for an element includes its own xmlns attributes, as its children
              // see it; closing a child restores its parent's scope.
              UpdateNamespaces();
              currentNamespace = (name.PrefixStart != -1) ? namespaces[tagBuffer.ToString(name.PrefixStart, name.PrefixLength)]
                                               : defaultNamespace;

              ElementDefinition child;
              // The tag fits the current element: it is entered, and pushed unless empty.
              if ((child = currentElement.FindChild(currentName, currentNamespace)) != null) {
                currentElement = child;
                if (currentNamespace == null && Contains(emptyElements, currentName.Code)) {
                  //HTML empty element found.
                  isEmptyElement = true;
                }

                if (isEmptyElement == false) {
                  openElements.Push(new OpenElement(child, namespaces, defaultNamespace));
                }

                return true;
              } else if (openElements.Count == 1) {
                switch (autoOpenState) {
                case 1:
                  currentElement = autoOpenElements[1];
                  autoOpenState = 2;
                  pendingState = 1;
                  openElements.Push(new OpenElement(currentElement, namespaces, defaultNamespace));
                  nodeKind = NodeKind.Element;
                  return true;
                case 2:
                  currentElement = autoOpenElements[2];
                  autoOpenState = 3;
                  pendingState = 1;
                  openElements.Push(new OpenElement(currentElement, namespaces, defaultNamespace));
                  nodeKind = NodeKind.Element;
                  return true;
                default:
                  openElements.Pop();
                  currentElement = null;
                  nodeKind = NodeKind.EndOfDocument;
                  return true;
                }
              } else {
                // Example: while an element of code 0x0BCE is open, another start tag of code
                // 0x0BCE ends the first here, and the new one is replayed in the parent.
                if (ResolveOptionalEndTag(true)) {
                  openElements.Pop();
                  OpenElement parent;
                  if (openElements.Count > 0) {
                    parent = openElements.Peek();
                  } else {
                    nodeKind = NodeKind.EndOfDocument;
                    return true;
                  }

                  pendingState = 1;
                  currentElement = parent.Name;
                  namespaces = parent.Namespaces;
                  defaultNamespace = parent.DefaultNamespace;
                  nodeKind = NodeKind.EndElement;
                  return true;
                } else {
                  // Last resort: look for an ancestor that accepts the tag above strict elements;
                  // depth 0 means none, and the tag is dropped.
                  autoCloseDepth = FindAutoCloseDepth(currentName, currentNamespace, ref child);
                  if (autoCloseDepth == 0) {
                    if ((currentName.Code == 0x1453) || (currentName.Code == 0x1208)) {
                      //Bypass next invalid end char.
                      bypassInvalidText = true;
                    }
                    continue;
                  } else {
                    // The element is entered without popping the elements passed over; ReadElement
                    // uses autoCloseDepth to attach the node to the right ancestor.
                    currentElement = child;
                    if (currentNamespace == null && Contains(emptyElements, currentName.Code)) {
                      //HTML empty element found.
                      isEmptyElement = true;
                    }

                    if (isEmptyElement == false) {
                      openElements.Push(new OpenElement(child, namespaces, defaultNamespace));
                    }
                    return true;
                  }
                }
              }
            } else {
              // A malformed start tag is dropped and recorded; Element as nodeKind makes the next
              // pass read a fresh char.
              nodeKind = NodeKind.Element;
              positions.Add(currentPosition);
            }
          }
        } else if (currentChar != '!') {
          // A '<' followed by anything other than a letter, '/' or '!' is skipped up to the next
          // '>' or end of input.
          while (currentChar != '>' && currentChar != 0) { ReadChar(false); }
          nodeKind = NodeKind.None;
          positions.Add(currentPosition);
        } else {
          if (ReadChar(false) == CharKind.EndOfInput) {
            return false;
          }
          // "<!-" starts a comment; ReadComment requires the second '-'.
          if (currentChar == '-') {
            if (ReadComment()) {
              continue;
            } else {
              throw new XmlParseException("Unexpected end of comment section in html");
            }
          } else if (currentChar == '[') {
            // A CDATA section becomes a node only where text is allowed, and currentElement then
            // moves to the text definition.
            if (ReadCData()) {
              ElementDefinition cdataElement = currentElement.FindChild(pcdataTag, null);
              if (cdataElement != null) {
                currentElement = cdataElement;
                nodeKind = NodeKind.CDATA;
                return true;
              } else {
                //Unknown tag
                positions.Add(currentPosition);
              }
            } else {
              // A "<![" that is not CDATA is skipped up to the next '>' or '<'.
              if (currentChar != '>' && currentChar != '<') {
                while (currentChar != '>' && currentChar != '<' && ReadChar(false) != CharKind.EndOfInput);
              }
              nodeKind = NodeKind.None;
              positions.Add(currentPosition);
            }
          } else {
            // Any other "<!" construct, such as a DOCTYPE inside the document, is kept as text:
            // the loop breaks so "<!" is put back in front, and "<!foo>bar<" gives the text
            // "<!foo>bar".
            if (ReadText()) {
              nodeKind = NodeKind.Text;

              if (textBuffer.Length == 0 || currentElement.FindChild(pcdataTag, null) == null) {
                continue;
              } else {
                break;
              }
            } else {
              return false;
            }
          }
        }
      }

      textBuffer.Insert(0, "<!");
      return true;
    }
    #endregion

    /// <summary>
    /// Decides whether the tag in currentName implies the end of an open element. With startTag
    /// true the incoming start tag is checked against currentElement; with false the end tag is
    /// checked against the stack top. Returns true only when the open element's code is in
    /// optionalEndTagElements and its case accepts the incoming code; the caller then pops it.
    /// </summary>
    private bool ResolveOptionalEndTag(bool startTag) {
      int code = currentName.Code;

      // A tag of code 0x03A1 or 0x09A3 arriving after the end of that kind was already implied,
      // with no such element entered since, throws.
      if (code == 0x03A1) {
        if (ddEndResolved == true) {
          throw new XmlParseException("colgroup element: can't resolve optional end tag.");
        }
      } else if (code == 0x09A3) {
        if (headEndResolved == true) {
          throw new XmlParseException("head element: can't resolve optional end tag.");
        }
      }

      if (startTag) {
        int a = currentElement.LocalName.Code;
        if (!Contains(optionalEndTagElements, a)) {
          return false;
        }

        // Cases are keyed by the open element's code, and each lists the incoming codes that end
        // it.
        switch (a) {
        case 0x0200:
          return false;
        case 0x03A1:
          ddEndResolved = true;
          return true;
        case 0x056D:
        case 0x06B7:
          // These two codes end each other and themselves: a start tag of either ends an open
          // element of either.
          if (code == 0x06B7 || code == 0x056D) {
            return true;
          }
          return false;
        case 0x09A3:
          // An element with code 0x09A3 ends when the incoming tag belongs in autoOpenElements[2];
          // headEndResolved records that this happened.
          ElementDefinition next = autoOpenElements[2];
          if (next.FindChild(currentName, currentNamespace) != null) {
            headEndResolved = true;
            return true;
          }
          return false;
        case 0x0A13:
          return false;
        case 0x0BCE:
          if (code == 0x0BCE) {
            return true;
          }
          return false;
        case 0x0EF1:
          if (code == 0x0EF1 || code == 0x0EEE) {
            return true;
          }
          return false;
        case 0x0F22:
          // Any code from blockElements ends it.
          if (Contains(blockElements, code)) {
            return true;
          }
          return false;
        case 0x153B:
          if (code == 0x153B || code == 0x1601) {
            return true;
          }
          return false;
        case 0x1546:
        case 0x15A8:
          if (code == 0x15A8 || code == 0x1546 || code == 0x1601 || code == 0x153B ||
              code == 0x15A5 || code == 0x15A9) {
            return true;
          }

          return false;
        case 0x15A5:
          if (code == 0x15A9 || code == 0x153B) {
            return true;
          }
          return false;
        case 0x15A9:
          if (code == 0x15A5 || code == 0x153B) {
            return true;
          }
          return false;
        case 0x1601:
          if (code == 0x1601 || code == 0x15A5 || code == 0x15A9 || code == 0x153B) {
            return true;
          }
          return false;
        default:
          return false;
        }
      } else {
        // End tag case: the open element on top is compared with the incoming end tag's code.
        int a = openElements.Peek().Name.LocalName.Code;
        if (!Contains(optionalEndTagElements, a)) {
          return false;
        }

        switch (a) {
        case 0x0200:
        case 0x09A3:
          if (code == 0x0A13) {
            return true;
          }
          return false;
        case 0x03A1:
          ddEndResolved = true;
          return true;
        case 0x056D:
        case 0x06B7:
          if (code == 0x0643) {
            return true;
          }
          return false;
        case 0x0A13:
          return false;
        case 0x0BCE:
          if (code == 0x1657 || code == 0x0E9E || code == 0x05FE || code == 0x0D25) {
            return true;
          }
          return false;
        case 0x0EF1:
          if (code == 0x0EEE || code == 0x1233) {
            return true;
          }
          return false;
        case 0x0F22:
          // Any end tag that does not match ends an open element of code 0x0F22.
          return true;
        case 0x153B:
        case 0x15A5:
        case 0x15A9:
          if (code == 0x14BE) {
            return true;
          }
          return false;
        case 0x1546:
        case 0x15A8:
          if (code == 0x14BE || code == 0x1601) {
            return true;
          }
          return false;
        case 0x1601:
          if (code == 0x14BE) {
            return true;
          }
          return false;
        // Every code in optionalEndTagElements has a case above, so this throw is reached only if
        // that array gains a code without one.
        default:
          throw new XmlParseException("Unknown optional end tag element.");
        }
      }
    }

    /// <summary>
    /// Walks openElements from the top, since Stack&lt;T&gt; enumerates from the most recently
    /// pushed, looking for the first definition that accepts name and ns. Every element passed over
    /// must have its HashKey in strictElements, otherwise 0 is returned. Returns the number passed
    /// and sets element to the accepted child definition; 0 with a null element means none.
    /// Example: two strict elements on top of one that accepts the tag give depth 2.
    /// </summary>
    private int FindAutoCloseDepth(Tag name, Tag ns, ref ElementDefinition element) {
      int depth = 0;
      bool found = false;
      foreach (OpenElement stackElem in openElements) {
        if ((element = stackElem.Name.FindChild(name, ns)) != null) {
          found = true;
          break;
        }

        if (!Contains(strictElements, stackElem.Name.HashKey)) {
          return 0;
        } else {
          depth++;
        }
      }

      if (!found) {
        element = null;
        return 0;
      }
      return depth;
    }

    /// <summary>
    /// Applies the xmlns declarations among the current tag's attributes. The map is copied at most
    /// once per call, before the first change, so the maps stored in openElements for ancestors
    /// stay untouched; defaultNamespace is a plain field saved per element by OpenElement.
    /// </summary>
    private void UpdateNamespaces() {
      bool copied = false;

      foreach (AttributeSpan span in attributes) {
        // "xmlns:p" maps p to the tag for its value; ReadStartTag lowercases attribute names but
        // not values.
        if (span.PrefixStart != -1) { //If attribute has prefix
          if (tagBuffer.ToString(span.PrefixStart, span.PrefixLength) == "xmlns") { //and prefix is xmlns
            if (copied == false) {
              copied = true;
              namespaces = new Dictionary<string, Tag>(namespaces);
            }
            namespaces[tagBuffer.ToString(span.LocalStart, span.LocalLength)] = tags.LookupTag(tagBuffer.ToString(span.ValueStart, span.ValueLength));
          }
        } else if (tagBuffer.ToString(span.LocalStart, span.LocalLength) == "xmlns") {
          defaultNamespace = tags.LookupTag(tagBuffer.ToString(span.ValueStart, span.ValueLength));
          // A default namespace with code 0 or 0x6000000 counts as no namespace.
          if (defaultNamespace.Code == 0 || defaultNamespace.Code == 0x6000000) {
            defaultNamespace = null;
          }
        }
      }
    }

    private static bool Contains(int[] values, int value) {
      // Lower-bound binary search that needs ascending values. For 0x0A00 in emptyElements (14
      // entries): middle 6 holds 0x08E8, so a = 7; middles 10, 8 and 7 hold values not below it,
      // so b shrinks to 7, and values[7] matches.
      int a = 0, b = values.Length - 1;
      while (a != b) {
        int middle = (a + b) >> 1;
        if (values[middle] < value) {
          a = middle + 1;
        } else {
          b = middle;
        }
      }
      return values[a] == value;
    }

    #region Read methods
    /// <summary>
    /// Skip element.
    /// </summary>
    private void Skip() {
      // Reads and discards nodes through the end of the current element, recursing into nested
      // elements; any node kind other than text, CDATA, Element or EndElement throws
      // XmlParseException.
      bool ok = Read();

      while (ok) {
        switch (NodeType) {
        case NodeKind.CDATA:
        case NodeKind.Text:
          ok = Read();
          break;
        case NodeKind.Element:
          Skip();
          ok = Read();
          break;
        case NodeKind.EndElement:
          return;
        default:
          throw new XmlParseException("Skip()");
        }
      }
    }

    private bool IsEmptyElement {
      get {
        return isEmptyElement;
      }
    }

    private bool MoveToFirstAttribute() {
      // Starts the walk on the current Element and returns false when it has no attributes. Also
      // returns false while pendingState is set, since the attributes then belong to a tag still
      // to be replayed. Throws for other node kinds.
      if (NodeType == NodeKind.Element && pendingState == 0) {
        onAttribute = true;

        if (attributes.Count > 0) {
          attributeIndex = 0;
          return true;
        } else {
          attributeIndex = -1;
          return false;
        }
      } else if (pendingState != 0) {
        return false;
      } else {
        throw new InvalidOperationException("MoveToFirstAttribute NodeType isn't Element.");
      }
    }

    private bool MoveToNextAttribute() {
      // After the last attribute the walk ends and onAttribute is reset, so LocalName and
      // NamespaceURI describe the element again; calling it outside a walk throws.
      if (attributeIndex != -1) {
        if (attributes.Count > attributeIndex + 1) {
          attributeIndex += 1;
          return true;
        } else {
          onAttribute = false;
          attributeIndex = -1;
          return false;
        }
      } else {
        throw new InvalidOperationException("MoveToNextAttribute()");
      }
    }

    private CharKind ReadChar(bool resolveEntities) {
      currentChar = reader.ReadChar();
      entityResolved = false;
      if (currentChar != '\n') {
        linePosition++;
      } else {
        linePosition = 1;
        lineNumber++;
      }
      if (resolveEntities && currentChar == '&') {
        if (ReadEntity()) {
          entityResolved = true;
          return CharKind.ResolvedEntity;
        }
        return CharKind.UnresolvedEntity;
      }

      if (currentChar == '\0') {
        return CharKind.EndOfInput;
      }
      return CharKind.Char;
    }

    /// <summary>
    /// Called with currentChar '&amp;'; reads a decimal (&amp;#65;), hex (&amp;#x41;) or named
    /// reference. On success currentChar holds the char. On failure entityBuffer holds what was
    /// read after '&amp;', including the char that stopped the read, and currentChar is '\0';
    /// "&amp;zzz;" fails with buffer "zzz;", so the text shows "&amp;zzz;" again.
    /// </summary>
    private bool ReadEntity() {
      entityBuffer.Remove(0, entityBuffer.Length);

      // Skip current char '&'
      ReadChar(false);

      if (currentChar == '#') {
        entityBuffer.Append(currentChar);
        // The first char after '#' is read straight from the reader.
        currentChar = reader.ReadChar();

        int code = 0;
        bool inDigits;
        if (currentChar == 'x' || currentChar == 'X') {
          entityBuffer.Append(currentChar);

          inDigits = true;
          while (inDigits) {
            // Parsing stops once the value exceeds 0xffff, since the result is cast to a single
            // char. Example: "&#x41;" gives 4*16+1 = 65, which is 'A'.
            if (code > 0xffff) {
              break;
            }

            ReadChar(false);
            switch (currentChar) {
            case '0':
            case '1':
            case '2':
            case '3':
            case '4':
            case '5':
            case '6':
            case '7':
            case '8':
            case '9':
              entityBuffer.Append(currentChar);
              code = (code << 4) + (currentChar - '0');
              break;
            case 'a':
            case 'b':
            case 'c':
            case 'd':
            case 'e':
            case 'f':
              entityBuffer.Append(currentChar);
              code = (code << 4) + 10 + (currentChar - 'a');
              break;
            case 'A':
            case 'B':
            case 'C':
            case 'D':
            case 'E':
            case 'F':
              entityBuffer.Append(currentChar);
              code = (code << 4) + 10 + (currentChar - 'A');
              break;
            default:
              if (currentChar != ';') {
                entityBuffer.Append(currentChar);
              }
              inDigits = false;
              break;
            }
          }

          if (currentChar == ';') {
            // Only a terminating ';' makes a numeric reference valid; "&#x41 " is left unresolved.
            currentChar = (char)code;
            return true;
          }

          currentChar = '\0';
          return false;
        }

        inDigits = true;
        while (true) {
          switch (currentChar) {
          case '0':
          case '1':
          case '2':
          case '3':
          case '4':
          case '5':
          case '6':
          case '7':
          case '8':
          case '9':
            entityBuffer.Append(currentChar);
            // Decimal form: "&#65;" gives 6*10+5 = 65.
            code = code * 10 + (currentChar - '0');
            break;
          default:
            if (currentChar != ';') {
              entityBuffer.Append(currentChar);
            }

            inDigits = false;
            break;
          }

          // Example "&#70000;": code reaches 70000 after five digits and exceeds 0xffff, so the
          // loop stops on a digit; the read fails with buffer "#70000" and the ';' is left for the
          // next read.
          if (code > 0xffff || inDigits == false) {
            break;
          }
          ReadChar(false);
        }

        if (currentChar == ';') {
          currentChar = (char)code;
          return true;
        }

        currentChar = '\0';
        return false;

      } else {
        // Names are letters or digits up to eight chars; after the eighth the loop stops, so
        // "&thetasym;" still resolves while a longer name fails.
        while (Char.IsLetterOrDigit(currentChar)) {
          entityBuffer.Append(currentChar);
          ReadChar(false);
          if (entityBuffer.Length == 8) {
            break;
          }
        }
        char resolved;
        // Lookup is case-sensitive, so "&Auml;" and "&auml;" map to different chars.
        if (currentChar == ';' && entities.TryGetValue(entityBuffer.ToString(), out resolved)) {
          currentChar = resolved;
          return true;
        }

        // The stopping char goes into entityBuffer so it is copied back with the entity text.
        entityBuffer.Append(currentChar);
        currentChar = '\0';
        return false;
      }
    }

    private bool SkipWhitespace() {
      // Leaves currentChar on the first non-whitespace char and leaves a non-whitespace
      // currentChar as it is; returns false only at end of input.
      if (Char.IsWhiteSpace(currentChar)) {
        do {
          if (ReadChar(false) == CharKind.EndOfInput) {
            return false;
          }
        } while (Char.IsWhiteSpace(currentChar));
      }
      return true;
    }

    private bool ReadStartTag(out NameSpan name) {
      // Reads a start tag whose first name char is in currentChar, writing the lowercased name and
      // attributes into tagBuffer and their spans into name and attributes. Name offsets start at
      // 0, so tagBuffer must be empty on entry, as Read and Parse ensure. Returns true at '>',
      // with isEmptyElement set for "/>", and false at end of input or on a malformed tag. Example
      // "<svg:rect": prefix 0 to 3, local name start 4, length 4.
      name = new NameSpan();

      //
      // Reading start Element.
      //
      bool cond = true;
      bool hasPrefix = false;

      tagBuffer.Append(Char.ToLower(currentChar));

      while (cond) {
        if (ReadChar(false) == CharKind.EndOfInput) {
          return false;
        }

        if (Char.IsLetterOrDigit(currentChar) || currentChar == '-' || currentChar == '_') {
          tagBuffer.Append(Char.ToLower(currentChar));
        } else if (currentChar == ':' && !hasPrefix) {
          name.PrefixStart = 0;
          name.PrefixLength = tagBuffer.Length;
          hasPrefix = true;

          tagBuffer.Append(Char.ToLower(currentChar));
          if (ReadChar(false) == CharKind.EndOfInput) { return false; }

          if (Char.IsLetter(currentChar) || currentChar == '_') {
            name.LocalStart = tagBuffer.Length;
            tagBuffer.Append(Char.ToLower(currentChar));
          } else {
            return false;
          }
        } else if (Char.IsWhiteSpace(currentChar) || currentChar == '>' || currentChar == '/') {
          if (hasPrefix) {
            // With a prefix, name.LocalStart holds the start offset, and the local name runs from
            // there to the end of the buffer.
            name.LocalLength = tagBuffer.Length - name.LocalStart;
            tagBuffer.Append(Char.ToLower(currentChar));
          } else {
            name.PrefixStart = -1;
            name.LocalStart = 0;
            name.LocalLength = tagBuffer.Length;
          }
          if (Char.IsWhiteSpace(currentChar)) {
            cond = false;
            continue;
          } else {
            if (currentChar == '>') { return true; }

            if (ReadChar(false) == CharKind.EndOfInput) {
              return false;
            }

            if (currentChar == '>') {
              isEmptyElement = true;
              return true;
            } else {
              return false;
            }
          }
        } else {
          return false;
        }
      }

      //
      // Reading Attributes
      //
      while (true) {
        if (!SkipWhitespace()) {
          return false;
        }

        // A '<' inside the tag means it was cut off, so the tag fails.
        if (currentChar == '<') {
          nodeKind = NodeKind.Text;
          return false;
        }
        if (currentChar == '>') {
          return true;
        }
        if (currentChar == '/') {
          if (ReadChar(false) == CharKind.EndOfInput) {
            return false;
          }

          if (currentChar == '>') {
            isEmptyElement = true;
            return true;
          } else {
            return false;
          }
        }

        // A space separates attributes in tagBuffer; the spans make the exact layout of the buffer
        // irrelevant.
        tagBuffer.Append(' ');

        //
        // Reading attribute name.
        //
        if (!SkipWhitespace()) {
          return false;
        }

        AttributeSpan attributeInfo = new AttributeSpan();
        hasPrefix = false;
        int nameStart = tagBuffer.Length;

        // Attribute names start with a letter or '_'; anything else goes to SkipInvalidAttribute.
        if (Char.IsLetter(currentChar) || currentChar == '_') {
          tagBuffer.Append(Char.ToLower(currentChar));
        } else if (!SkipInvalidAttribute()) {
          return false;
        }

        bool predcond = false;
        cond = true;

        while (cond) {
          if (ReadChar(false) == CharKind.EndOfInput) {
            return false;
          }

          if (Char.IsLetterOrDigit(currentChar) || currentChar == '-' || currentChar == '_') {
            tagBuffer.Append(Char.ToLower(currentChar));
          } else if (currentChar == ':' && !hasPrefix) {
            attributeInfo.PrefixStart = nameStart;
            attributeInfo.PrefixLength = tagBuffer.Length - attributeInfo.PrefixStart;
            hasPrefix = true;

            tagBuffer.Append(Char.ToLower(currentChar));
            if (ReadChar(false) == CharKind.EndOfInput) {
              return false;
            }

            if (Char.IsLetter(currentChar) || currentChar == '_') {
              attributeInfo.LocalStart = tagBuffer.Length;
              tagBuffer.Append(Char.ToLower(currentChar));
            } else {
              if (!SkipInvalidAttribute()) {
                return false;
              } else {
                cond = false;
                predcond = true;
              }
            }
          } else if (currentChar == ' ' || currentChar == '=' || currentChar == '>' || currentChar == '/') {
            if (hasPrefix) {
              attributeInfo.LocalLength = tagBuffer.Length - attributeInfo.LocalStart;
              tagBuffer.Append(Char.ToLower(currentChar));
            } else {
              attributeInfo.PrefixStart = -1;
              attributeInfo.LocalStart = nameStart;
              attributeInfo.LocalLength = tagBuffer.Length - attributeInfo.LocalStart;
            }
            cond = false;
          } else {
            if (!SkipInvalidAttribute()) {
              return false;
            } else {

              cond = false;
              predcond = true;
            }
          }
        }

        // predcond set means the attribute was skipped and gets no span.
        if (!predcond) {
          if (!SkipWhitespace()) {
            return false;
          }

          // An attribute without '=' gets an empty value, as "checked" in "<input checked>".
          if (currentChar != '=') {
            attributeInfo.ValueStart = tagBuffer.Length;
            attributeInfo.ValueLength = 0;
            attributes.Add(attributeInfo);
          } else {
            tagBuffer.Append(currentChar);

            //
            // Reading value.
            //
            if (ReadChar(false) == CharKind.EndOfInput || !SkipWhitespace()) {
              return false;
            }

            attributeInfo.ValueStart = tagBuffer.Length;

            // quote ' ' marks an unquoted value, which ends at whitespace or '>'; a quoted value
            // ends only at the same quote, so '>' may appear inside it.
            char quote;
            if (currentChar == '"' || currentChar == '\'') {
              quote = currentChar;
              // The opening quote is written to tagBuffer but left out of the span; for an
              // unquoted value the first char is part of the value.
              attributeInfo.ValueStart += 1;
            } else {
              quote = ' ';
            }

            tagBuffer.Append(currentChar);
            cond = true;
            while (cond) {
              // Entities are resolved inside values, so a="x&amp;y" stores x&y.
              CharKind kind = ReadChar(true);
              if (kind == CharKind.Char) {
                bool append;

                if (quote == ' ') {
                  if (Char.IsWhiteSpace(currentChar) || currentChar == '>') {
                    append = false;
                  } else {
                    append = true;
                  }
                } else {
                  append = (currentChar != quote);
                }

                if (append) {
                  tagBuffer.Append(currentChar);
                } else {
                  cond = false;
                  attributeInfo.ValueLength = tagBuffer.Length - attributeInfo.ValueStart;

                  attributes.Add(attributeInfo);
                  if (quote != ' ') {
                    tagBuffer.Append(currentChar);
                  }
                }
              } else if (kind == CharKind.ResolvedEntity) {
                tagBuffer.Append(currentChar);
              } else if (kind == CharKind.UnresolvedEntity) {
                tagBuffer.Append('&');
                tagBuffer.Append(entityBuffer);
              } else {
                return false;
              }
            }

            // Moves past the closing quote or the whitespace that ended the value; a '>' stays in
            // currentChar for the loop to see.
            if (currentChar != '>') { ReadChar(false); }
            continue;
          }
        }
      }
    }

    /// <summary>
    /// Reads the name after "&lt;/" into tagBuffer without lowercasing it. Returns true when '&gt;'
    /// follows the name, possibly after whitespace; anything else after the whitespace is skipped
    /// to '&gt;' and false is returned, and a char not allowed in a name throws XmlParseException.
    /// </summary>
    private bool ReadEndTag(out NameSpan name) {
      name = new NameSpan();

      bool cond = true;
      bool hasPrefix = false;

      while (cond) {
        if (ReadChar(false) == CharKind.EndOfInput) {
          return false;
        }

        if (Char.IsLetterOrDigit(currentChar) || currentChar == '-' || currentChar == '_') {
          tagBuffer.Append(currentChar);
        } else if (currentChar == ':' && !hasPrefix) {
          name.PrefixStart = 0;
          name.PrefixLength = tagBuffer.Length;
          hasPrefix = true;

          tagBuffer.Append(currentChar);
          if (ReadChar(false) == CharKind.EndOfInput) {
            return false;
          }

          if (Char.IsLetter(currentChar) || currentChar == '_') {
            name.LocalStart = tagBuffer.Length;
            tagBuffer.Append(currentChar);
          } else {
            return false;
          }
        } else if (currentChar == ' ' || currentChar == '>') {
          if (hasPrefix) {
            name.LocalLength = tagBuffer.Length - name.LocalStart;
            tagBuffer.Append(currentChar);
          } else {
            name.PrefixStart = -1;
            name.LocalStart = 0;
            name.LocalLength = tagBuffer.Length;
          }
          if (currentChar == ' ') {
            cond = false;
            continue;
          } else if (currentChar == '>') {
            return true;
          }
        } else {
          throw new XmlParseException("Invalid end tag.");
        }
      }

      if (!SkipWhitespace()) {
        return false;
      } else if (currentChar == '>') {
        return true;
      }

      while (true) {
        ReadChar(false);
        if (currentChar == 0 || currentChar == '>') {
          break;
        }
      }

      return false;
    }

    /// <summary>
    /// Consumes an attribute that cannot be parsed, up to the end of its value or of the tag.
    /// Returns true when parsing of the tag can go on, with currentChar '&gt;' if the tag ended,
    /// and false at end of input. Chars it writes to tagBuffer are not covered by any span.
    /// </summary>
    private bool SkipInvalidAttribute() {
      //
      // Read invalid attribute.
      //
      if (currentChar == '>') { //Unquoted value eq name.
        return true;
      }

      while (true) {
        if (ReadChar(false) == CharKind.EndOfInput) {
          return false;
        }

        if (currentChar == '=') {
          break;
        } else if (currentChar == '/') {
          if (ReadChar(false) == CharKind.EndOfInput) {
            return false;
          } else if (currentChar == '>') {
            return true;
          } else {
            tagBuffer.Append('/');
            tagBuffer.Append(currentChar);
          }
        } else if (currentChar == '>') {
          return true;
        }
      }

      /* Successfull. currentChar == '=' */

      if (!SkipWhitespace()) { return false; }

      char quote;
      if (currentChar == '"' || currentChar == '\'') {
        quote = currentChar;
      } else {
        quote = ' ';
      }

      while (true) {
        if (ReadChar(false) == CharKind.EndOfInput) {
          return false;
        } else if (currentChar == '/') { //Invalid char near unquoted attribute
          if (ReadChar(false) == CharKind.EndOfInput) {
            return false;
          }
          if (currentChar == '>') {
            return true;
          } else {
            tagBuffer.Append('/');
            tagBuffer.Append(currentChar);
          }
        } else if (currentChar == '>') {
          return true;
        }

        if (currentChar == quote) { break; } //Last char in attribute value.
        tagBuffer.Append(currentChar);
      }

      // The char that ended the value is written and the next one read, so the caller carries on
      // after the value.
      tagBuffer.Append(currentChar);
      ReadChar(false);

      return true;
    }

    /// <summary>
    /// Called with currentChar '['; checks that the next six chars spell "[CDATA[", then collects
    /// text into textBuffer up to "]]&gt;". bracketCount counts ']' in a row: "a]]&gt;" gives "a"
    /// and "]]]&gt;" gives "]". Returns false at end of input or on a wrong header.
    /// </summary>
    private bool ReadCData() {
      //
      // Reading header.
      //
      textBuffer.Remove(0, textBuffer.Length);
      headerBuffer.Remove(0, headerBuffer.Length);
      headerBuffer.Append(currentChar);

      int i;
      for (i = 0; i < 6; i++) {
        if (ReadChar(false) == CharKind.Char) {
          if (currentChar == '>' || currentChar == '<') {
            return false;
          } else {
            headerBuffer.Append(currentChar);
          }
        } else {
          return false;
        }
      }

      if (headerBuffer.ToString() != "[CDATA[") {
        return false;
      }

      int bracketCount = 0;

      while (true) {
        if (ReadChar(false) == CharKind.EndOfInput) {
          break;
        }

        switch (currentChar) {
        case '>': //Reading CDATA 
          if (bracketCount > 1) {
            textBuffer.Remove(textBuffer.Length - 2, 2);
            return true;
          } else {
            textBuffer.Append(currentChar);
            bracketCount = 0;
          }
          break;
        case ']':
          textBuffer.Append(currentChar);
          bracketCount++;
          break;
        default:
          textBuffer.Append(currentChar);
          bracketCount = 0;
          break;
        }
      }
      return false;
    }

    /// <summary>
    /// Collects text starting with currentChar up to a literal '&lt;', which stays in currentChar
    /// as the start of the next node; a '&lt;' from an entity is kept as text. Returns false at end
    /// of input.
    /// </summary>
    private bool ReadText() {
      textBuffer.Remove(0, textBuffer.Length);
      textBuffer.Append(currentChar);

      isWhitespaceText = Char.IsWhiteSpace(currentChar);

      while (true) {
        CharKind status = ReadChar(true);
        switch (status) {
        case CharKind.Char:
          if (currentChar != '<') {
            if (!Char.IsWhiteSpace(currentChar)) {
              isWhitespaceText = false;
            }

            textBuffer.Append(currentChar);
          } else {
            return true;
          }
          break;
        case CharKind.ResolvedEntity:
          if (!Char.IsWhiteSpace(currentChar)) {
            isWhitespaceText = false;
          }
          textBuffer.Append(currentChar);
          break;
        case CharKind.UnresolvedEntity:
          textBuffer.Append('&');
          textBuffer.Append(entityBuffer);
          break;
        default:
          return false;
        }
      }
    }

    // Read line breaks until another char is found.
    private bool ReadWhitespace() {
      // On success the char left in currentChar is the first char of the next node.
      textBuffer.Remove(0, textBuffer.Length);
      textBuffer.Append(currentChar);

      while (true) {
        CharKind status = ReadChar(true);

        switch (status) {
        case CharKind.Char:
          break;
        case CharKind.ResolvedEntity:
          break;
        case CharKind.UnresolvedEntity:
          // An unresolved entity is passed over without adding anything.
          continue;
        case CharKind.EndOfInput:
          return false;
        default:
          continue;
        }
        if (currentChar == '\n' || currentChar == '\r') {
          textBuffer.Append(currentChar);
        } else {
          return true;
        }
      }
    }

    /// <summary>
    /// Called after "&lt;!-"; requires one more '-', then reads until a '&gt;' that follows two or
    /// more '-' in a row, so "&lt;!-- a --&gt;" ends at its last '&gt;'. Returns false at end of
    /// input or without the second '-'. nodeKind None makes the next Read pass read a fresh char.
    /// </summary>
    private bool ReadComment() {
      //Found first '-'
      int i = 0;

      if (ReadChar(false) != CharKind.EndOfInput && currentChar == '-') {
        nodeKind = NodeKind.None;

        while (true) {
          if (ReadChar(false) == CharKind.EndOfInput) {
            break;
          }

          switch (currentChar) {
          case '-':
            i++;
            break;
          case '>':
            if (i > 1) {
              return true;
            } else {
              i = 0;
            }
            break;
          default:
            i = 0;
            break;
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Called on the 'D' or 'd'; the next seven chars must lowercase to "octype " with a single
    /// space, and everything up to '&gt;' is then skipped. Returns false otherwise or at end of
    /// input.
    /// </summary>
    private bool ReadDoctype() {
      headerBuffer.Remove(0, headerBuffer.Length);
      headerBuffer.Append('d');

      for (int i = 0; i < 7; i++) {
        if (ReadChar(false) != CharKind.EndOfInput) {
          headerBuffer.Append(Char.ToLower(currentChar));
        } else {
          return false;
        }
      }

      if (headerBuffer.ToString() != "doctype ") {
        return false;
      }

      while (true) {
        if (ReadChar(false) == CharKind.EndOfInput) {
          break;
        }

        if (currentChar == '>') {
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Skips to the next '&gt;' without checking the header's content; false at end of input.
    /// </summary>
    private bool ReadXmlHeader() {
      headerBuffer.Remove(0, headerBuffer.Length);
      while (true) {
        if (ReadChar(false) == CharKind.EndOfInput) {
          break;
        }

        if (currentChar == '>') {
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Logging interface.
    /// </summary>
    bool IXmlLineInfo.HasLineInfo() {
      // Always true; line and position come from the char last read.
      return true;
    }

    /// <summary>
    /// Logging interface.
    /// </summary>
    int IXmlLineInfo.LineNumber {
      get { return lineNumber; }
    }

    /// <summary>
    /// Logging interface.
    /// </summary>
    int IXmlLineInfo.LinePosition {
      // Counts chars on the current line, the '\n' itself being position 1 of the new line.
      get { return linePosition; }
    }
    #endregion

    /// <summary>
    /// Node kinds Read produces; None marks a consumed construct that yields no node, such as a
    /// comment or skipped tag, and makes the next pass read a fresh char.
    /// </summary>
    private enum NodeKind {
      Text = 0,
      CDATA = 1,
      SignificantWhitespace = 2,
      Element = 3,
      EndElement = 4,
      EndOfDocument = 5,
      None = 6,
    };

    /// <summary>
    /// Result of ReadChar for the char last read.
    /// </summary>
    private enum CharKind {
      Char = 0,
      ResolvedEntity = 1,
      UnresolvedEntity = 2,
      EndOfInput = 3,
    };

    /// <summary>
    /// Offsets into tagBuffer of a tag's prefix and local name; PrefixStart -1 means no prefix.
    /// </summary>
    private struct NameSpan {
      private int prefixStart;
      private int prefixLength;
      private int localStart;
      private int localLength;

      public int PrefixStart {
        get { return prefixStart; }
        set { prefixStart = value; }
      }
      public int PrefixLength {
        get { return prefixLength; }
        set { prefixLength = value; }
      }
      public int LocalLength {
        get { return localLength; }
        set { localLength = value; }
      }
      public int LocalStart {
        get { return localStart; }
        set { localStart = value; }
      }
    }

    /// <summary>
    /// Offsets into tagBuffer of one attribute's prefix, name and value; valid only until Read
    /// clears tagBuffer.
    /// </summary>
    private struct AttributeSpan {
      private int prefixStart;
      private int prefixLength;
      private int localStart;
      private int localLength;
      private int valueStart; 
      private int valueLength;

      public int PrefixStart {
        get { return prefixStart; }
        set { prefixStart = value; }
      }
      public int PrefixLength {
        get { return prefixLength; }
        set { prefixLength = value; }
      }
      public int LocalStart {
        get { return localStart; }
        set { localStart = value; }
      }
      public int LocalLength {
        get { return localLength; }
        set { localLength = value; }
      }
      public int ValueStart {
        get { return valueStart; }
        set { valueStart = value; }
      }
      public int ValueLength {
        get { return valueLength; }
        set { valueLength = value; }
      }
    }

    /// <summary>
    /// The snapshot stored for an open element: its definition and the namespace scope in force
    /// inside it, restored when a child closes.
    /// </summary>
    private struct OpenElement {
      public readonly ElementDefinition Name;
      public readonly Dictionary<string, Tag> Namespaces;
      public readonly Tag DefaultNamespace;

      public OpenElement(ElementDefinition name, Dictionary<string, Tag> namespaces, Tag defaultNamespace) {
        Name = name;
        Namespaces = namespaces;
        DefaultNamespace = defaultNamespace;
      }

      /// <summary>
      /// The hash depends on the element definition only, not on the namespace scope.
      /// </summary>
      public override int GetHashCode() {
        return Name.GetHashCode();
      }
    }

    /// <summary>
    /// A line and position pair; Read records one for each node it drops, readable through
    /// Positions.
    /// </summary>
    public struct NodePosition {
      public int LineNumber;
      public int LinePosition;
      public NodePosition(int lineNumber, int linePosition) {
        LineNumber = lineNumber;
        LinePosition = linePosition;
      }
    }

    /// <summary>
    /// A TextReader that decodes its stream one byte at a time, so ReadMeta can swap the decoder
    /// mid-stream. Every read method treats '\0' as end of stream.
    /// </summary>
    private class HtmlStreamReader : TextReader {

      private Decoder decoder;
      private Stream stream;
      /// <summary>
      /// The first four bytes, read in the constructor for encoding detection and decoded before
      /// the rest of the stream.
      /// </summary>
      private byte[] header;
      private byte[] byteBuffer;
      private char[] charBuffer;
      /// <summary>
      /// Next header byte to decode; values above 3 make ReadChar read from the stream.
      /// </summary>
      private int headerIndex;

      public HtmlStreamReader(Stream stream) {
        if (stream == null) {
          throw new ArgumentNullException("stream");
        }
        this.stream = stream;
        this.header = new byte[4];
        // A stream that yields fewer than four bytes here is rejected, which CreateTree turns into
        // a null result.
        if (stream.Read(header, 0, 4) < 4) {
          throw new ArgumentException("Invalid stream.");
        }

        // DetectEncoding also sets the index of the first header byte to decode, so bytes before
        // it never reach the decoder; a null result falls back to Encoding.Default.
        Encoding detected = EncodingDetector.DetectEncoding(header, out this.headerIndex);
        if (detected == null) {
          this.decoder = Encoding.Default.GetDecoder();
        } else {
          this.decoder = detected.GetDecoder();
        }

        this.charBuffer = new char[1];
        this.byteBuffer = new byte[1];
      }

      /// <summary>
      /// Feeds bytes to the decoder one at a time until it yields a char; a multi-byte sequence
      /// gives no char for its leading bytes, so the loop runs once per byte. Returns '\0' at end
      /// of stream, and a '\0' in the data looks the same to callers.
      /// </summary>
      public char ReadChar() {
        int charCount = 0;
        while (charCount == 0) {
          if (this.headerIndex > 3) {
            int nextByte = this.stream.ReadByte();
            if (nextByte == -1) {
              return '\0';
            }
            this.byteBuffer[0] = (byte)nextByte;
            charCount = this.decoder.GetChars(this.byteBuffer, 0, 1, this.charBuffer, 0);
          } else {
            charCount = this.decoder.GetChars(this.header, this.headerIndex, 1, this.charBuffer, 0);
            this.headerIndex++;
          }
        }
        return this.charBuffer[0];
      }

      public Decoder Decoder {
        set {
          // Replaces the decoder for all bytes not yet read.
          decoder = value;
        }
      }

      public override void Close() { Dispose(true); }

      /// <summary>
      /// Closes the stream only when disposing; the fields are released and base.Dispose runs once,
      /// since the stream field is null after the first call.
      /// </summary>
      protected override void Dispose(bool disposing) {
        try {
          if (disposing && this.stream != null) {
            this.stream.Close();
          }
        } finally {
          if (this.stream != null) {
            this.stream = null;
            this.decoder = null;
            this.byteBuffer = null;
            this.header = null;
            this.charBuffer = null;
            base.Dispose(disposing);
          }
        }
      }

      public override int Peek() {
        // Peek is not supported.
        throw new InvalidOperationException("HtmlStreamReader.Peek()");
      }

      public override int Read() {
        return this.ReadChar();
      }

      /// <summary>
      /// Stops early at end of stream and returns the count read, 0 at end.
      /// </summary>
      public override int Read(char[] buffer, int index, int count) {
        int readCount = 0;
        if (this.stream == null) {
          throw new ObjectDisposedException("HtmlStreamReader");
        }
        while (readCount < count) {
          char c = this.ReadChar();
          if (c == '\0') {
            break;
          }
          buffer[index + readCount] = c;
          readCount++;
        }
        return readCount;
      }

      /// <summary>
      /// Reads to the first '\0'.
      /// </summary>
      public override string ReadToEnd() {
        StringBuilder stringBuilder = new StringBuilder();
        char c;
        while ((c = this.ReadChar()) != '\0') {
          stringBuilder.Append(c);
        }
        return stringBuilder.ToString();
      }

      public override int ReadBlock(char[] buffer, int index, int count) {
        return this.Read(buffer, index, count);
      }

      /// <summary>
      /// Stops at '\n', which is not included, while a '\r' before it is kept; returns an empty
      /// string at end of input.
      /// </summary>
      public override string ReadLine() {
        StringBuilder stringBuilder = new StringBuilder();
        char c;
        while ((c = this.ReadChar()) != '\0') {
          if (c == '\n') {
            break;
          }
          stringBuilder.Append(c);
        }
        return stringBuilder.ToString();
      }
    }
  }
}
