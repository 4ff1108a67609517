/*
 * Turns a styled content element into a text style, and turns table markup into a grid of cells.
 * BuildText sets the shared ContentBuilder's Parent first, copies values from the root element's
 * style into it, and returns what Create produces. OnBuildTable first rewrites row offsets. It
 * then walks rows, groups and cells through ProcessNode, ProcessRow, ProcessGroup,
 * ProcessChildNode and MergeCellsIntoRow, which add rows and cells to the TableCollection. After
 * the grid is flushed, an empty body gets a placeholder row and cells get a border mask.
 * pendingContents holds one built cell at a time and is cleared after that cell is added.
 */
namespace Dalronia.Layout.Formatting
{
    using System;
    using System.Collections.Generic;
    using Dalronia.Documents.Theme;
    using Dalronia.Fonts;
    using Dalronia.Formatting;
    using Dalronia.Formatting.Contents;
    using Dalronia.Formatting.CustomXmlParts;
    using Dalronia.Formatting.Layout;
    using Dalronia.Publishing;
    using Dalronia.Publishing.Formatting.Fonts;
    using Dalronia.Text;
    using Dalronia.Xml;
    using Dalronia.Xml.Attributes;

    internal partial class ContentFormatter : WordContentFormatter
    {
        /// <summary>
        /// Returns a new style when the source's element code is in the listed set or
        /// ShouldSkipNode2 accepts it, and the source is a DocumentElement2. Otherwise it hands
        /// back parentStyle, or the builder's Parent when parentStyle is null. Style values are
        /// read from RootSource, not from source.
        /// </summary>
        protected internal override TextStyle BuildText(ContentElement content, TextStyle parentStyle)
        {
            if (content.source != null)
            {
                int id = content.source.Name.LocalName.Code;
                if (id == 5302 || id == 627 || id == 1 || id == 5283 || id == 5305 || id == 1829 || id == 1830 || ShouldSkipNode2(content))
                {
                    if (content.source is DocumentElement2)
                    {
                        Style style = ((DocumentElement2)content.RootSource).ElementStyle;

                        // Parent is set before any property, so Create inherits every value not
                        // set below. With no element style, nothing else is set here before
                        // Create.
                        this.ContentBuilder.Parent = parentStyle;

                        if (style == null)
                        {
                            return this.ContentBuilder.Create();
                        }

                        if (style.Get<bool>(Keys.IsFloating))
                        {
                            this.ContentBuilder.Decoration = CaseMode.Alternate;
                        }

                        if (style.Get<bool>(Keys.IsRepeated))
                        {
                            this.ContentBuilder.FontDescriptor.Stretch2 = Hinting.Full;
                        }

                        // The shadow pattern is chosen only when the text cursor is bold and the
                        // style is not vertical. UserData, when set, selects which child of the
                        // source decides the font type; null means the first child. An East Asian
                        // child reads the Suffix path, and every other case reads Prefix.
                        if (this.textCursor.IsBold && !style.Get<bool>(Keys.IsVertical))
                        {
                            if (content.source.Children3.Count > 0)
                            {
                                if (content.source.Children3[(int)(content.UserData ?? 0)] is TextElement)
                                {
                                    ContentOptions.FontType type = ((TextElement)content.source.Children3[(int)(content.UserData ?? 0)]).type;
                                    switch (type)
                                    {
                                        case ContentOptions.FontType.EastAsian:
                                            {
                                                this.ContentBuilder.Shadow = TextOptions.FindPatternByPath(style.Get<string>(Keys.Suffix));
                                                break;
                                            }
                                        case ContentOptions.FontType.Ascii:
                                            {
                                                this.ContentBuilder.Shadow = TextOptions.FindPatternByPath(style.Get<string>(Keys.Prefix));
                                                break;
                                            }
                                        default:
                                            this.ContentBuilder.Shadow = TextOptions.FindPatternByPath(style.Get<string>(Keys.Prefix));
                                            break;
                                    }
                                }
                                else
                                {
                                    this.ContentBuilder.Shadow = TextOptions.FindPatternByPath(style.Get<string>(Keys.Prefix));
                                }
                            }
                            else
                            {
                                this.ContentBuilder.Shadow = TextOptions.FindPatternByPath(style.Get<string>(Keys.Prefix));
                            }
                        }

                        // FindAncestor's result is cast with as, so an ancestor of another type
                        // counts as not found and positioning is left unchanged.
                        DocumentElement2 tagEl = FindAncestor(content.source, 268435618) as DocumentElement2;
                        if (tagEl != null && tagEl.FindChild(268441492) != null)
                        {
                            this.ContentBuilder.IsPositioned = false;
                        }

                        // This is the complex-script path. It runs when the chosen child is a
                        // TextElement of type CS, or when the style is hyphenated whatever the
                        // children. Weight, size, italic and family here come from the
                        // Strikethrough, Kerning, SmallCaps and Note keys instead of the keys used
                        // in the else branch.
                        if (content.source.Children3.Count > 0 && (content.source.Children3[(int)(content.UserData ?? 0)] is TextElement && ((TextElement)content.source.Children3[(int)(content.UserData ?? 0)]).type == ContentOptions.FontType.CS) || style.Get<bool>(Keys.IsHyphenated))
                        {
                            var staticGenericFont = EmbeddedFontStyle.Normal;
                            // Weight is set to 700 or 400 in both cases, so the bold flag below
                            // follows the Strikethrough value exactly.
                            this.ContentBuilder.FontDescriptor.Weight = style.Get<bool>(Keys.Strikethrough) ? 700 : 400;

                            if (this.ContentBuilder.FontDescriptor.Weight == 700)
                            {
                                staticGenericFont |= EmbeddedFontStyle.Bold;
                            }

                            // Kerning is divided by two, so 24 gives a font size of 12. Zero or a
                            // negative value leaves the size as inherited.
                            if (style.Get<double>(Keys.Kerning) > 0)
                            {
                                this.ContentBuilder.FontSize = HalveSize(style.Get<double>(Keys.Kerning));
                            }

                            this.ContentBuilder.FontDescriptor.Style = style.Get<bool>(Keys.SmallCaps) ? Dalronia.Fonts.FontStyle.Italic : Dalronia.Fonts.FontStyle.Normal;

                            if (this.ContentBuilder.FontDescriptor.Style == Dalronia.Fonts.FontStyle.Italic)
                            {
                                staticGenericFont |= EmbeddedFontStyle.Italic;
                            }

                            var val = style.Get<string>(Keys.Note);

                            // FontFaces is keyed by the family name together with the bold and
                            // italic flags, so a bold italic face is found only under (name, Bold
                            // | Italic). Families is not reset in this branch, so names are
                            // appended to whatever the list already holds.
                            if (this.FontFaces.ContainsKey(new KeyValuePair<string, EmbeddedFontStyle>(val, staticGenericFont)))
                            {
                                this.ContentBuilder.FontDescriptor.Families.Add(this.FontFaces[new KeyValuePair<string, EmbeddedFontStyle>(val, staticGenericFont)]);
                            }
                            else
                            {
                                this.ContentBuilder.FontDescriptor.Families.Add(val);
                                if (this.fontAlternateNames.ContainsKey(val))
                                    this.ContentBuilder.FontDescriptor.Families.Add(this.fontAlternateNames[val]);
                            }
                        }
                        else
                        {
                            // Unlike the CS branch, weight is raised to 700 on Bold but never
                            // lowered. A weight of 700 already held by the descriptor therefore
                            // also sets the bold flag.
                            var staticGenericFont = EmbeddedFontStyle.Normal;

                            if (style.Get<bool>(Keys.Bold))
                                this.ContentBuilder.FontDescriptor.Weight = 700;

                            if (this.ContentBuilder.FontDescriptor.Weight == 700)
                                staticGenericFont |= EmbeddedFontStyle.Bold;

                            if ((content.source is TextElement && content.source.Children3.Count > 0 && content.source.Children3[0] is FormattedTextElement) || content.source.Name.LocalName.Code == 5283)
                                this.ContentBuilder.FontDescriptor.IsSymbolic = true;

                            // LineWidth is halved, and a result of 1 or less is replaced by 0.9. A
                            // LineWidth of 20 gives 10, and 2 gives 0.9 instead of 1.
                            if (style.ContainsKey<double>(Keys.LineWidth))
                            {
                                this.ContentBuilder.FontSize = HalveSize(style.Get<double>(Keys.LineWidth));

                                if (this.ContentBuilder.FontSize <= 1)
                                    this.ContentBuilder.FontSize = 0.9;
                            }

                            this.ContentBuilder.FontDescriptor.Stretch = style.Get<double>(Keys.Percent);

                            // IsEnabled has three states: true and false choose Smoothing.Enabled
                            // or Disabled, and null leaves the type untouched.
                            var fontType = style.Get<bool?>(Keys.IsEnabled);
                            if (fontType != null)
                                this.ContentBuilder.FontDescriptor.Type = fontType.Value ? Smoothing.Enabled : Smoothing.Disabled;

                            this.ContentBuilder.FontDescriptor.Style = style.Get<bool>(Keys.Italic) ? Dalronia.Fonts.FontStyle.Italic : Dalronia.Fonts.FontStyle.Normal;

                            if (this.ContentBuilder.FontDescriptor.Style == Dalronia.Fonts.FontStyle.Italic)
                                staticGenericFont |= EmbeddedFontStyle.Italic;

                            // The family comes from the key that matches the chosen child's font
                            // type. When there is no such TextElement child, or its key yields the
                            // empty string, the Ascii family is used. In the first case, two
                            // specific names are then replaced by other families.
                            string val = null;

                            if (content.source.Children3.Count > 0 && content.source.Children3[(int)(content.UserData ?? 0)] is TextElement && GetFontFamilyName(style, ((TextElement)content.source.Children3[(int)(content.UserData ?? 0)]).type) != "")
                            {
                                val = GetFontFamilyName(style, ((TextElement)content.source.Children3[(int)(content.UserData ?? 0)]).type);
                                if (val == "Lucida Handwriting")
                                    val = "Lucida Handwriting Italic";
                                if (val == "Fable 2")
                                    val = "Times New Roman";
                            }
                            else
                            {
                                val = GetFontFamilyName(style, ContentOptions.FontType.Ascii);
                            }

                            if (val != null)
                            {
                                // The family list is cleared before adding, so the chosen family
                                // replaces inherited ones; a null name leaves the list as it was.
                                // Alternate names are skipped for families whose lowercased name
                                // contains one particular substring.
                                this.ContentBuilder.FontDescriptor.Families.Reset();
                                if (this.FontFaces.ContainsKey(new KeyValuePair<string, EmbeddedFontStyle>(val, staticGenericFont)))
                                {
                                    this.ContentBuilder.FontDescriptor.Families.Add(this.FontFaces[new KeyValuePair<string, EmbeddedFontStyle>(val, staticGenericFont)]);
                                }
                                else
                                {
                                    this.ContentBuilder.FontDescriptor.Families.Add(val);
                                    if (this.fontAlternateNames.ContainsKey(val) && !val.ToLower().Contains("etelka"))
                                        this.ContentBuilder.FontDescriptor.Families.Add(this.fontAlternateNames[val]);
                                }
                            }

                            // One specific font name gets a weight of 500, overriding any weight
                            // set above in this branch.
                            if (this.ContentBuilder.FontDescriptor.FontName == "OCRB")
                                this.ContentBuilder.FontDescriptor.Weight = 500;
                        }

                        // Strict line breaking applies only when the root element has an inherited
                        // attribute of Type 2. Any other type, or no attribute, sets it to None.
                        if (((DocumentElement2)content.RootSource).FindInheritedAttribute() != null && ((DocumentElement2)content.RootSource).FindInheritedAttribute().Type == 2)
                        {
                            this.ContentBuilder.Justification = BreakClass.Strict;
                        }
                        else
                            this.ContentBuilder.Justification = BreakClass.None;

                        // Radius is halved and compared with the font size. With Radius 24 the
                        // threshold is 12, so a size of 12 or more uses the default line height
                        // and 11 does not. A Radius of 0 turns it off.
                        var test = style.Get<double>(Keys.Radius) / 2;
                        if (test > 0 && this.ContentBuilder.FontSize >= test)
                        {
                            this.ContentBuilder.UsesDefaultLineHeight = true;
                        }
                        else this.ContentBuilder.UsesDefaultLineHeight = false;

                        // For code 5283 the family list is replaced by the string of attribute
                        // 486541428, so that attribute wins over every family chosen above. The
                        // same code also marks the font symbolic earlier.
                        if (content.source.Name.LocalName.Code == 5283)
                        {
                            this.ContentBuilder.FontDescriptor.Families.Reset();
                            this.ContentBuilder.FontDescriptor.Families.Add(content.source.Attributes[486541428].ToString());
                            if (this.ContentBuilder.FontDescriptor.Families.Count == 0)
                            {
                                this.ContentBuilder.FontDescriptor.Families.Add("Wingdings");
                            }
                        }

                        // Checkbox fields have their font size multiplied by defaultLineSpacing,
                        // after every other size rule has run.
                        if (IsCheckBoxField(content))
                        {
                            this.ContentBuilder.FontSize *= this.defaultLineSpacing;
                        }

                        return this.ContentBuilder.Create();
                    }
                }
            }
            // Sources that do not match leave ContentBuilder untouched and inherit the parent
            // style unchanged.
            return parentStyle ?? this.ContentBuilder.Parent;
        }

