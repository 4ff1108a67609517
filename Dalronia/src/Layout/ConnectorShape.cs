/*
 * Draws a connector or line shape into a graphics context. Draw resolves fill and line colors from
 * the shape's style reference, its own properties and the theme styles, draws any head and tail
 * markers with DrawLineEnd, and then passes the geometry to DrawGeometry. DrawGeometry fills a
 * guide table, starting from the box width and height, and hands it to RenderPaths and DrawPath.
 * These turn each path segment into graphics-context calls and then paint the path with the chosen
 * fill and stroke options. Draw, DrawPath and DrawLineEnd each wrap their work in Save and
 * RestoreTo, so scaling, width and color changes stay inside that call.
 */
#region Using directives

using System;
using System.Collections.Generic;

using Dalronia.Diagrams.Import;
using Dalronia.Diagrams.Import.Attributes;

using Dalronia.Collections;

using Dalronia.Publisher.Output;
using Dalronia.Drawing;
using Dalronia.Drawing.Colors;
using Dalronia.Drawing.OptionalContent;
using Dalronia.Xml;
using Dalronia.Xml.Attributes;

using Dalronia.Publishing;
using Dalronia.Documents.Theme;

#endregion

namespace Dalronia.Layout
{
    class ConnectorShape : ShapeBase
    {
        /// <summary>
        /// Preset dash patterns keyed by dash name. Each value lists alternating on and off lengths
        /// as multiples of the line width, and ApplyLineStyle multiplies them by the width. For
        /// example, "dash" {4, 3} at width 2 becomes {8, 6}.
        /// </summary>
        public static ChainedDictionary<string, double[]> DashPatterns;
        static ConnectorShape()
        {
            DashPatterns = new ChainedDictionary<string, double[]>();
            DashPatterns.Add("dash", new double[] { 4, 3 });
            DashPatterns.Add("dashDot", new double[] { 4, 3, 1, 3 });
            DashPatterns.Add("dot", new double[] { 1, 3 });
            DashPatterns.Add("lgDash", new double[] { 8, 3 });
            DashPatterns.Add("lgDashDot", new double[] { 8, 3, 1, 3 });
            DashPatterns.Add("lgDashDotDot", new double[] { 8, 3, 1, 3, 1, 3 });
            // "solid" holds a single entry, so it has no gap length.
            DashPatterns.Add("solid", new double[] { 1 });
            DashPatterns.Add("sysDash", new double[] { 3, 1 });
            DashPatterns.Add("sysDashDot", new double[] { 3, 1, 1, 1 });
            DashPatterns.Add("sysDashDotDot", new double[] { 3, 1, 1, 1, 1, 1 });
            DashPatterns.Add("sysDot", new double[] { 1, 1 });
        }

        /// <summary>
        /// The base constructor handles the common shape setup. Here the non-visual properties
        /// element is looked up under a primary code and then a fallback code. It must exist under
        /// one of them, because its connection child is then looked up without a null check.
        /// </summary>
        public ConnectorShape(IXmlNode node, ElementRenderer renderer, Stack<TransformState> transforms, ChainedDictionary<ShapeIdentity, ShapeBase> shapes, ChainedDictionary<ShapeIdentity, ShapeBase> layoutShapes)
            : base(node, renderer, transforms, shapes, layoutShapes)
        {
            DocumentElement2 nonVisual = Element.FindChild(536874616);
            if (nonVisual == null)
            {
                nonVisual = Element.FindChild(536874611);
            }

            // The connection element gets the same two-code fallback as the non-visual element
            // above.
            DocumentElement2 connection = nonVisual.FindChild(536871827);
            if (connection == null)
            {
                connection = nonVisual.FindChild(536871822);
            }
        }

        /// <summary>
        /// Walks the children of a geometry node in document order. It recurses into container
        /// nodes and draws each path node, so nested path lists are flattened depth-first.
        /// </summary>
        internal void RenderPaths(IXmlNode node, Dictionary<string, double> guides, GraphicsContext gc, LineOptions options)
        {
            foreach (IXmlNode child in node.Children3)
            {
                // A container node: recurse with the same guides and options. A child is tested
                // against both codes independently.
                if (child.Name.LocalName.Code == 3977)
                {
                    RenderPaths(child, guides, gc, options);
                }

                if (child.Name.LocalName.Code == 3972)
                {
                    DrawPath(child, guides, gc, options);
                }
            }
        }

