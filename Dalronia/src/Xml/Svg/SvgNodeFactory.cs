/*
 * Builds SVG tree nodes and lays out the character runs of SVG text. SvgNodeFactory creates
 * element nodes through a supplied delegate or a default ElementNode, and wraps text content in
 * SvgTextNode; both kinds are appended to the parent's Children3. An SvgTextNode first claims a
 * range of shaped entries in BindText, from start to end. MeasureSize and ApplyScale then size and
 * scale that range. ArrangeText walks the range and places glyphs using the per-character layout:
 * absolute X and Y, deltas and rotation. It also handles text-anchor, decorations, baseline shift
 * and vertical or right-to-left writing. In BBox mode, Render replays ArrangeText from the state
 * saved by its last call.
 */
using System;
using System.Xml;

namespace Dalronia.Xml.Svg
{
    using System.Collections.Generic;
    using Dalronia.Drawing;
    using Dalronia.Fonts;
    using Dalronia.Formatting.Writers;
    using Dalronia.Text;
    using Dalronia.Xml.Attributes;
    using Dalronia.Xml.Svg.Elements;

    internal class SvgNodeFactory : ElementDefinition
    {
        private readonly ElementHandler createNode;
        public SvgNodeFactory(Tag namespaceTag, Tag localNameTag, ElementHandler nodeCreator) : base(namespaceTag, localNameTag, null)
        {
            // A null creator is replaced by a lambda that builds a plain ElementNode, so
            // CreateInstance always has a delegate to call.
            createNode = nodeCreator ?? ((name, parent, context) => new ElementNode(name, parent, context));
        }

        public SvgNodeFactory(Tag namespaceTag, Tag localNameTag) : this(namespaceTag, localNameTag, null) { }

        #region Member

        /// <summary>
        /// A node with no parent is returned without being attached anywhere. Any other node is
        /// added to the end of its parent's Children3, which keeps document order.
        /// </summary>
        public override IXmlNode CreateInstance(IXmlNode parent, IXmlLineInfo lineInfo, ParseContext context)
        {
            var element = createNode(this, parent, context);
            if (parent != null)
                parent.Children3.Add(element);
            return element;
        }

        /// <summary>
        /// Text content becomes an SvgTextNode holding innerText as given. Whitespace trimming
        /// happens later, in BindText.
        /// </summary>
        public override void CreateNamedInstance(string innerText, bool preserveSpace, IXmlNode parent, IXmlLineInfo lineInfo, ParseContext context)
        {
            var textNode = new SvgTextNode(this, parent, context, innerText);
            if (parent != null)
                parent.Children3.Add(textNode);
        }

        #endregion
    }

    internal class SvgTextNode : TextBaseElement, Dalronia.Formatting.Writers.INamedValue
    {
        public readonly string Text;
        /// <summary>
        /// These four fields hold the inputs of the last ArrangeText call, so that Render in BBox
        /// mode can repeat the layout from the same origin with the same layout. Until ArrangeText
        /// has run, they are zero and null.
        /// </summary>
        private double savedX;
        private double savedY;
        private TextAlignment textAlignment;
        private CharacterLayout savedLayout;

        public string Name2 { get { return Text; } }
        public bool IsEnabled { get { return false; } }

        public SvgTextNode(ElementDefinition name, IXmlNode parent, ParseContext context, string text) : base(name, parent, context) { this.Text = text; }

        public override void WriteTo(XmlWriter xml, IDictionary<string, string> attributes)
        {
            xml.WriteString(Text);
        }

        /// <summary>
        /// In BBox mode the text is arranged again from the saved state, and the alignment stored
        /// there may already be the adjusted one. In every other mode the base class renders, and
        /// progress is reported in both cases.
        /// </summary>
        public override void Render(SvgRenderer renderer)
        {
            if (renderer.CurrentRenderMode == SvgRenderer.RenderMode.BBox)
                ArrangeText(renderer, textAlignment, ref savedX, ref savedY, savedLayout);
            else
                base.Render(renderer);

            ReportProgress(renderer);
        }