        /// <summary>
        /// Maps a font type to the style key that holds its family name: CS uses Note, Ascii uses
        /// FontName, HighAnsi uses Uri and East Asian uses Alias. Other types return the empty
        /// string, which BuildText treats as no name and replaces with the Ascii family.
        /// </summary>
        private string GetFontFamilyName(Style style, ContentOptions.FontType type)
        {
            switch (type)
            {
                case ContentOptions.FontType.CS:
                    return style.Get<string>(Keys.Note);
                case ContentOptions.FontType.Ascii:
                    return style.Get<string>(Keys.FontName);
                case ContentOptions.FontType.HighAnsi:
                    return style.Get<string>(Keys.Uri);
                case ContentOptions.FontType.EastAsian:
                    return style.Get<string>(Keys.Alias);
                default:
                    return "";
            }
        }

        /// <summary>
        /// BuildText uses this for Kerning and LineWidth, so a stored 24 becomes 12.
        /// </summary>
        internal double HalveSize(double val)
        {
            return val / 2;
        }

        /// <summary>
        /// Dispatches one table-level node by element code. Rows (5633) go to ProcessRow and groups
        /// (4635) to ProcessGroup. Code 1254 and anonymous-named nodes are passed through, with
        /// their children dispatched in turn. Code 5420 is read as a style for the parent element
        /// and resolved at once. Other codes are ignored.
        /// </summary>
        protected void ProcessNode(IXmlNode node, ContentElement content, TableCollection tableProcessor)
        {
            int id = node.Name.LocalName.Code;
            switch (id)
            {
                case 5633:
                    this.ProcessRow(content, node, tableProcessor);
                    return;
                case 5420:
                    this.contentBuilder.ReadStyleElement(((DocumentElement2)node.Parent).ElementStyle, node, false);
                    ((DocumentElement2)node.Parent).ElementStyle.Resolve();
                    return;
                case 1254:
                    foreach (IXmlNode n in node.Children3)
                        ProcessNode(n, content, tableProcessor);
                    break;
                case 4635:
                    this.ProcessGroup(content, node, tableProcessor);
                    return;
                default:
                    if (node.Name is Dalronia.Elements.Names.AnonymousName)
                        foreach (IXmlNode n in node.Children3)
                            ProcessNode(n, content, tableProcessor);
                    break;
            }
        }

