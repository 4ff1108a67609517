/*
 * Lays out a bullet string glyph by glyph along a measured path, sends each glyph to the
 * renderer's output and grows the output bounding box around it. Load reads the flags and the
 * bullet text from attributes, and InheritFrom fills any flag still unset from another element.
 * RenderAlongPath then shapes the text, picks a scaling matrix from those flags and walks the
 * glyphs along the path. MeasureLength sums glyph advances with the same formula the walk uses, so
 * the scaling modes can fit the text's total width to a path length.
 */
using System;
using System.Collections.Generic;
using Dalronia.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Text;
using Dalronia.Drawing;
using Dalronia.Publishing;

namespace Dalronia.Layout.TextPaths
{
    /// <summary>
    /// Holds the nullable flags and bullet string that drive path layout; a null field means "not
    /// set here" so InheritFrom can supply it.
    /// </summary>
    class TextPathElement : DocumentElement2
    {
        internal TextPathElement(ElementDefinition name, IXmlNode repo, ParseContext adapter) : base(name, repo, adapter) { }

        public static DocumentElement2 Create(ElementDefinition name, IXmlNode repo, ParseContext adapter)
        {
            return new TextPathElement(name, repo, adapter);
        }

        internal static TextPathElement CreateWithOptions(ElementDefinition name, IXmlNode repo, ParseContext adapter, string template, bool generateXmlData)
        {
            return new TextPathElement(name, repo, adapter);
        }