        /// <summary>
        /// The pen position x and y is passed by reference, so the caller receives the position
        /// after the last character and can continue the next run from it.
        /// </summary>
        public override void ArrangeText(SvgRenderer renderer, TextAlignment alignment, ref double x, ref double y, CharacterLayout layout)
        {
            // The display check runs only in Normal and BBox modes. A display value with Type 17
            // returns before Begin, so no matching End is owed; other modes lay the text out
            // regardless of display.
            if (renderer.CurrentRenderMode == SvgRenderer.RenderMode.Normal || renderer.CurrentRenderMode == SvgRenderer.RenderMode.BBox)
            {
                var display = Attributes[(AttributeDefinition)renderer.attributeNames.Display];
                if (display != null && display.Type == 17)
                    return;
            }

            // From here on, every exit calls renderer.End(this), either on the early return inside
            // the main loop or at the very end.
            renderer.Begin(this);
            // The values are stored before the baseline and ascent adjustments below change y.
            // textAlignment is overwritten later if the alignment switches to right-to-left or
            // top-to-bottom, so a replay uses the switched alignment.
            textAlignment = alignment;
            savedX = x;
            savedY = y;
            savedLayout = layout;

            // The alignment switches to RightToLeft only when unicode-bidi has Type 3 and
            // direction has Type 2.
            var attribute = renderer.attributeNames.UnicodeBidi.GetAttribute(Owner);
            if (attribute != null && attribute.Type == 3)
            {
                attribute = renderer.attributeNames.Direction.GetAttribute(Owner);
                if (attribute != null && attribute.Type == 2)
                {
                    alignment = TextAlignment.RightToLeft;
                    textAlignment = alignment;
                }
            }

            var cursor = new TextNavigator(start);
            var anchor = Attributes[(AttributeDefinition)renderer.attributeNames.TextAnchor];
            var orientation = WritingOrientation.Default;
            // The paint starts as NoPaint, and the stroke and fill of the current style are merged
            // into it by reference.
            var paint = LineOptions.NoPaint;
            renderer.ApplyStroke(ref paint);
            renderer.ApplyFill(ref paint);
            renderer.AddLinkAnnotation(false);
            // This puts the cursor back at start, so the first MoveNext lands on the first entry
            // of the range.
            cursor.CopyFrom(start);

            // glyph trails one step behind cursor, so that the span from glyph to cursor covers
            // exactly the current character.
            var glyph = new TextNavigator(start);
            double angle = 0;
            double lineX = savedX;
            double lineY = savedY;
            // A NaN textLength means no decoration run has been measured yet. Once it holds a
            // number, the decoration lines gathered in lines are drawn from lineX.
            double textLength = Double.NaN;
            double thickness = Double.NaN;
            double offsetX = 0;
            double baselineShift = 0;
            double baselineOffset = 0;
            var decorated = false;
            var lines = new List<double>();

            var glyphOrientation = renderer.attributeNames.GlyphOrientationVertical.GetAttribute(Owner);
            var shift = renderer.attributeNames.BaselineShift.GetAttribute(Owner);
            var dominantBaseline = renderer.attributeNames.DominantBaseline.GetAttribute(Owner);

            // The dominant-baseline offset is used only by the final horizontal run drawn after
            // the main loop.
            if (dominantBaseline != null)
                baselineOffset = GetBaselineOffset(dominantBaseline, cursor);

            // A shift with Type 1 leaves baselineShift at 0.
            if (shift != null && shift.Type != 1)
                baselineShift = GetBaselineShift(renderer, shift, cursor);

            // For right-to-left text, offsetX is the advance from the first character up to the
            // next one with an explicit X. It is added to every drawn x, and the cursor is stepped
            // back so the main loop starts from the first character again.
            if (alignment == TextAlignment.RightToLeft && cursor.MoveNext(end, 65535))
            {
                offsetX = MeasureAdvance(cursor, layout, orientation);
                cursor.MovePrevious(start, 65535);
            }

            attribute = renderer.attributeNames.WritingMode.GetAttribute(Owner);
            // With a writing-mode of Type 3 or 6, the text is laid out top to bottom and y moves
            // down by the first character's ascent. For example, Ascent 800, UnitsPerEm 1000 and
            // size 12 add 9.6.
            if (attribute != null && (attribute.Type == 3 || attribute.Type == 6))
            {
                alignment = TextAlignment.TopToBottom;
                textAlignment = alignment;
                if (cursor.MoveNext(end, 65535))
                {
                    y += cursor.Entry.Font.Font.Ascent * cursor.Size / cursor.Entry.Font.Font.UnitsPerEm;
                    cursor.MovePrevious(start, 65535);
                }
            }

            // The main loop draws one character at a time while the layout gives positions. It
            // breaks out at the first character that has no layout entry and no advance, and the
            // rest of the range is then drawn as one run after the loop.
            while (cursor.MoveNext(end, 65535))
            {
                var entry = cursor.Entry;
                if (entry.IsDeleted)
                    continue;

                // The break resets angle, so the trailing run is drawn without rotation.
                if (layout[cursor.Index].IsNaN() && cursor.Advance == 0d)
                {
                    angle = 0d;
                    break;
                }

                // An entry without a font neither draws nor moves the pen.
                if (cursor.Entry.Font != null)
                {
                    var position = layout[cursor.Index];
                    // The rotation is negated into angle. An explicit X or Y replaces the pen
                    // position and also starts a new decoration line position, while DeltaX and
                    // DeltaY only add to it.
                    angle = -position.Rotate;
                    if (!Double.IsNaN(position.X))
                    {
                        x = lineX = position.X;
                    }
                    if (!Double.IsNaN(position.Y))
                    {
                        y = position.Y;
                        // In vertical mode with a glyph-orientation Type below zero, each absolute
                        // Y is pushed down by the ascent, in the same way as at the start of the
                        // text.
                        if (alignment == TextAlignment.TopToBottom && glyphOrientation.Type < 0)
                            y += cursor.Entry.Font.Font.Ascent * cursor.Size / cursor.Entry.Font.Font.UnitsPerEm;
                        lineY = y;
                    }
                    if (!Double.IsNaN(position.DeltaX))
                        x += position.DeltaX;
                    if (!Double.IsNaN(position.DeltaY))
                        y += position.DeltaY;

                    // For a position flagged Hidden, anchor Type 2 moves x left by half the run
                    // length up to the next explicit X, and Type 3 moves it left by the whole
                    // length. For a run of 40, Type 2 moves x left by 20. Decoration lines are
                    // then gathered at the new origin.
                    if (position.Hidden)
                    {
                        switch (anchor.Type)
                        {
                            case 2:
                                x -= (textLength = MeasureLength(cursor, layout, orientation)) / 2d;
                                break;

                            case 3:
                                x -= (textLength = MeasureLength(cursor, layout, orientation));
                                break;
                        }

                        lineX = x;
                        lineY = y + baselineShift;

                        CollectDecorationLines(renderer, layout, cursor, orientation, lineY, ref textLength, ref thickness, lines);
                    }

                    // The loop stops here, before drawing, when the next plain entry has no
                    // layout, the current character has no advance and it is not rotated. The
                    // current character and the rest are then drawn as one run after the loop.
                    if (layout[FindNextPlainIndex(cursor)].IsNaN() && cursor.Advance == 0d && angle == 0d)
                        break;

                    glyph.CopyFrom(cursor);
                    glyph.MovePrevious(start, 65535);
                    if (alignment == TextAlignment.TopToBottom)
                    {
                        // In vertical mode, x is moved right by half the glyph width so the glyph
                        // is centered on the line. The matrix rotates by angle and translates to
                        // the user-space point.
                        renderer.DrawText(new TextSpan(glyph.Clone(), cursor.Clone()), new AffineMatrix(Math.Cos(angle), Math.Sin(angle), -Math.Sin(angle), Math.Cos(angle), renderer.ToUserPoint(x + offsetX + cursor.Entry.Font.Width(orientation) * cursor.Size / 2d, y + baselineShift)), alignment, paint);
                    }
                    else
                    {
                        renderer.DrawText(new TextSpan(glyph.Clone(), cursor.Clone()), new AffineMatrix(Math.Cos(angle), Math.Sin(angle), -Math.Sin(angle), Math.Cos(angle), renderer.ToUserPoint(x + offsetX, y + baselineShift)), alignment, paint);
                    }

                    // The decoration is drawn once, in the first pass where a length is known. The
                    // decorated flag stops it from being drawn a second time after the loop.
                    if (!Double.IsNaN(textLength))
                    {
                        decorated = true;
                        renderer.DrawHorizontalLines(lineX, lines, textLength, thickness);
                    }

                    // Spaces advance by Size times the width, plus Advance, plus Spacing, and
                    // ApplyScale stores the word spacing in Advance. Other characters add width
                    // plus kerning scaled by Size divided by glyphScale. In vertical mode one em
                    // replaces the glyph width.
                    if (alignment == TextAlignment.TopToBottom && glyphOrientation.Type < 0)
                    {
                        if (cursor.Entry.CodePoint == 32)
                            y += cursor.Size + cursor.Advance + cursor.Spacing;
                        else
                            y += (1d + cursor.Kerning) * cursor.Size / glyphScale + cursor.Spacing;
                    }
                    else if (cursor.Entry.CodePoint == 32)
                        x += cursor.Entry.Font.Width(orientation) * cursor.Size + cursor.Advance + cursor.Spacing;
                    else
                        x += (cursor.Entry.Font.Width(orientation) + cursor.Kerning) * cursor.Size / glyphScale + cursor.Spacing;
                }

                // Reaching the end of the range inside the loop closes the node and returns, so
                // the trailing-run code below is skipped.
                if (cursor.Index == end.Index)
                {
                    renderer.End(this);
                    return;
                }
            }

            // If nothing was decorated inside the loop, the decoration lines are gathered at the
            // current pen position, but only if no length has been measured yet, and then drawn.
            if (!decorated)
            {
                if (Double.IsNaN(textLength))
                {
                    lineX = x;
                    lineY = y + baselineShift;
                    CollectDecorationLines(renderer, layout, cursor, orientation, lineY, ref textLength, ref thickness, lines);
                }
                if (!Double.IsNaN(textLength))
                    renderer.DrawHorizontalLines(lineX, lines, textLength, thickness);
            }

            if (alignment == TextAlignment.TopToBottom || alignment == TextAlignment.BottomToTop)
            {
                // For vertical text with a glyph-orientation Type above zero, the remaining
                // characters are drawn as one span. y is then advanced over them so the caller
                // gets the end position.
                if (glyphOrientation.Type > 0)
                {
                    cursor.MovePrevious(start, 65535);
                    renderer.DrawText(new TextSpan(cursor.Clone(), end), new AffineMatrix(Math.Cos(angle), Math.Sin(angle), -Math.Sin(angle), Math.Cos(angle), renderer.ToUserPoint(x + offsetX, y + baselineShift)), alignment, paint);

                    while (cursor.MoveNext(end, 65535))
                    {
                        if (!cursor.Entry.IsDeleted && cursor.Entry.Font != null)
                        {
                            if (cursor.Entry.CodePoint == 32)
                                y += cursor.Size + cursor.Advance + cursor.Spacing;
                            else
                                y += (1d + cursor.Kerning) * cursor.Size / glyphScale + cursor.Spacing;
                        }
                    }
                }
                else
                {
                    // The do-while draws the character the cursor already rests on before moving,
                    // so the character at which the main loop broke is drawn too. Each character
                    // is drawn on its own, centered and with RightToLeft alignment.
                    do
                    {
                        glyph.CopyFrom(cursor);
                        glyph.MovePrevious(start, 65535);
                        renderer.DrawText(new TextSpan(glyph.Clone(), cursor.Clone()), new AffineMatrix(Math.Cos(angle), Math.Sin(angle), -Math.Sin(angle), Math.Cos(angle), renderer.ToUserPoint(x + offsetX + cursor.Entry.Font.Width(orientation) * cursor.Size / 2d, y + baselineShift)), TextAlignment.RightToLeft, paint);
                        if (cursor.Entry.CodePoint == 32)
                            y += cursor.Size + cursor.Advance + cursor.Spacing;
                        else
                            y += (1d + cursor.Kerning) * cursor.Size / glyphScale + cursor.Spacing;
                    } while (cursor.MoveNext(end, 65535));
                }
            }
            else
            {
                // Stepping back one entry makes the span start with the character the main loop
                // broke on. After the draw, x is advanced over the same characters, so the pen
                // ends past the run.
                cursor.MovePrevious(start, 65535);
                renderer.DrawText(new TextSpan(cursor.Clone(), end), new AffineMatrix(Math.Cos(angle), Math.Sin(angle), -Math.Sin(angle), Math.Cos(angle), renderer.ToUserPoint(x + offsetX, y + baselineShift + baselineOffset)), alignment, paint);

                while (cursor.MoveNext(end, 65535))
                {
                    var entry = cursor.Entry;
                    if (!entry.IsDeleted && cursor.Entry.Font != null)
                    {
                        if (cursor.Entry.CodePoint == 32)
                            x += cursor.Entry.Font.Width(orientation) * cursor.Size + cursor.Advance + cursor.Spacing;
                        else
                            x += (cursor.Entry.Font.Width(orientation) + cursor.Kerning) * cursor.Size / glyphScale + cursor.Spacing;
                    }
                }
            }

            renderer.End(this);
        }