        protected override void OnBuildTable(ContentElement content, TableCollection tableProcessor)
        {
            // Row offsets are normalized before any row is processed, because ProcessRow turns
            // FixedOffsetX and FixedOffsetY into leading and trailing cells.
            NormalizeRowBreaks(content);

            foreach (IXmlNode node in content.source.Children3)
            {
                ProcessNode(node, content, tableProcessor);
            }

            tableProcessor.Flush();

            // A table with no body rows gets one placeholder body row. It is an element with
            // ExplicitWidth 0 that holds one empty wrapper cell per column, each one row by one
            // column; with 3 columns, three cells are added and then flushed.
            if (tableProcessor.BodyRows == 0)
            {
                tableProcessor.SwitchSection(ContentKind2.Body);
                var testEl = new DocumentElement2(documentStyles.keyrefType, content.source, content.source.Info);
                tableProcessor.AddElement(testEl);

                testEl.ElementStyle.Set<double>(Keys.ExplicitWidth, 0d);

                for (int count = tableProcessor.ColumnCount, i = 0; i < count; i++)
                {
                    var cnt = CreateWrapperContent(testEl, content);
                    tableProcessor.AddCell(cnt, 1, 1);
                }
                tableProcessor.Flush();
            }

            // Border masks are assigned after the grid is complete, because each mask depends on
            // the cell's final row and column. Formatting is then applied to the table and, column
            // by column, to every header cell that has an element.
            AssignSpanIndices(content);
            ApplyNodeFormatting(content);

            for (int columnIndex = 0; columnIndex < tableProcessor.ColumnCount; columnIndex++)
            {
                for (int rowIndex = 0; rowIndex < tableProcessor.HeadRows; rowIndex++)
                {
                    var cellInfo = tableProcessor.GetCell(rowIndex, columnIndex, ContentKind2.Header);
                    if (cellInfo != null && cellInfo.Element2 != null)
                        ApplyNodeFormatting(cellInfo.Element2);
                }
            }
        }