        System.Nullable<bool> useStrutTop;
        /// <summary>
        /// Unset flags count as true, so this is false only when one of the two flags was
        /// explicitly read as false.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return useStrutBottom.GetValueOrDefault(true) && useStrutTop.GetValueOrDefault(true);
            }
        }

        System.Nullable<bool> useStrutBottom;
        System.Nullable<bool> useFixedStruts;
        System.Nullable<bool> baseLineZero;
        String bullet;

        public void Load(ElementRenderer context)
        {
            useStrutBottom = ShapeStyle.ReadBool(this, 3777);
            // Unlike the other flags, this one is read from the parent element rather than from
            // this element.
            useStrutTop = ShapeStyle.ReadBool(Parent as DocumentElement2, 5512);
            useFixedStruts = ShapeStyle.ReadBool(this, 2098);
            baseLineZero = ShapeStyle.ReadBool(this, 2100);
            // Bullet stays null when the attribute is absent or is not a StringAttribute, which
            // makes RenderAlongPath stop before drawing anything.
            StringAttribute bulletValue = this.Attributes.Get(5167) as StringAttribute;
            bullet = bulletValue != null ? bulletValue.ToString() : null;
        }

        public void InheritFrom(
            ElementRenderer context,
            TextPathElement defaultBinder)
        {
            // The ?? operator keeps an explicit false here; only values still null take the
            // fallback element's value.
            useStrutBottom = useStrutBottom ?? defaultBinder.useStrutBottom;
            useStrutTop = useStrutTop ?? defaultBinder.useStrutTop;
            useFixedStruts = useFixedStruts ?? defaultBinder.useFixedStruts;
            baseLineZero = baseLineZero ?? defaultBinder.baseLineZero;
            bullet = bullet ?? defaultBinder.bullet;
        }

        public void RenderAlongPath(ElementRenderer context, ShapeElement shape, WritingOrientation info)
        {
            // The element's own attributes are applied last, after the inherited state and the
            // shape's, before the style is built.
            context.TextState.InheritFrom(this);
            context.TextState.ApplyAttributes(shape);
            context.TextState.ApplyAttributes(this);
            TextStyle builder = context.TextState.Create();
            if (bullet == null)
            {
                return;
            }
            TextShaper listBuilder = new TextShaper();
            // LastNode is taken before and after appending, so the two cursors bracket exactly the
            // bullet text inside the shaper.
            TextCursor bulletBuilderCookie = listBuilder.LastNode;
            listBuilder.AppendText(bullet, builder);
            TextCursor bulletCookie = listBuilder.LastNode;
            listBuilder.BuildLayout(0, false, context.Output.Document.Resources.FontManager);

            TextAlignment mappingStyle = TextAlignment.Default;

            LineOptions linesMatrix = context.ClipFlags;


            TextNavigator editableRichText = new TextNavigator(bulletBuilderCookie);
            // Second navigator is scratch: it is repositioned to read the size at the bullet end
            // and the start of each glyph span.
            TextNavigator editableRichText1 = new TextNavigator(bulletBuilderCookie);

            System.Collections.Generic.List<MeasuredPath> Paths = context.CollectPaths();
            // With no path there is nothing to lay text along; otherwise the first path is used
            // unless two-path mode switches to the second.
            if (Paths == null || Paths.Count < 1)
            {
                return;
            }

            MeasuredPath path = Paths[0];

            double relPosition = 0;

            AffineMatrix textMatrix = AffineMatrix.Identity;
            // Two-path mode needs the flag set and a second path. Horizontal scale fits the text
            // width to the first path, e.g. length 200 over width 50 gives 4. Vertical scale is
            // the height of the second path's start above the first path's chord divided by the
            // size at the bullet end, e.g. 30 * sin(90°) / 10 gives 3. Glyphs are then placed on
            // the second path.
            if (baseLineZero.GetValueOrDefault() && baseLineZero != null && Paths.Count >= 2)
            {
                double fontSize = MeasureLength(editableRichText, info);

                double pointAngle;
                Vector2D startP = path.PointAtDistance(0d, out pointAngle);
                Vector2D endP = path.PointAtDistance(path.Length, out pointAngle);
                Vector2D rotationP = Paths[1].PointAtDistance(0d, out pointAngle);
                Paths[1].PointAtDistance(Paths[1].Length, out pointAngle);
                // Negated angle between the first path's chord and the vector from its start to
                // the second path's start; its sine gives that height.
                double vy = -CommonUtilities.AngleBetween(endP.X - startP.X, endP.Y - startP.Y, rotationP.X - startP.X, rotationP.Y - startP.Y);
                editableRichText1.CopyFrom(editableRichText);

                editableRichText1.MoveNext(bulletCookie, ushort.MaxValue);
                double width = path.Length / fontSize;
                Vector2D vlinesMatrix = rotationP - startP;
                double fontSizeXY = vlinesMatrix.Length() * Math.Sin(vy) / editableRichText1.Size;
                textMatrix = new AffineMatrix(width, 0, 0, fontSizeXY, 0, 0);
                path = Paths[1];
            }

            // This runs after two-path mode and replaces its matrix with a uniform scale fitted to
            // whichever path is current, e.g. length 120 over width 40 gives 3 on both axes.
            if (useFixedStruts.GetValueOrDefault() && useFixedStruts != null)
            {
                double fontSize = MeasureLength(editableRichText, info);
                double fontSizeXY = path.Length / fontSize;
                textMatrix = new AffineMatrix(fontSizeXY, 0, 0, fontSizeXY, 0, 0);
            }

            while (editableRichText.MoveNext(bulletCookie, ushort.MaxValue))
            {
                if (editableRichText.Entry.Font != null && !editableRichText.Entry.IsDeleted)
                {
                    double glyphAdvance;

                    // Code point 32 is a space: it adds Advance instead of Kerning, matching
                    // MeasureLength so measured and placed widths agree.
                    if (editableRichText.Entry.CodePoint == 32)
                    {
                        glyphAdvance = (editableRichText.Entry.Font.Width(info) * editableRichText.Size + editableRichText.Advance + editableRichText.Spacing) * editableRichText.Position;
                    }
                    else
                    {
                        glyphAdvance = ((editableRichText.Entry.Font.Width(info) + editableRichText.Kerning) * editableRichText.Size + editableRichText.Spacing) * editableRichText.Position;
                    }

                    // A glyph whose midpoint would fall past the path end stops the whole layout,
                    // so every later glyph is dropped too.
                    if (relPosition + textMatrix.M11 * glyphAdvance / 2 > path.Length)
                    {
                        return;
                    }
                    if (relPosition < 0)
                    {
                        relPosition = relPosition + textMatrix.M11 * glyphAdvance;
                        continue;
                    }
                    else
                    if (relPosition == 0)
                    {
                        // The first glyph is nudged 0.05 units in from the path start.
                        relPosition = relPosition + 0.05;
                    }

                    double posAngle;
                    // The path is sampled at the glyph's midpoint, then stepped back half the
                    // scaled advance along the tangent to find the glyph origin.
                    Vector2D pos = path.PointAtDistance(relPosition + textMatrix.M11 * glyphAdvance / 2, out posAngle);
                    double shiftX = pos.X - Math.Cos(posAngle) * textMatrix.M11 * (glyphAdvance / 2);
                    double shiftY = pos.Y + Math.Sin(posAngle) * textMatrix.M22 * (glyphAdvance / 2);
                    // The angle is negated before it feeds the offset below, the bounding-box
                    // corners and the rotation matrix.
                    posAngle = -posAngle;
                    // In two-path mode the glyph is moved off the path by its top edge less half
                    // the descent, scaled from font units by UnitsPerEm. Otherwise it is centred
                    // on the path by half the x-height.
                    if (baseLineZero.GetValueOrDefault() && baseLineZero != null)
                    {
                        shiftX += -Math.Sin(posAngle) * textMatrix.M11
                            * ((-editableRichText.Entry.Font.Font.Descent / 2
                            + Math.Abs(editableRichText.Entry.Font.Font.FontBBox.Top))
                            * editableRichText.Size / editableRichText.Entry.Font.Font.UnitsPerEm);
                        shiftY += Math.Cos(posAngle) * textMatrix.M22
                            * ((-editableRichText.Entry.Font.Font.Descent / 2
                            + Math.Abs(editableRichText.Entry.Font.Font.FontBBox.Top))
                            * editableRichText.Size / editableRichText.Entry.Font.Font.UnitsPerEm);
                    }
                    else
                    {
                        shiftX += Math.Sin(posAngle) * textMatrix.M11 * (editableRichText.Entry.Font.Font.XHeight
                            * editableRichText.Size / editableRichText.Entry.Font.Font.UnitsPerEm / 2);
                        shiftY += -Math.Cos(posAngle) * textMatrix.M22 * (editableRichText.Entry.Font.Font.XHeight
                            * editableRichText.Size / editableRichText.Entry.Font.Font.UnitsPerEm / 2);
                    }

                    // Four corners of the glyph box, built from its advance and font edges, are
                    // rotated, scaled by textMatrix and moved to the origin before being added.
                    context.Output.BBox.Include(textMatrix.Transform(
                        Math.Sin(posAngle) * editableRichText.Size * editableRichText.Entry.Font.EdgeY(info),
                        -Math.Cos(posAngle) * editableRichText.Size * editableRichText.Entry.Font.EdgeY(info)
                        ) + new Vector2D(shiftX, shiftY));

                    context.Output.BBox.Include(textMatrix.Transform(
                        Math.Cos(posAngle) * glyphAdvance
                        - editableRichText.Size * Math.Sin(posAngle) * editableRichText.Entry.Font.EdgeX(info),
                        Math.Sin(posAngle) * glyphAdvance
                        + editableRichText.Size * Math.Cos(posAngle) * editableRichText.Entry.Font.EdgeX(info)
                        ) + new Vector2D(shiftX, shiftY));

                    context.Output.BBox.Include(textMatrix.Transform(
                        Math.Sin(-posAngle) * editableRichText.Size * editableRichText.Entry.Font.EdgeX(info),
                        Math.Cos(posAngle) * editableRichText.Size * editableRichText.Entry.Font.EdgeX(info)
                        ) + new Vector2D(shiftX, shiftY));

                    context.Output.BBox.Include(textMatrix.Transform(
                        Math.Cos(posAngle) * glyphAdvance
                        + editableRichText.Size * Math.Sin(posAngle) * editableRichText.Entry.Font.EdgeY(info),
                        Math.Sin(posAngle) * glyphAdvance
                        - editableRichText.Size * Math.Cos(posAngle) * editableRichText.Entry.Font.EdgeY(info)
                        ) + new Vector2D(shiftX, shiftY));


                    // The scratch navigator is moved back one glyph from the current position, so
                    // the span passed to ShowText covers just this glyph.
                    editableRichText1.CopyFrom(editableRichText);
                    editableRichText1.MovePrevious(bulletBuilderCookie, ushort.MaxValue);

                    // Rotation about the origin is combined with textMatrix, so scaling is part of
                    // every glyph's transform.
                    context.Output.ShowText(new TextSpan(editableRichText1.Clone(), editableRichText.Clone()), new AffineMatrix(Math.Cos(posAngle), Math.Sin(posAngle), -Math.Sin(posAngle), Math.Cos(posAngle), shiftX, shiftY).Multiply(textMatrix), mappingStyle, linesMatrix);
                    // The position advances by the scaled advance, keeping it in path-length units
                    // like the check above.
                    relPosition = relPosition + textMatrix.M11 * glyphAdvance;
                }
            }

        }

        /// <summary>
        /// Sums every glyph's advance from the navigator's position to the end, skipping glyphs
        /// without a font or marked deleted or skipped. Example: widths 0.5 and 0.6 at size 10, no
        /// kerning or spacing, position 1, give 11.
        /// </summary>
        public static double MeasureLength(TextNavigator richTextBuilder, WritingOrientation info)
        {
            double fontSize = 0;
            // Works on a clone so the caller's navigator is not moved; the null limit lets it run
            // to the end of the text.
            TextNavigator richText = new TextNavigator(richTextBuilder.Clone());
            while (richText.MoveNext(null, ushort.MaxValue))
            {
                TextData.CharEntry cookie = richText.Entry;
                if (cookie.Font != null && !cookie.IsDeleted && !cookie.IsSkipped)
                {
                    if (cookie.CodePoint == 32)
                    {
                        fontSize += (cookie.Font.Width(info) * richText.Size + richText.Advance + richText.Spacing) * richText.Position;
                    }
                    else
                    {
                        fontSize += ((cookie.Font.Width(info) + richText.Kerning) * richText.Size + richText.Spacing) * richText.Position;
                    }
                }
            }
            return fontSize;
        }
    }
}