        /// <summary>
        /// Draws one path. The path's own coordinate space is scaled onto the guide width and
        /// height, each segment is replayed through the graphics context while the current point is
        /// tracked in x and y, and the path is then painted. The graphics state is restored at the
        /// end, which undoes the scale and the thinner line width.
        /// </summary>
        private void DrawPath(IXmlNode path, Dictionary<string, double> guides, GraphicsContext gc, LineOptions options)
        {
            LengthAttribute xAttribute;
            LengthAttribute yAttribute;

            // The scale defaults to 1 on an axis whose size attribute is absent, so coordinates
            // are then used unscaled.
            double x = 1;
            double y = 1;


            // The scale is the guide width over the path's declared width. For example,
            // guides["w"] = 200 and a path width of 100 give x = 2, so path coordinates double
            // horizontally.
            if ((xAttribute = path.Attributes[5970] as LengthAttribute) != null)
            {
                x = guides["w"] / xAttribute.GetLength(AttributeKind.None, null, null);
            }

            if ((yAttribute = path.Attributes[2423] as LengthAttribute) != null)
            {
                y = guides["h"] / yAttribute.GetLength(AttributeKind.None, null, null);
            }

            // The saved depth is restored at the end of the method, so the scaling matrix and
            // reduced line width below apply only to this path.
            int state = gc.Save();

            // The scale is applied to the whole coordinate system, so every segment coordinate
            // below is given in path units.
            gc.ConcatMatrix(new AffineMatrix(x, 0, 0, y, 0, 0));
            // Divides the width by the landanor scale so the stroke keeps roughly its set
            // thickness after scaling; e.g. x = y = 2 divides it by about 2.83.
            gc.SetLineWidth(gc.GraphicsState.LineWidth / Math.Sqrt(x * x + y * y));

            // From here on, x and y stop being scale factors and hold the current pen position.
            // The arc case needs that position to find its center.
            x = 0;
            y = 0;

            foreach (IXmlNode segment in path.Children3)
            {
                switch (segment.Name.LocalName.Code)
                {
                    // The moved-to point becomes the current point for a following arc.
                    case 3472: //Name="moveTo">
                        DocumentElement2 movePoint = (segment as DocumentElement2).FindChild(620761204);
                        xAttribute = movePoint.Attributes[6057] as LengthAttribute;
                        yAttribute = movePoint.Attributes[6091] as LengthAttribute;
                        gc.MoveTo(x = xAttribute.GetLength(AttributeKind.None, null, guides) * PresetShapeInput.AngleUnitScale, y
                                   = yAttribute.GetLength(AttributeKind.None, null, guides) * PresetShapeInput.AngleUnitScale);
                        break;
                    // A line segment also records its end as the current point.
                    case 3144: //Name="lnTo">
                        DocumentElement2 linePoint = (segment as DocumentElement2).FindChild(620761204);
                        xAttribute = linePoint.Attributes[6057] as LengthAttribute;
                        yAttribute = linePoint.Attributes[6091] as LengthAttribute;
                        gc.SetPosition(x = xAttribute.GetLength(AttributeKind.None, null, guides) * PresetShapeInput.AngleUnitScale, y
                                   = yAttribute.GetLength(AttributeKind.None, null, guides) * PresetShapeInput.AngleUnitScale);
                        break;
                    // Arc: the radii and angles come from guide-aware attributes. The center is
                    // found by stepping back from the current point along the start angle, and the
                    // arc's end becomes the new current point.
                    case 256: //Name="arcTo"
                        double radiusX = PresetShapeInput.AngleUnitScale * ((LengthAttribute)segment.Attributes[6028]).GetLength(AttributeKind.None, null, guides);
                        double radiusY = PresetShapeInput.AngleUnitScale * ((LengthAttribute)segment.Attributes[2561]).GetLength(AttributeKind.None, null, guides);
                        // When both radii are effectively zero the segment is skipped and the
                        // current point stays unchanged.
                        if (Math.Abs(radiusX) + Math.Abs(radiusY) < 0.00000001)
                        {
                            break;
                        }
                        // The start angle is mirrored as 2π minus the scaled attribute value.
                        double startAngle = 2.0 * Math.PI - ((LengthAttribute)segment.Attributes[5088]).GetLength(AttributeKind.None, null, guides) * PresetShapeInput.Tolerance;

                        // Wraps into [0, 2π): an attribute value of 0 gives exactly 2π, which
                        // becomes 0 here.
                        if (startAngle >= 2.0 * Math.PI)
                        {
                            startAngle -= 2.0 * Math.PI;
                        }

                        double sweepAngle = ((LengthAttribute)segment.Attributes[5275]).GetLength(AttributeKind.None, null, guides) * PresetShapeInput.Tolerance;
                        double endAngle = startAngle - sweepAngle;
                        double savedEndAngle = endAngle;
                        // Polar radius of the ellipse at the start angle, rx·ry / sqrt((ry·cosθ)²
                        // + (rx·sinθ)²). With rx = ry = 10 and any θ this is 10.
                        double radius = radiusX * radiusY / Math.Sqrt(Math.Pow(radiusY * Math.Cos(startAngle), 2) + Math.Pow(radiusX * Math.Sin(startAngle), 2));

                        // The center lies one radius back along the angle from the current point.
                        // The y term is added, not subtracted, because y grows in the opposite
                        // direction to the usual math convention. With radius 10 and θ = 0, the
                        // center is (x − 10, y).
                        double centerX = x - radius * Math.Cos(startAngle);
                        double centerY = y + radius * Math.Sin(startAngle);

                        // Converts both polar angles to the ellipse's parametric angles with
                        // atan2, scaling sin by rx and cos by ry. The conversion does nothing on a
                        // circle.
                        startAngle = Math.Atan2(Math.Sin(startAngle) * radiusX, Math.Cos(startAngle) * radiusY);
                        endAngle = Math.Atan2(Math.Sin(endAngle) * radiusX, Math.Cos(endAngle) * radiusY);

                        // Exact equality through object.Equals: only a sweep of exactly 2π takes
                        // the full-ellipse branch, which passes the center and both radii to
                        // gc.Line instead of gc.Chord.
                        if (Equals(2.0 * Math.PI, sweepAngle))
                        {
                            gc.Line(centerX, centerY, radiusX, radiusY);
                        }
                        else
                        {
                            // The angles are negated, and the direction flag is set for a negative
                            // sweep.
                            gc.Chord(centerX, centerY, radiusX, radiusY, -startAngle, -endAngle, sweepAngle < 0 ? true : false);
                        }

                        // The end point is recomputed from the unconverted end angle, so it uses
                        // the same polar convention as the center calculation.
                        endAngle = savedEndAngle;
                        radius = radiusX * radiusY / Math.Sqrt(Math.Pow(radiusY * Math.Cos(endAngle), 2) + Math.Pow(radiusX * Math.Sin(endAngle), 2));
                        x = centerX + radius * Math.Cos(endAngle);
                        y = centerY - radius * Math.Sin(endAngle);

                        break;
                    // Cubic Bézier: the three children are the first control point, the second
                    // control point and the end point, in that order. The end point becomes the
                    // current point.
                    case 1199: //Name="cubicBezTo">
                        xAttribute = (LengthAttribute)segment.Children3[0].Attributes[6057];
                        yAttribute = (LengthAttribute)segment.Children3[0].Attributes[6091];

                        double controlX = ((LengthAttribute)segment.Children3[1].Attributes[6057]).GetLength(AttributeKind.None, null, guides) * PresetShapeInput.AngleUnitScale;
                        double controlY = ((LengthAttribute)segment.Children3[1].Attributes[6091]).GetLength(AttributeKind.None, null, guides) * PresetShapeInput.AngleUnitScale;

                        x = ((LengthAttribute)segment.Children3[2].Attributes[6057]).GetLength(AttributeKind.None, null, guides) * PresetShapeInput.AngleUnitScale;
                        y = ((LengthAttribute)segment.Children3[2].Attributes[6091]).GetLength(AttributeKind.None, null, guides) * PresetShapeInput.AngleUnitScale;

                        gc.SetEndPoint(xAttribute.GetLength(AttributeKind.None, null, guides) * PresetShapeInput.AngleUnitScale, yAttribute.GetLength(AttributeKind.None, null, guides) * PresetShapeInput.AngleUnitScale,
                                   controlX, controlY, x, y);

                        break;
                    // Quadratic Bézier: the children are the control point and the end point. The
                    // end point becomes the current point.
                    case 4235: //Name="quadBezTo">
                        xAttribute = (LengthAttribute)segment.Children3[0].Attributes[6057];
                        yAttribute = (LengthAttribute)segment.Children3[0].Attributes[6091];

                        x = ((LengthAttribute)segment.Children3[1].Attributes[6057]).GetLength(AttributeKind.None, null, guides) * PresetShapeInput.AngleUnitScale;
                        y = ((LengthAttribute)segment.Children3[1].Attributes[6091]).GetLength(AttributeKind.None, null, guides) * PresetShapeInput.AngleUnitScale;

                        gc.Ellipse(xAttribute.GetLength(AttributeKind.None, null, guides) * PresetShapeInput.AngleUnitScale, yAttribute.GetLength(AttributeKind.None, null, guides) * PresetShapeInput.AngleUnitScale, x,
                                   y);
                        break;
                    // The close segment calls gc.BeginPath and leaves the tracked current point
                    // unchanged.
                    case 880: //Name="close">
                        gc.BeginPath();
                        break;
                }
            }

            // When attribute 5176 is present with type 2, the options are ANDed with FillFlag,
            // which keeps only the fill bit if it is already set.
            if (path.Attributes[5176] != null && path.Attributes[5176].Type == 2)
            {
                options &= LineOptions.FillFlag;
            }

            // When attribute 2029 is present with type 4, the options are ANDed with StrokeFlag in
            // the same way.
            if (path.Attributes[2029] != null && path.Attributes[2029].Type == 4)
            {
                options &= LineOptions.StrokeFlag;
            }

            gc.PaintPath(options);

            gc.RestoreTo(state);
        }

