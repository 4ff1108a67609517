/*
 * Builds and reshapes the content tree that the formatter lays out. Each node optionally wraps a
 * source XML node and answers IXmlNode through it, while keeping its own parent link and child
 * list. Each element takes an Id from the shared FlowContentBuilder. Its user data, flags, text
 * cursors, direction tags and substring ranges live in context or layout dictionaries keyed by
 * that Id, which is why a copy needs a fresh Id and copied entries. For a Frame, BuildLayout has
 * the subtree append its text to a shaper, then walks the bidi levels. To give each direction run
 * an element of its own tagged with its direction, it may split elements or insert group nodes.
 * CreatePosition maps an element to the position type for its kind, and a Text element relies on
 * its enclosing Frame having put the layout on the CellState first.
 */
namespace Dalronia.Formatting.Contents
{
    using Dalronia.Collections;
    using Dalronia.Formatting.Layout;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Xml;

    /// <summary>
    /// Read-only as an IXmlNode: setters, child browsing and WriteTo throw, while name, depth,
    /// attributes and line info pass through to source when there is one.
    /// </summary>
    internal sealed class ContentElement : Dalronia.Xml.IXmlNode
    {
        /// <summary>
        /// Kind for an element with no kind of its own; ToString prints it as Unknown, and
        /// LineContentPosition treats a frame whose lone child has this kind as having no children.
        /// </summary>
        internal const ElementKind NoKind = (ElementKind) (-1);

        /// <summary>
        /// Filled lazily by Style and kept for the element's lifetime.
        /// </summary>
        private Dalronia.Text.TextStyle style;
        /// <summary>
        /// Makes the bidi splitting in BuildLayout run once per element, even though the layout
        /// itself is rebuilt on every call.
        /// </summary>
        private bool layoutBuilt;
        /// <summary>
        /// Key for this element in the context's and layout's per-element dictionaries.
        /// </summary>
        public readonly int Id;
        [Dalronia.Annotations.ChildrenAttribute]
        public Dalronia.Xml.IXmlNode source;
        [Dalronia.Annotations.InjectAttribute]
        public readonly FlowContentBuilder Context;
        [Dalronia.Annotations.ChildrenAttribute]
        public ContentElement ParentElement2;
        /// <summary>
        /// Null for leaf elements; the splitting code needs a List here and treats anything else as
        /// not sequential.
        /// </summary>
        public ICollection<ContentElement> Children4;
        public readonly ElementKind Kind;
        public ContentKind Options;
        /// <summary>
        /// Set by CreatePosition when a Frame sits in a right-to-left span; it makes BuildLayout
        /// start at bidi level 1 instead of 0.
        /// </summary>
        public bool IsRtl;
        public SpacingKind State;
        /// <summary>
        /// Copied entry by entry by the copy constructor, so a copy never shares this dictionary
        /// with its source.
        /// </summary>
        private IntDictionary<object> extraData = new IntDictionary<object>();

        /// <summary>
        /// Copies the source, context, parent, kind and options but not the children, which Clone
        /// assigns afterwards; style and IsRtl start fresh.
        /// </summary>
        internal ContentElement(ContentElement src)
        {
            this.source = src.source;
            this.Context = src.Context;
            this.ParentElement2 = src.ParentElement2;
            this.Kind = src.Kind;
            this.Options = src.Options;
            // The copy takes the next counter value, so every dictionary entry keyed by src.Id has
            // to be carried over explicitly, as the UserData entry is next.
            this.Id = this.Context.PageCount++;
            object data = null;
            if (this.Context.ObjectStack.TryGetValue(src.Id, out data))
            {
                this.Context.ObjectStack[this.Id] = data;
            }
            // A non-whitespace Text copy is counted in LineCount just as the main constructor
            // counts a new one.
            if ((this.Kind == ElementKind.Text) && !this.Context.IsWhiteSpace(this))
            {
                this.Context.LineCount++;
            }
            this.ExtraData.Clear();
            foreach (KeyValuePair<int, object> pair in src.ExtraData)
            {
                this.ExtraData.Set(pair.Key, pair.Value);
            }
        }