        #region Methods

        /// <summary>
        /// For each decoration, a y position is added relative to baseline: half the x-height above
        /// it for Type 6, the cap height for Type 4 and the underline position for Type 2. Any
        /// other type resets textLength to NaN. For example, baseline 100, CapHeight 700, size 10
        /// and UnitsPerEm 1000 give 93. A cursor before the first entry (index below zero) changes
        /// nothing.
        /// </summary>
        private void CollectDecorationLines(SvgRenderer renderer, CharacterLayout layout, TextNavigator cursor, WritingOrientation orientation, double baseline, ref double textLength, ref double thickness, List<double> lines)
        {
            if (cursor.Index < 0)
                return;

            var decorations = Attributes[(AttributeDefinition)renderer.attributeNames.TextDecoration] as ListAttribute;
            foreach (IAttributeValue decoration in decorations.Children)
            {
                if (cursor.Entry.Font == null)
                    continue;

                var font = cursor.Entry.Font.Font;
                // The thickness comes from the font's underline thickness for every decoration
                // except Type 1. The length is measured at most once, by the first decoration that
                // needs it.
                if (decoration.Type != 1)
                    thickness = font.UnderlineThickness * cursor.Size / font.UnitsPerEm;

                switch (decoration.Type)
                {
                    case 6:
                        lines.Add(baseline - font.XHeight * cursor.Size / 2.0 / font.UnitsPerEm);
                        if (Double.IsNaN(textLength))
                            textLength = MeasureAdvance(cursor, layout, orientation);
                        break;
                    case 4:
                        lines.Add(baseline - font.CapHeight * cursor.Size / font.UnitsPerEm);
                        if (Double.IsNaN(textLength))
                            textLength = MeasureAdvance(cursor, layout, orientation);
                        break;
                    case 2:
                        lines.Add(baseline - font.UnderlinePosition * cursor.Size / font.UnitsPerEm);
                        if (Double.IsNaN(textLength))
                            textLength = MeasureAdvance(cursor, layout, orientation);
                        break;
                    default:
                        textLength = Double.NaN;
                        break;
                }
            }
        }