        /// <summary>
        /// Evaluates each guide formula in list order and stores it by name. Each formula gets the
        /// dictionary being filled, so it can use names set earlier. A repeated name overwrites its
        /// earlier value. A null list is ignored.
        /// </summary>
        private void ApplyGuides(Dictionary<string, double> guides, DocumentElement2 guideList)
        {
            if (guideList != null)
            {
                foreach (IXmlNode guide in guideList.Children3)
                {
                    guides[guide.Attributes[3537].ToString()] = (guide.Attributes[2140] as ExpressionAttribute).GetLength(AttributeKind.None, null, guides);
                }
            }
        }

        /// <summary>
        /// Seeds the guides with the box size, evaluates the guide lists, and renders the paths of
        /// the preset definition, or of the geometry itself when no preset is named.
        /// </summary>
        private void DrawGeometry(DocumentElement2 geometry, GraphicsContext gc, LineOptions options)
        {
            Dictionary<string, double> guides = new Dictionary<string, double>();
            // The box is divided by AngleUnitScale here and path coordinates are multiplied by it
            // later, so the two cancel out at drawing time.
            guides.Add("w", Bounds.Width / PresetShapeInput.AngleUnitScale);
            guides.Add("h", Bounds.Height / PresetShapeInput.AngleUnitScale);
            DocumentElement2 definition = null;
            // Attribute 4203 names a preset. The preset's definition, taken from the context's
            // preset table, supplies the guide lists and the paths.
            if (geometry.Attributes[4203] != null)
            {
                definition = Owner.Context.PresetShapes[geometry.Attributes[4203].ToString()];
            }
            else
            {
                definition = geometry;
            }

            // For each pair of lists the definition's list is applied before the geometry's own,
            // so same-named entries on the shape override the preset. The second pair is applied
            // after the first, so its formulas can read names the first pair set.
            ApplyGuides(guides, definition.FindChild(620757346));
            ApplyGuides(guides, geometry.FindChild(620757346));

            ApplyGuides(guides, definition.FindChild(620759315));
            ApplyGuides(guides, geometry.FindChild(620759315));
            RenderPaths(definition, guides, gc, options);

        }