        public ContentElement(Dalronia.Xml.IXmlNode source, [Dalronia.Annotations.InjectAttribute] FlowContentBuilder context, ContentElement parent, ICollection<ContentElement> children, ElementKind kind, ContentKind options)
        {
            this.source = source;
            this.Context = context;
            this.ParentElement2 = parent;
            this.Children4 = children;
            this.Kind = kind;
            this.Options = options;
            // Each new element takes the current PageCount as its Id and advances it, so the
            // elements of one context get consecutive, distinct keys.
            this.Id = context.PageCount++;
            if ((kind == ElementKind.Text) && !context.IsWhiteSpace(this))
            {
                context.LineCount++;
            }
        }

        /// <summary>
        /// An element of no kind of its own, laid out as a block: the sheet, root and page
        /// containers the spreadsheet formatter builds.
        /// </summary>
        public ContentElement(Dalronia.Xml.IXmlNode source, FlowContentBuilder context, ContentElement parent, ICollection<ContentElement> children = null)
            : this(source, context, parent, children, ElementKind.Unknown, ContentKind.Block)
        {
        }

        [Dalronia.Annotations.InjectAttribute]
        public Dalronia.Formatting.Contents.Positions.ContentPosition CreatePosition(Dalronia.Formatting.Contents.Positions.ContentPosition previous, CellState flowContext)
        {
            switch (this.Kind)
            {
                case ElementKind.Body:
                case ElementKind.Group:
                case ElementKind.Section:
                    // The cast needs Children4 to be a List; a child collection of another type
                    // fails here.
                    return new Dalronia.Formatting.Contents.Positions.SequentialPosition(this, (List<ContentElement>) this.Children4);

                case ElementKind.Frame:
                    // IsRtl is only ever switched on here, never back off.
                    if (((flowContext != null) && (flowContext.Span != null)) && (flowContext.Span.Mode == TextAlignment.RightToLeft))
                    {
                        this.IsRtl = true;
                    }
                    // Rebuilds the layout on each call, and storing it in flowContext.Text is what
                    // lets the Text children find their cursors when their own positions are made.
                    Dalronia.Text.TextData layout = this.BuildLayout();
                    if (flowContext != null)
                    {
                        flowContext.Text = layout;
                    }
                    if (layout != null)
                    {
                        layout.Tag = this.Context.CurrentPage;
                    }
                    return new Dalronia.Formatting.Contents.Positions.LineContentPosition(this, (List<ContentElement>) this.Children4, 0, layout);

                case ElementKind.Image:
                case ElementKind.Leader:
                case ElementKind.Break:
                    return new Dalronia.Formatting.Contents.Positions.LeafPosition(this);

                case ElementKind.Text:
                {
                    // Requires flowContext to be non-null with Text already set by the enclosing
                    // Frame; the cursors come from the range AppendContent recorded for this
                    // element.
                    Dalronia.Text.TextCursor start = this.GetStartPointer(flowContext.Text);
                    Dalronia.Text.TextCursor end = this.GetEndPointer(flowContext.Text);
                    return new Dalronia.Formatting.Contents.Positions.TextPosition(this, start, end, new Dalronia.Text.TextNavigator(start));
                }
                case ElementKind.Row:
                    return new Dalronia.Formatting.Contents.Positions.TablePosition(this);
            }
            throw new NotSupportedException();
        }

        public double FontSize =>
            this.Style.FontSize;

        public string RawText =>
            string.Concat(this.Attributes.Get(2615));

        public Dalronia.Text.HyphenationPattern FontInfo =>
            this.Style.Shadow;