        /// <summary>
        /// Returns the entry whose font and size set the baseline metrics. If the owner's owner is
        /// a text element, that is the first non-deleted entry of the parent's range; otherwise it
        /// is the entry after the given cursor within this node's range.
        /// </summary>
        private TextNavigator GetReferenceCursor(TextNavigator cursor)
        {
            var result = new TextNavigator(cursor);
            var parent = Owner.Owner as TextBaseElement;

            if (parent != null)
            {
                result = new TextNavigator(parent.start);
                while (result.MoveNext(parent.end, 65535))
                    if (!result.Entry.IsDeleted)
                        break;
            }
            else
            {
                result.MoveNext(end, 65535);
            }
            return result;
        }

        /// <summary>
        /// A subscript (Type 2) adds the font's subscript offset and a superscript (Type 3)
        /// subtracts the superscript offset, both scaled from font units to the reference size. A
        /// length is resolved against the reference size and subtracted, and anything else gives 0.
        /// </summary>
        private Double GetBaselineShift(SvgRenderer renderer, IAttributeValue shift, TextNavigator cursor)
        {
            var reference = GetReferenceCursor(cursor);
            var font = reference.Entry.Font.Font;
            switch (shift.Type)
            {
                case 2:
                    return font.Metrics.SubscriptOffset * reference.Size / font.UnitsPerEm;

                case 3:
                    return -font.Metrics.SuperscriptOffset * reference.Size / font.UnitsPerEm;
                default:
                    {
                        var length = shift as LengthAttribute;
                        if (length != null)
                            return -renderer.GetLength(length, reference.Size, 0d);
                        return 0;
                    }
            }
        }

