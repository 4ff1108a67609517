/*
 * Parses CSS text into rules, @page nodes and media-scoped styles on a StyleSheet, and parses
 * inline style attribute values. Read is a pull tokenizer over the shared buffer and offset: it
 * sets state, and the private Parse loop acts on each state. A Rule state adds a selector entry. A
 * Declaration state collects properties through MoveToNextAttribute and ReadPropertyValue into the
 * reused element, then copies them onto every rule added since the last block. Import and Page
 * states hand off to ParseImport and ParsePage, which work on the same cursor. During a parse the
 * instance is installed as the tree's IXmlLineInfo, so reported positions come from the current
 * offset. buffer and offset must be set before Read is called.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Xml;
using Dalronia.IO;
using Dalronia.Xml.Attributes;
using Dalronia.Collections;

namespace Dalronia.Xml.Css
{
    /// <summary>
    /// Keeps one cursor, one selector buffer and one scratch element per instance, so a single
    /// instance can run only one parse at a time; ParseImport saves and restores the cursor fields
    /// around a nested parse.
    /// </summary>
    internal class CssParser : IXmlLineInfo
    {
        private const string DefaultNamespaceKey = "#default";
        /// <summary>
        /// Table used to turn property names, element names, attribute names and namespace URIs
        /// into Tag values; property codes taken from it are the keys into properties.
        /// </summary>
        internal readonly TagTable nameTable;
        /// <summary>
        /// Property definitions keyed by the Tag code of the property name; a name with no entry
        /// here is parsed but silently dropped.
        /// </summary>
        private readonly ChainedDictionary<int, AttributeDefinition> properties;
        /// <summary>
        /// Scratch collector that property definitions write into; it is reset before each
        /// declaration block, and UseSecondary chooses whether a value lands in the collection for
        /// important declarations.
        /// </summary>
        private readonly CssXmlElement element;
        private readonly UriResolver uriResolver;
        /// <summary>
        /// Base line taken from the tree, attribute or imported file; it is not advanced while
        /// scanning.
        /// </summary>
        private int lineNumber;
        /// <summary>
        /// Base column; LinePosition adds the current offset to it.
        /// </summary>
        private int linePosition;
        private Dictionary<string, Tag> namespaces;
        /// <summary>
        /// Kind of the last token Read returned; Read also consults the previous value to decide
        /// what a '{' or '}' means.
        /// </summary>
        private ParserState state;
        /// <summary>
        /// Cursor into buffer shared by every scanning method; most helpers advance it through a
        /// ref parameter or directly.
        /// </summary>
        private int offset;
        /// <summary>
        /// Parts of the selector being parsed: simple selectors, with Combinator objects between
        /// them where a combinator applies; parts with no combinator between them form one compound
        /// selector. Each rule gets its own ToArray copy, so clearing it later is harmless.
        /// </summary>
        private readonly List<IContentMatcher> selectorParts;
        private NumberReader.FormatIndexParser buffer;
        private NumberReader importUri;
        private PrintFlags media;
        /// <summary>
        /// Set by ReadPropertyValue when the current value ends in !important; the declaration
        /// loops copy it into element.UseSecondary before parsing the value.
        /// </summary>
        private bool important;
        /// <summary>
        /// Flags gathered by ParsePseudo for the selector being parsed; ParseSelector resets it to
        /// zero at the start of each selector.
        /// </summary>
        private MatchFlags matchFlags;
        /// <summary>
        /// Text of the current property value, either a slice of buffer or, when comments or
        /// escapes were removed, a slice of a builder.
        /// </summary>
        private NumberReader propertyValue;
        /// <summary>
        /// Name tag of the current property, set by MoveToNextAttribute before ReadPropertyValue
        /// runs.
        /// </summary>
        private Tag propertyTag;
        /// <summary>
        /// Pseudo-class and pseudo-element names; the codes registered here are the case labels in
        /// ParsePseudo, so the two must change together.
        /// </summary>
        private readonly TagTable pseudoNames;
        /// <summary>
        /// Media type names with codes 1 to 512; ParseMediaTypes and ApplyMediaList switch on these
        /// codes to pick the PrintFlags member.
        /// </summary>
        private readonly TagTable mediaNames;
        private readonly TagTable marginBoxNames;
        private Stack<PrintFlags> mediaStack = new Stack<PrintFlags>();
        /// <summary>
        /// Open quotes and brackets seen by ReadPropertyValue, so that ';', '}' or a newline inside
        /// them does not end a value.
        /// </summary>
        private readonly Stack<char> brackets = new Stack<char>();

        /// <summary>
        /// Result kinds reported by Read and acted on by the Parse loops.
        /// </summary>
        public enum ParserState : int
        {
            /// <summary>
            /// The '{' after a selector was consumed; properties follow at the cursor.
            /// </summary>
            Declaration,
            /// <summary>
            /// A selector was parsed into selectorParts, or a '{' was found with no selector before
            /// it.
            /// </summary>
            Rule,
            Import,
            /// <summary>
            /// Accepted by the Parse loop and ignored.
            /// </summary>
            Whitespace,
            Page,
            /// <summary>
            /// End of input, a closing brace, or a character no rule can start with; also set by
            /// MoveToNextAttribute once a block ends.
            /// </summary>
            None,
            /// <summary>
            /// A selector failed to parse; the cursor was moved past the next '}', and the loop
            /// drops the pending rules.
            /// </summary>
            Invalid
        }
        /// <summary>
        /// Builds the fixed name tables once per instance; the same tables serve every later parse.
        /// </summary>
        public CssParser(TagTable nameTable, ChainedDictionary<int, AttributeDefinition> properties)
        {
            this.nameTable = nameTable;
            this.properties = properties;

            this.uriResolver = new UriResolver(false);
            // Codes run 1 to 29 in alphabetical order of the names; ParsePseudo depends on each
            // number, so a new name must get a new code and a new case there.
            this.pseudoNames = new TagTable(29, true);
            this.pseudoNames.RegisterTag("active", 1);
            this.pseudoNames.RegisterTag("after", 2);
            this.pseudoNames.RegisterTag("before", 3);
            this.pseudoNames.RegisterTag("checked", 4);
            this.pseudoNames.RegisterTag("disabled", 5);
            this.pseudoNames.RegisterTag("empty", 6);
            this.pseudoNames.RegisterTag("enabled", 7);
            this.pseudoNames.RegisterTag("first-child", 8);
            this.pseudoNames.RegisterTag("first-letter", 9);
            this.pseudoNames.RegisterTag("first-line", 10);
            this.pseudoNames.RegisterTag("first-of-type", 11);
            this.pseudoNames.RegisterTag("focus", 12);
            this.pseudoNames.RegisterTag("hover", 13);
            this.pseudoNames.RegisterTag("indeterminate", 14);
            this.pseudoNames.RegisterTag("lang", 15);
            this.pseudoNames.RegisterTag("last-child", 16);
            this.pseudoNames.RegisterTag("last-of-type", 17);
            this.pseudoNames.RegisterTag("link", 18);
            this.pseudoNames.RegisterTag("not", 19);
            this.pseudoNames.RegisterTag("nth-child", 20);
            this.pseudoNames.RegisterTag("nth-last-child", 21);
            this.pseudoNames.RegisterTag("nth-last-of-type", 22);
            this.pseudoNames.RegisterTag("nth-of-type", 23);
            this.pseudoNames.RegisterTag("only-child", 24);
            this.pseudoNames.RegisterTag("only-of-type", 25);
            this.pseudoNames.RegisterTag("root", 26);
            this.pseudoNames.RegisterTag("selection", 27);
            this.pseudoNames.RegisterTag("target", 28);
            this.pseudoNames.RegisterTag("visited", 29);
            // Each media name gets a distinct power of two, but the code is only used as a switch
            // key, not ORed into the flags directly.
            this.mediaNames = new TagTable(11, true);
            this.mediaNames.RegisterTag("aural", 1);
            this.mediaNames.RegisterTag("braille", 2);
            this.mediaNames.RegisterTag("embossed", 4);
            this.mediaNames.RegisterTag("handheld", 8);
            this.mediaNames.RegisterTag("print", 16);
            this.mediaNames.RegisterTag("projection", 32);
            this.mediaNames.RegisterTag("screen", 64);
            this.mediaNames.RegisterTag("speech", 128);
            this.mediaNames.RegisterTag("tty", 256);
            this.mediaNames.RegisterTag("tv", 512);
            // Codes 1 to 16 become ColorIndex values that key the margin-box rules of a PageNode.
            this.marginBoxNames = new TagTable(23, false);
            this.marginBoxNames.RegisterTag("bottom-center", 8);
            this.marginBoxNames.RegisterTag("bottom-left", 7);
            this.marginBoxNames.RegisterTag("bottom-left-corner", 6);
            this.marginBoxNames.RegisterTag("bottom-right", 9);
            this.marginBoxNames.RegisterTag("bottom-right-corner", 10);
            this.marginBoxNames.RegisterTag("left-bottom", 13);
            this.marginBoxNames.RegisterTag("left-middle", 12);
            this.marginBoxNames.RegisterTag("left-top", 11);
            this.marginBoxNames.RegisterTag("right-bottom", 16);
            this.marginBoxNames.RegisterTag("right-middle", 15);
            this.marginBoxNames.RegisterTag("right-top", 14);
            this.marginBoxNames.RegisterTag("top-center", 3);
            this.marginBoxNames.RegisterTag("top-left", 2);
            this.marginBoxNames.RegisterTag("top-left-corner", 1);
            this.marginBoxNames.RegisterTag("top-right", 4);
            this.marginBoxNames.RegisterTag("top-right-corner", 5);

            this.selectorParts = new List<IContentMatcher>();
            this.element = new CssXmlElement();
            // media starts at All; each Parse call overwrites it with the caller's flags.
            this.media = PrintFlags.All;
            this.important = false;
        }

        /// <summary>
        /// Parses a CSS string that sits inside a document, for example the text of a style
        /// element, with positions counted from the tree's current line and column. An empty string
        /// returns without touching the tree.
        /// </summary>
        public void Parse(StyleSheet cssData, string css, ParseContext tree, PrintFlags mediaFlags)
        {
            if (ReferenceEquals(cssData, null))
                throw new ArgumentNullException("cssData");
            if (ReferenceEquals(tree, null))
                throw new ArgumentNullException("tree");
            if (string.IsNullOrEmpty(css))
                return;
            // Base position comes from the tree so errors inside the CSS report where the text
            // sits in the document.
            this.lineNumber = tree.LineNumber;
            this.linePosition = tree.LinePosition;
            // The tree's own line-info provider is put back once parsing finishes, so the caller
            // sees no lasting change.
            var handler = tree.LineInfo;
            // While this is installed, anything asking the tree for its position gets LineNumber
            // and LinePosition from this parser.
            tree.LineInfo = this;
            this.buffer = new NumberReader.FormatIndexParser(css);
            this.element.Info = tree;
            this.offset = 0;
            // Only a marker at the very start is skipped; SkipCommentMarkers does nothing unless
            // the cursor is at zero.
            this.SkipCommentMarkers(ref this.offset);
            this.Parse(cssData, tree, mediaFlags);
            tree.LineInfo = handler;
        }
        /// <summary>
        /// Parses a whole external style sheet read from source as UTF-8; a null source adds
        /// nothing.
        /// </summary>
        public void Parse(StyleSheet cssData, InputSource source, ParseContext tree, PrintFlags mediaFlags)
        {
            if (ReferenceEquals(cssData, null))
                throw new ArgumentNullException("cssData");
            if (ReferenceEquals(tree, null))
                throw new ArgumentNullException("tree");
            if (source == null)
                return;

            var handler = tree.LineInfo;

            // tree.Source is switched to the sheet being read, so ParseImport passes this sheet to
            // InputSource.CreateOrLog for any @import inside it.
            var previousSource = tree.Source;
            tree.Source = source;

            tree.LineInfo = this;
            try {
                var reader = new StreamReader(source.GetStream(), System.Text.Encoding.UTF8);
                this.buffer = new NumberReader.FormatIndexParser(reader.ReadToEnd());
            }
            catch {
                tree.LineInfo = handler;
                tree.Source = previousSource;
                return;
            }

            this.element.Info = tree;
            this.offset = 0;
            this.SkipCommentMarkers(ref this.offset);
            this.Parse(cssData, tree, mediaFlags);
            tree.LineInfo = handler;
            tree.Source = previousSource;
        }

        /// <summary>
        /// Main loop shared by the string, stream and import entry points. first and last bound the
        /// rules added since the last declaration block: a selector list such as "h1, h2" yields
        /// two Rule states before its Declaration. With 5 existing rules, "h1, h2 { color: red }"
        /// gives first 5 and last 7, and the block is applied to entries 5 and 6.
        /// </summary>
        private void Parse(StyleSheet cssData, ParseContext tree, PrintFlags mediaFlags)
        {
            var first = cssData.RuleCount;
            var last = first;
            // Each parse starts from the caller's media flags with no saved @media scopes.
            this.mediaStack.Clear();
            this.media = mediaFlags;
            while (this.Read()) {
                switch (this.state) {
                    case ParserState.Rule:
                        // selectorParts is copied, so the next ParseSelector can clear it without
                        // changing this rule.
                        cssData.AddRule(new SelectorEntry(new ComplexSelector(this.selectorParts.ToArray(), this.media, this.matchFlags)));
                        last++;
                        break;
                    case ParserState.Invalid:
                        // An invalid selector throws away the whole pending group, including
                        // entries that did parse, so "a, b!c {…}" adds nothing.
                        cssData.RemoveRange(first, last - first);
                        last = first;
                        break;
                    case ParserState.Declaration:
                        // One element collects the whole block; an important property goes to its
                        // secondary collection because UseSecondary follows the flag
                        // ReadPropertyValue just set.
                        this.element.Reset();
                        while (this.MoveToNextAttribute()) {
                            this.element.UseSecondary = this.important;
                            AttributeDefinition property;
                            // A property name with no definition is skipped without an error.
                            if (this.properties.TryGetValue(this.propertyTag.Code, out property)) {
                                property.Parse(this.propertyValue, this.element, null, tree);
                            }
                        }
                        // A block where no property was recognised removes its selectors, so no
                        // rule is left without properties.
                        if (this.element.Attributes.Count == 0) {
                            cssData.RemoveRange(first, last - first);
                            last = first;
                        } else {
                            // Every rule in the group gets both the important collection (flag
                            // true) and the normal one (flag false), plus the element's Depth as
                            // its Priority.
                            for (var i = first; i < last; i++) {
                                this.element.UseSecondary = true;
                                cssData[i].SetCollection(this.element.Attributes, true);
                                this.element.UseSecondary = false;
                                cssData[i].SetCollection(this.element.Attributes, false);

                                cssData[i].Priority = this.element.Depth;
                            }
                            // Later blocks apply only to selectors read after this one.
                            first = last;
                        }
                        break;
                    case ParserState.Import:
                        // The imported rules are appended right here, before anything after the
                        // @import; afterwards first and last jump to the new end so the next block
                        // does not apply to imported rules.
                        this.ParseImport(cssData, this.importUri.ToString(), tree, this.media);
                        first = last = cssData.RuleCount;
                        break;
                    case ParserState.Page:
                        this.ParsePage(cssData);
                        break;
                    case ParserState.None:
                        return;
                    default:
                        // All seven enum members are listed, so this is reached only for an
                        // out-of-range state value.
                        throw new XmlParseException("default statement not allowed");
                    case ParserState.Whitespace:
                        break;
                }
            }
        }

        private void ParseImport(StyleSheet cssData, string uri, ParseContext tree, PrintFlags mediaFlags)
        {
            var savedNamespaces = namespaces;
            var savedBuffer = buffer;
            var savedOffset = offset;
            var savedMedia = media;
            var savedMediaStack = mediaStack;
            var savedLine = lineNumber;
            var savedPosition = linePosition;
            lineNumber = 0;
            linePosition = 0;
            InputSource input;

            try {
                // A null result means the target could not be opened; the import adds nothing.
                input = InputSource.CreateOrLog(uri, "text/css", tree.Source, string.Empty, this.uriResolver, tree.Log);
                if (input == null)
                    return;
                var reader = new StreamReader(input.GetStream(), System.Text.Encoding.UTF8);
                this.buffer = new NumberReader.FormatIndexParser(reader.ReadToEnd());
                reader.Close();
            }
            catch {
                return;
            }

            var previousSource = tree.Source;
            // Swapped so @import rules nested in the imported sheet are opened with this sheet
            // passed as tree.Source.
            tree.Source = input;
            this.offset = 0;
            // The nested parse resets media to the import's media flags and clears mediaStack
            // before reading.
            this.Parse(cssData, tree, mediaFlags);
            tree.Source = previousSource;
            input.Close();
            lineNumber = savedLine;
            linePosition = savedPosition;
            this.namespaces = savedNamespaces;
            this.buffer = savedBuffer;
            this.offset = savedOffset;
            this.media = savedMedia;
            this.mediaStack = savedMediaStack;
            // The flag and target are cleared so no value from the import survives into the outer
            // sheet.
            this.important = false;
            this.importUri = (NumberReader) string.Empty;
        }

        /// <summary>
        /// Parses the value of a style attribute. A value with a '{' is read as rule sets; any
        /// at-rule, invalid selector or stray brace makes the result null. Otherwise the value is a
        /// bare declaration list that becomes one rule for all media. Returns null for a null
        /// attribute or when nothing usable is found.
        /// </summary>
        internal StyleSheet ParseInlineStyle(PositionedAttribute attribute, ParseContext tree)
        {
            if (attribute == null)
                return null;
            var result = new StyleSheet();
            this.offset = 0;
            // The attribute's own line and column become the base, so positions point into the
            // attribute value.
            this.buffer = new NumberReader.FormatIndexParser(attribute.Value);
            this.lineNumber = attribute.LineNumber;
            this.linePosition = attribute.LinePosition;
            var owner = tree.LineInfo;
            tree.LineInfo = this;
            this.element.Info = tree;
            var first = 0;
            var last = 0;
            // A '{' anywhere in the value, even inside a quoted string, switches to rule-set mode.
            if (this.buffer.IndexOf('{', 0) > -1) {
                while (this.Read()) {
                    switch (this.state) {
                        case ParserState.Rule:
                            result.AddRule(new SelectorEntry(new ComplexSelector(this.selectorParts.ToArray(), this.media, this.matchFlags)));
                            ++last;
                            break;
                        case ParserState.Declaration:
                            this.element.Reset();
                            while (this.MoveToNextAttribute()) {
                                this.element.UseSecondary = this.important;
                                AttributeDefinition next;
                                if (this.properties.TryGetValue(this.propertyTag.Code, out next))
                                    next.Parse(this.propertyValue, this.element, null, tree);
                            }
                            // A block with no recognised property drops the selectors gathered for
                            // it.
                            if (this.element.Attributes.Count == 0) {
                                result.RemoveRange(first, last - first);
                            } else {
                                for (var index = first; index < last; ++index) {
                                    this.element.UseSecondary = true;
                                    result[index].SetCollection(this.element.Attributes, true);
                                    this.element.UseSecondary = false;
                                    result[index].SetCollection(this.element.Attributes, false);

                                    result[index].Priority = this.element.Depth;
                                }
                                first = last;
                            }
                            break;
                        default:
                            // Any at-rule, invalid selector or stray brace rejects the whole
                            // value.
                            return null;
                    }
                }
            } else {
                // Bare declaration list, e.g. "color: red; margin: 0"; MoveToNextAttribute stops
                // at end of text or at a '}'.
                this.element.Reset();
                while (this.MoveToNextAttribute()) {
                    this.element.UseSecondary = this.important;
                    AttributeDefinition next;
                    if (this.properties.TryGetValue(this.propertyTag.Code, out next))
                        next.Parse(this.propertyValue, this.element, null, tree);
                }
                // Read returns false only when nothing but whitespace remains, so leftover text
                // after the declarations rejects the value.
                if (this.element.Attributes.Count == 0 || this.Read())
                    return null;
                // The rule uses PrintFlags.All and no match flags, since a style attribute has no
                // media or pseudo context.
                result.AddRule(new SelectorEntry(new ComplexSelector(this.selectorParts.ToArray(), PrintFlags.All, MatchFlags.None)));
                this.element.UseSecondary = true;
                // Important declarations go to the secondary collection and the others to the
                // primary one, as for style-sheet rules.
                result[0].SetCollection(this.element.Attributes, this.element.UseSecondary);
                this.element.UseSecondary = false;
                result[0].SetCollection(this.element.Attributes, this.element.UseSecondary);

                result[0].Priority = this.element.Depth;
            }
            tree.LineInfo = owner;
            return result;
        }

        private bool Read()
        {
            while (true) {
                if (!this.buffer.SkipWhitespace(ref this.offset)) {
                    this.state = ParserState.None;
                    return false;
                }
                if (this.buffer[this.offset] == '@') {
                    ++this.offset;
                    // The keyword is lower-cased, so "@IMPORT" and "@import" are treated alike.
                    var keyword = this.ReadLowerName(ref this.offset);
                    if (keyword == "namespace") {
                        if (ReferenceEquals(this.namespaces, null))
                            this.namespaces = new Dictionary<string, Tag>();
                        // A malformed @namespace is skipped through the next ';' and scanning goes
                        // on.
                        if (!this.ParseNamespace(this.buffer, ref this.offset))
                            this.offset = this.buffer.IndexOfOrLast(';', this.offset) + 1;
                    } else if (keyword == "import") {
                        if (!this.buffer.SkipWhitespace(ref this.offset))
                            continue;
                        int length;
                        int start;
                        // Checks for "url(" one character at a time, allowing either case for the
                        // letters.
                        if ((this.buffer[this.offset] == 'u' || this.buffer[this.offset] == 'U') && ((this.buffer[this.offset + 1] == 'r' || this.buffer[this.offset + 1] == 'R') && ((this.buffer[this.offset + 2] == 'l' || this.buffer[this.offset + 2] == 'L') && this.buffer[this.offset + 3] == '('))) {
                            this.offset += 4;
                            // Quoted form, e.g. url("a.css"); the URI is the text between the
                            // quotes.
                            if (this.buffer[this.offset] == '"' || this.buffer[this.offset] == '\'') {
                                var quote = this.buffer[this.offset];
                                ++this.offset;
                                start = this.offset;
                                var end = this.buffer.IndexOfOrLast(quote, start);
                                // The character at the returned position is compared with the
                                // quote to tell whether a closing quote exists; without one the
                                // statement is skipped.
                                if (this.buffer[end] != quote) {
                                    this.offset = this.buffer.IndexOfOrLast(';', this.offset) + 1;
                                    continue;
                                }
                                length = end - start;
                                this.offset = end + 1;
                                // Only whitespace may sit between the closing quote and ')';
                                // anything else skips the statement.
                                if (this.buffer.SkipWhitespace(ref this.offset)) {
                                    if (this.buffer[this.offset] != ')') {
                                        this.offset = this.buffer.IndexOfOrLast(';', this.offset) + 1;
                                        continue;
                                    }
                                    ++this.offset;
                                }
                            } else {
                                // Unquoted form, e.g. url(a.css): everything up to ')' is taken as
                                // written, including any spaces.
                                start = this.offset;
                                var end = this.buffer.IndexOfOrLast(')', this.offset);
                                length = end - start;
                                this.offset = end + 1;
                            }
                            this.importUri = this.buffer.Substring(start, length);
                        } else if (this.buffer[this.offset] == '"' || this.buffer[this.offset] == '\'') {
                            var quote = this.buffer[this.offset];
                            ++this.offset;
                            start = this.offset;
                            var end = this.buffer.IndexOfOrLast(quote, start);
                            if (this.buffer[end] != quote) {
                                this.offset = this.buffer.IndexOfOrLast(';', this.offset) + 1;
                                continue;
                            }
                            this.importUri = this.buffer.Substring(start, end - start);
                            this.offset = end + 1;
                        } else {
                            this.offset = this.buffer.IndexOfOrLast(';', this.offset) + 1;
                            continue;
                        }
                        // The media list runs from after the URI to the ';'. If the returned
                        // position does not hold ';', the end moves one further so the last
                        // character stays in the list. For @import "a.css" print; the list is "
                        // print" and media becomes Print.
                        var semicolon = this.buffer.IndexOfOrLast(';', this.offset);
                        var mediaEnd = this.buffer[semicolon] != ';' ? semicolon + 1 : semicolon;
                        // A list that is not comma-separated identifiers skips the whole @import.
                        if (!this.ApplyMediaList(this.buffer.Substring(this.offset, mediaEnd - this.offset))) {
                            this.offset = this.buffer.IndexOfOrLast(';', this.offset) + 1;
                            continue;
                        }
                        this.offset = mediaEnd + 1;
                        this.state = ParserState.Import;
                        return true;
                    } else if (keyword == "media") {
                        this.buffer.SkipWhitespace(ref this.offset);
                        var length = this.buffer.IndexOfOrLast('{', this.offset) - this.offset;
                        if (!this.ApplyMediaList(this.buffer.Substring(this.offset, length)))
                            this.SkipBlock(ref this.offset);
                        else
                            this.offset += length + 1;
                    } else if (keyword == "page") {
                        // The cursor is left after the keyword; ParsePage reads the page selector
                        // and block from there.
                        this.state = ParserState.Page;
                        return true;
                    } else {
                        // Any other at-rule is dropped through its ';' or past its balanced
                        // braces.
                        this.SkipBlock(ref this.offset);
                    }
                } else {
                    // Characters that can start a selector; '$' starts the alt-link selector.
                    if (char.IsLetter(this.buffer[this.offset]) || this.buffer[this.offset] == '_' || (this.buffer[this.offset] == '*' || this.buffer[this.offset] == '#') || (this.buffer[this.offset] == ':' || this.buffer[this.offset] == '.' || this.buffer[this.offset] == '$')) {
                        // On success the cursor is past a ',' (another selector of the same group
                        // follows) or on the '{'.
                        if (this.ParseSelector(ref this.offset)) {
                            this.state = ParserState.Rule;
                            return true;
                        }
                        // A bad selector is skipped through the next '}', which drops its
                        // declaration block along with it.
                        this.offset = this.buffer.IndexOfOrLast('}', this.offset) + 1;
                        this.state = ParserState.Invalid;
                        return true;
                    }
                    // A '{' with no selector before it yields one Rule with empty parts without
                    // consuming the brace; the next call finds the same '{' with state Rule and
                    // returns Declaration. After a normal selector the state is already Rule, so
                    // the brace is consumed at once.
                    if (this.buffer[this.offset] == '{') {
                        if (this.state != ParserState.Rule) {
                            this.state = ParserState.Rule;
                            this.selectorParts.Clear();
                            return true;
                        }
                        ++this.offset;
                        this.state = ParserState.Declaration;
                        return true;
                    }
                    // A '}' after a finished block closes an @media scope when saved flags exist;
                    // with none saved it returns None, which ends the Parse loop.
                    if (this.buffer[this.offset] == '}') {
                        switch (this.state) {
                            case ParserState.Declaration:
                                ++this.offset;
                                this.state = ParserState.None;
                                continue;
                            case ParserState.None:
                                ++this.offset;
                                if (this.mediaStack.Count != 0) {
                                    this.media = this.mediaStack.Pop();
                                    continue;
                                }
                                break;
                        }
                        this.state = ParserState.None;
                        return true;
                    }
                    // Comments between statements are skipped; any other character stops the scan
                    // with None.
                    if (!this.SkipComment(ref this.offset))
                        break;
                }
            }
            this.state = ParserState.None;
            return true;
        }

        /// <summary>
        /// Reads the next "name: value" declaration, sets propertyTag and propertyValue, and
        /// returns true. Returns false once the block ends: the closing '}' is consumed unless the
        /// state is Page, in which case ParsePage consumes it. Returning false always sets state to
        /// None.
        /// </summary>
        private bool MoveToNextAttribute()
        {
            if (!this.buffer.SkipWhitespace(ref this.offset))
                return false;
            while (true) {
                var length = this.buffer.CountIdentifierChars(this.offset);
                // No identifier at the cursor: skip a comment, or else skip past the next ';' if
                // it comes before the next '}', or move onto that '}'.
                if (length == 0) {
                    if (!this.SkipComment(ref this.offset)) {
                        var semicolon = this.buffer.IndexOfOrLast(';', this.offset);
                        var brace = this.buffer.IndexOfOrLast('}', this.offset);
                        if (semicolon < brace)
                            this.offset = semicolon + 1;
                        else
                            this.offset = brace;
                    }
                } else {
                    // The name is looked up as written, with no lower-casing.
                    this.propertyTag = this.nameTable.LookupTag(this.buffer.ToString(this.offset, length));
                    this.offset += length;
                    if (!this.buffer.SkipWhitespace(ref this.offset))
                        return false;
                    // A name not followed by ':' drops that declaration; if no ';' comes before
                    // the next '}', the rest of the block is dropped and the '}' consumed.
                    if (this.buffer[this.offset] != ':') {
                        var semicolon = this.buffer.IndexOfOrLast(';', this.offset);
                        var brace = this.buffer.IndexOfOrLast('}', this.offset);
                        if (semicolon >= brace) {
                            this.offset = brace + 1;
                            break;
                        }
                        this.offset = semicolon + 1;
                    } else {
                        ++this.offset;
                        if (!this.buffer.SkipWhitespace(ref this.offset))
                            return false;
                        // An empty value gives false, so the loop moves on to the next
                        // declaration.
                        if (this.ReadPropertyValue(ref this.offset))
                            return true;
                    }
                }
                // Stops at the end of the buffer or at the block's '}'.
                if (this.offset >= this.buffer.Length - 1 || this.buffer[this.offset] == '}')
                    break;
            }
            if (this.buffer[this.offset] == '}' && this.state != ParserState.Page)
                ++this.offset;
            this.state = ParserState.None;
            return false;
        }

        /// <summary>
        /// Finds the end of a property value that starts at index. The value ends at a ';', newline
        /// or '}' outside quotes and brackets, or at "!important". Plain values are sliced straight
        /// from the buffer. Once a comment or escape must be removed, the text so far is copied
        /// into a builder and later characters are appended one by one. end holds -2 until a
        /// terminator is found.
        /// </summary>
        private bool ReadPropertyValue(ref int index)
        {
            this.important = false;
            var start = index;
            var end = -2;
            StringBuilder builder = null;
            this.brackets.Clear();
            // For "color: red; x" with index on 'r', the ';' sets end to the 'd', the loop exits
            // with index past the ';', and the value is "red".
            while (index < this.buffer.Length && end == -2) {
                var skip = 0;
                switch (this.buffer[index]) {
                    case '/':
                        if (index + 1 < this.buffer.Length && this.buffer[index + 1] == '*') {
                            var commentEnd = index + 1;
                            while ((commentEnd = this.buffer.IndexOfOrLast('*', commentEnd + 1)) < this.buffer.Length - 1) {
                                if (commentEnd + 1 < this.buffer.Length && this.buffer[commentEnd + 1] == '/') {
                                    ++commentEnd;
                                    break;
                                }
                            }
                            skip = commentEnd - index;
                            if (builder == null) {
                                builder = new StringBuilder(index - start + 1);
                                for (var i = start; i < index; ++i)
                                    builder.Append(this.buffer[i]);
                            }
                            index += skip;
                            break;
                        }
                        break;
                    // A newline outside quotes or brackets ends the value, so a value can span
                    // lines only inside them.
                    case '\n':
                        if (this.brackets.Count != 0)
                            break;
                        end = index - 1;
                        break;
                    // At depth zero, "!" is followed by an optional single space and a word. Any
                    // word other than "important" resumes scanning, with "!word" re-added when the
                    // builder is in use. For "important" the value ends before the '!' and the
                    // flag is set.
                    case '!':
                        if (this.brackets.Count == 0) {
                            end = index - 1;
                            ++index;
                            if (this.buffer[index] == ' ')
                                ++index;
                            var word = this.ReadName(ref index);
                            if (word != "important") {
                                end = -2;
                                if (builder != null)
                                    builder.Append(string.Format("!{0}", word));
                            } else {
                                this.important = true;
                                this.buffer.SkipWhitespace(ref index);
                                if (this.buffer[this.offset] == '}') {
                                    --index;
                                } else if (this.buffer[index] != ';') {
                                    var semicolon = this.buffer.IndexOfOrLast(';', this.offset);
                                    var other = this.buffer.IndexOfOrLast(';', this.offset);
                                    if (other < semicolon)
                                        index = other - 1;
                                    else
                                        index = semicolon;
                                    return false;
                                }
                            }
                            break;
                        }
                        break;
                    // The same quote character opens and closes, so ';' inside "a;b" does not end
                    // the value; the other quote kind inside is pushed as a new level.
                    case '"':
                        if (this.brackets.Count > 0 && this.brackets.Peek() == this.buffer[index])
                            this.brackets.Pop();
                        else
                            this.brackets.Push(this.buffer[index]);
                        break;
                    case '\'':
                        if (this.brackets.Count > 0 && this.brackets.Peek() == this.buffer[index])
                            this.brackets.Pop();
                        else
                            this.brackets.Push(this.buffer[index]);
                        break;
                    case '(':
                        this.brackets.Push('(');
                        break;
                    // A ')' only pops a matching '('; an unmatched one is ignored.
                    case ')':
                        if (this.brackets.Count > 0 && this.brackets.Peek() == '(')
                            this.brackets.Pop();
                        break;
                    case ';':
                        if (this.brackets.Count != 0)
                            break;
                        end = index - 1;
                        break;
                    // A backslash before a newline or space drops both characters, and before CR
                    // LF it drops all three. Before a quote, the quote is stepped over so it does
                    // not count as opening or closing a string. A backslash at the very end is
                    // dropped.
                    case '\\':
                        if (index + 1 < this.buffer.Length) {
                            var c = this.buffer[index + 1];
                            switch (c) {
                                case '\n':
                                case ' ':
                                    skip = 1;
                                    break;
                                case '\r':
                                    skip = index + 2 < this.buffer.Length && this.buffer[index + 2] == '\n' ? 2 : 1;
                                    break;
                                case '"':
                                case '\'':
                                    ++index;
                                    break;
                            }
                        } else {
                            skip = 1;
                        }
                        if (skip > 0 && builder == null) {
                            builder = new StringBuilder(index - start + 1);
                            for (var i = start; i < index; ++i)
                                builder.Append(this.buffer[i]);
                        }
                        index += skip;
                        break;
                    case '{':
                        this.brackets.Push('{');
                        break;
                    // A '}' at depth zero ends the value; index is stepped back so the loop's
                    // increment leaves it on the brace for MoveToNextAttribute, and skip keeps it
                    // out of the builder.
                    case '}':
                        if (this.brackets.Count == 0) {
                            end = index - 1;
                            --index;
                            skip = 1;
                            break;
                        }
                        if (this.brackets.Peek() != '{')
                            break;
                        this.brackets.Pop();
                        break;
                    default:
                        switch (this.buffer[index]) {
                            case '[':
                                this.brackets.Push('[');
                                break;
                            case ']':
                                if (this.brackets.Count > 0 && this.brackets.Peek() == '[')
                                    this.brackets.Pop();
                                break;
                        }
                        break;
                }
                // Characters already stepped over by a skip are not copied.
                if (builder != null && skip == 0)
                    builder.Append(this.buffer[index]);
                ++index;
            }
            // When the value ended at a newline and the next non-space character is ';', that ';'
            // is consumed too, so it is not read as an empty declaration.
            if (this.buffer[index] == '\n' && this.buffer.SkipWhitespace(ref index) && this.buffer[index] == ';')
                ++index;
            if (builder != null) {
                this.propertyValue = new NumberReader.BuilderSlice(builder, 0, builder.Length);
                return true;
            }
            // No terminator at all means the value runs to the end of the buffer, as in an inline
            // "color:red".
            if (end == -2)
                end = this.buffer.Length - 1;
            if (end - start + 1 == 0)
                return false;
            this.propertyValue = this.buffer.Substring(start, end - start + 1);
            return true;
        }

        private void ParsePage(StyleSheet cssData)
        {
            if (!this.buffer.SkipWhitespace(ref this.offset))
                return;
            var hasPseudo = false;
            var pagePosition = Position.Default2;
            Tag pageName = null;
            if (!this.buffer.SkipWhitespace(ref this.offset))
                return;
            // The loop stops at the first pseudo, so a name must come before it, as in "@page
            // cover:first"; a second name is rejected.
            while (this.buffer[this.offset] != '{' && !hasPseudo) {
                if (this.buffer[this.offset] == ':') {
                    pagePosition = this.ParsePageSelector();
                    if (pagePosition == (Position) (-1)) {
                        this.SkipBlock(ref this.offset);
                        return;
                    }
                    hasPseudo = true;
                } else {
                    if (pageName != null) {
                        this.SkipBlock(ref this.offset);
                        return;
                    }
                    var length = this.buffer.CountIdentifierChars(this.offset);
                    if (length == 0) {
                        this.SkipBlock(ref this.offset);
                        return;
                    }
                    pageName = this.buffer.ToTag(this.nameTable, this.offset, length);
                    this.offset += length;
                }
                if (!this.buffer.SkipWhitespace(ref this.offset))
                    return;
            }
            if (this.buffer[this.offset] != '{') {
                this.SkipBlock(ref this.offset);
            } else {
                ++this.offset;
                var page = new PageNode(pagePosition, pageName);
                if (!this.buffer.SkipWhitespace(ref this.offset))
                    return;
                // Inside the body, '@' starts a margin box; anything else must start a property
                // list.
                while (this.buffer[this.offset] != '}' && this.offset < this.buffer.Length) {
                    if (this.buffer[this.offset] == '@') {
                        ColorIndex box;
                        ChainedDictionary<AttributeDefinition, IAttributeValue> boxProperties;
                        if (!this.ParseMarginBox(out box, out boxProperties)) {
                            this.SkipBlock(ref this.offset);
                            return;
                        }
                        page.RulesBySelector[box] = boxProperties;
                    } else {
                        if (!char.IsLetter(this.buffer[this.offset]) && this.buffer[this.offset] != '_') {
                            this.SkipBlock(ref this.offset);
                            return;
                        }
                        // Page properties are collected into the primary collection only, since
                        // UseSecondary is not changed inside this loop.
                        this.element.Reset();
                        this.element.UseSecondary = false;
                        while (this.MoveToNextAttribute()) {
                            AttributeDefinition next;
                            if (this.properties.TryGetValue(this.propertyTag.Code, out next))
                                next.Parse(this.propertyValue, this.element, null, this.element.Info);
                        }
                        // Several property runs in one page body are all added to the same node.
                        page.AddValues(this.element.Attributes);
                    }
                    if (!this.buffer.SkipWhitespace(ref this.offset))
                        break;
                }
                // Consumes the page's closing brace unless the buffer is used up.
                if (this.offset != this.buffer.Length)
                    ++this.offset;
                cssData.AddPage(page);
            }
        }

        private bool ParseMarginBox(out ColorIndex box, out ChainedDictionary<AttributeDefinition, IAttributeValue> boxProperties)
        {
            box = (ColorIndex) (-1);
            boxProperties = null;
            if (this.buffer[this.offset] != '@')
                return false;
            ++this.offset;
            var length = this.buffer.CountIdentifierChars(this.offset);
            if (length == 0) {
                this.SkipBlock(ref this.offset);
                return false;
            }
            // The margin-box table returns code 0 for a name it does not know, which is treated as
            // an error.
            var code = this.buffer.ToTag(this.marginBoxNames, this.offset, length).Code;
            if (code == 0) {
                this.SkipBlock(ref this.offset);
                return false;
            }
            box = (ColorIndex) code;
            this.offset += length;
            if (!this.buffer.SkipWhitespace(ref this.offset)) {
                this.SkipBlock(ref this.offset);
                return false;
            }
            if (this.buffer[this.offset] != '{') {
                this.SkipBlock(ref this.offset);
                return false;
            }
            ++this.offset;
            this.element.Reset();
            this.element.UseSecondary = false;
            while (this.MoveToNextAttribute()) {
                AttributeDefinition next;
                if (this.properties.TryGetValue(this.propertyTag.Code, out next))
                    next.Parse(this.propertyValue, this.element, null, this.element.Info);
            }
            // Properties are copied because element is reset and reused for the next block.
            boxProperties = new ChainedDictionary<AttributeDefinition, IAttributeValue>(this.element.Attributes.Count);
            foreach (var keyValuePair in (IEnumerable<KeyValuePair<AttributeDefinition, IAttributeValue>>) this.element.Attributes)
                boxProperties.Add(keyValuePair.Key, keyValuePair.Value);
            return true;
        }

        /// <summary>
        /// Maps ":left", ":right" and ":first", in any letter case, to a Position; anything else
        /// returns the -1 sentinel that ParsePage checks for.
        /// </summary>
        private Position ParsePageSelector()
        {
            if (this.buffer[this.offset] != ':')
                return (Position) (-1);
            ++this.offset;
            switch (this.ReadLowerName(ref this.offset)) {
                case "left":
                    return Position.Left;
                case "right":
                    return Position.Right;
                case "first":
                    return Position.First;
                default:
                    return (Position) (-1);
            }
        }

        private void SkipBlock(ref int index)
        {
            var semicolon = this.buffer.IndexOfOrLast(';', index);
            var open = this.buffer.IndexOfOrLast('{', index);
            if (open > semicolon) {
                index = semicolon + 1;
            } else {
                index = open + 1;
                open = this.buffer.IndexOfOrLast('{', index);
                var close = this.buffer.IndexOfOrLast('}', index);
                var depth = 1;
                while (depth != 0) {
                    if (open < close) {
                        ++depth;
                        index = open + 1;
                        open = this.buffer.IndexOfOrLast('{', index);
                    } else if (open > close) {
                        --depth;
                        index = close + 1;
                        close = this.buffer.IndexOfOrLast('}', index);
                    } else {
                        break;
                    }
                }
            }
        }

        private bool SkipComment(ref int index)
        {
            if (this.buffer[index] == '/' && this.buffer[index + 1] == '*') {
                index = index + 2;
                var last = this.buffer.Length - 1;
                while ((this.buffer[index] != '*' || this.buffer[index + 1] != '/') && index < last)
                    ++index;
                index = index + 2;
                this.buffer.SkipWhitespace(ref index);
                return true;
            }
            if (this.buffer[index] == '/' && this.buffer[index + 1] == '/') {
                index = index + 2;
                while (this.buffer[index] != '\n' && index < this.buffer.Length)
                    ++index;
                this.buffer.SkipWhitespace(ref index);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Used after a malformed class, id or alt-link: moves past the next ',' if it comes before
        /// the next '{', otherwise onto that '{' so the caller sees the block start.
        /// </summary>
        private void SkipToNextSelector(ref int index)
        {
            var comma = this.buffer.IndexOfOrLast(',', index);
            var open = this.buffer.IndexOfOrLast('{', index);
            if (comma < open) {
                index = comma + 1;
            } else {
                index = open;
            }
        }

        /// <summary>
        /// Turns a comma-separated list of media names into flags. Empty text, a trailing comma or
        /// any other separator give PrintFlags.All, and so does a list where no name is recognised;
        /// names that match no case add nothing. "print, screen" gives Print | Screen, while "print
        /// screen" gives All.
        /// </summary>
        public PrintFlags ParseMediaTypes(NumberReader value)
        {
            var index = 0;
            if (!value.SkipWhitespace(ref index))
                return PrintFlags.All;
            PrintFlags flags = 0;
            int length;
            while ((length = value.CountIdentifierChars(index)) > 0) {
                switch (this.mediaNames.LookupTag(value.ToString(index, length)).Code) {
                    case 1:
                        flags |= PrintFlags.Aural;
                        break;
                    case 2:
                        flags |= PrintFlags.Braille;
                        break;
                    case 4:
                        flags |= PrintFlags.Embossed;
                        break;
                    case 8:
                        flags |= PrintFlags.Handheld;
                        break;
                    case 16:
                        flags |= PrintFlags.Print;
                        break;
                    case 32:
                        flags |= PrintFlags.Projection;
                        break;
                    case 64:
                        flags |= PrintFlags.Screen;
                        break;
                    case 128:
                        flags |= PrintFlags.Speech;
                        break;
                    case 256:
                        flags |= PrintFlags.Tty;
                        break;
                    case 512:
                        flags |= PrintFlags.Tv;
                        break;
                }
                index += length;
                value.SkipWhitespace(ref index);
                if (value[index] == ',') {
                    ++index;
                    if (!value.SkipWhitespace(ref index))
                        flags = 0;
                } else {
                    // Reaching the end right after a name finishes the list; any other character
                    // invalidates it.
                    if (index == value.Length)
                        break;
                    flags = 0;
                    break;
                }
            }
            if (flags != 0)
                return flags;
            return PrintFlags.All;
        }

        /// <summary>
        /// Same list grammar as ParseMediaTypes, but a malformed list returns false and leaves
        /// media unchanged. On success the current media is pushed onto mediaStack and replaced,
        /// with All when no name was recognised. An empty list sets All without pushing.
        /// </summary>
        private bool ApplyMediaList(NumberReader value)
        {
            var index = 0;
            if (!value.SkipWhitespace(ref index)) {
                this.media = PrintFlags.All;
            } else {
                if (value[index] == '/' && value[index] == '*')
                    this.SkipComment(ref index);
                PrintFlags flags = 0;
                int length;
                while ((length = value.CountIdentifierChars(index)) > 0) {
                    switch (this.mediaNames.LookupTag(value.ToString(index, length)).Code) {
                        case 1:
                            flags |= PrintFlags.Aural;
                            break;
                        case 2:
                            flags |= PrintFlags.Braille;
                            break;
                        case 4:
                            flags |= PrintFlags.Embossed;
                            break;
                        case 8:
                            flags |= PrintFlags.Handheld;
                            break;
                        case 16:
                            flags |= PrintFlags.Print;
                            break;
                        case 32:
                            flags |= PrintFlags.Projection;
                            break;
                        case 64:
                            flags |= PrintFlags.Screen;
                            break;
                        case 128:
                            flags |= PrintFlags.Speech;
                            break;
                        case 256:
                            flags |= PrintFlags.Tty;
                            break;
                        case 512:
                            flags |= PrintFlags.Tv;
                            break;
                    }
                    index += length;
                    value.SkipWhitespace(ref index);
                    if (value[index] == ',') {
                        ++index;
                        if (!value.SkipWhitespace(ref index))
                            return false;
                    } else {
                        if (index == value.Length)
                            break;
                        return false;
                    }
                }
                // The old flags are saved so the '}' closing an @media block can restore them in
                // Read.
                this.mediaStack.Push(this.media);
                this.media = flags == 0 ? PrintFlags.All : flags;
            }
            return true;
        }

        private bool ParseNamespace(NumberReader text, ref int index)
        {
            if (!text.SkipWhitespace(ref index))
                return false;
            var name = DefaultNamespaceKey;
            if (char.IsLetter(text[index]) || text[index] == '_') {
                name = this.ReadLowerName(ref index);
                if (!text.SkipWhitespace(ref index))
                    return false;
            }
            if (text[index] == '"') {
                var end = text.IndexOfOrLast('"', index + 1);
                var uri = text.Substring(index + 1, end - index - 1);
                if (uri.Length > 0) {
                    this.namespaces[name] = uri.ToTag(this.nameTable, 0, uri.Length);
                    // The ';' must follow the closing quote directly; otherwise Read skips to the
                    // next ';'.
                    if (text[end + 1] == ';') {
                        index = end + 2;
                        return true;
                    }
                    return false;
                }
                return false;
            }
            if (text[index] == 'u') {
                if (text[index + 3] == '\0')
                    return false;
                // Only lower-case "url(" is accepted in this form.
                if (text.ToString(index, 4) != "url(")
                    return false;
                index = index + 4;
                var end = text.IndexOfOrLast(')', index);
                var uri = text.Substring(index, end - index);
                if (uri.Length > 0) {
                    this.namespaces[name] = uri.ToTag(this.nameTable, 0, uri.Length);
                    if (text[end + 1] == ';') {
                        index = end + 2;
                        return true;
                    }
                    return false;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Parses one selector of a comma-separated list into selectorParts and returns true with
        /// index past the ',' or on the '{'. A descendant combinator is inferred when the next part
        /// starts with a letter or '_', or with '.' or '#' after whitespace. So "div &gt; p.note"
        /// gives div, Child, p, .note, and "div .a" gives div, Descendant, .a.
        /// </summary>
        private bool ParseSelector(ref int index)
        {
            this.selectorParts.Clear();
            this.matchFlags = 0;
            var more = true;
            var hasPseudoElement = false;
            while (index < this.buffer.Length && more) {
                if (!this.buffer.SkipWhitespace(ref index))
                    return false;
                var part = this.ParseSimpleSelector(ref index);
                // A part that fails to parse ends the selector; it counts as success only when the
                // cursor then rests on a ','.
                if (ReferenceEquals(part, null)) {
                    if (this.buffer[index] == ',')
                        return true;
                    return false;
                }
                // A selector may hold only one pseudo-element. A second one discards this selector
                // and restarts with the next one in the list if a ',' comes before the '{';
                // otherwise the selector fails.
                if (part.Kind == TokenKind.PseudoElement) {
                    if (hasPseudoElement) {
                        var comma = this.buffer.IndexOfOrLast(',', index);
                        if (comma < this.buffer.IndexOfOrLast('{', index)) {
                            index = comma + 1;
                            this.selectorParts.Clear();
                            continue;
                        }
                        return false;
                    }
                    hasPseudoElement = true;
                    this.selectorParts.Add(part);
                } else {
                    this.selectorParts.Add(part);
                }
                // Whitespace is noted before it is skipped, so ".a.b" stays one compound selector
                // while ".a .b" gets a descendant combinator.
                var afterWhitespace = char.IsWhiteSpace(this.buffer[index]);
                this.buffer.SkipWhitespace(ref index);
                switch (this.buffer[index]) {
                    // '+', '>' and '~' must be followed by another selector; a ',', a '{' or the
                    // end of input after them fails the selector.
                    case '+':
                        ++index;
                        if (!this.buffer.SkipWhitespace(ref index))
                            return false;
                        if (this.buffer[index] == ',' || this.buffer[index] == '{')
                            return false;
                        this.selectorParts.Add(new Combinator(RenderState.AdjacentSibling));
                        break;
                    case ',':
                        ++index;
                        more = false;
                        break;
                    case '>':
                        ++index;
                        if (!this.buffer.SkipWhitespace(ref index))
                            return false;
                        if (this.buffer[index] == ',' || this.buffer[index] == '{')
                            return false;
                        this.selectorParts.Add(new Combinator(RenderState.Child));
                        break;
                    case '{':
                        more = false;
                        break;
                    case '~':
                        ++index;
                        if (!this.buffer.SkipWhitespace(ref index))
                            return false;
                        if (this.buffer[index] == ',' || this.buffer[index] == '{')
                            return false;
                        this.selectorParts.Add(new Combinator(RenderState.GeneralSibling));
                        break;
                    default:
                        if (char.IsLetter(this.buffer[index]) || this.buffer[index] == '_' || afterWhitespace && (this.buffer[index] == '.' || this.buffer[index] == '#'))
                            this.selectorParts.Add(new Combinator(RenderState.Descendant));
                        break;
                }
            }
            return true;
        }

        /// <summary>
        /// Chooses a parser by the first character of a simple selector. On a character that cannot
        /// start one, index moves past the nearer of the next ',' and '{', and null is returned.
        /// </summary>
        private IContentMatcher ParseSimpleSelector(ref int index)
        {
            switch (this.buffer[index]) {
                case '#':
                case '.':
                    return this.ParseClassOrId(ref index);
                case '$':
                    return this.ParseAltLink(ref index);
                case '[':
                    return this.ParseAttributeSelector(ref index);
                case ':':
                    return this.ParsePseudo(ref index);
                default:
                    if (!char.IsLetter(this.buffer[index]) && this.buffer[index] != '_' && (this.buffer[index] != '*' && this.buffer[index] != '|'))
                        break;
                    return this.ParseTypeSelector(ref index);
            }
            index = Math.Min(this.buffer.IndexOfOrLast(',', index), this.buffer.IndexOfOrLast('{', index)) + 1;
            return null;
        }

        private IContentMatcher ParseTypeSelector(ref int index)
        {
            // With no namespaces declared, a prefix cannot resolve, so a '|' after the name fails;
            // a name with no '|' before it matches any namespace.
            if (ReferenceEquals(this.namespaces, null) || this.namespaces.Count == 0) {
                RangeKind range;
                if (this.buffer[index] == '|') {
                    range = RangeKind.None;
                    ++index;
                    if (!char.IsLetter(this.buffer[index]) && this.buffer[index] != '_' && this.buffer[index] != '*')
                        return null;
                } else {
                    range = RangeKind.Any;
                }
                Tag tag;
                if (this.buffer[index] == '*') {
                    tag = null;
                    ++index;
                } else {
                    tag = this.nameTable.LookupTag(this.ReadLowerName(ref index));
                }
                if (this.buffer[index] == '|')
                    return null;
                return new TypeSelector(tag, null, range, null);
            }
            // "*" and "*|name" match in any namespace; "*|*" leaves the tag null too.
            if (this.buffer[index] == '*') {
                ++index;
                if (!this.buffer.SkipWhitespace(ref index))
                    return new TypeSelector(null, null, RangeKind.Any, null);
                if (this.buffer[index] == '|') {
                    ++index;
                    if (!char.IsLetter(this.buffer[index]) && this.buffer[index] != '_' && this.buffer[index] != '*')
                        return null;
                    Tag tag;
                    if (this.buffer[index] != '*') {
                        var s = this.ReadLowerName(ref index);
                        if (!string.IsNullOrEmpty(s))
                            tag = this.nameTable.LookupTag(s);
                        else
                            return null;
                    } else {
                        ++index;
                        tag = null;
                    }
                    return new TypeSelector(tag, null, RangeKind.Any, null);
                }
                return new TypeSelector(null, null, RangeKind.Any, null);
            }
            if (this.buffer[index] == '|') {
                ++index;
                if (!char.IsLetter(this.buffer[index]) && this.buffer[index] != '_' && this.buffer[index] != '*')
                    return null;
                Tag tag;
                if (this.buffer[index] != '*') {
                    var s = this.ReadLowerName(ref index);
                    if (!string.IsNullOrEmpty(s))
                        tag = this.nameTable.LookupTag(s);
                    else
                        return null;
                } else {
                    ++index;
                    tag = null;
                }
                return new TypeSelector(tag, null, RangeKind.None, null);
            }
            var prefix = this.ReadLowerName(ref index);
            // A plain name at the very end of the buffer fails here, since SkipWhitespace finds
            // nothing after it.
            if (string.IsNullOrEmpty(prefix) || !this.buffer.SkipWhitespace(ref index))
                return null;
            if (this.buffer[index] == '|') {
                ++index;
                if (!this.buffer.SkipWhitespace(ref index))
                    return null;
                Tag tag;
                if (this.buffer[index] == '*') {
                    ++index;
                    tag = null;
                } else {
                    var s = this.ReadLowerName(ref index);
                    if (string.IsNullOrEmpty(s))
                        return null;
                    tag = this.nameTable.LookupTag(s);
                }
                if (this.buffer[index] == '|')
                    return null;
                Tag namespaceTag;
                if (this.namespaces.TryGetValue(prefix, out namespaceTag))
                    return new TypeSelector(tag, namespaceTag, RangeKind.Tag, prefix);
                return new TypeSelector(tag, null, RangeKind.Any, null);
            }
            // A name with no prefix uses the default namespace when one was declared.
            Tag defaultNamespace;
            if (this.namespaces.TryGetValue(DefaultNamespaceKey, out defaultNamespace))
                return new TypeSelector(this.nameTable.LookupTag(prefix), defaultNamespace, RangeKind.Tag, null);
            return new TypeSelector(this.nameTable.LookupTag(prefix), null, RangeKind.Any, null);
        }

        /// <summary>
        /// ".name" gives a ClassSelector and "#name" an IdSelector, each with the tag of the
        /// attribute it matches; the name keeps its letter case. An empty name skips to the next
        /// selector and returns null.
        /// </summary>
        private IContentMatcher ParseClassOrId(ref int index)
        {
            string s;
            if (this.buffer[index] == '.') {
                ++index;
                s = this.ReadName(ref index);
                if (!string.IsNullOrEmpty(s))
                    return new ClassSelector(s, this.nameTable.LookupTag("class"));
                this.SkipToNextSelector(ref index);
                return null;
            }
            ++index;
            var id = this.ReadName(ref index);
            if (!string.IsNullOrEmpty(id))
                return new IdSelector(id, this.nameTable.LookupTag("id"));
            this.SkipToNextSelector(ref index);
            return null;
        }

        /// <summary>
        /// Only "$alt-link" is recognised after '$'; anything else skips to the next selector.
        /// </summary>
        private IContentMatcher ParseAltLink(ref int index)
        {
            ++index;
            if (this.ReadName(ref index) == "alt-link")
                return new AltLinkSelector();
            this.SkipToNextSelector(ref index);
            return null;
        }

        /// <summary>
        /// Reads an identifier: a letter or '_' first, then letters, digits, '_' or '-'. Returns an
        /// empty string, with index unchanged, when index is past the end or not on a valid first
        /// character. On "my-class.x" it returns "my-class" and leaves index on the '.'.
        /// </summary>
        private string ReadName(ref int index)
        {
            if (index >= this.buffer.Length)
                return string.Empty;
            var stringBuilder = new StringBuilder();
            if (!char.IsLetter(this.buffer[index]) && this.buffer[index] != '_')
                return string.Empty;
            stringBuilder.Append(this.buffer[index++]);
            while (index < this.buffer.Length && (char.IsLetterOrDigit(this.buffer[index]) || this.buffer[index] == '_' || this.buffer[index] == '-'))
                stringBuilder.Append(this.buffer[index++]);
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Same as ReadName but lower-cases each character with char.ToLower, so lookups against
        /// the lower-case tables ignore case.
        /// </summary>
        private string ReadLowerName(ref int index)
        {
            if (index >= this.buffer.Length)
                return string.Empty;
            var stringBuilder = new StringBuilder();
            if (!char.IsLetter(this.buffer[index]) && this.buffer[index] != '_')
                return string.Empty;
            stringBuilder.Append(char.ToLower(this.buffer[index++]));
            while (index < this.buffer.Length && (char.IsLetterOrDigit(this.buffer[index]) || this.buffer[index] == '_' || this.buffer[index] == '-'))
                stringBuilder.Append(char.ToLower(this.buffer[index++]));
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Parses "[name]", "[name=v]" and the "~=", "|=", "^=", "$=", "*=" forms; the value may be
        /// quoted or a bare identifier. Spaces are allowed only right after '['. For example
        /// [lang|="en"] gives DashMatch with "en". Any other shape returns null.
        /// </summary>
        private IContentMatcher ParseAttributeSelector(ref int index)
        {
            ++index;
            if (!this.buffer.SkipWhitespace(ref index))
                return null;
            StringMatch match;
            int length;
            if (char.IsLetter(this.buffer[index]) || this.buffer[index] == '_') {
                length = this.buffer.CountIdentifierChars(index);
            } else {
                return null;
            }
            if (length == 0)
                return null;
            var attributeName = this.nameTable.LookupTag(this.buffer.ToString(index, length));
            index = index + length;
            // The operator must follow the name directly.
            switch (this.buffer[index]) {
                case '$':
                    ++index;
                    if (this.buffer[index] != '=')
                        return null;
                    match = StringMatch.EndsWith;
                    ++index;
                    break;
                case '*':
                    ++index;
                    if (this.buffer[index] != '=')
                        return null;
                    match = StringMatch.Contains;
                    ++index;
                    break;
                case '=':
                    ++index;
                    match = StringMatch.Exact;
                    break;
                case '^':
                    ++index;
                    if (this.buffer[index] != '=')
                        return null;
                    match = StringMatch.StartsWith;
                    ++index;
                    break;
                case '|':
                    ++index;
                    if (this.buffer[index] != '=')
                        return null;
                    match = StringMatch.DashMatch;
                    ++index;
                    break;
                case '~':
                    ++index;
                    if (this.buffer[index] != '=')
                        return null;
                    match = StringMatch.Includes;
                    ++index;
                    break;
                case ']':
                    ++index;
                    return new AttributeSelector(attributeName, string.Empty, StringMatch.Exists);
                default:
                    return null;
            }
            var quote = this.buffer[index];
            if (quote == '"' || quote == '\'') {
                ++index;
                // The value runs to the matching quote, and the ']' must follow at once.
                var close = quote == '"' ? this.buffer.IndexOfOrLast('"', index) : this.buffer.IndexOfOrLast('\'', index);
                if (quote != this.buffer[close])
                    return null;
                var quoted = this.buffer.Substring(index, close - index).ToString();
                index = close + 1;
                if (this.buffer[index] == ']') {
                    ++index;
                    return new AttributeSelector(attributeName, quoted, match);
                }
                return null;
            }
            // An unquoted value may be empty, so "[a=]" matches an empty value exactly.
            length = this.buffer.CountIdentifierChars(index);
            var value = this.buffer.Substring(index, length).ToString();
            index = index + length;
            if (this.buffer[index] == ']') {
                ++index;
                return new AttributeSelector(attributeName, value, match);
            }
            return null;
        }

        /// <summary>
        /// Parses ":name" or "::name" through the pseudoNames codes. Pseudo-classes reject the "::"
        /// form, while after, before, first-letter, first-line and selection accept both. Some
        /// cases also set matchFlags bits, such as Dynamic for state-dependent classes or After,
        /// Before and FirstLetter. Unknown names return null.
        /// </summary>
        private IContentMatcher ParsePseudo(ref int index)
        {
            if (this.buffer[index = index + 1] == '\0')
                return null;
            var isElement = false;
            if (this.buffer[index] == ':') {
                isElement = true;
                if (this.buffer[index = index + 1] == '\0')
                    return null;
            }
            var name = this.ReadLowerName(ref index);
            switch (this.pseudoNames.LookupTag(name).Code) {
                case 1:
                    if (isElement)
                        return null;
                    this.matchFlags |= MatchFlags.Dynamic;
                    return new PseudoClassSelector(ElementKind.Active);
                case 2:
                    this.matchFlags |= MatchFlags.After;
                    return new PseudoElementSelector(ElementKind.After);
                case 3:
                    this.matchFlags |= MatchFlags.Before;
                    return new PseudoElementSelector(ElementKind.Before);
                case 4:
                    if (isElement)
                        return null;
                    this.matchFlags |= MatchFlags.Dynamic;
                    return new PseudoClassSelector(ElementKind.Checked);
                case 5:
                    if (isElement)
                        return null;
                    this.matchFlags |= MatchFlags.Dynamic;
                    return new PseudoClassSelector(ElementKind.Disabled);
                case 6:
                    if (isElement)
                        return null;
                    this.matchFlags |= MatchFlags.Dynamic;
                    return new PseudoClassSelector(ElementKind.Empty);
                case 7:
                    if (isElement)
                        return null;
                    this.matchFlags |= MatchFlags.Dynamic;
                    return new PseudoClassSelector(ElementKind.Enabled);
                case 8:
                    if (isElement)
                        return null;
                    return new PseudoClassSelector(ElementKind.FirstChild);
                case 9:
                    this.matchFlags |= MatchFlags.FirstLetter;
                    return new PseudoElementSelector(ElementKind.FirstLetter);
                case 10:
                    return new PseudoElementSelector(ElementKind.FirstLine);
                case 11:
                    if (isElement)
                        return null;
                    return new PseudoClassSelector(ElementKind.FirstOfType);
                case 12:
                    if (isElement)
                        return null;
                    this.matchFlags |= MatchFlags.Dynamic;
                    return new PseudoClassSelector(ElementKind.Focus);
                case 13:
                    if (isElement)
                        return null;
                    this.matchFlags |= MatchFlags.Dynamic;
                    return new PseudoClassSelector(ElementKind.Hover);
                case 14:
                    if (isElement)
                        return null;
                    this.matchFlags |= MatchFlags.Dynamic;
                    return new PseudoClassSelector(ElementKind.Indeterminate);
                case 15:
                    if (isElement)
                        return null;
                    // ":lang(en)" gives a LanguageSelector; whitespace may appear only before ')'.
                    if (this.buffer[index] != '(')
                        return null;
                    ++index;
                    var language = this.ReadName(ref index);
                    if (!this.buffer.SkipWhitespace(ref index))
                        return null;
                    if (this.buffer[index] == ')') {
                        ++index;
                        return new LanguageSelector(language);
                    }
                    return null;
                case 16:
                    if (isElement)
                        return null;
                    return new PseudoClassSelector(ElementKind.LastChild);
                case 17:
                    if (isElement)
                        return null;
                    return new PseudoClassSelector(ElementKind.LastOfType);
                case 18:
                    if (isElement)
                        return null;
                    this.matchFlags = this.matchFlags & MatchFlags.Dynamic;
                    return new PseudoClassSelector(ElementKind.Link);
                case 19:
                    if (isElement)
                        return null;
                    // ":not(x)" takes exactly one simple selector, read with the same dispatch as
                    // ParseSimpleSelector except '$'; anything else before ')' gives null.
                    if (this.buffer[index] != '(')
                        return null;
                    ++index;
                    if (!this.buffer.SkipWhitespace(ref index))
                        return null;
                    IContentMatcher inner;
                    switch (this.buffer[index]) {
                        case '#':
                        case '.':
                            inner = this.ParseClassOrId(ref index);
                            break;
                        case ':':
                            inner = this.ParsePseudo(ref index);
                            break;
                        case '[':
                            inner = this.ParseAttributeSelector(ref index);
                            break;
                        default:
                            if (!char.IsLetter(this.buffer[index]) && this.buffer[index] != '_' && (this.buffer[index] != '*' && this.buffer[index] != '|'))
                                return null;
                            inner = this.ParseTypeSelector(ref index);
                            break;
                    }
                    if (!this.buffer.SkipWhitespace(ref index))
                        return null;
                    if (this.buffer[index] != ')')
                        return null;
                    ++index;
                    if (!ReferenceEquals(inner, null))
                        return new NotSelector(inner);
                    return null;
                // Arguments are parsed by ParseNth, for example nth-child(2n+1) gives step 2 and
                // start 1.
                case 20:
                    if (isElement)
                        return null;
                    int step;
                    int start;
                    if (!this.ParseNth(ref index, out step, out start))
                        return null;
                    return new NthPseudoClassSelector(ElementKind.NthChild, step, start);
                case 21:
                    if (isElement)
                        return null;
                    int lastChildStep;
                    int lastChildStart;
                    if (!this.ParseNth(ref index, out lastChildStep, out lastChildStart))
                        return null;
                    return new NthPseudoClassSelector(ElementKind.NthLastChild, lastChildStep, lastChildStart);
                case 22:
                    if (isElement)
                        return null;
                    int lastOfTypeStep;
                    int lastOfTypeStart;
                    if (!this.ParseNth(ref index, out lastOfTypeStep, out lastOfTypeStart))
                        return null;
                    return new NthPseudoClassSelector(ElementKind.NthLastOfType, lastOfTypeStep, lastOfTypeStart);
                case 23:
                    if (isElement)
                        return null;
                    int ofTypeStep;
                    int ofTypeStart;
                    if (!this.ParseNth(ref index, out ofTypeStep, out ofTypeStart))
                        return null;
                    return new NthPseudoClassSelector(ElementKind.NthOfType, ofTypeStep, ofTypeStart);
                case 24:
                    if (isElement)
                        return null;
                    return new PseudoClassSelector(ElementKind.OnlyChild);
                case 25:
                    if (isElement)
                        return null;
                    return new PseudoClassSelector(ElementKind.OnlyOfType);
                case 26:
                    if (isElement)
                        return null;
                    return new PseudoClassSelector(ElementKind.Root);
                case 27:
                    this.matchFlags = this.matchFlags & MatchFlags.Dynamic;
                    return new PseudoElementSelector(ElementKind.Selection);
                case 28:
                    if (isElement)
                        return null;
                    this.matchFlags = this.matchFlags & MatchFlags.Dynamic;
                    return new PseudoClassSelector(ElementKind.Target);
                case 29:
                    if (isElement)
                        return null;
                    this.matchFlags = this.matchFlags & MatchFlags.Dynamic;
                    return new PseudoClassSelector(ElementKind.Visited);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Parses "(odd)", "(even)" or "(a n + b)" / "(a n - b)" with both numbers written,
        /// allowing whitespace between tokens. odd gives step 2 start 1 and even step 2 start 0.
        /// For "(3n-2)" the '-' is handed to TryParseInt, so start is read as a negative number.
        /// Returns false for any other shape.
        /// </summary>
        private bool ParseNth(ref int index, out int step, out int start)
        {
            step = 0;
            start = 0;
            if (this.buffer[index] != '(')
                return false;
            ++index;
            if (!this.buffer.SkipWhitespace(ref index))
                return false;
            if (char.IsDigit(this.buffer[index]) || this.buffer[index] == '-' || this.buffer[index] == '+') {
                if (!this.buffer.TryParseInt(ref index, out step))
                    return false;
            } else {
                var keyword = this.ReadLowerName(ref index);
                if (keyword == "odd") {
                    step = 2;
                    start = 1;
                    return this.buffer.SkipWhitespace(ref index) && this.buffer[index++] == ')';
                }
                if (keyword == "even") {
                    step = 2;
                    start = 0;
                    return this.buffer.SkipWhitespace(ref index) && this.buffer[index++] == ')';
                }
                return false;
            }
            if (!this.buffer.SkipWhitespace(ref index))
                return false;
            // After the leading number an 'n' is required, so a bare "(3)" returns false.
            if (this.buffer[index] != 'n') {
                step = 0;
                start = 0;
                return false;
            }
            ++index;
            if (!this.buffer.SkipWhitespace(ref index))
                return false;
            if (this.buffer[index] == '+') {
                ++index;
                if (index >= this.buffer.Length)
                    return false;
            }
            if (char.IsDigit(this.buffer[index]) || this.buffer[index] == '-') {
                if (!this.buffer.TryParseInt(ref index, out start))
                    return false;
                return this.buffer.SkipWhitespace(ref index) && this.buffer[index++] == ')';
            }
            return false;
        }

        private void SkipCommentMarkers(ref int index)
        {
            if (index != 0)
                return;
            this.buffer.SkipWhitespace(ref index);
            if (this.buffer.Length - index < 5)
                return;
            var prefix = this.buffer.ToString(index, 4);
            if (prefix.StartsWith("<!--")) {
                index = index + 4;
            } else if (prefix.StartsWith("-->")) {
                index = index + 3;
            } else {
                if (!prefix.StartsWith("*/"))
                    return;
                index = index + 2;
            }
        }

        /// <summary>
        /// Positions are always available while this parser is the tree's line-info provider.
        /// </summary>
        public bool HasLineInfo()
        {
            return true;
        }

        /// <summary>
        /// Set only when a parse starts, so it stays at the base line for the whole buffer.
        /// </summary>
        public int LineNumber
        {
            get
            {
                return this.lineNumber;
            }
        }

        /// <summary>
        /// Base column plus characters consumed from the buffer start, line breaks included; with
        /// base 10 and offset 25 it reports 35.
        /// </summary>
        public int LinePosition
        {
            get
            {
                return this.linePosition + this.offset;
            }
        }
    }
}