        /// <summary>
        /// Draws a line-end marker at (x, y). Its size comes from the line width and the length and
        /// width keywords, and its orientation from the box diagonal unless ignoreAngle is set. The
        /// graphics state is restored afterwards.
        /// </summary>
        private void DrawLineEnd(GraphicsContext gc, double x, double y, DocumentElement2 lineEnd, bool atStart, bool ignoreAngle)
        {
            int a = gc.Save();
            gc.SetLineWidth(gc.GraphicsState.LineWidth / Math.Sqrt(2));

            // Missing attributes default to "none", "med" and "med". An unknown length or width
            // keyword is sized like "med".
            string stop = ShapeHelper.GetAttributeText(lineEnd, 5695) ?? "none";
            string lenght = ShapeHelper.GetAttributeText(lineEnd, 5970) ?? "med";
            string width = ShapeHelper.GetAttributeText(lineEnd, 3007) ?? "med";

            // The base length is the line width with a floor of 2. For example, a width of 1 gives
            // 2, and "med" doubles it to 4, while "lg" triples it.
            double len = Math.Max(gc.GraphicsState.LineWidth, 2.0);
            if (lenght == "lg")
            {
                len *= 3;
            }
            else if (lenght == "sm")
            {
                len *= 1;
            }
            else
            {
                len *= 2;
            }

            // The width starts at twice the floored line width. With line width 1: "sm" gives 4,
            // "med" 6 and "lg" 8.
            double wid = Math.Max(gc.GraphicsState.LineWidth, 2.0) * 2.0;
            if (width == "lg")
            {
                wid *= 2;
            }
            else if (width == "sm")
            {
                wid *= 1;
            }
            else
            {
                wid *= 1.5;
            }

            // +1 at the start and −1 at the end, so the marker's wing points sit on opposite sides
            // at the two ends.
            double mln = ((bool)atStart ? 1 : -1);
            // The angle of the box diagonal, atan2(height, width). A 100×100 box gives π/4.
            // ignoreAngle forces 0.
            double alfa_rad = ignoreAngle ? 0 : Math.Atan2(Bounds.Height, Bounds.Width);
            // The two wing points, at ±len across and wid along the unrotated axis, before
            // rotation.
            Vector2D pnt2 = new Vector2D(mln * wid, len);
            Vector2D pnt3 = new Vector2D(mln * wid, -len);

            pnt2 = ShapeHelper.RotatePoint(pnt2, alfa_rad);
            pnt3 = ShapeHelper.RotatePoint(pnt3, alfa_rad);

            // An end type that matches no case draws nothing.
            switch (stop)
            {
                case "arrow":
                    gc.SetJoinStyle(LineCap2.Round);
                    gc.MoveTo(x + pnt2.X, y + pnt2.Y);
                    gc.SetPosition(x, y);
                    gc.SetPosition(x + pnt3.X, y + pnt3.Y);
                    gc.StrokePath();
                    break;

                case "diamond":
                    // Diamond and oval rotate the whole coordinate system about (x, y), then draw
                    // in unrotated offsets.
                    gc.ConcatMatrix(AffineMatrix.CreateRotation(-alfa_rad, x, y));

                    gc.MoveTo(x - wid / 1.5, y);
                    gc.SetPosition(x, len / 1.2 + y);
                    gc.SetPosition(x + wid / 1.5, y);
                    gc.SetPosition(x, -len / 1.2 + y);

                    gc.FillPath();
                    break;

                case "oval":
                    gc.ConcatMatrix(AffineMatrix.CreateRotation(-alfa_rad, x, y));
                    gc.Line(x, y, wid / 1.7, len / 1.2);
                    gc.FillPath();
                    break;

                // "stealth" is drawn exactly like "triangle".
                case "stealth":
                case "triangle":
                    gc.MoveTo(x + pnt2.X, y + pnt2.Y);
                    gc.SetPosition(x, y);
                    gc.SetPosition(x + pnt3.X, y + pnt3.Y);
                    gc.SetPosition(x + pnt2.X, y + pnt2.Y);
                    gc.SetPosition(x, y);
                    gc.ClosePathFill();
                    break;

                case "none":
                    break;
            }

            gc.RestoreTo(a);
        }