        /// <summary>
        /// Picks a CharMap line metric by Type and scales it by the reference size. Types 12 and 7
        /// both use the ascend line, and 11 and 5 both use the descend line. Any other type returns
        /// 0 without scaling.
        /// </summary>
        private Double GetBaselineOffset(IAttributeValue baseline, TextNavigator cursor)
        {
            var reference = GetReferenceCursor(cursor);
            var metrics = reference.Entry.Font.Font.CharMap;
            Double lineOffset;
            switch (baseline.Type)
            {
                case 6:
                    lineOffset = metrics[GlyphKind.BaseLine, true];
                    break;

                case 12:
                    lineOffset = metrics[GlyphKind.AscendLine, true];
                    break;

                case 11:
                    lineOffset = metrics[GlyphKind.DescendLine, true];
                    break;

                case 9:
                    lineOffset = metrics[GlyphKind.MiddleLine, true];
                    break;

                case 7:
                    lineOffset = metrics[GlyphKind.AscendLine, true];
                    break;

                case 5:
                    lineOffset = metrics[GlyphKind.DescendLine, true];
                    break;

                case 8:
                    lineOffset = metrics[GlyphKind.StrikeoutLine, true];
                    break;

                case 10:
                    lineOffset = metrics[GlyphKind.CapHeightLine, true];
                    break;

                default:
                    lineOffset = 0.0d;
                    return lineOffset;
            }
            return lineOffset * reference.Size;
        }