        /// <summary>
        /// Gives each cell an IncludeMask built by ComputeBorderMask from the cell's position and
        /// from four flags in the table's SpecificityMask. Head and body rows are counted together.
        /// A cell met again at a later slot is skipped through processedList. Cells whose
        /// EnabledFlag is false get no mask.
        /// </summary>
        private void AssignSpanIndices(ContentElement content)
        {
            var table = content.Children4 as TableCollection;
            var processedList = new List<TableCollection.TableCell>();
            if (table == null) return;

            var rowCount = table.BodyRows + table.HeadRows;
            var columnCount = table.ColumnCount;
            var style = (content.source as DocumentElement2).ElementStyle;
            int cellType = style.Get<int>(Keys.SpecificityMask);
            // Bits 0x0800, 0x0400, 0x0200 and 0x0100 are passed to ComputeBorderMask as inStart,
            // inEnd, outStart and outEnd, in that order.
            var startComplete = (cellType & 0x0800) != 0;
            var endComplete = (cellType & 0x0400) != 0;

            var startPart = (cellType & 0x0200) != 0;
            var endPart = (cellType & 0x0100) != 0;

            int index = 0;
            for (int row = 0; row < rowCount; row++)
            {
                for (int column = 0; column < columnCount; column++)
                {
                    TableCollection.TableCell cellInfo = table.GetCellWithOffset(row, column, out index);

                    if (cellInfo != null)
                    {
                        var xel = (cellInfo.Element2.source as DocumentElement2);
                        var reader = new FrameStyleReader(xel);
                        if (processedList.Contains(cellInfo)) continue;

                        bool? enabled = reader.EnabledFlag;
                        if (enabled.HasValue && !enabled.Value) continue;

                        // The column passed on is normally the cell's own. When the cell ends at
                        // the last column, it is moved to the last column it covers, except for a
                        // cell at column 0 while startPart is set. With 3 columns, a cell at
                        // column 1 of Length 2 reaches 1 + 2 = 3 and is treated as column 2.
                        var lastIndex = column;
                        if (column != 0 || !startPart)
                        {
                            if (column + reader.Length == columnCount)
                                lastIndex = column + reader.Length - 1;
                        }

                        int type = ComputeBorderMask(lastIndex, row, columnCount, rowCount, startComplete, endComplete, startPart, endPart);
                        xel.ElementStyle.Set<int>(Keys.IncludeMask, type);
                        processedList.Add(cellInfo);
                    }
                }
            }
        }