        /// <summary>
        /// Returns the first font found in this element's own text, then in its children, and
        /// otherwise falls back to the font manager lookup for the style.
        /// </summary>
        public Dalronia.Fonts.Font GetFont(Dalronia.Text.TextData layout)
        {
            if (layout != null)
            {
                Dalronia.Text.TextCursor start = this.GetStartPointer(layout);
                Dalronia.Text.TextCursor end = this.GetEndPointer(layout);
                // When start and end are the same cursor, the element appended no text and the
                // scan is skipped.
                if (((start != null) && (end != null)) && (start.Index != end.Index))
                {
                    int index = start.Index;
                    do
                    {
                        // The start cursor is the shaper's last node before this element's text,
                        // so stepping once before reading skips text that belongs to whatever came
                        // earlier, and the loop stops after the entry at end.
                        index = start.Owner.Entries.NextIndex(index);
                        if (start.Owner.Entries[index].Font != null)
                        {
                            return start.Owner.Entries[index].Font.Font;
                        }
                    }
                    while (index != end.Index);
                }
                if (this.Children4 != null)
                {
                    // Children are tried in order, and the first one that yields a font wins.
                    foreach (ContentElement child in this.Children4)
                    {
                        Dalronia.Fonts.Font font = child.GetFont(layout);
                        if (null != font)
                        {
                            return font;
                        }
                    }
                }
            }
            double size;
            // Reached when no layout is given or nothing in the subtree carries a font.
            return this.Context.Output.Resources.Resources.FontManager.FindFont(this.Style.FontDescriptor, 97, out size);
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public string BaseURI
        {
            get
            {
                if (this.source != null)
                {
                    return this.source.BaseURI;
                }
                return null;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        Dalronia.Xml.ElementDefinition Dalronia.Xml.IXmlNode.Name
        {
            get
            {
                if (this.source != null)
                {
                    return this.source.Name;
                }
                return null;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int Depth
        {
            get
            {
                if (this.source != null)
                {
                    return this.source.Depth;
                }
                return 0;
            }
            set
            {
                throw new InvalidOperationException("Can not set AttributesMask in ContentElement.");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public Dalronia.Xml.Collections.AttributeCollection2 Attributes
        {
            get
            {
                if (this.source != null)
                {
                    return this.source.Attributes;
                }
                return null;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        IList<Dalronia.Xml.IXmlNode> Dalronia.Xml.IXmlNode.Children3
        {
            get
            {
                throw new InvalidOperationException("Can not browse xml children in ContentElement.");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        Dalronia.Xml.IXmlNode Dalronia.Xml.IXmlNode.Parent
        {
            get
            {
                // The content parent comes first, so only an element without one reports its
                // source's XML parent.
                ContentElement parent = this.ParentElement2;
                return (parent ?? ((this.source == null) ? null : this.source.Parent));
            }
            set
            {
                throw new InvalidOperationException("Can not set parent for ContentElement.");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        Dalronia.Xml.IXmlNode Dalronia.Xml.IXmlNode.Owner
        {
            get
            {
                ContentElement parent = this.ParentElement2;
                return (parent ?? ((this.source == null) ? null : this.source.Parent));
            }
        }

        /// <summary>
        /// Walks from this element up the content parents to the nearest one with a source; a chain
        /// with no source at all is a broken tree and throws.
        /// </summary>
        public Dalronia.Xml.IXmlNode RootSource
        {
            get
            {
                ContentElement element = this;
                while (element != null)
                {
                    if (element.source != null)
                    {
                        return element.source;
                    }
                    element = element.ParentElement2;
                }
                throw new InvalidOperationException("Invalid content tree - root element without source xml element.");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        Dalronia.Xml.ParseContext Dalronia.Xml.IXmlNode.Info =>
            this.RootSource.Info;

        void Dalronia.Xml.IXmlNode.WriteTo(XmlWriter xml, IDictionary<string, string> prefixes)
        {
            throw new InvalidOperationException("Can not save content tree.");
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        Dalronia.Publisher.Logs.APLogWarningType Dalronia.Xml.IXmlNode.UnknownAttribute =>
            this.RootSource.UnknownAttribute;

        public Dalronia.Xml.Attributes.IAttributeValue this[Dalronia.Xml.AttributeDefinition definition] =>
            definition.GetAttribute(this);

        /// <summary>
        /// LineNumber and LinePosition return -1 when there is no source to report a place in the
        /// XML.
        /// </summary>
        public int LineNumber =>
            ((this.source == null) ? -1 : this.source.LineNumber);

        public int LinePosition =>
            ((this.source == null) ? -1 : this.source.LinePosition);

        [DebuggerBrowsable(DebuggerBrowsableState.Never), Dalronia.Annotations.InjectAttribute]
        public Dalronia.Text.TextStyle Style
        {
            get
            {
                if (this.style == null)
                {
                    this.style = this.Context.BuildText(this, (this.ParentElement2 == null) ? null : this.ParentElement2.Style);
                }
                return this.style;
            }
        }

        /// <summary>
        /// Builds the shaped text of a Frame's subtree. On the first call it also runs the bidi
        /// analysis, which can change the subtree by splitting elements and inserting groups.
        /// </summary>
        public Dalronia.Text.TextData BuildLayout()
        {
            if (this.Kind != ElementKind.Frame)
            {
                throw new InvalidOperationException();
            }
            Dalronia.Text.TextShaper shaper = this.Context.CreateTextWriter();
            if (this.IsRtl)
            {
                // The fixed leading run is added only for right-to-left frames, before any child
                // text.
                shaper.AppendText("\u202EA\u202C", this.Style);
            }
            this.AppendContent(shaper);
            // The base level passed here is the level every character must at least reach, and 1
            // means right-to-left.
            Dalronia.Text.TextData layout = shaper.BuildLayout(this.IsRtl ? 1 : 0, true, this.Context.Output.Resources.Resources.FontManager);
            if (layout == null)
            {
                return layout;
            }
            if (!this.layoutBuilt)
            {
                this.layoutBuilt = true;
                Dalronia.Text.TextCursor start = this.GetStartPointer(layout);
                Dalronia.Text.TextCursor end = this.GetEndPointer(layout);
                Dalronia.Text.TextNavigator navigator = new Dalronia.Text.TextNavigator(start);
                int level = this.IsRtl ? 1 : 0;
                // Scans this frame's range. Each character above the base level starts a nested
                // run that ProcessLevel consumes; for example, with base 0 and levels 0 0 1 1 0,
                // the two level-1 characters become one right-to-left run.
                while (navigator.MoveNext(end, 65535))
                {
                    int value = navigator.Value;
                    if (value > level)
                    {
                        this.ProcessLevel(level + 1, shaper, navigator, end, layout);
                        continue;
                    }
                    if (value < level)
                    {
                        // With a correct analysis no character drops below the frame's base level.
                        throw new Exception("Incorrect bidi levels");
                    }
                }
                // The whole frame gets the base direction unless the frame itself, or its single
                // child, already carries a direction tag.
                if (((this.Children4.Count != 1) || !this.Context.Tags.ContainsKey(((List<ContentElement>) this.Children4)[0].Id)) && !this.Context.Tags.ContainsKey(this.Id))
                {
                    this.ApplyDirection(start, end, level, layout);
                }
            }
            return layout;
        }

        /// <summary>
        /// Handles one run at the given level, starting on its first character. Deeper runs inside
        /// it are handled by recursion, and the run ends at the first character whose level is
        /// lower.
        /// </summary>
        private void ProcessLevel(int level, Dalronia.Text.TextShaper shaper, Dalronia.Text.TextNavigator navigator, Dalronia.Text.TextCursor end, Dalronia.Text.TextData layout)
        {
            // Steps back one place to take the run's start cursor, which sits just before the run,
            // matching the exclusive start that AppendContent records, and then steps forward
            // again.
            navigator.MovePrevious(null, 65535);
            Dalronia.Text.TextCursor start = shaper.CacheNode(navigator);
            navigator.MoveNext(end, 65535);
            int value = level;
            do
            {
                value = navigator.Value;
                if (value > level)
                {
                    this.ProcessLevel(level + 1, shaper, navigator, end, layout);
                    continue;
                }
                if (value >= level)
                {
                    continue;
                }
                break;
            }
            while (navigator.MoveNext(end, 65535));
            // When the loop stopped on a lower-level character, the end cursor has to be the
            // previous character. The navigator then steps forward again so the caller resumes at
            // the lower-level character.
            if (value < level)
            {
                navigator.MovePrevious(null, 65535);
                this.ApplyDirection(start, shaper.CacheNode(navigator), level, layout);
                navigator.MoveNext(end, 65535);
            }
            else
            {
                // The range ran to the end, so the run ends at the current place.
                this.ApplyDirection(start, shaper.CacheNode(navigator), level, layout);
            }
        }

        /// <summary>
        /// Tags the text between start and end with the direction of its level. It first finds the
        /// deepest element covering that range and, when that element is wider than the range,
        /// carves out an element that covers exactly the range.
        /// </summary>
        private void ApplyDirection([Dalronia.Annotations.InjectAttribute] Dalronia.Text.TextCursor start, [Dalronia.Annotations.InjectAttribute] Dalronia.Text.TextCursor end, int level, Dalronia.Text.TextData layout)
        {
            ContentElement source = this;
            bool descend = true;
            // Goes down into the first child whose recorded range covers [start, end]. Text,
            // Image, Body, Leader and Break are treated as leaves and stop the descent.
            while (descend)
            {
                descend = false;
                List<ContentElement> list = source.Children4 as List<ContentElement>;
                switch (source.Kind)
                {
                    case ElementKind.Text:
                    case ElementKind.Image:
                    case ElementKind.Body:
                    case ElementKind.Leader:
                    case ElementKind.Break:
                        list = null;
                        break;
                }
                if (list != null)
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        if ((list[i].GetStartPointer(layout).Index <= start.Index) && (list[i].GetEndPointer(layout).Index >= end.Index))
                        {
                            source = list[i];
                            descend = true;
                            break;
                        }
                    }
                }
            }
            // Odd levels are right-to-left and even levels left-to-right, so level 3 gives
            // RightToLeft and level 2 gives LeftToRight.
            TextAlignment direction = ((level % 2) == 1) ? TextAlignment.RightToLeft : TextAlignment.LeftToRight;
            if ((source.GetStartPointer(layout).Index < start.Index) || (source.GetEndPointer(layout).Index > end.Index))
            {
                // Nothing is carved when the element already carries this same direction.
                if (!this.Context.Tags.TryGetValue(source.Id, out TextAlignment current) || (direction != current))
                {
                    if ((source.Children4 != null) && (source.Kind != ElementKind.Text))
                    {
                        // For a container, a new group takes the children inside the run. The
                        // source ends up with its earlier children, then the group, then the
                        // children moved back from after end.
                        ContentElement group = this.Context.CreateGroupNode(source);
                        layout.Watchers.Set(group.Id, start);
                        layout.Cursors.Set(group.Id, end);
                        source.MoveChildrenAfter(start, group);
                        List<ContentElement> children = source.Children4 as List<ContentElement>;
                        children.Add(group);
                        group.MoveChildrenAfter(end, source);
                        source = group;
                    }
                    else
                    {
                        // For a leaf, the element is split in place inside its parent's list, with
                        // the pieces inserted right after it. That parent list must be a List.
                        List<ContentElement> siblings = source.ParentElement2.Children4 as List<ContentElement>;
                        if (siblings == null)
                        {
                            throw new InvalidOperationException("Parent content element must be sequential.");
                        }
                        int index = siblings.IndexOf(source);
                        if (source.GetStartPointer(layout).Index < start.Index)
                        {
                            // Splitting at start leaves the part before the run in place and
                            // continues with the tail, which starts at the run.
                            source = source.Split(start);
                            siblings.Insert(++index, source);
                        }
                        if (source.GetEndPointer(layout).Index > end.Index)
                        {
                            siblings.Insert(++index, source.Split(end));
                        }
                    }
                }
            }
            // A frame whose own direction is the opposite of the run's is not tagged itself.
            // Instead all its children move under a new group that carries the run's direction.
            if ((source.Kind == ElementKind.Frame) && (source.IsRtl ? (direction == TextAlignment.LeftToRight) : (direction == TextAlignment.RightToLeft)))
            {
                ContentElement wrapper = this.Context.CreateGroupNode(source);
                layout.Watchers.Set(wrapper.Id, start);
                layout.Cursors.Set(wrapper.Id, end);
                (wrapper.Children4 as List<ContentElement>).AddRange(source.Children4);
                foreach (ContentElement child in source.Children4)
                {
                    child.ParentElement2 = wrapper;
                }
                source.Children4.Clear();
                source.Children4.Add(wrapper);
                this.Context.Tags.Set(wrapper.Id, direction);
            }
            else if ((source.Kind != ElementKind.Body) && !this.Context.Tags.ContainsKey(source.Id))
            {
                // The first tag on an element wins; Body elements are never tagged.
                this.Context.Tags.Set(source.Id, direction);
            }
        }

        [Dalronia.Annotations.InjectAttribute]
        private ContentElement Split([Dalronia.Annotations.InjectAttribute] Dalronia.Text.TextCursor cursor)
        {
            ContentElement copy = this.Context.CloneNode(this);
            if (this.Kind == ElementKind.Text)
            {
                int offset = 0;
                if (this.Context.PositionPairs.ContainsKey(this.Id))
                {
                    // PositionPairs holds the slice [from, to) of the node's full text that this
                    // element shows; with no entry the element shows the whole text from offset 0.
                    offset = this.Context.PositionPairs[this.Id].Key;
                }
                int startIndex = this.GetStartPointer(cursor.Owner).Index;
                if (startIndex == -2)
                {
                    startIndex = -1;
                }
                // Example: an unsplit six-character text whose start cursor is 9, with cursor 12
                // and end 15. The copy gets (3, 6) and this element keeps (0, 3), so the text
                // splits after its third character.
                this.Context.PositionPairs[copy.Id] = new KeyValuePair<int, int>(((cursor.Index - startIndex) + offset), ((this.GetEndPointer(cursor.Owner).Index - startIndex) + offset));
                this.Context.PositionPairs[this.Id] = new KeyValuePair<int, int>(offset, ((cursor.Index - startIndex) + offset));
            }
            cursor.Owner.Watchers.Set(copy.Id, cursor);
            // The copy's end is read from this element's old end before the next line moves this
            // element's end back to cursor, so the order of these two steps matters.
            cursor.Owner.Cursors.Set(copy.Id, this.GetEndPointer(cursor.Owner));
            cursor.Owner.Cursors.Set(this.Id, cursor);
            if (this.Children4 != null)
            {
                copy.Children4 = new List<ContentElement>();
                // The copy gets its own list, and the children lying after cursor move into it.
                this.MoveChildrenAfter(cursor, copy);
            }
            return copy;
        }

        /// <summary>
        /// Moves every child that ends after cursor to target, splitting the one child that
        /// straddles cursor. Children ending at or before cursor stay, and if none ends after
        /// cursor nothing moves.
        /// </summary>
        private void MoveChildrenAfter([Dalronia.Annotations.InjectAttribute] Dalronia.Text.TextCursor cursor, [Dalronia.Annotations.InjectAttribute] ContentElement target)
        {
            List<ContentElement> list = this.Children4 as List<ContentElement>;
            List<ContentElement> targetChildren = target.Children4 as List<ContentElement>;
            if ((list != null) && (targetChildren != null))
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i].GetEndPointer(cursor.Owner).Index > cursor.Index)
                    {
                        if (list[i].GetStartPointer(cursor.Owner).Index < cursor.Index)
                        {
                            // The head of the split stays in place and its tail goes to target, so
                            // i is advanced past the head before the remaining children are moved.
                            ContentElement item = list[i].Split(cursor);
                            item.ParentElement2 = target;
                            targetChildren.Add(item);
                            i++;
                        }
                        for (int j = i; j < list.Count; j++)
                        {
                            list[j].ParentElement2 = target;
                            targetChildren.Add(list[j]);
                        }
                        list.RemoveRange(i, list.Count - i);
                        break;
                    }
                }
            }
            else
            {
                throw new InvalidOperationException("Trying to split non-sequential content element.");
            }
        }

        private void AppendContent(Dalronia.Text.TextShaper shaper)
        {
            // The shaper's last node before appending becomes this element's exclusive start, and
            // the last node after appending becomes its inclusive end. An element that appends
            // nothing therefore has equal start and end.
            Dalronia.Text.TextCursor start = shaper.LastNode;
            switch (this.Kind)
            {
                case ElementKind.Image:
                // Image and Body elements contribute the page label that the context returns for
                // them.
                case ElementKind.Body:
                {
                    string str = this.Context.GetPageLabel(this);
                    shaper.AppendText(str, this.Style);
                    break;
                }
                case ElementKind.Leader:
                case ElementKind.Break:
                {
                    List<ContentElement> list = this.Children4 as List<ContentElement>;
                    if (list == null)
                    {
                        // A Leader or Break without a child list still takes up one space in the
                        // text.
                        shaper.AppendText(" ", this.Style);
                    }
                    else
                    {
                        foreach (ContentElement child in list)
                        {
                            child.AppendContent(shaper);
                        }
                    }
                    break;
                }
                case ElementKind.Text:
                {
                    string text;
                    bool annotate;
                    // For a spacing node the text is the node name, and when annotate is set the
                    // element is also listed in the layout's annotations.
                    if (this.Context.TryGetSpacing(this, out annotate))
                    {
                        text = this.Context.GetNodeName(this);
                        if (annotate)
                        {
                            if (shaper.Layout.Annotations == null)
                            {
                                shaper.Layout.Annotations = new List<object>();
                            }
                            shaper.Layout.Annotations.Add(this);
                        }
                    }
                    else
                    {
                        text = this.Context.GetNodeText(this);
                    }
                    if (string.IsNullOrEmpty(text))
                    {
                        // Empty text becomes one placeholder-flagged character, so the element
                        // still covers one entry and gets a range of its own.
                        shaper.AppendText(".", this.Style);
                        ref Dalronia.Text.TextData.CharEntry entry = ref shaper.Layout.Entries.Items[shaper.Layout.Entries.LastIndex()];
                        entry.Flags |= Dalronia.Text.TextFlags.Placeholder;
                    }
                    else if (this.Context.PositionPairs.TryGetValue(this.Id, out KeyValuePair<int, int> pair))
                    {
                        // A split text element shows only its slice of the full text.
                        shaper.AppendText(text.Substring(pair.Key, pair.Value - pair.Key), this.Style);
                    }
                    else
                    {
                        shaper.AppendText(text, this.Style);
                    }
                    break;
                }
                case ElementKind.Frame:
                case ElementKind.Group:
                {
                    List<ContentElement> children = this.Children4 as List<ContentElement>;
                    if (children != null)
                    {
                        foreach (ContentElement child2 in children)
                        {
                            child2.AppendContent(shaper);
                        }
                    }
                    break;
                }
            }
            // The cursors are recorded after the children have recorded their own, and a rebuild
            // overwrites the earlier entries.
            Dalronia.Text.TextCursor end = shaper.LastNode;
            shaper.Layout.Watchers.Set(this.Id, start);
            shaper.Layout.Cursors.Set(this.Id, end);
        }

        /// <summary>
        /// The copy constructor carries the per-Id data over to the new Id. The children passed in
        /// are assigned as they are, without their parent links being changed.
        /// </summary>
        public ContentElement Clone(ICollection<ContentElement> children) =>
            new ContentElement(this) { Children4 = children };

        /// <summary>
        /// Cursor just before this element's first character in layout; an element that
        /// AppendContent never visited for this layout has no entry.
        /// </summary>
        public Dalronia.Text.TextCursor GetStartPointer(Dalronia.Text.TextData layout)
        {
            layout.Watchers.TryGetValue(this.Id, out Dalronia.Text.TextCursor cursor);
            return cursor;
        }

        /// <summary>
        /// Cursor on this element's last character in layout, recorded by AppendContent or moved by
        /// a split.
        /// </summary>
        public Dalronia.Text.TextCursor GetEndPointer(Dalronia.Text.TextData layout)
        {
            layout.Cursors.TryGetValue(this.Id, out Dalronia.Text.TextCursor cursor);
            return cursor;
        }

        /// <summary>
        /// Kept in the context's ObjectStack under this element's Id, which is why the copy
        /// constructor copies the entry over.
        /// </summary>
        public object UserData
        {
            get
            {
                object data;
                this.Context.ObjectStack.TryGetValue(this.Id, out data);
                return data;
            }
            set
            {
                this.Context.ObjectStack.Set(this.Id, value);
            }
        }

        public bool Flagged
        {
            get
            {
                this.Context.BoolStack.TryGetValue(this.Id, out bool flag);
                return flag;
            }
            set
            {
                this.Context.BoolStack.Set(this.Id, value);
            }
        }

        /// <summary>
        /// The element is always linked to parent, but it is only added to parent's children when
        /// parent has a child collection.
        /// </summary>
        public void Attach(ContentElement parent)
        {
            if (parent.Children4 != null)
            {
                parent.Children4.Add(this);
            }
            this.ParentElement2 = parent;
        }

        public override string ToString()
        {
            // A Text element prints its own text, or only its slice once it has been split.
            if (this.Kind == ElementKind.Text)
            {
                if (this.Context.PositionPairs.TryGetValue(this.Id, out KeyValuePair<int, int> pair))
                {
                    return this.Context.GetNodeText(this).Substring(pair.Key, pair.Value - pair.Key);
                }
                return this.Context.GetNodeText(this);
            }
            if (this.source == null)
            {
                if (this.Kind == NoKind)
                {
                    return $"@Unknown #{this.Id}";
                }
                return $"@{this.Kind} #{this.Id}";
            }
            if ((this.Kind == NoKind) || (this.Kind == ElementKind.Text))
            {
                return this.source.ToString();
            }
            return $"@{this.Kind}: {this.source} #{this.Id}";
        }

        public IntDictionary<object> ExtraData =>
            this.extraData;
    }
}