        private ColorValue ResolveColor(DocumentElement2 colorElement)
        {
            return Owner.ResolveColor(colorElement);
        }

        /// <summary>
        /// Resolves the reference color, stores it as the "phClr" named color, and then takes the
        /// fill from the selected effect style. It returns null when the reference resolves to no
        /// color.
        /// </summary>
        private ColorValue ResolveFillColor(DocumentElement2 fillReference)
        {
            int styleIndex;
            // An index that is not an integer defaults to 1. The value is then capped at 3, and
            // styleIndex − 1 selects the style.
            if (!int.TryParse(fillReference.Attributes[2627].ToString(), out styleIndex))
            {
                styleIndex = 1;
            }

            styleIndex = Math.Min(styleIndex, 3);


            ColorValue phClr = Owner.ResolveColor(fillReference);

            if (phClr == null)
                return null;

            ThemeColorScheme clrMapWithThm = Owner.Context.ColorScheme;
            DocumentElement2 style = clrMapWithThm.EffectStyles[styleIndex - 1];
            // "phClr" is set before the style is used, so style colors that refer to that name
            // pick up this reference's color.
            Owner.Context.Master.NamedColors["phClr"] = phClr.Clone();
            ColorValue clr = null;
            // A style with local-name hash 2351 produces its color through ApplyGradient. Any
            // other style lets the formatter parse the reference element itself.
            if (style.Name.LocalNameHash == 2351)
            {
                Owner.ApplyGradient(ref clr, style, Bounds);
            }
            else
            {
                clr = Owner.Context.Builder.Formatter.ParseColor(fillReference);
            }

            return clr;

        }