        /// <summary>
        /// Packs twelve position flags into an int, most significant first: the first flag added
        /// becomes 0x800 and the last becomes 0x1. Example: c = 0 and r = 0 in a grid of 3 columns
        /// and 2 rows, with every option false. The set flags are r == 0 (0x800), c == 0 (0x200),
        /// the even-column flag (0x80) and the even-row flag (0x20), giving 2720.
        /// </summary>
        private int ComputeBorderMask(int c, int r, int C, int R, bool inStart, bool inEnd, bool outStart, bool outEnd)
        {
            var C1 = C - 1;
            var R1 = R - 1;
            var crossStart = new List<bool>(12);

            // bRightBorder depends on the last row and bBottomBorder on the last column. When
            // either is set, it clears both flags of the matching parity pair below.
            var bRightBorder = (r == R1) && inEnd;
            var bBottomBorder = (c == C1) && outEnd;
            crossStart.Add(r == 0);
            crossStart.Add(bRightBorder);
            crossStart.Add(c == 0);
            crossStart.Add(bBottomBorder);
            // These select which parity counts first. With outStart set, odd columns get 0x80 and
            // even columns 0x40. With inStart set, the same swap applies to rows for 0x20 and
            // 0x10.
            var iStart = outStart ? (1) : (0);
            var iEnd = inStart ? (1) : (0);
            crossStart.Add(c % 2 == iStart && !bBottomBorder);
            crossStart.Add(c % 2 == 1 - iStart && !bBottomBorder);
            crossStart.Add(r % 2 == iEnd && !bRightBorder);
            crossStart.Add(r % 2 == 1 - iEnd && !bRightBorder);
            // The last four flags mark grid corners, and each needs both the row option and the
            // column option for its corner. First row, last column is 0x8; first row, first column
            // 0x4; last row, last column 0x2; last row, first column 0x1.
            crossStart.Add((r == 0 && c == C1 && inStart) && (outEnd));
            crossStart.Add((r == 0 && c == 0 && inStart) && (outStart));
            crossStart.Add((r == R1 && c == C1 && inEnd) && (outEnd));
            crossStart.Add((r == R1 && c == 0 && inEnd) && (outStart));

            int breakCode = 0;
            foreach (var rb in crossStart)
            {
                breakCode = breakCode * 2 + (rb ? (1) : (0));
            }
            return breakCode;
        }

