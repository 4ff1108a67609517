/*
 * Handles embedded field content and layout-box selection for the content formatter. ProcessField
 * resolves a field's relationship. An HTML target is parsed, styled and rebuilt through
 * BuildStyledNode, AddRunsFrom and BuildRun into paragraph, run and text elements, then cached in
 * nodeCache by relationship id. An embedded document target is opened as a package and its body
 * children are spliced under the field. GetNodeName and GetNodeText turn content elements into
 * display text; page numbers depend on section start offsets and on the pageNumberBase, endIndex,
 * isFirstPass and autoNumber fields shared across layout passes. ResolveBox picks a ContentFactory
 * for each element, using GetPlacement for rotation and alignment, and StripEmptyMarkers prunes
 * marker children while returning the first trailing marker it finds.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Dalronia.Xml;
using Dalronia.Documents.Theme;
using Keys = Dalronia.Documents.Theme.Keys;
using Dalronia.Packaging;
using Dalronia.Publishing.Formatting.Fields;
using Dalronia.Publishing;
using Dalronia.Xml.Html;
using Dalronia.Xml.Css;
using Dalronia.Formatting;
using Dalronia.Formatting.Writers;
using Dalronia.Formatting.Contents;
using Dalronia.Formatting.Layout;
using Dalronia.Formatting.Contents.Positions;
using Dalronia.Xml.Attributes;
using Dalronia.IO;
using System.IO;
using System.Reflection;
using ElementKind = Dalronia.Formatting.Layout.ElementKind;

namespace Dalronia.Layout.Formatting
{
    internal partial class ContentFormatter : WordContentFormatter
    {
        /// <summary>
        /// Reads the relationship id from attribute 285215287. If nodeCache already holds a tree
        /// for that id that is not yet a child of this node, it attaches the tree and stops.
        /// Otherwise, when a style resolver exists, it loads the relationship's target part and
        /// dispatches on its content type. Without the attribute, or without a resolver on a cache
        /// miss, nothing is added.
        /// </summary>
        private void ProcessField(IXmlNode node)
        {
            // The attribute's string form is both the nodeCache key and the relationship id looked
            // up in the owning part.
            IAttributeValue oDataAtt = node.Attributes[285215287];

            if (oDataAtt != null && nodeCache.ContainsKey(oDataAtt.ToString()) && !node.Children3.Contains(nodeCache[oDataAtt.ToString()]))
            {
                node.Children3.Add(nodeCache[oDataAtt.ToString()]);
                return;
            }
            else if (oDataAtt != null && DocumentStyles.Resolver != null)
            {
                // The node's Info.UserState must hold the PackagePart that owns the relationship;
                // both the cast and the relationship indexer rely on that.
                PackagePart action = ((PackagePart)(node.Info.UserState)).Relationships[oDataAtt.ToString()].GetTargetPart();
                switch (action.Type)
                {
                    case Dalronia.Packaging.ContentType.XHTML:
                        // HTML parts (text/html) are parsed as HTML. The embedded stylesheet is applied
                        // before Parse. The styled result is cached and attached under this node.
                        InputSource reference = InputSource.Create(action.Content, action.Name, null, this.Source, oDataAtt.ToString(), false, new UriResolver(false));
                        HtmlParser parser = new HtmlParser(DocumentStyles.Resolver.Context.RootElement, this.PublisherSettings.ItemTable, DocumentStyles.Resolver.Context.TopLevelElements, this.PublisherSettings.XmlIndex.Entries);
                        // Parsing goes ahead only when the input source yields a stream; otherwise
                        // nothing is attached or cached, so the next call with this id tries
                        // again.
                        if (reference.GetStream() != null)
                        {
                            Log log = new Log();
                            // The log is local and discarded. A null tree ends processing without
                            // caching, so a later call retries the part.
                            ParseContext docElement = parser.CreateTree(reference, log);
                            if (docElement == null)
                                return;
                            else
                            {
                                // Registers the resolver context as an extension on the parse
                                // context under NodeKind.n4D02, before any stylesheet text is
                                // parsed.
                                docElement.Extensions.Add(NodeKind.n4D02, DocumentStyles.Resolver.Context);
                                // Takes the first manifest resource whose name ends with
                                // "default.css" and can be opened. A resource whose stream is null
                                // is skipped and the search continues. After one stylesheet is
                                // read, the loop breaks, so no more than one is applied.
                                foreach (var item in System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceNames())
                                {
                                    if (item.EndsWith("default.css"))
                                    {
                                        Stream cssStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(item);
                                        if (cssStream == null)
                                            continue;
                                        using (StreamReader cssReader = new StreamReader(cssStream))
                                        {
                                            parser.ParseString(cssReader.ReadToEnd());
                                        }
                                        break;
                                    }
                                }
                                parser.Parse();
                                // If parsing produced no root node, nothing is cached and nothing
                                // is attached to the field.
                                if (docElement.RootNode == null)
                                    return;
                                // BuildStyledNode already appends the new group element to this
                                // node. Caching and attaching therefore happen in one step, and a
                                // later call with the same id goes to the cache branch.
                                nodeCache.Add(oDataAtt.ToString(), (IXmlNode)BuildStyledNode(docElement.RootNode, node));
                            }
                        }
                        break;
                    case Dalronia.Packaging.ContentType.Document:
                        // Package.Open receives a seekable stream. Part content that cannot seek
                        // is first copied into memory by ToSeekableStream.
                        Stream scriptStream = ToSeekableStream(action.Content);
                        if (scriptStream == null)
                            return;
                        var docBinary = Package.Open(scriptStream, false, DocumentStyles, PublisherSettings.ItemTable, PublisherSettings.Streams, PublisherSettings, documentStyles.CoreTypes);
                        if (docBinary == null)
                            return;

                        // Only the first officeDocument relationship is used. Its XML content is
                        // spliced into this field as child nodes.
                        PackagePart appendAction = null;
                        // The iteration order of the package's relationship collection decides
                        // which office-document relationship is taken first.
                        foreach (var childAction in docBinary.Relationships)
                        {
                            if (childAction.Value.Type == RelationshipType.OfficeDocument)
                            {
                                appendAction = childAction.Value.GetTargetPart();
                                break;
                            }
                        }
                        if (appendAction == null || appendAction.XmlContent == null)
                            return;
                        // Results of an embedded Word document are attached directly and never cached. Each call
                        // with the same field appends the nodes again.
                        var childElements = CollectResultNodes(appendAction.XmlContent);
                        // Nodes are appended in the order CollectResultNodes returned them, after
                        // any children the field already has.
                        foreach (var element in childElements)
                        {
                            node.Children3.Add(element);
                        }
                        return;
                }
                // Content types other than XHTML and Document fall out of the switch and leave the
                // field unchanged.
                return;
            }
        }

        /// <summary>
        /// Returns null for a null stream and the same instance when it can already seek. Otherwise
        /// it copies everything left to read into a new MemoryStream, in chunks of up to 2048
        /// bytes, until Read returns 0. For example, a 5000-byte source is read as 2048, 2048 and
        /// 904 bytes, and the fourth read returns 0 and ends the loop.
        /// </summary>
        public static Stream ToSeekableStream(Stream stream)
        {
            if (stream == null)
                return null;

            if (stream.CanSeek == false)
            {
                MemoryStream newStream = new MemoryStream();

                byte[] buffer = new byte[2048];

                int read;
                while ((read = stream.Read(buffer, 0, buffer.Length)) != 0)
                {
                    newStream.Write(buffer, 0, read);
                }

                return newStream;
            }
            else
                return stream;
        }

        /// <summary>
        /// Looks only at the direct children of root. For each child whose local name hash is 512,
        /// it collects that child's own children except those with hash 4654, keeping document
        /// order. Children with other hashes are ignored, so a root with no hash-512 child yields
        /// an empty list.
        /// </summary>
        private List<IXmlNode> CollectResultNodes(IXmlNode root)
        {
            List<IXmlNode> retVal = new List<IXmlNode>();
            foreach (IXmlNode child in root.Children3)
            {
                switch (child.Name.LocalNameHash)
                {
                    case 512:
                        foreach (IXmlNode subChild in child.Children3)
                        {
                            if (subChild.Name.LocalNameHash != 4654)
                                retVal.Add(subChild);
                        }
                        break;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Creates a block-group element under parent, sharing parent's parse context. It then
        /// fills the group from the first hash-512 child of source, appends the group to parent and
        /// returns it. Only that first match is used; when there is none, an empty group is still
        /// appended.
        /// </summary>
        private DocumentElement2 BuildStyledNode(IXmlNode source, IXmlNode parent)
        {
            ParseContext doc = parent.Info;

            DocumentElement2 elem = new DocumentElement2(DocumentStyles.BlockGroupElement, parent, doc);

            IXmlNode paragraph = null;
            foreach (IXmlNode elem2 in source.Children3)
            {
                switch (elem2.Name.LocalNameHash)
                {
                    case 512:
                        paragraph = elem2;
                        break;
                }

                // Leaving the loop as soon as a match is found makes the first hash-512 child win
                // over any later ones.
                if (paragraph != null)
                    break;
            }

            {
                // The flag starts true, so the first text encountered opens a paragraph inside the
                // new group.
                bool needNewParagraph = true;
                if (paragraph != null)
                    this.AddRunsFrom(paragraph, elem, ref needNewParagraph);
                parent.Children3.Add((IXmlNode)elem);
                return elem;
            }
        }

        /// <summary>
        /// Converts source's children into paragraph, run and text elements under target.
        /// needNewParagraph is passed by reference, so a nested container (hash 1593) processed
        /// through recursion keeps opening or reusing paragraphs in the same way as its parent.
        /// Hash 1 builds a new run for each text piece, hash 5197 adds a bold run to the current
        /// paragraph, and hash 3874 adds a whole paragraph built by BuildRun. Other hashes are
        /// skipped.
        /// </summary>
        private void AddRunsFrom(IXmlNode source, DocumentElement2 target, ref bool needNewParagraph)
        {
            ParseContext doc = target.Info;
            DocumentElement2 para = null;
            DocumentElement2 span = null;
            DocumentElement2 str = null;
            foreach (IXmlNode child in source.Children3)
            {
                switch (child.Name.LocalNameHash)
                {
                    case 1:
                        if (!(child is Dalronia.Xml.Forms.Elements.TextNode) || !((INamedValue)child).IsEnabled)
                        {

                            // A paragraph is created only when the flag asks for one; clearing the
                            // flag lets following text and bold runs share it.
                            if (needNewParagraph == true)
                            {
                                para = new DocumentElement2(DocumentStyles.ParagraphElementName, target, doc);
                                target.Children3.Add(para);
                                needNewParagraph = false;
                            }
                            // Each text piece gets its own run and text element, so three adjacent
                            // text nodes produce three runs in one paragraph.
                            span = new DocumentElement2(DocumentStyles.RunElementName, para, doc);
                            para.Children3.Add(span);
                            str = new DocumentElement2(DocumentStyles.TextElementName, span, doc);
                            span.Children3.Add(str);
                            str.Children3.Add(this.BuildRun(child, str));
                        }
                        break;
                    case 5197:
                        if (needNewParagraph)
                        {
                            para = new DocumentElement2(DocumentStyles.ParagraphElementName, target, doc);
                            target.Children3.Add(para);
                            needNewParagraph = false;
                        }
                        para.Children3.Add(this.BuildRun(child, para));
                        break;
                    case 1593:
                        AddRunsFrom(child, target, ref needNewParagraph);
                        break;
                    case 3874:
                        // A hash-3874 child becomes its own paragraph directly under target.
                        // Setting the flag afterwards makes the next inline content start a new
                        // paragraph instead of joining this one.
                        para = this.BuildRun(child, target);
                        target.Children3.Add(para);
                        needNewParagraph = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Recursively converts one node. Hash 1 gives a TextElement carrying the node's Name2 text
        /// in the regular font. Hash 5197 gives a run with Bold set to true. Hash 3874 gives a
        /// paragraph wrapping a run. Children are then converted into the body element: the text
        /// element itself, the run, or the inner run of the paragraph. For example, 3874 containing
        /// 5197 containing text "x" becomes paragraph, run, bold run, text "x". Any other hash
        /// returns null.
        /// </summary>
        private DocumentElement2 BuildRun(IXmlNode source, DocumentElement2 parent)
        {
            DocumentElement2 node = null;
            DocumentElement2 bodyElement = null;
            ParseContext doc = parent.Info;
            switch (source.Name.LocalNameHash)
            {
                case 1:
                    if (!(source is Dalronia.Xml.Forms.Elements.TextNode) || !((INamedValue)source).IsEnabled)
                    {

                        TextElement text = new TextElement(DocumentStyles.CharacterDataName, parent, doc, ((Dalronia.Xml.Forms.Elements.TextNode)source).Name2, ContentOptions.FontType.Regular);
                        node = text;
                        bodyElement = text;
                    }
                    break;
                case 5197:
                    bodyElement = node = new DocumentElement2(DocumentStyles.RunElementName, parent, doc);

                    node.ElementStyle.Set<bool>(Keys.Bold, true);
                    break;
                case 3874:
                    node = new DocumentElement2(DocumentStyles.ParagraphElementName, parent, doc);
                    bodyElement = new DocumentElement2(DocumentStyles.RunElementName, node, doc);
                    node.Children3.Add(bodyElement);
                    break;
            }
            if (bodyElement != null)
            {
                DocumentElement2 child = null;
                foreach (IXmlNode childNode in source.Children3)
                {
                    // Children whose hash is not handled come back null and are dropped here,
                    // together with their whole subtree.
                    child = this.BuildRun(childNode, bodyElement);
                    if (child != null)
                    {
                        bodyElement.Children3.Add(child);
                    }
                }
            }
            return node;
        }

        /// <summary>
        /// For a source with name code 5302 that has children, it reports spacing only when the
        /// first child is a TextElement and passes the HasClass check shown. Every other case is
        /// left to the base formatter.
        /// </summary>
        public override bool TryGetSpacing(ContentElement element, out bool isSpacing)
        {
            if (element.source.Name.LocalName.Code == 5302 && element.source.Children3.Count != 0)
            {
                var text = element.source.Children3[0] as TextElement;
                if (text != null && text.HasClass(string.Empty))
                {
                    isSpacing = true;
                    return true;
                }
            }
            return base.TryGetSpacing(element, out isSpacing);
        }

        /// <summary>
        /// Sources with local name hash 1700 get a fixed one-character label. All others use the
        /// base implementation, as does an element without a source.
        /// </summary>
        public override String GetPageLabel(ContentElement element)
        {
            if (element.source != null)
            {
                switch (element.source.Name.LocalNameHash)
                {
                    case 1700:
                        return new String('ʚ', 1);
                }
            }

            return base.GetPageLabel(element);
        }

        public override ThemeColorScheme StyleSheet
        {
            get { return contentBuilder.listLabels; }
        }
        /// <summary>
        /// For a source with name code 5302, it resolves the child at index UserData (0 when unset)
        /// and turns it into text. It first computes a page number string s: with an explicit
        /// section start offset it is PageIndex plus offset; with the -100 sentinel it is taken
        /// from the stored anchor. IF and = fields, PAGE, NUMPAGES, AUTONUM and PAGEREF are
        /// evaluated against s or against page counts. Any other text is returned as it is.
        /// </summary>
        public override string GetNodeName(ContentElement element)
        {
            if (element.source.Name.LocalName.Code == 5302 && element.source.Children3.Count != 0)
            {
                var text = element.source.Children3[(int)(element.UserData ?? 0)] as TextElement;
                if (text != null)
                {
                    int offset = ReadNumberingOffset(((ContentElement)this.CurrentPage.format.Content).source);
                    // Clears the anchors once at the start of each first-pass run. After a
                    // second-pass call, isFirstPass is true, so the next first-pass call resets
                    // both anchors to -1 and then sets isFirstPass to false, which stops further
                    // resets.
                    if (isFirstPass && !this.IsSecondPass)
                    {
                        pageNumberBase = -1;
                        endIndex = -1;
                    }
                    isFirstPass = this.IsSecondPass;
                    string s;
                    // With an anchor, the number continues from it: anchor NumberFormat 3 with
                    // endIndex 10 and the current NumberFormat 5 gives (5 - 3) + 10 = 12. Without
                    // an anchor, it is NumberFormat plus one.
                    if (offset == -100)
                    {
                        if (pageNumberBase != -1)
                            s = ((CurrentPage.NumberFormat.Value - pageNumberBase) + endIndex).ToString();
                        else
                        {
                            s = (CurrentPage.NumberFormat.Value + 1).ToString();
                            pageNumberBase = -1;
                            endIndex = -1;
                        }
                    }
                    else
                    {
                        // With an explicit start number, the number is PageIndex plus that offset. A
                        // PAGE field stores this index and value as the anchor for later pages
                        // without one.
                        s = (CurrentPage.PageIndex + offset).ToString();
                        if (text.HasClass("PAGE"))
                        {
                            pageNumberBase = CurrentPage.NumberFormat.Value;
                            endIndex = CurrentPage.PageIndex + offset;
                        }
                    }

                    // IF and = fields get replacements PAGE = s and NUMPAGES = the page count, or
                    // "0" during the second pass. A registered field that is not a MappedField
                    // yields an empty string. An unregistered one falls through to the class
                    // checks below.
                    if (text.HasClass("IF") || text.HasClass("="))
                    {
                        if (this.Fields.NodeFields.ContainsKey(text))
                        {
                            var field = this.Fields.NodeFields[text] as MappedField;
                            if (field != null)
                            {
                                Dictionary<string, string> search = new Dictionary<string, string>();
                                search.Add("PAGE", s);
                                if (this.IsSecondPass)
                                    search.Add("NUMPAGES", "0");
                                else
                                    search.Add("NUMPAGES", Pages.Count.ToString());
                                field.Replacements = search;
                                return field.Evaluate().Text;
                            }
                            else
                                return string.Empty;
                        }
                    }

                    if (text.HasClass("PAGE"))
                    {
                        // The computed number is placed in front of the field's own text as "VAL
                        // <s> ", so Field.Create evaluates the field against that value.
                        string fieldStr = text.ToString();
                        fieldStr = "VAL " + s + " " + fieldStr;
                        Field field = Field.Create(fieldStr, documentStyles, this.Fields, null, text);

                        return field.Evaluate().Text;
                    }
                    else if (text.HasClass("NUMPAGES"))
                    {
                        string fieldStr = text.ToString();
                        string valueStr;
                        if (this.IsSecondPass)
                            valueStr = "0";
                        else
                        {
                            valueStr = Pages.Count.ToString();
                        }

                        fieldStr = "VAL " + valueStr + " " + fieldStr;
                        Field field = Field.Create(fieldStr, documentStyles, this.Fields, null, text);
                        var value = field.Evaluate();
                        return value.Text;
                    }
                    else if (text.HasClass("AUTONUM"))
                    {
                        // The counter advances only outside the second pass, so the second pass
                        // returns the value left by the first pass instead of counting again.
                        if (!this.IsSecondPass)
                            this.autoNumber++;
                        return this.autoNumber.ToString();
                    }
                    else if (text.HasClass("PAGEREF") && !this.IsSecondPass)
                    {
                        // The first word of a PAGEREF is looked up in FlowsByName. If it is found,
                        // it is replaced by "VAL " plus that flow's NumberFormat value plus one,
                        // and the rest of the text is kept: "sec1 \h" with value 4 becomes "VAL 5
                        // \h". An unknown name leaves the text unchanged. During the second pass
                        // PAGEREF falls through to the plain-text branch.
                        string fieldStr = text.ToString().Trim();
                        int index = fieldStr.IndexOf(' ');

                        string valueStr = "VAL ";
                        if (index == -1)
                        {
                            if (this.FlowsByName.ContainsKey(fieldStr))
                            {
                                fieldStr = valueStr + (this.FlowsByName[fieldStr.Trim()].NumberFormat.Value + 1).ToString();
                            }
                        }
                        else
                        {
                            if (this.FlowsByName.ContainsKey(fieldStr.Substring(0, index)))
                            {
                                fieldStr = valueStr + (this.FlowsByName[fieldStr.Substring(0, index).Trim()].NumberFormat.Value + 1).ToString() + fieldStr.Substring(index);
                            }
                        }

                        Field field = Field.Create(fieldStr, documentStyles, this.Fields, null, text);
                        var value = field.Evaluate();
                        return value.Text;
                    }
                    else
                    {
                        return text.Text;
                    }
                }
            }
            return base.GetNodeName(element);
        }

        /// <summary>
        /// Follows the path [486543276] from node, which must be a DocumentElement2, and reads
        /// NumberAttribute 486544353 cut to an int. -100 is returned when the path or the attribute
        /// is absent, and GetNodeName treats that value as "no explicit start".
        /// </summary>
        private int ReadNumberingOffset(IXmlNode node)
        {
            DocumentElement2 section = ((DocumentElement2)(node)).SelectSingleNode(new int[] { 486543276 });
            if (section != null && section.Attributes[486544353] != null)
            {
                return (int)((NumberAttribute)section.Attributes[486544353]).Number;
            }
            return -100;
        }

        /// <summary>
        /// Joins the Text of the children in order. The foreach casts each child to TextElement, so
        /// every child must be one.
        /// </summary>
        protected internal string JoinRunText(IXmlNode node)
        {
            StringBuilder text = new StringBuilder();
            foreach (TextElement textElement in node.Children3)
            {
                text.Append(textElement.Text);
            }
            return text.ToString();
        }
        /// <summary>
        /// Formatted text is checked first. The remaining elements map by name code to text or to
        /// fixed strings. For code 5302, the child at index UserData supplies the text with
        /// newlines removed, or " \n" when it is hash 627. Code 5283 produces a single character
        /// whose code is the value of the length attribute 486540073. Codes 1829/1830 are looked up
        /// in entryNames, and 2235/2236 come from Paragraphs.GetLabel. Any unlisted code throws.
        /// </summary>
        protected internal override string GetNodeText(ContentElement source)
        {
            if (source.source is FormattedTextElement)
            {
                return ((FormattedTextElement)(source.source)).Text;
            }
            switch (source.source.Name.LocalName.Code)
            {
                case 1:
                    return ((TextElement)(source.source)).Text;
                case 627:
                    return " \n";
                case 5302:
                    if (source.source.Children3.Count != 0)
                    {

                        if (source.source.Children3[(int)(source.UserData ?? 0)] is TextElement)
                        {
                            return ((TextElement)(source.source.Children3[(int)(source.UserData ?? 0)])).Text.Replace("\n", "");
                        }
                        else if (source.source.Children3[(int)(source.UserData ?? 0)].Name.LocalNameHash == 627)
                        {
                            return " \n";
                        }
                    }
                    // When the 5302 child is neither a TextElement nor hash 627, or there are no
                    // children, the source's own text is used if the source is a TextElement, and
                    // an empty string otherwise.
                    if (!(source.source is TextElement))
                        return "";
                    return ((TextElement)(source.source)).Text;
                case 4945://SHYREF
                    return new String('\u00AD', 1);
                case 3574://HYPHENREF
                    return new String('‑', 1);
                case 5305://TAB
                    return "#tab";
                case 5283:
                    return new String((char)(int)((LengthAttribute)source.source.Attributes[486540073]).GetLength(AttributeKind.None, null, null), 1);
                case 1829:
                case 1830:
                    return entryNames[source];
                case 2235:
                case 2236:
                    return Paragraphs.GetLabel(source);
                default:
                    throw new Exception("unknown text elemnt");
            }
        }
        /// <summary>
        /// Always declines to place the node, whatever force is.
        /// </summary>
        protected override bool TryPlaceNode(ContentElement element, bool force)
        {
            return false;
        }

        /// <summary>
        /// Returns false for null or non-image elements. For the nine listed name codes, an image
        /// is hidden only when its XmlIndex Position attribute has type 3. Code 1700 is visible
        /// only with a direct child 268438181. Every other image code is visible.
        /// </summary>
        private bool IsImageVisible(ContentElement element)
        {
            if (element == null || element.Kind != ElementKind.Image)
                return false;

            switch (element.source.Name.LocalName.Code)
            {
                case 1213:
                case 2384:
                case 2647:
                case 3046:
                case 3860:
                case 4083:
                case 4305:
                case 4482:
                case 4737:
                    PropertyTable validResults = PublisherSettings.XmlIndex;
                    if (validResults.Position.GetAttribute(element.source) != null && validResults.Position.GetAttribute(element.source).Type == 3)
                        return false;
                    return true;
                case 1700:
                    if (((DocumentElement2)(element.source)).FindChild(268438181) != null)
                        return true;
                    return false;
                default:
                    return true;
            }
        }
        public override Area ResolveBox(ContentElement element, Area area, CellState state, ContentPosition position, ElementKind type)
        {
            if (element != null)
            {
                // The kind of the parent's source element overrides the box choice for hash 1700
                // and hash 2230, before this element's own type is considered.
                if (element.ParentElement2 != null && element.ParentElement2.Options.source != null)
                {
                    // Only a parent whose options carry a ContentElement source can trigger the
                    // override; the cast assumes that type.
                    switch (((ContentElement)element.ParentElement2.Options.source).source.Name.LocalNameHash)
                    {
                        case 1700:
                            // This case alone also passes the element as an IXmlNode.
                            return new ReportItemBox(this, ContentFactory.ImageAnchored, area, element, (IXmlNode)element, this.GetPlacement(area.Edges, element, state), state);
                        case 2230:
                            return new ReportItemBox(this, ContentFactory.ImageCaption, area, element, this.GetPlacement(area.Edges, element, state), state);
                    }
                }
                switch (type)
                {
                    case ElementKind.Section:
                        return new ReportItemBox(this, ContentFactory.GroupFloat, area, element, this.GetPlacement(area.Edges, element, state), state);
                    case ElementKind.Field2:
                        // Field starts and ends receive area.Edges unchanged, while most other
                        // cases rotate or align it through GetPlacement.
                        return new ReportItemBox(this, ContentFactory.Field, area, element, (IXmlNode)element, area.Edges, state);
                    case ElementKind.FieldEnd:
                        return new ReportItemBox(this, ContentFactory.FieldEnd, area, element, (IXmlNode)element, area.Edges, state);
                    case ElementKind.Group:
                        if (element.Options.IsInline)
                        {
                            return new ReportItemBox(this, ContentFactory.GroupInline, area, element, this.GetPlacement(area.Edges, element, state), state);
                        }
                        else
                        {
                            return new ReportItemBox(this, ContentFactory.GroupFloat, area, element, this.GetPlacement(area.Edges, element, state), state);
                        }
                    case ElementKind.Frame:
                        return new ReportItemBox(this, ContentFactory.FrameFactory, area, element, this.GetPlacement(area.Edges, element, state), state);
                    case ElementKind.Image:
                        switch (element.source.Name.LocalName.Code)
                        {
                            case 1213:
                            case 2384:
                            case 2647:
                            case 3046:
                            case 3860:
                            case 4083:
                            case 4305:
                            case 4482:
                            case 4737:
                                // For the nine listed image codes: a non-empty value gives an
                                // anchored image, otherwise a pending section gives a no-break
                                // image, and otherwise a plain image is used.
                                if (this.HasNonEmptyValue((DocumentElement2)(element.source)))
                                {
                                    return new ReportItemBox(this, ContentFactory.ImageAnchored, area, element, this.GetPlacement(area.Edges, element, state), state);
                                }
                                else if (this.HasPendingSection((DocumentElement2)(element.source)))
                                {
                                    return new ReportItemBox(this, ContentFactory.ImageNoBreak, area, element, this.GetPlacement(area.Edges, element, state), state);
                                }
                                return new ReportItemBox(this, ContentFactory.Image, area, element, this.GetPlacement(area.Edges, element, state), state);
                            case 1700:
                                // For code 1700: a child 268435618 that contains 268441497 gives
                                // an anchored box, that child alone gives a no-break box, and
                                // neither gives a plain image box.
                                if (((DocumentElement2)(element.source)).SelectSingleNode(new int[] { 268435618 }) != null)
                                {
                                    if (((DocumentElement2)(element.source)).SelectSingleNode(new int[] { 268435618, 268441497 }) != null)
                                    {
                                        return new ReportItemBox(this, ContentFactory.ImageAnchored, area, element, this.GetPlacement(area.Edges, element, state), state);
                                    }
                                    else
                                    {
                                        return new ReportItemBox(this, ContentFactory.ImageNoBreak, area, element, this.GetPlacement(area.Edges, element, state), state);
                                    }
                                }
                                return new ReportItemBox(this, ContentFactory.Image, area, element, this.GetPlacement(area.Edges, element, state), state);
                            default:
                                return new ReportItemBox(this, ContentFactory.Image, area, element, this.GetPlacement(area.Edges, element, state), state);
                        }
                    case ElementKind.Text:
                        var box = new ReportItemBox(this, ContentFactory.Text, area, element, this.GetPlacement(area.Edges, element, state), state);
                        return box;
                    case ElementKind.Row:
                        // Rows whose span break resolves to true get the anchored variant of the
                        // skipped factory.
                        if (this.ResolveSpanBreak((DocumentElement2)(element.source)))
                            return new ReportItemBox(this, ContentFactory.SkippedAnchor, area, element, this.GetPlacement(area.Edges, element, state), state);
                        return new ReportItemBox(this, ContentFactory.Skipped, area, element, this.GetPlacement(area.Edges, element, state), state);
                    case ElementKind.Body:
                        // A body whose first child needs a group wrap becomes an inline-end image
                        // box; an empty body or any other body becomes a table cell.
                        if (element.source.Children3.Count > 0 && NeedsGroupWrap(element.source.Children3[0]))
                            return new ReportItemBox(this, ContentFactory.ImageInlineEnd, area, element, this.GetPlacement(area.Edges, element, state), state);
                        return new ReportItemBox(this, ContentFactory.TableCell, area, element, this.GetPlacement(area.Edges, element, state), state);
                    case ElementKind.Break:
                        return new ReportItemBox(this, ContentFactory.Break, area, element, this.GetPlacement(area.Edges, element, state), state);
                    default:
                        break;
                }

            }
            // A null element or an unmatched kind falls back to a section box only for line
            // positions; any other position throws.
            if (position is LineContentPosition)
                return new ReportItemBox(this, ContentFactory.Section, area, element, this.GetPlacement(area.Edges, element, state), state);
            throw new NotImplementedException();

        }


        /// <summary>
        /// Starts from orientation.Mode as the alignment. When state has text, a tag stored for the
        /// element's Id overrides it, and a missing tag falls back to the mode. Code 5436 rotates
        /// by Overflow: Rotate90 turns angle 0 into 90, and RotateMinus90 turns it into -90. Code
        /// 5683 rotates only under a 5468 parent whose layout-flow type is 1: by +90 when the
        /// alternate flow type is 2, otherwise by -90. Codes 3874 and 5407 force alignment n1AF1
        /// when their style flag is set. Otherwise the angle is kept with the chosen alignment.
        /// </summary>
        private WritingOrientation GetPlacement(WritingOrientation orientation, ContentElement element, CellState state)
        {
            TextAlignment valign = orientation.Mode;
            if (element != null && state != null && state.Text != null)
            {
                if (!this.Tags.TryGetValue(element.Id, out valign))
                    valign = orientation.Mode;
            }

            if (element != null && element.source != null)
            {
                switch (element.source.Name.LocalName.Code)
                {
                    case 5436:
                        Style style = ((DocumentElement2)(element.source)).ElementStyle;
                        switch (style.Get<CellPadding>(Keys.Overflow))
                        {
                            case CellPadding.Rotate90:
                                return WritingOrientation.Create(orientation.Angle + 90, valign);
                            case CellPadding.RotateMinus90:
                                return WritingOrientation.Create(orientation.Angle - 90, valign);
                        }
                        break;
                    case 5683:
                        // The parent is cast to DocumentElement2, so a 5683 element is expected to
                        // have such a parent.
                        DocumentElement2 parent = (DocumentElement2)(element.source.Parent);
                        PropertyTable valid = PublisherSettings.XmlIndex;
                        if (parent.Name.LocalName.Code == 5468 && valid.LayoutFlow.GetAttribute(parent) != null && valid.LayoutFlow.GetAttribute(parent).Type == 1)
                        {
                            if (valid.MsoLayoutFlowAlt.GetAttribute(parent) != null && valid.MsoLayoutFlowAlt.GetAttribute(parent).Type == 2)
                                return WritingOrientation.Create(orientation.Angle + 90, valign);
                            else
                                return WritingOrientation.Create(orientation.Angle - 90, valign);
                        }
                        break;
                    case 3874:
                        if (((DocumentElement2)(element.source)).ElementStyle.Get<bool>(Keys.IsSelectable))
                        {
                            return WritingOrientation.Create(orientation.Angle, TextAlignment.n1AF1);
                        }
                        break;
                    case 5407:
                        if (((DocumentElement2)(element.source)).ElementStyle.Get<bool>(Keys.IsCollapsed))
                        {
                            return WritingOrientation.Create(orientation.Angle, TextAlignment.n1AF1);
                        }
                        break;
                }
            }

            return WritingOrientation.Create(orientation.Angle, valign);

        }

        /// <summary>
        /// Returns the element itself when its source counts as a trailing marker, and null
        /// otherwise, including for a null element.
        /// </summary>
        private ContentElement FindTrailingMarker(ContentElement element)
        {
            if (element == null)
                return null;
            if (!this.IsTrailingMarker((DocumentElement2)(element.source)))
                return null;
            return element;
        }
        /// <summary>
        /// Under a parent with hash key 738202153, the element is a marker only when the
        /// grandparent's key is 486539776 and the element is the parent's last child. Otherwise it
        /// is a marker only when its direct children include both hash 4010 and hash 4013, in any
        /// order. Parent must not be null.
        /// </summary>
        private bool IsTrailingMarker(DocumentElement2 element)
        {
            bool found1 = false;
            bool found2 = false;
            if (element.Parent.Name.HashKey == 738202153)
            {
                if (element.Parent.Parent != null && element.Parent.Parent.Name.HashKey == 486539776 &&
                    element.Parent.Children3.IndexOf(element) == (element.Parent.Children3.Count - 1))
                    return true;
                return false;
            }

            foreach (IXmlNode child in element.Children3)
            {
                switch (child.Name.LocalNameHash)
                {
                    case 4010:
                        found1 = true;
                        break;
                    case 4013:
                        found2 = true;
                        break;
                }
            }
            if (found1 && found2)
                return true;
            return false;
        }

        /// <summary>
        /// An element named 4654 is checked directly as a marker. A table collection or a missing
        /// child list returns null without pruning. Otherwise, depth-first, the first non-null
        /// marker found in the children is kept, and direct 4654 children are removed. For example,
        /// children [A, M, B] with M a 4654 marker return M and leave [A, B].
        /// </summary>
        private ContentElement StripEmptyMarkers(ContentElement element)
        {
            ContentElement target = null;
            if (((IXmlNode)element).Name != null)
            {
                if (((IXmlNode)element).Name.LocalName.Code == 4654)
                    return FindTrailingMarker(element);
            }

            List<ContentElement> list = new List<ContentElement>();
            if (element.Children4 == null || element.Children4 is TableCollection)
                return null;
            foreach (ContentElement child in element.Children4)
            {
                // Once a marker has been found, later siblings are not searched, although their
                // own 4654 children are still filtered here.
                if (target == null)
                    target = StripEmptyMarkers(child);
                // Children without a source are always kept. A child that is a marker is removed
                // from the tree even though it may be the element returned.
                if (child.source == null || ((IXmlNode)child).Name.LocalName.Code != 4654)
                    list.Add(child);
            }
            // The child list is rebuilt only when something was removed; clearing and re-adding
            // keeps the remaining children in their original order.
            if (list.Count != element.Children4.Count)
            {
                element.Children4.Clear();
                foreach (ContentElement item in list)
                {
                    element.Children4.Add(item);
                }
            }
            return FindTrailingMarker(target);
        }

    }
}