        /// <summary>
        /// Works like ResolveFillColor, but selects from BackgroundFillStyles and applies that
        /// style's line settings to the output context. lineColor is left null when the reference
        /// has no color.
        /// </summary>
        private void ResolveLineColor(DocumentElement2 lineReference, IOutputContext context, ref ColorValue lineColor)
        {
            int styleIndex;
            if (!int.TryParse(lineReference.Attributes[2627].ToString(), out styleIndex))
            {
                styleIndex = 1;
            }

            styleIndex = Math.Min(styleIndex, 3);

            lineColor = Owner.ResolveColor(lineReference);

            if (lineColor == null)
                return;

            ThemeColorScheme clrMapWithThm = Owner.Context.ColorScheme;
            DocumentElement2 style = clrMapWithThm.BackgroundFillStyles[styleIndex - 1];
            Owner.Context.Master.NamedColors["phClr"] = lineColor.Clone();
            ApplyLineStyle(style, context.Dest);

            // A solid fill inside the chosen style replaces the reference color. The ?. handles a
            // null style slot.
            DocumentElement2 solidFill = style?.FindChild(620761939);
            if (solidFill != null)
            {
                lineColor = ResolveColor(solidFill);
            }
        }

        /// <summary>
        /// Applies an element's line width, cap, join and preset dash settings to the context. A
        /// null element changes nothing.
        /// </summary>
        public static void ApplyLineStyle(DocumentElement2 lineElement, GraphicsContext gc)
        {
            if (lineElement != null)
            {
                double lineWidth = 0;
                // The width attribute is converted from EMU to points by dividing by EmuPerPoint.
                // Without it, lineWidth stays 0 and the context's width is unchanged.
                if (lineElement.Attributes[5970] != null)
                {
                    lineWidth = ((NumberAttribute)lineElement.Attributes[5970]).Number / PresentationReader.EmuPerPoint;
                    gc.SetLineWidth(lineWidth);
                }

                // The cap attribute maps "flat" to Butt and "rnd" to Round. Any other present
                // value maps to Square.
                if (lineElement.Attributes[711] != null)
                {
                    switch (lineElement.Attributes[711].ToString())
                    {
                        case "flat":
                            gc.SetJoinStyle(LineCap2.Butt);
                            break;
                        case "rnd":
                            gc.SetJoinStyle(LineCap2.Round);
                            break;
                        default:
                            gc.SetJoinStyle(LineCap2.Square);
                            break;
                    }
                }

                // The three join checks run in order bevel, round, miter, so if several are
                // present the last one found wins.
                if (lineElement.FindChild(620757429) != null)
                {
                    gc.SetCapStyle(LineJoin2.Bevel);
                }

                if (lineElement.FindChild(620761472) != null)
                {
                    gc.SetCapStyle(LineJoin2.Round);
                }

                if (lineElement.FindChild(620760432) != null)
                {
                    gc.SetCapStyle(LineJoin2.Miter);
                    lineElement.FindChild(620760432);
                }

                DocumentElement2 presetDash = lineElement.FindChild(620761197);

                if (presetDash != null)
                {
                    // The pattern is looked up by the preset's name, and each entry is multiplied
                    // by the width read above, or by 0 when no width was given.
                    double[] pattern = DashPatterns[presetDash.Attributes[5856].ToString()];
                    double[] scaledPattern = new double[pattern.Length];
                    for (int i = 0; i < pattern.Length; i++)
                    {
                        scaledPattern[i] = pattern[i] * lineWidth;
                    }
                }
            }
        }