        /// <summary>
        /// Looks for a shared FixedOffsetX among rows that lack the 486544930/486544678 path. When
        /// all such rows agree on a non-zero value, it rewrites the offsets of all rows. Rows with
        /// a 486544930 child first get their position settings read and resolved, so their offsets
        /// come from resolved styles.
        /// </summary>
        private void NormalizeRowBreaks(ContentElement content)
        {
            bool hasNonTableCell = false;
            // -1 means no qualifying row has been seen yet. If it stays -1, every row has the
            // path, and the rewrite below zeroes both offsets on each of them.
            int repetetionValue = -1;
            foreach (DocumentElement2 node in content.source.Children3)
            {
                if (node.Name.LocalNameHash == 5633)
                {
                    DocumentElement2 tableVal = node.SelectSingleNode(new int[] { 486544930 });
                    if (tableVal != null)
                    {
                        this.contentBuilder.ReadPositionSettings(tableVal, ((DocumentElement2)tableVal.Parent).ElementStyle);
                        ((DocumentElement2)tableVal.Parent).ElementStyle.Element = (DocumentElement2)tableVal.Parent;
                        ((DocumentElement2)tableVal.Parent).ElementStyle.Resolve();
                    }

                    if (node.SelectSingleNode(new int[] { 486544930, 486544678 }) == null)
                    {
                        if (repetetionValue == -1)
                        {
                            repetetionValue = (int)node.ElementStyle.Get<double>(Keys.FixedOffsetX);
                        }
                        else if (repetetionValue != (int)node.ElementStyle.Get<double>(Keys.FixedOffsetX))
                        {
                            // A single differing value stops the scan and leaves every row's
                            // offsets as read.
                            hasNonTableCell = true;
                            break;
                        }
                    }
                }
            }

            if (!hasNonTableCell && repetetionValue != 0)
            {
                foreach (DocumentElement2 node in content.source.Children3)
                {
                    if (node.Name.LocalNameHash == 5633)
                    {
                        bool isTableVal = node.SelectSingleNode(new int[] { 486544930, 486544678 }) != null;

                        // A shared value of 1 sets every row's offsets to (0, 1). Otherwise, rows
                        // with the path get (0, 0) and the rest get (0, value - 2). A shared 4
                        // therefore becomes no leading cell and a trailing cell spanning 2 columns
                        // in ProcessRow.
                        if (repetetionValue == 1)
                        {
                            node.ElementStyle.Set<double>(Keys.FixedOffsetX, 0D);
                            node.ElementStyle.Set<double>(Keys.FixedOffsetY, 1D);
                        }
                        else if (isTableVal)
                        {
                            node.ElementStyle.Set<double>(Keys.FixedOffsetX, 0D);
                            node.ElementStyle.Set<double>(Keys.FixedOffsetY, 0D);
                        }
                        else
                        {
                            node.ElementStyle.Set<double>(Keys.FixedOffsetX, 0D);
                            node.ElementStyle.Set<double>(Keys.FixedOffsetY, repetetionValue - 2);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles one child of a row. Cells (5436) are merged into the row, groups go to
        /// ProcessGroup, and code 1254 is descended into; under an anonymous-named node, only its
        /// direct 5436 children are merged. hasFooter is passed by reference, so a cell that
        /// returns true at any depth reaches ProcessRow.
        /// </summary>
        private void ProcessChildNode(IXmlNode childXel, ContentElement content, TableCollection tableProcessor, ref bool hasFooter)
        {
            int id = childXel.Name.LocalName.Code;

            switch (id)
            {
                case 4635:
                    ProcessGroup(content, childXel, tableProcessor);
                    return;
                case 1254:
                    foreach (IXmlNode n in childXel.Children3)
                        ProcessChildNode(n, content, tableProcessor, ref hasFooter);
                    break;

                default:
                    if (id == 5436)
                    {
                        if (MergeCellsIntoRow(content, childXel, tableProcessor))
                        {
                            hasFooter = true;
                            return;
                        }
                    }
                    else if (childXel.Name is Dalronia.Elements.Names.AnonymousName)
                        foreach (IXmlNode n in childXel.Children3)
                            if (n.Name.LocalNameHash == 5436 && MergeCellsIntoRow(content, n, tableProcessor))
                                hasFooter = true;
                    break;
            }
        }

        /// <summary>
        /// Adds one row to the current section. A row with the 486544930/486544678 path switches to
        /// the header only when a section is open and CurrentRow is -1; otherwise it stays in the
        /// current section. Any other row forces the body section.
        /// </summary>
        private void ProcessRow(ContentElement content, IXmlNode childXel, TableCollection tableProcessor)
        {
            if (((DocumentElement2)childXel).SelectSingleNode(new int[] { 486544930, 486544678 }) != null)
            {
                if (tableProcessor.Section != ContentKind2.None && tableProcessor.CurrentRow == -1)
                    tableProcessor.SwitchSection(ContentKind2.Header);
            }
            else
            {
                if (tableProcessor.Section != ContentKind2.Body)
                    tableProcessor.SwitchSection(ContentKind2.Body);
            }
            tableProcessor.AddElement(childXel);

            bool hasFooter = false;

            // Child styles are read before cells are built, so rowStyle below holds their values.
            // A 5666 child's position settings are read only while the row style is unresolved, so
            // a style already resolved by NormalizeRowBreaks is not read again.
            foreach (IXmlNode child in childXel.Children3)
            {
                int id = child.Name.LocalName.Code;
                if (id == 5422)
                {
                    this.contentBuilder.ReadStyleElement(((DocumentElement2)child.Parent).ElementStyle, child, true);
                }
                else if (id == 5666 && !((DocumentElement2)child.Parent).ElementStyle.IsResolved)
                {
                    this.contentBuilder.ReadPositionSettings(child, ((DocumentElement2)child.Parent).ElementStyle);
                    ((DocumentElement2)child.Parent).ElementStyle.Element = (DocumentElement2)child.Parent;
                    ((DocumentElement2)child.Parent).ElementStyle.Resolve();
                }
            }

            Style rowStyle = ((DocumentElement2)childXel).ElementStyle;

            // A non-zero FixedOffsetX adds a leading empty cell spanning that many columns, whose
            // NameAttribute takes PrimaryAttribute. A non-zero FixedOffsetY adds a trailing one
            // after the real cells, using SecondaryAttribute. An offset of 3 yields a cell of one
            // row and three columns.
            if (rowStyle.ContainsKey<double>(Keys.FixedOffsetX) && rowStyle.Get<double>(Keys.FixedOffsetX) != 0d)
            {
                var leading = CreateWrapperContent(childXel, content);
                ((DocumentElement2)leading.source).ElementStyle.Resolve();
                ((DocumentElement2)leading.source).ElementStyle.Set<LengthAttribute>(Keys.NameAttribute, rowStyle.Get<NumberAttribute>(Keys.PrimaryAttribute));
                tableProcessor.AddCell(leading, 1, (int)rowStyle.Get<double>(Keys.FixedOffsetX));
            }

            foreach (IXmlNode childXel2 in childXel.Children3)
            {
                ProcessChildNode(childXel2, content, tableProcessor, ref hasFooter);
            }

            if (rowStyle.ContainsKey<double>(Keys.FixedOffsetY) && rowStyle.Get<double>(Keys.FixedOffsetY) != 0d)
            {
                var trailing = CreateWrapperContent(childXel, content);
                ((DocumentElement2)trailing.source).ElementStyle.Resolve();
                ((DocumentElement2)trailing.source).ElementStyle.Set<LengthAttribute>(Keys.NameAttribute, rowStyle.Get<NumberAttribute>(Keys.SecondaryAttribute));
                tableProcessor.AddCell(trailing, 1, (int)rowStyle.Get<double>(Keys.FixedOffsetY));
            }

            // A new row group starts after this row when a cell asked for one, unless CurrentRow
            // is 0 or less.
            if (hasFooter && tableProcessor.CurrentRow > 0)
            {
                tableProcessor.StartRowGroup();
            }
        }

        /// <summary>
        /// FieldResultWriter processes the group's children before any cell in the group is built.
        /// Cells, rows and nested groups (4635 or 4636) are handled in document order, and other
        /// children are ignored. Unlike ProcessRow, a cell asking for a new row group starts one
        /// here without checking CurrentRow.
        /// </summary>
        private void ProcessGroup(ContentElement content, IXmlNode group, TableCollection tableProcessor)
        {
            new FieldResultWriter(this.ResourceProvider, this.DocumentStyles) { ResourceStreams = this.streamCache }.ProcessChildren(group);

            bool hasFooter = false;
            foreach (IXmlNode childXel in group.Children3)
            {
                switch (childXel.Name.LocalName.Code)
                {
                    case 5436:
                        if (MergeCellsIntoRow(content, childXel, tableProcessor))
                            hasFooter = true;
                        break;
                    case 5633:
                        ProcessRow(content, childXel, tableProcessor);
                        break;
                    case 4635:
                    case 4636:
                        ProcessGroup(content, childXel, tableProcessor);
                        break;
                }
            }

            if (hasFooter)
            {
                tableProcessor.StartRowGroup();
            }
        }

        /// <summary>
        /// Adds one cell to the current row and returns true when its EnabledFlag is false; callers
        /// treat that as a request to start a new row group. Trailing items are pruned first, so
        /// the pruned children are not built.
        /// </summary>
        private bool MergeCellsIntoRow(ContentElement content, IXmlNode tableCellXel, TableCollection tableProcessor)
        {
            PruneTrailingItems(tableCellXel);

            var reader = new FrameStyleReader(tableCellXel);
            bool? visible = reader.VisibleFlag;
            // A hidden cell adds no content; instead it widens the cell at column - 1 in the
            // current row. The span is clamped to the remaining columns. With 5 columns,
            // CurrentColumn 3 and Length 4, the span is min(4, 2) = 2, so slots 3 and 4 point at
            // the previous cell, whose ColumnSpan grows by 2.
            if (visible.HasValue && !visible.Value)
            {
                int row = tableProcessor.CurrentRow;
                int column = tableProcessor.CurrentColumn;
                TableCollection.TableCell previous = tableProcessor[row, column - 1];
                int columnSpan = Math.Min(reader.Length, tableProcessor.ColumnCount - column);
                previous.ColumnSpan += columnSpan;
                for (int i = 0; i < columnSpan; i++)
                {
                    tableProcessor[column + i] = previous;
                }
                return false;
            }

            // BuildNodes fills pendingContents, and index 0 is taken as the cell's content. Each
            // built child is normalized before the reordering below.
            BuildNodes(tableCellXel, content, this.pendingContents, false);
            foreach (ContentElement child in this.pendingContents[0].Children4)
            {
                NormalizeNode(child, false);
            }

            // When the first built child carries the list-label mark (the 2073 attribute that also
            // marks a list label's tab as printable), children with id 5407 are moved
            // ahead of those with id 3874. Children with any other id are dropped.
            if (this.pendingContents[0].Children4.Count > 0 && ((IList<ContentElement>)this.pendingContents[0].Children4)[0].source != null && ((IList<ContentElement>)this.pendingContents[0].Children4)[0].source.Attributes[documentStyles.processContentsElement] != null)
            {
                var texts = new List<ContentElement>();
                var headings = new List<ContentElement>();
                foreach (ContentElement child in this.pendingContents[0].Children4)
                {
                    if (child.source.Name.LocalNameHash == 3874)
                        headings.Add(child);
                    if (child.source.Name.LocalNameHash == 5407)
                        texts.Add(child);
                }

                // Clearing and re-adding keeps the original relative order within each of the two
                // groups.
                this.pendingContents[0].Children4.Clear();
                foreach (ContentElement text in texts)
                    this.pendingContents[0].Children4.Add(text);
                foreach (ContentElement heading in headings)
                    this.pendingContents[0].Children4.Add(heading);
            }

            // The cell spans one row and reader.Length columns. pendingContents is cleared so that
            // the next cell is built at index 0 again.
            tableProcessor.AddCell(this.pendingContents[0], 1, reader.Length);
            this.pendingContents.Clear();

            bool? enabled = reader.EnabledFlag;
            return enabled.HasValue && !enabled.Value;
        }

        /// <summary>
        /// Drops a trailing 3874 child when it follows a 5407 child, or when it follows a 4635
        /// child whose last 4636 child ends with a 5407. With children [5407, 3874], the cell keeps
        /// only [5407]. A cell with one child, or with any other ending, is unchanged, and at most
        /// the last child is removed.
        /// </summary>
        private void PruneTrailingItems(IXmlNode tableCellXel)
        {
            if (tableCellXel.Children3.Count > 1 && tableCellXel.Children3[tableCellXel.Children3.Count - 1].Name.LocalName.Code == 3874)
            {
                switch (tableCellXel.Children3[tableCellXel.Children3.Count - 2].Name.LocalName.Code)
                {
                    case 5407:
                        {
                            tableCellXel.Children3.RemoveAt(tableCellXel.Children3.Count - 1);
                            break;
                        }
                    case 4635:
                        {
                            var footSource = (DocumentElement2)tableCellXel.Children3[tableCellXel.Children3.Count - 2];
                            var ftnSrc = footSource.FindLastChild(4636);
                            if (ftnSrc != null && ftnSrc.Children3.Count > 0 && ftnSrc.Children3[ftnSrc.Children3.Count - 1].Name.LocalName.Code == 5407)
                            {
                                tableCellXel.Children3.RemoveAt(tableCellXel.Children3.Count - 1);
                            }
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Builds synthetic cell content: a documentation-type element created with node as its
        /// parent argument, with its documentElement attribute set to 1 and one appinfo-type child.
        /// It is wrapped as a Body block whose child content is a Frame block, and the outer Body
        /// content is returned. Used for placeholder, leading and trailing cells.
        /// </summary>
        private ContentElement CreateWrapperContent(IXmlNode node, ContentElement contentParent)
        {
            IXmlNode textNode = new DocumentElement2(documentStyles.documentationType, node, contentParent.source.Info);
            textNode.Attributes[documentStyles.documentElement] = new NumberAttribute(1d);
            IXmlNode run = new DocumentElement2(documentStyles.appinfoType, textNode, textNode.Info);

            var pagination = new ContentElement(textNode, this, contentParent, new List<ContentElement>(),
                                        ElementKind.Body,
                                        ContentKind.Block);

            var contentParentOfRun = new ContentElement(run, this, pagination, new List<ContentElement>(), ElementKind.Frame,
                                                      ContentKind.Block);

            // The run is added to textNode's children and its content is attached to pagination;
            // textNode itself is not added to node's children here.
            textNode.Children3.Add(run);
            contentParentOfRun.Attach(pagination);

            return pagination;
        }

        /// <summary>
        /// All five parts are computed first. A box that is not a Row, and whose borders and
        /// spacing are the shared EmptyBorders and EmptyCorners instances, gets a plain
        /// BoxProperties. The check is by reference, so an equal but separate empty value still
        /// yields a BorderedCellLayout, and so does every Row.
        /// </summary>
        public override BoxProperties CreateLayout(IXmlNode node, ReportItemBox box,
                                                   bool isFirst, bool isLast,
                                                   bool isNested, bool applySpacing, bool applyBorders,
                                                   CellState state)
        {
            var position = ComputePosition((ContentElement)node, box, isFirst, isLast, isNested, state);
            var spacing = GetSpacing((ContentElement)node, box, applySpacing);
            var borders = ResolveBorders((ContentElement)node, box, applyBorders, state);
            var groupSpacing = ResolveGroupSpacing((ContentElement)node, box, applyBorders);
            var padding = ResolveSpacing((ContentElement)node, box, applySpacing);

            if (ReferenceEquals(borders, BoxProperties.EmptyBorders) && ReferenceEquals(spacing, BoxProperties.EmptyCorners)
                && box.Definition.Type != ElementKind.Row)
                return new BoxProperties(box, new Thickness(), position);

            return new BorderedCellLayout(box, new Thickness(), position,
                borders, spacing,
                groupSpacing, padding);
        }
    }
}
