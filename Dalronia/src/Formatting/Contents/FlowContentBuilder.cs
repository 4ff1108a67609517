/*
 * Turns an XML input tree into a tree of ContentElement nodes, lays its sections out onto pages,
 * and can dump the built tree as indented XML. BuildNodes recurses over source nodes and asks the
 * derived Flags hook how each node behaves. PlaceNodes then regroups children so that runs of
 * inline children are trimmed, wrapped or split around block children. Run drives layout:
 * LayoutSection loops over a section, taking a page from GetOrCreatePage, filling its flows
 * through ResolveFlows and ArrangeRegion, and passing it to PlacePage, which prints, queues or
 * holds the page. pageCursor, PendingPage, HasEmittedPage, QueuedPages, PageQueue and the two pass
 * flags carry state between these calls.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using Dalronia.Collections;
using Dalronia.Configuration;
using Dalronia.Formatting.Contents.Positions;
using Dalronia.Formatting.Layout;
using Dalronia.IO;
using Dalronia.Annotations;
using Dalronia.Publisher;
using Dalronia.Publisher.Configuration;
using Dalronia.Publisher.Input;
using Dalronia.Publisher.Output;
using Dalronia.Publisher.Output.Collections;
using Dalronia.Text;
using static Dalronia.Text.Unicode;
using Dalronia.Xml;
using Dalronia.Xml.Css;
using ElementKind = Dalronia.Formatting.Layout.ElementKind;

namespace Dalronia.Formatting.Contents
{
    internal abstract partial class FlowContentBuilder : InputDocument
    {

        /// <summary>
        /// Its values equal the element names that WriteDocument and WriteElement write as string
        /// literals.
        /// </summary>
        private class Names
        {
            public const string Document = "document";
            public const string SectionName = "section";
            public const string FlowName = "flow";
            public const string ContainerName = "container";
            public const string Group = "group";
            public const string Image = "image";
            public const string ParagraphName = "paragraph";
            public const string SpaceName = "space";
            public const string TableName = "table";
            public const string SpanName = "span";
            public const string StaticContentName = "static-content";
            public const string TabName = "tab";
        }

        /// <summary>
        /// Used by BuildText only after EnsureBuilder has run, which must leave this non-null.
        /// </summary>
        protected internal TextStyle.TextStyleBuilder ContentBuilder;

        protected internal TextStyle TextTarget;

        public FuzzyValue.Scalar.ScalarBuilder Layout;

        internal bool HasPendingBreak;

        internal int PageCount;

        internal int LineCount;

        /// <summary>
        /// Set by the constructor. Pages are opened with BeginElement, closed with EndElement and
        /// released with Discard, and its Resources.Writer decides UsesPageHandler.
        /// </summary>
        [Inject]
        protected internal readonly IOutputContext Output;

        protected BoundingRect Context;

        /// <summary>
        /// Index into Pages of the next page GetOrCreatePage reuses, and the page-number slot for a
        /// newly created page. It only grows during layout, and Run resets it to 0 after the
        /// resolving pass so the next layout walks Pages from the start.
        /// </summary>
        private int pageCursor;

        /// <summary>
        /// True when output.Resources.Writer was non-null at construction. In PlacePage it stops
        /// Pending pages from going to QueuedPages, so they are emitted at once.
        /// </summary>
        protected readonly bool UsesPageHandler;

        /// <summary>
        /// When set before Run, Run first lays out every section as a resolving pass and then
        /// clears this flag. While set, PlacePage skips BeginElement and PrintPage renders each
        /// page and marks it Printed.
        /// </summary>
        public bool IsSecondPass;

        /// <summary>
        /// LayoutSection adds a page to Pages only when this equals IsSecondPass. Both true in
        /// Run's resolving pass: pages are added. True and false in the pass that follows: the
        /// pages are reused through pageCursor instead of being added. Both false in a plain run:
        /// pages are added.
        /// </summary>
        public bool IsResolvingPass;

        /// <summary>
        /// Becomes true once PlacePage has sent a page to PageQueue. From then on every placed page
        /// is forced to the Queued stage.
        /// </summary>
        protected bool HasEmittedPage;

        /// <summary>
        /// A page whose pendingFlush was set, held back by PlacePage. GetOrCreatePage hands it out
        /// again until the section owner is closed, and FinishPendingPage places it for good.
        /// </summary>
        protected PagedContent PendingPage;

        [Children]
        private MultiPartPosition resolvePosition;

        /// <summary>
        /// Source of the hyphenation catalog exposed as TextOptions.
        /// </summary>
        public readonly InputFormatRegistry PublisherSettings;

        internal bool IsCollapsed;

        /// <summary>
        /// Set only while ResolveFlows or PrintPage runs, and null again when they return.
        /// </summary>
        public PagedContent CurrentPage;

        /// <summary>
        /// Read with an as cast, so it is null when the configuration entry is of another type.
        /// </summary>
        public GeneralInputSettings GeneralSettings;

        /// <summary>
        /// The region box ArrangeRegion is working on. It is a field because TryGetValue writes to
        /// it through out, and it is reset to null after ProcessElement.
        /// </summary>
        protected Area ActiveBox;

        /// <summary>
        /// Decides whether WriteDocument labels a section entry static-content or flow, and is
        /// passed into each TablePartPosition made by CreatePosition.
        /// </summary>
        protected abstract bool IsStaticContent(ContentElement element);

        public abstract void Finish();

        /// <summary>
        /// PlaceNodes calls this with fromEnd true for trailing inline children and false for
        /// leading ones. Returning true drops the child from the rebuilt child list.
        /// </summary>
        protected abstract bool TryPlaceNode(ContentElement element, bool fromEnd);

        /// <summary>
        /// Must leave ContentBuilder ready, because BuildText uses it straight after this call.
        /// </summary>
        protected internal abstract void EnsureBuilder();

        /// <summary>
        /// Builds the page's format box for a section and layout. GetOrCreatePage calls it for
        /// every new or reused page.
        /// </summary>
        protected abstract Area CreateBox(ContentState state, ContentLayout layout);

        /// <summary>
        /// Builds a region box inside a page box. ArrangeRegion calls it only when the page box has
        /// no box cached under that region name.
        /// </summary>
        protected abstract Area CreateBoxFor(Area parent, ContentRegion region);

        /// <summary>
        /// Fills the rows and sections of a table from its source; formats whose tables are built elsewhere add nothing here.
        /// </summary>
        protected virtual void OnBuildTable(ContentElement table, TableCollection tables)
        {
        }

        [Inject]
        public abstract Area ResolveBox(ContentElement element, Area parent, CellState context, ContentPosition position, ElementKind type);

        internal IntDictionary<object> ObjectStack = new IntDictionary<object>();

        internal IntDictionary<bool> BoolStack = new IntDictionary<bool>();

        public IntDictionary<TextAlignment> Tags = new IntDictionary<TextAlignment>();

        internal IntDictionary<KeyValuePair<int, int>> PositionPairs = new IntDictionary<KeyValuePair<int, int>>();

        internal IntDictionary<bool> FlagStack = new IntDictionary<bool>();

        internal ChainedDictionary<string, PagedContent> FlowsByName = new ChainedDictionary<string, PagedContent>();

        internal ChainedDictionary<string, PagedContent> FlowsByTag = new ChainedDictionary<string, PagedContent>();

        /// <summary>
        /// The sections Run lays out in order, WriteDocument serializes, and Sections exposes.
        /// </summary>
        [Inject]
        protected List<ContentState> SectionList = new List<ContentState>();

        /// <summary>
        /// Pending pages that PlacePage parked before any page was emitted when no page handler
        /// exists. FlushPrintedPages prints the Resolved ones and keeps the Pending ones.
        /// </summary>
        protected readonly List<PagedContent> QueuedPages = new List<PagedContent>();

        internal Dalronia.Text.Unicode.HyphenationWork CharWriter = new Dalronia.Text.Unicode.HyphenationWork();

        /// <summary>
        /// Pages PlacePage has passed on after clearing their format. Run drains it through
        /// ProcessPage before the final flush.
        /// </summary>
        protected readonly List<PagedContent> PageQueue = new List<PagedContent>();

        protected FlowContentBuilder(InputSource source, IOutputContext output, BoundingRect context, InputFormatRegistry publisherSettings)
            : base(source)
        {
            this.Output = output;
            this.Context = context;
            this.PublisherSettings = publisherSettings;
            // The page-handler mode is fixed here from whether the output's resources have a
            // writer.
            this.UsesPageHandler = output.Resources.Writer != null;
            GeneralSettings = output.Resources.Configuration[SettingsSection.GeneralInputSettings] as GeneralInputSettings;
        }

        public virtual ContentElement CreateGroupNode(ContentElement parent)
        {
            // The group has no source node, an empty child list, Group kind and inline options.
            return new ContentElement(null, this, parent, new List<ContentElement>(), ElementKind.Group, ContentKind.Inline);
        }

        [Inject]
        protected internal virtual ContentElement CloneNode(ContentElement src)
        {
            return new ContentElement(src);
        }

        /// <summary>
        /// The returned style is created by ContentBuilder with overrideStyle as its parent.
        /// </summary>
        protected internal virtual TextStyle BuildText(ContentElement element, TextStyle overrideStyle)
        {
            EnsureBuilder();
            this.ContentBuilder.Parent = overrideStyle;
            return this.ContentBuilder.Create();
        }

        protected internal virtual string GetNodeText(ContentElement source)
        {
            // A null element is rejected. Otherwise the text is the string form of its source
            // node.
            if (source == null)
            {
                throw new System.ArgumentNullException("source");
            }

            return source.source.ToString();
        }

        protected internal TablePartPosition CreatePosition(ContentElement element, ContentState section)
        {
            // The position covers the element's children cast to a list, and carries the
            // static-content flag from IsStaticContent.
            return new TablePartPosition(element, section, (List<ContentElement>)element.Children4, IsStaticContent(element));
        }

        /// <summary>
        /// Hands off to the OnWriteOutput hook, whose default writes nothing.
        /// </summary>
        public virtual void WriteOutput(OutputContext context, AnnotationCollection annotations)
        {
            OnWriteOutput(context, annotations);
        }

        protected virtual void OnWriteOutput(OutputContext context, AnnotationCollection annotations)
        {

        }

        /// <summary>
        /// By default every node becomes an inline Unknown element that is neither transparent, a
        /// leaf nor special, and its children are split.
        /// </summary>
        protected virtual void Flags(IXmlNode source, ContentElement parent, bool splitChildren, out bool childSplit, out ContentKind options,
             out ElementKind kind, out bool transparent, out bool leaf, out bool special)
        {
            childSplit = true;
            options = ContentKind.Inline;
            kind = ElementKind.Unknown;
            transparent = false;
            leaf = false;
            special = false;
        }


        /// <summary>
        /// Appends zero or more elements for one source node to result. A transparent node produces
        /// no element: its children are built straight into the caller's result under the same
        /// parent, and a transparent leaf drops its whole subtree. Row nodes become table elements
        /// filled by OnBuildTable. Leaf nodes get no child list. Other nodes recurse with the
        /// childSplit value from Flags, then OnFinalizeNodes and PlaceNodes decide what reaches
        /// result.
        /// </summary>
        public virtual void BuildNodes(IXmlNode source, ContentElement parent, List<ContentElement> result, bool splitChildren)
        {
            bool childSplit, transparent, leaf, special;
            ContentKind options;
            ElementKind kind;
            Flags(source, parent, splitChildren, out childSplit, out options, out kind, out transparent, out leaf, out special);

            if (transparent)
            {
                if (!leaf)
                {
                    foreach (IXmlNode child in source.Children3)
                    {
                        BuildNodes(child, parent, result, splitChildren);
                    }
                }

                return;
            }

            switch (kind)
            {
                case ElementKind.Row:
                    {
                        var table = new TableCollection();
                        var tableElement = new ContentElement(source, this, parent, table, kind, options);
                        OnBuildTable(tableElement, table);
                        // A table with no entries after OnBuildTable is left out of the tree.
                        if (table.Count > 0) result.Add(tableElement);
                        return;
                    }
                default:
                    {
                        ContentElement node;
                        List<ContentElement> children;
                        if (leaf)
                        {
                            node = new ContentElement(source, this, parent, null, kind, options);
                            result.Add(node);
                        }
                        else
                        {
                            node = new ContentElement(source, this, parent, new List<ContentElement>(), kind, options);
                            children = new List<ContentElement>();
                            // Children are built into a separate list and not into node directly,
                            // so PlaceNodes can trim and regroup them before they are attached.
                            for (int i = 0; i < source.Children3.Count; i++)
                                BuildNodes(source.Children3[i], node, children, childSplit);
                            OnFinalizeNodes(node, children, ref childSplit);
                            PlaceNodes(result, node, children, childSplit);
                        }
                        {
                            // When the options point at another source node, that node is built
                            // unsplit as a child of node, and the first element built from it
                            // replaces the source reference.
                            if (options.source != null)
                            {
                                var marker = new List<ContentElement>();
                                BuildNodes(options.source, node, marker, false);
                                options.source = marker[0];
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Hook run after the children are built and before placement. It may edit the child list
        /// or change the split flag that PlaceNodes will use.
        /// </summary>
        protected virtual void OnFinalizeNodes(ContentElement element, List<ContentElement> children, ref bool splitChildren)
        {

        }

        /// <summary>
        /// Rebuilds an element from its source under its ParentElement2 and returns the first
        /// element produced. An element without a source is returned unchanged.
        /// </summary>
        public virtual ContentElement ResolveRoot(ContentElement element)
        {
            var result = new List<ContentElement>();
            if (element.source != null)
            {
                BuildNodes(element.source, element.ParentElement2, result, false);
                return result[0];
            }

            return element;
        }

        /// <summary>
        /// Decides how element and its children go into result. With empty options the children are
        /// appended unchanged. Otherwise inline children at the edges of the list, and next to each
        /// block child, may be taken by TryPlaceNode. Elements that are neither inline nor block
        /// get sealed options and are placed recursively. Finally the children are either split
        /// into inline groups around block children or gathered under element with their inline
        /// runs wrapped.
        /// </summary>
        protected void PlaceNodes(List<ContentElement> result, ContentElement element, List<ContentElement> children, bool splitChildren)
        {
            if (element.Options.IsEmpty)
            {
                foreach (var child in children)
                {
                    element.Children4.Add(child);
                }

                result.Add(element);
                return;
            }

            if (children.Count != 0)
            {
                var reversed = new List<ContentElement>();
                // The backward pass tries trailing inline children with fromEnd true until one is
                // refused. A block child restarts trimming, so inline children just before each
                // block are also tried. For [a, B, c] unsplit, c is tried first, then B resets
                // trimming, then a is tried. reversed ends up in reverse order.
                var trimming = !splitChildren;
                for (int i = children.Count - 1; i > -1; i--)
                {
                    if (children[i].Options.IsInline)
                    {
                        if (trimming)
                        {
                            if (TryPlaceNode(children[i], true)) continue;
                            trimming = false;
                        }
                    }
                    else if (children[i].Options.IsBlock)
                    {
                        trimming = true;
                    }

                    reversed.Add(children[i]);
                }

                // children is refilled by the forward pass below, which reads reversed from its
                // end and so restores the original order.
                children.Clear();

                var leading = !splitChildren;
                for (int i = reversed.Count - 1; i > -1; i--)
                {
                    if (reversed[i].Options.IsInline)
                    {
                        if (leading)
                        {
                            if (TryPlaceNode(reversed[i], false)) continue;
                            leading = false;
                        }
                    }
                    else if (reversed[i].Options.IsBlock)
                    {
                        leading = true;
                    }
                    else
                    {
                        // The new sealed options are built from the current leading flag. An
                        // element with children is placed recursively into children with split set
                        // to the opposite of leading, so it is not also added at the end of the
                        // loop.
                        reversed[i].Options = new ContentKind(reversed[i].Options.source, leading, !leading, false) { IsSealed = true };
                        if (reversed[i].Children4 != null && reversed[i].Children4.Count > 0)
                        {
                            var nested = new List<ContentElement>(reversed[i].Children4);
                            reversed[i].Children4.Clear();
                            PlaceNodes(children, reversed[i], nested, !leading);
                            continue;
                        }
                    }

                    children.Add(reversed[i]);
                }
            }

            // Split mode emits inline runs as groups and adds block children directly. For [a, B,
            // c] the result is [element holding a, B, copy of element holding c]. For [B] alone
            // the result is [empty element, B], because the first flush always emits element.
            if (splitChildren)
            {
                var pending = new List<ContentElement>();
                ContentElement last = null, current = element;
                foreach (var child in children)
                {
                    if (child.Options.IsInline)
                    {
                        pending.Add(child);
                    }
                    else
                    {
                        FlushInlineGroup(element, result, pending, ref last, ref current);
                        result.Add(child);
                    }
                }

                FlushInlineGroup(element, result, pending, ref last, ref current);
            }
            else
            {
                // Unsplit mode keeps one element: every inline run is wrapped in a new paragraph
                // under it, non-inline children are attached directly, and element is added to
                // result once.
                var pending = new List<ContentElement>();
                foreach (var child in children)
                {
                    if (child.Options.IsInline)
                    {
                        pending.Add(child);
                    }
                    else
                    {
                        WrapInlineRun(element, pending);
                        child.Attach(element);
                    }
                }

                WrapInlineRun(element, pending);

                result.Add(element);
            }
        }

        /// <summary>
        /// The run is wrapped in a new Frame element with block options attached to element. Each
        /// item's ParentElement2 is moved to that paragraph, and run is cleared so the caller can
        /// refill the same list.
        /// </summary>
        private void WrapInlineRun(ContentElement element, List<ContentElement> run)
        {
            if (run.Count > 0)
            {
                var paragraph = new ContentElement(null, this, element,
                                                        new List<ContentElement>(run),
                                                        ElementKind.Frame, ContentKind.Block);
                paragraph.Attach(element);
                foreach (var item in run)
                    item.ParentElement2 = paragraph;
                run.Clear();
            }
        }

        private void FlushInlineGroup(ContentElement element, List<ContentElement> result, List<ContentElement> pending, ref ContentElement last, ref ContentElement current)
        {
            // Emits only when inline children are pending, or when nothing has been emitted yet,
            // so the first group always appears even if it is empty.
            if (pending.Count != 0 || last == null)
            {
                // The first flush reuses element itself. Later flushes create a copy with the same
                // source, parent, kind and options.
                current = current ?? new ContentElement(element.source, this, element.ParentElement2, new List<ContentElement>(), element.Kind, element.Options);
                foreach (var item in pending)
                    item.Attach(current);
                pending.Clear();
                last = current;
                result.Add(current);
                current = null;
            }
        }

        /// <summary>
        /// Writes indented XML with three spaces per level. The writer is disposed even if
        /// serialization throws.
        /// </summary>
        public void WriteDocument(string path, Encoding encoding, string tagAttribute)
        {
            using (System.Xml.XmlTextWriter xml = new System.Xml.XmlTextWriter(path, encoding))
            {
                xml.Formatting = System.Xml.Formatting.Indented;
                xml.IndentChar = ' ';
                xml.Indentation = 3;
                xml.WriteStartDocument();
                WriteDocument(xml, tagAttribute);
                xml.WriteEndDocument();
            }
        }

        /// <summary>
        /// The root is a document element with one section per SectionList entry, carrying the
        /// section element's attributes. Each elementsByTag entry is written as static-content or
        /// flow with its key as flow-name, and only when the section element has a child
        /// collection.
        /// </summary>
        public void WriteDocument(XmlWriter xml, string tagAttribute)
        {
            xml.WriteStartElement("document");
            foreach (var section in SectionList)
            {
                xml.WriteStartElement("section");
                WriteAttributes(section.element, xml, tagAttribute, null);
                if (section.element.Children4 != null)
                {
                    foreach (var kvp in section.elementsByTag)
                    {
                        WriteElement(kvp.Value, xml, tagAttribute,
                                            IsStaticContent(kvp.Value) ? "static-content" : "flow",
                                            kvp.Key.ToString());
                    }
                }
                xml.WriteEndElement();
            }
            xml.WriteEndElement();
        }

        /// <summary>
        /// flow-name is written only when given. The attribute named by tagAttribute holds the
        /// source's local name for non-text elements that have a source. Each defined attribute is
        /// resolved through GetAttribute, and those that resolve to null are skipped.
        /// </summary>
        private void WriteAttributes(ContentElement element, System.Xml.XmlWriter xml, string tagAttribute, string flowName)
        {
            if (!string.IsNullOrEmpty(flowName))
            {
                xml.WriteAttributeString("flow-name", flowName);
            }

            if (element.source != null && element.Kind != ElementKind.Text)
            {
                xml.WriteAttributeString(tagAttribute, element.source.Name.LocalName.ToString());
            }

            // area-layout is written for every non-text element and for text elements that have no
            // source.
            if (element.source == null || element.Kind != ElementKind.Text)
            {
                xml.WriteAttributeString("area-layout", element.Options.ToString());
            }

            var attributes = element.Attributes;
            if (attributes != null && element.Kind != ElementKind.Text)
            {
                Dalronia.Xml.Attributes.IAttributeValue value;
                TextBuilder text;
                foreach (KeyValuePair<AttributeDefinition, Dalronia.Xml.Attributes.IAttributeValue> kvp in attributes)
                {
                    value = kvp.Key.GetAttribute(element, kvp.Value);
                    text = new TextBuilder();

                    if (value != null)
                    {
                        value.ToString(text);
                        xml.WriteAttributeString(kvp.Key.ToString(), text.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// When no name is passed, it is derived from the element kind. Kinds outside the switch,
        /// such as Text, get no wrapping element, so their output lands directly inside the
        /// enclosing element.
        /// </summary>
        private void WriteElement(ContentElement element, System.Xml.XmlWriter xml, string tagAttribute, string name, string flowName)
        {
            if (name == null)
            {
                switch (element.Kind)
                {
                    case ElementKind.Body:
                        name = "container";
                        break;
                    case ElementKind.Group:
                        name = "group";
                        break;
                    case ElementKind.Image:
                        name = "image";
                        break;
                    case ElementKind.Frame:
                        name = "paragraph";
                        break;
                    case ElementKind.Shapes2:
                        name = "space";
                        break;
                    case ElementKind.Row:
                        name = "table";
                        break;
                    case ElementKind.Section:
                        name = "span";
                        break;
                    case ElementKind.Break:
                        name = "tab";
                        break;
                    case ElementKind.Unknown:
                        name = "unknown";
                        break;
                    default:
                        break;
                }
            }

            if (name != null)
                xml.WriteStartElement(name);

            // Every non-text element gets its Id as an id attribute ahead of its other attributes.
            if (element.Kind != ElementKind.Text)
            {
                xml.WriteAttributeString("id", element.Id.ToString());
                WriteAttributes(element, xml, tagAttribute, flowName);
            }

            // A table is written as head, body and foot table-row elements, one column slot at a
            // time.
            if (element.Kind == ElementKind.Row)
            {
                var table = element.Children4 as TableCollection;
                if (table == null) return;
                for (int r = 0; r < table.HeadRows; r++)
                {
                    xml.WriteStartElement("table-row");
                    xml.WriteAttributeString("row-type", "head");
                    for (int c = 0; c < table.ColumnCount; c++)
                    {
                        // Head and foot cells are read through GetCell. Body cells are read
                        // through the indexer, and empty slots there are skipped.
                        var cell = table.GetCell(r, c, ContentKind2.n5DC5);
                        // A spanning cell is written only from its origin slot, so each cell
                        // appears once. The checks compare Row with the row index and Column
                        // with the column index.
                        if (cell.Row == r && cell.Column == c)
                        {
                            WriteElement(cell.Element2,
                                        xml, tagAttribute, null, null);
                        }
                    }
                    xml.WriteEndElement();
                }

                for (int r = 0; r < table.BodyRows; r++)
                {
                    xml.WriteStartElement("table-row");
                    xml.WriteAttributeString("row-type", "body");
                    for (int c = 0; c < table.ColumnCount; c++)
                    {
                        if (table[r, c] != null && table[r, c].Row == r && table[r, c].Column == c)
                        {
                            WriteElement(table[r, c].Element2,
                                        xml, tagAttribute, null, null);
                        }
                    }
                    xml.WriteEndElement();
                }

                for (int r = 0; r < table.FootRows; r++)
                {
                    xml.WriteStartElement("table-row");
                    xml.WriteAttributeString("row-type", "foot");
                    for (int c = 0; c < table.ColumnCount; c++)
                    {
                        var cell = table.GetCell(r, c, ContentKind2.n7931);
                        if (cell.Row == r && cell.Column == c)
                        {
                            WriteElement(cell.Element2,
                                        xml, tagAttribute, null, null);
                        }
                    }
                    xml.WriteEndElement();
                }
            }

            if (element.Children4 != null)
            {
                foreach (var child in element.Children4)
                {
                    WriteElement(child, xml, tagAttribute, null, null);
                }
            }

            // Text elements write only their text, with no element or attributes, so text nodes
            // appear inline in the dump.
            if (element.source != null && element.Kind == ElementKind.Text)
            {
                // Only text elements with a source write a value, taken from GetNodeText.
                xml.WriteValue(GetNodeText(element));
            }

            if (name != null)
            {
                xml.WriteEndElement();
            }
        }

        public List<ContentState> Sections
        {
            get { return SectionList; }
        }

        /// <summary>
        /// With IsSecondPass set, every section is first laid out as the resolving pass, the held
        /// page is finished, and pageCursor is reset so the following layout reuses Pages from the
        /// first page. Then all sections are laid out, the held page is placed, PageQueue is
        /// drained, and the final flush throws if any queued page is still Pending.
        /// </summary>
        public void Run()
        {
            if (IsSecondPass)
            {
                IsResolvingPass = true;
                foreach (var section in SectionList)
                {
                    LayoutSection(section);
                }
                FinishPendingPage();
                IsSecondPass = false;
                pageCursor = 0;
            }

            foreach (var section in this.SectionList)
            {
                LayoutSection(section);
            }

            FinishPendingPage();

            {
                MultiPartPosition position;
                while (PageQueue.Count > 0)
                {
                    position = resolvePosition;
                    foreach (var page in this.PageQueue)
                    {
                        ProcessPage(page, position);
                    }

                    this.resolvePosition = null;
                    PageQueue.Clear();
                }

                FlushPrintedPages(true);
            }
        }

        protected void ProcessPage(PagedContent page, MultiPartPosition position)
        {

        }

        /// <summary>
        /// Each queued page first gets AllowsBreak with the final flag. Resolved pages are closed
        /// on the output and printed, Pending pages are kept, and any other stage throws. For
        /// [Resolved p1, Pending p2] in a non-final flush, p1 is printed and the queue becomes
        /// [p2]. If nothing was printed, the queue is left exactly as it was.
        /// </summary>
        protected void FlushPrintedPages(bool final)
        {
            if (QueuedPages.Count > 0)
            {
                var unresolved = new List<PagedContent>();
                var printed = false;

                foreach (var page in QueuedPages)
                {
                    page.AllowsBreak(final);
                    switch (page.pageStage)
                    {
                        case BorderKind.Resolved:
                            Output.EndElement((int)page.payload, page);
                            printed = true;
                            PrintPage(page);

                            break;
                        case BorderKind.Pending:
                            if (final)
                            {
                                throw new InvalidOperationException("Page must be resolved");
                            }

                            unresolved.Add(page);
                            break;
                        case BorderKind.Printed:
                        default:
                            throw new InvalidOperationException("Invalid state of page after resolve.");
                    }
                }

                if (printed)
                {
                    QueuedPages.Clear();
                    QueuedPages.AddRange(unresolved);
                }
            }
        }

        public void LayoutSection([Inject] ContentState section)
        {
            var position = section.CreateCursor();
            var index = 0;
            OnBeginSection(section);
            // The loop runs while the cursor still has content, and also while no page exists and
            // none is held, so an empty section still gets a page.
            while (position.IsBefore(null) ||
                (Pages.Count == 0 && PendingPage == null))
            {
                PagedContent page = GetOrCreatePage(position, index);

                bool notFilled;
                var hasContent = ResolveFlows(position, null, page, out notFilled);
                // The page index advances only when the page was filled and is not the page held
                // from an earlier iteration. PendingPage is compared here before PlacePage can
                // change it.
                var advance = !notFilled && page != PendingPage;

                // Layout stops early when nothing is left to place and the section's references
                // are missing.
                if (!hasContent && IsLastSection(position.Owner))
                {
                    break;
                }

                // Held pages are not recorded here. FinishPendingPage records them in the second
                // pass when they are finally placed.
                if (!page.pendingFlush)
                {
                    if (IsResolvingPass ? IsSecondPass : !IsSecondPass)
                    {
                        if (Pages.IndexOf(page) == -1)
                        {
                            Pages.Add(page);
                        }
                    }
                }

                PlacePage(page);
                if (advance)
                {
                    index++;
                }
            }

            FlushPrintedPages(false);

        }

        protected virtual void OnBeginSection(ContentState section)
        {

        }

        protected virtual void PlacePage(PagedContent page)
        {
            // A page still waiting for a flush is only remembered. It is neither opened on the
            // output nor queued.
            if (page.pendingFlush)
            {
                PendingPage = page;
                return;
            }
            PendingPage = null;

            if (!IsSecondPass)
            {
                page.payload = Output.BeginElement(page.BBox, page);
            }

            // Once a page has been emitted, every later page is forced to Queued, even a Resolved
            // one, so it is emitted instead of printed.
            if (this.HasEmittedPage)
            {
                page.pageStage = BorderKind.Queued;
            }

            switch (page.pageStage)
            {
                default:
                    return;
                case BorderKind.Resolved:
                    PrintPage(page);
                    return;
                case BorderKind.Pending:
                    // Without a page handler, Pending pages wait in QueuedPages only until the
                    // first page has been emitted. After that, or with a handler, they fall
                    // through and are emitted.
                    if (!UsesPageHandler && !HasEmittedPage)
                    {
                        QueuedPages.Add(page);
                        return;
                    }
                    break;
                case BorderKind.Queued:
                    break;
                case BorderKind.Printed:
                    return;
            }

            // Emitting clears the page format, marks that a page has been emitted, and queues the
            // page for Run's processing loop.
            page.ClearFormat();
            this.HasEmittedPage = true;
            PageQueue.Add(page);
        }

        /// <summary>
        /// In the second pass the page is rendered at the origin, marked Printed and its format
        /// cleared. Otherwise it is rendered only when the output has a destination, and its output
        /// payload is always discarded and its layout and format cleared.
        /// </summary>
        protected internal void PrintPage(PagedContent page)
        {
            CurrentPage = page;
            if (IsSecondPass)
            {
                page.format.Render(new Vector2D(0.0, 0.0), WritingOrientation.Default);
                page.pageStage = BorderKind.Printed;
                page.ClearFormat();
            }
            else
            {
                if (Output.Dest != null)
                {
                    page.format.Render(new Vector2D(0.0, 0.0), WritingOrientation.Default);

                    page.pageStage = BorderKind.Printed;
                }

                Output.Discard((int)page.payload);
                page.ClearLayout();
                page.ClearFormat();
            }

            CurrentPage = null;
        }

        /// <summary>
        /// Default hooks below: nothing counts as white space, no spacing is reported, and no node
        /// name is given.
        /// </summary>
        public virtual bool IsWhiteSpace(ContentElement element)
        {
            return false;
        }

        public virtual bool TryGetSpacing(ContentElement element, out bool preserve)
        {
            preserve = false;
            return false;
        }

        public virtual string GetNodeName(ContentElement element)
        {
            return null;
        }

        /// <summary>
        /// Normalizes the page layout and arranges each of its flows that has a part in position.
        /// Returns true when some incomplete part still has content left.
        /// </summary>
        public bool ResolveFlows([Inject] MultiPartPosition position, [Children] MultiPartPosition previous,
            [Inject] PagedContent page, out bool notFilled)
        {
            CurrentPage = page;
            page.Layout.Normalize();

            bool hasFlows = false;
            bool hasContent = false;
            notFilled = false;

            // When the body flow's part is marked Modified, the flag is reset and the page is
            // marked Resolved and reported as not filled. No region is arranged in that case.
            foreach (FlowEntry entry in page.Layout.Flow)
            {
                TablePartPosition bodyPosition;
                if (entry.FlowTag.Name == "body" && position.Parts.TryGetValue(entry.FlowTag,
                                                        out bodyPosition) && bodyPosition.Modified)
                {
                    notFilled = true;
                    bodyPosition.Modified = false;
                    page.pageStage = BorderKind.Resolved;
                    CurrentPage = null;
                    return true;
                }
            }

            foreach (FlowEntry entry in page.Layout.Flow)
            {
                TablePartPosition current;
                if (position.Parts.TryGetValue(entry.FlowTag, out current))
                {
                    hasFlows = true;
                    TablePartPosition previousPart = null;
                    if (previous != null)
                    {
                        previous.Parts.TryGetValue(entry.FlowTag, out previousPart);
                    }

                    // A complete part is cloned and ArrangeRegion gets the clone with no previous
                    // part. An incomplete part that still has content makes the method report
                    // content.
                    if (current.IsComplete)
                    {
                        current = (TablePartPosition)current.Clone();
                        previousPart = null;
                    }
                    else if (current.IsBefore(null))
                    {
                        hasContent = true;
                    }

                    ArrangeRegion(entry.Region, page.format, position.Owner, current, previousPart, page);
                }
            }

            // A page whose layout shares no flow with the position is rejected.
            if (!hasFlows)
            {
                throw new System.InvalidOperationException("Invalid file: no flow associations.");
            }

            page.pageStage = BorderKind.Resolved;
            CurrentPage = null;

            return hasContent;
        }

        /// <summary>
        /// Clearing pendingFlush is required before PlacePage, which would otherwise just hold the
        /// page again. In the second pass the page is also recorded in Pages if it is missing.
        /// </summary>
        protected void FinishPendingPage()
        {
            if (PendingPage != null)
            {
                if (IsSecondPass && !Pages.Contains(PendingPage))
                {
                    Pages.Add(PendingPage);
                }

                PendingPage.pendingFlush = false;
                PlacePage(PendingPage);
                PendingPage = null;
            }
        }

        [Inject]
        protected PagedContent GetOrCreatePage([Inject] MultiPartPosition position, int index)
        {
            PagedContent page;
            if (position.Owner.IsClosed || PendingPage == null)
            {
                FinishPendingPage();

                ContentLayout layout;
                if (pageCursor < Pages.Count)
                {
                    page = (PagedContent)Pages[pageCursor++];
                    layout = page.Layout;
                }
                else
                {
                    layout = GetLayout(index, pageCursor, false, position.IsFinished, position.Owner);
                    page = new PagedContent(this,
                        layout.StartOffsets.InflateRect(new Vector2D(0.0, 0.0), WritingOrientation.Default),
                        position.Owner.pageNumberStyle[pageCursor++],
                        layout,
                        position.Owner.Depth++);
                }

                page.format = CreateBox(position.Owner, layout);
                page.format.PageNumber = position.Owner.pageNumberStyle[pageCursor];
                page.format.Metrics.Edges = layout.ComputeEndDelta(layout.StartOffsets);
            }
            else
            {
                // The held page keeps the format box it already had.
                page = PendingPage;
            }
            return page;
        }

        /// <summary>
        /// The layout comes from the section references, first by index and then by index, page
        /// index, blank and last flags.
        /// </summary>
        protected ContentLayout GetLayout(int index, int pageIndex, bool blank, bool last, ContentState section)
        {
            return section.references[index, true][index, pageIndex, blank, last];
        }

        protected int GetPageIndex(int index, int pageIndex, bool blank, bool last, ContentState section)
        {
            return section.references.GetRangeLength(index, true);
        }

        /// <summary>
        /// LayoutSection treats a section whose references are missing as the last one and stops
        /// laying it out once no content is left.
        /// </summary>
        protected bool IsLastSection(ContentState section)
        {
            return section.references.IsMissing;
        }

        /// <summary>
        /// Region boxes are cached in the page box by region name. Each side of a new box is the
        /// region offset less the decoration, border and corner radius on that side: offset 20,
        /// decoration 2, border 1 and radius 0 give 17. The cast needs every decoration to be a
        /// FixedLength. A cached box that is final or initialized is not processed again.
        /// </summary>
        protected virtual void ArrangeRegion([Inject] ContentRegion region, [Inject] Area box, ContentState section,
            [Inject] TablePartPosition start, [Children] TablePartPosition previous, PagedContent page)
        {
            if (!box.PageContainer.TryGetValue(region.Name, out ActiveBox))
            {
                ActiveBox = CreateBoxFor(box, region);
                var offsets = region.ComputeOffsets(box.Metrics.Edges);
                foreach (var side in DockingHelper.ClockwiseSides)
                {
                    ActiveBox.Metrics[side] = offsets[side] - ((FixedLength)ActiveBox.Metrics.Decorations[side]).Length
                                        - ActiveBox.Metrics.GetBorder(side).Length - ActiveBox.Metrics.GetCornerRadius(side).Length;
                }
                box.PageContainer.Add(region.Name, ActiveBox);
            }
            else if (ActiveBox.RuntimeState.IsFinal || ActiveBox.RuntimeState.IsInitialized)
                return;

            // The box's runtime state is pointed at the section and page before ProcessElement
            // runs, and ActiveBox is reset afterwards.
            ActiveBox.RuntimeState.Rows = section;
            ActiveBox.RuntimeState.Table = page;
            ActiveBox.ProcessElement(region, start, previous);
            ActiveBox = null;
        }

        public HyphenationCatalog TextOptions
        {
            get { return PublisherSettings.Hyphenation; }
        }

        /// <summary>
        /// Gives a single span from 0 to the parent's edge span at this area's end edge.
        /// </summary>
        public virtual List<Area.SpanMetrics> GetFlowPoints(Area area, TablePartPosition position)
        {
            return new List<Area.SpanMetrics>() { new Area.SpanMetrics(0.0,
                area.Parent.Metrics.Edges.GetSpan(area.Edges.End)) };
        }

        /// <summary>
        /// Default hooks below: a plain TextShaper, no style sheet, label "A", priority 0, children
        /// allowed, nothing splittable or paginated, and no wrapper needed.
        /// </summary>
        public virtual TextShaper CreateTextWriter()
        {
            return new TextShaper();
        }

        public virtual ComputedStyle.StyleBuilder GetStyleSheet()
        {
            return null;
        }

        public virtual string GetPageLabel(ContentElement element)
        {
           return "A";
        }

        public virtual int GetPriority(ContentElement element)
        {
            return 0;
        }

        public virtual bool AllowsChildren(ContentElement element)
        {
            return true;
        }

        public virtual bool IsSplittable(ContentElement element)
        {
            return false;
        }

        public virtual bool IsPaginated
        {
            get { return false; }
        }

        public virtual bool NeedsWrapper(ContentElement element)
        {
            return false;
        }
    }
}