        /// <summary>
        /// Draws the connector inside its own optional-content group, named after the shape. Both
        /// the drawing state and the optional-content depth are restored afterwards, and the
        /// shape's bounds are then registered as a floating object even when nothing was drawn.
        /// </summary>
        public override void Draw(IOutputContext context, int depth)
        {
            ColorValue fillColor = null, lineColor = null;
            string name = GetName();
            int state = context.Dest.Save();
            // The group is registered in the resources, made visible by default and appended to
            // the display order before drawing begins.
            ContentGroup group = context.Resources.OptionalContent.Add(name, name);
            context.Resources.OptionalContent.Default.DefaultVisibility = true;
            context.Resources.OptionalContent.Default.Order.Add(group, name);

            int oldContext = context.Dest.BeginOptionalContent(group);
            context.Dest.ConcatMatrix(Transform);

            // Nothing is painted without a fill node. Only the restores and the floating-object
            // placement run.
            if (FillNode != null)
            {
                // Maps a local box (0, 0, width, height) onto Bounds, combined with a vertical
                // flip about the box height, so local y counts down from the top.
                context.Dest.ConcatMatrix(AffineMatrix.CreateRectMapping(new BoundingRect(0, 0, Bounds.Width, Bounds.Height), Bounds).Multiply(new AffineMatrix(1, 0, 0, -1, 0, Bounds.Height)));

                // Colors are resolved in rising priority: the style reference first, then explicit
                // solid fills and gradients on the shape properties, which overwrite it.
                DocumentElement2 style = Element.FindChild(536876115);
                if (style != null)
                {
                    fillColor = ResolveFillColor(style.FindChild(620759043));
                    ResolveLineColor(style.FindChild(620760130), context, ref lineColor);
                }

                DocumentElement2 solidFill = ShapeProperties.FindChild(620761939);

                if (solidFill != null)
                {
                    fillColor = ResolveColor(solidFill);
                }

                if (Owner != null)
                {
                    Owner.ApplyGradient(ref fillColor, ShapeProperties, Bounds);
                }

                // The line properties are applied to the context before the line's solid fill can
                // replace the line color.
                DocumentElement2 line = ShapeProperties.FindChild(620760123);
                ApplyLineStyle(line, context.Dest);
                DocumentElement2 lineFill = line?.FindChild(620761939);
                if (lineFill != null)
                {
                    lineColor = ResolveColor(lineFill);
                }

                // The paint options follow the colors found: fill only gives FillFlag, line only
                // gives StrokeFlag, and both give NoPaint. They are later masked in DrawPath.
                LineOptions options = LineOptions.None;
                if (fillColor != null)
                {
                    context.Dest.SetFillColor(fillColor);
                    options = LineOptions.FillFlag;
                }

                if (lineColor != null)
                {
                    context.Dest.SetStrokeColor(lineColor);
                    if (options == 0)
                    {
                        options = LineOptions.StrokeFlag;
                    }
                    else if (options == LineOptions.FillFlag)
                    {
                        options = LineOptions.NoPaint;
                    }
                }

                // The fill is temporarily set to the line color so the filled end markers take the
                // line's color. The previous fill is restored before the geometry is painted.
                ColorValue previousFill = context.Dest.GraphicsState.FillColor;

                if (lineColor != null)
                {
                    context.Dest.SetFillColor(lineColor);
                }

                if (line != null)
                {
                    // Markers follow the box diagonal only when the preset name contains "line" or
                    // "straight". For other presets, or when no preset is named, they are drawn
                    // unrotated.
                    bool ignoreAngle = FillNode.Attributes.Get(4203) == null || (
                                     !FillNode.Attributes.Get(4203).ToString().Contains("line") &&
                                     !FillNode.Attributes.Get(4203).ToString().Contains("straight") //straight connector
                                 );

                    DocumentElement2 headEnd = line.FindChild(620759460);

                    if (headEnd != null)
                    {
                        // The head marker sits at the local origin and the tail marker at the
                        // opposite corner of the box.
                        DrawLineEnd(context.Dest, 0, 0, headEnd, true, ignoreAngle);
                    }

                    DocumentElement2 tailEnd = line.FindChild(620762378);
                    if (tailEnd != null)
                    {
                        DrawLineEnd(context.Dest, Bounds.Width, Bounds.Height, tailEnd, false, ignoreAngle);
                    }
                }

                context.Dest.SetFillColor(previousFill);
                DrawGeometry(FillNode, context.Dest, options);

            }
            // The optional-content depth is restored before the saved graphics state.
            context.Dest.RestoreToDepth(oldContext);
            context.Dest.RestoreTo(state);

            if (Owner != null)
            {
                Owner.Context.PlaceFloatingObject(Bounds, depth, GetName());
            }
        }
    }
}