        /// <summary>
        /// Walks Entries.NextIndex from the cursor's entry and returns the first plain index, or -1
        /// when the chain runs out.
        /// </summary>
        private static Int32 FindNextPlainIndex(TextNavigator cursor)
        {
            var index = cursor.Index;
            while ((index = cursor.Owner.Entries.NextIndex(index)) != -1)
                if (cursor.Owner.Entries[index].IsPlain)
                    return index;
            return index;
        }

        /// <summary>
        /// Sums scaled widths from start up to, but not including, the next entry with an explicit
        /// X; the first entry's own X is ignored. Deleted or skipped entries add nothing, though
        /// the loop still moves past them. With a null bound, the walk can run past this node's
        /// end.
        /// </summary>
        public static double MeasureLength(TextNavigator start, CharacterLayout layout, WritingOrientation orientation)
        {
            double length = 0d;
            var cursor = new TextNavigator(start.Clone());
            bool first = true;
            do
            {
                var position = layout[cursor.Index];
                if (!first && !Double.IsNaN(position.X))
                    break;
                first = false;

                var entry = cursor.Entry;
                if (entry.IsDeleted || entry.IsSkipped)
                    continue;

                if (entry.CodePoint == 32)
                    length += (entry.Font.Width(orientation) * cursor.Size + cursor.Advance + cursor.Spacing) * cursor.Position;
                else
                    length += ((entry.Font.Width(orientation) + cursor.Kerning) * cursor.Size + cursor.Spacing) * cursor.Position;
            } while (cursor.MoveNext(null, 65535));
            return length;
        }

        /// <summary>
        /// This is the same sum as MeasureLength, but the walk is bounded by this node's end entry.
        /// </summary>
        public double MeasureAdvance(TextNavigator start, CharacterLayout layout, WritingOrientation orientation)
        {
            double advance = 0d;
            var cursor = new TextNavigator(start.Clone());
            bool first = true;
            do
            {
                var position = layout[cursor.Index];
                if (!first && !Double.IsNaN(position.X))
                    break;
                first = false;

                var entry = cursor.Entry;
                if (entry.IsDeleted || entry.IsSkipped)
                    continue;

                if (entry.CodePoint == 32)
                    advance += (entry.Font.Width(orientation) * cursor.Size + cursor.Advance + cursor.Spacing) * cursor.Position;
                else
                    advance += ((entry.Font.Width(orientation) + cursor.Kerning) * cursor.Size + cursor.Spacing) * cursor.Position;
            } while (cursor.MoveNext(end, 65535));
            return advance;
        }
        #endregion

        /// <summary>
        /// Records the shaper range from start to end around the appended text. When the builder is
        /// spaced, a sole child is fully trimmed, a first child loses leading spaces, tabs and
        /// newlines, and a last child loses trailing ones. For example, " a b " as a sole child
        /// becomes "a b".
        /// </summary>
        public override void BindText(TextShaper shaper)
        {
            start = shaper.LastNode;
            if (RootElement.FindRootElement(Parent).TextBuilder.IsSpaced)
            {
                string value = Text;
                if (this == Parent.Children3[0])
                {
                    if (Parent.Children3.Count == 1)
                        value = value.Trim();
                    else
                        value = value.TrimStart(' ', '\t', '\n');
                }
                else
                {
                    if (this == Parent.Children3[Parent.Children3.Count - 1])
                        value = value.TrimEnd(' ', '\t', '\n');
                }
                shaper.AppendText(value, Style);
            }
            else
            {
                shaper.AppendText(Text, Style);
            }
            end = shaper.LastNode;
        }

        /// <summary>
        /// Adds to the caller's totals: advance in Size-scaled font widths, and spacing as letter
        /// spacing per character plus word spacing per space. Word spacing is fetched only at the
        /// first space.
        /// </summary>
        protected override void MeasureSize(ref double advance, ref double spacing, ref double depth, SvgRenderer renderer)
        {
            var wordSpacing = Double.NaN;
            var letterSpacing = GetLetterSpacing(renderer);
            var orientation = WritingOrientation.Default;
            var item = new TextNavigator(start);
            while (item.MoveNext(end, 65535))
            {
                var entry = item.Entry;

                if (!entry.IsDeleted && entry.Font != null)
                {
                    if (entry.CodePoint == 32)
                    {
                        if (double.IsNaN(wordSpacing))
                        {
                            wordSpacing = GetWordSpacing(renderer);
                        }
                        spacing += (wordSpacing + letterSpacing);
                        advance += item.Size * entry.Font.Width(orientation);
                    }
                    else
                    {
                        advance += item.Size * (entry.Font.Width(orientation) + item.Kerning);
                        spacing += letterSpacing;
                    }
                }
            }
        }

        /// <summary>
        /// Spacing values are scaled by glyphScale/spacingScale, and the size is set to 1/glyphScale. The loops
        /// above divide by scale to match this.
        /// </summary>
        protected override void ApplyScale(Double glyphFactor, Double spacingFactor, SvgRenderer renderer)
        {
            glyphScale = glyphFactor;
            spacingScale = spacingFactor;
            // The scaled word spacing goes into each entry's Advance. ArrangeText adds that value
            // only for space characters.
            TextCursor.AssignSpacing(GetLetterSpacing(renderer) * glyphScale / spacingScale, start, end);
            TextCursor.AssignSize(1.0d / glyphScale, start, end);
            TextCursor.AssignAdvance(GetWordSpacing(renderer) * glyphScale / spacingScale, start, end);
        }
    }
}
