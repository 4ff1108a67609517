/*
 * Draws a chart shape. When a chart node is present, Draw follows the node's relationship id from
 * the package part held in the parse context, loads the target part's XML and builds the chart
 * into a box-sized local space. The box and graphics state of the output context are saved and
 * restored around this. Definition exposes the diagram node, which the group shape uses to find
 * related drawing parts.
 */
#region Using directives

using System.Collections.Generic;

using Dalronia.Collections;

using Dalronia.Publisher.Output;
using Dalronia.Drawing;
using Dalronia.Drawing.Colors;
using Dalronia.Xml;

using Dalronia.Publishing;
using Dalronia.Packaging;
using Dalronia.Layout.Formatting;
using Dalronia.Charting.Layout;

#endregion

namespace Dalronia.Layout
{
    class DiagramShape : ShapeBase
    {
        public DiagramShape(IXmlNode node, ElementRenderer renderer, Stack<TransformState> transforms, ChainedDictionary<ShapeIdentity, ShapeBase> shapes, ChainedDictionary<ShapeIdentity, ShapeBase> layoutShapes) : base(node, renderer, transforms, shapes, layoutShapes)
        {

        }

        /// <summary>
        /// The shape's bounds are registered as a floating object whether or not a chart was drawn.
        /// Owner must be set here.
        /// </summary>
        public override void Draw(IOutputContext context, int depth)
        {
            if (ChartNode != null)
            {
                int state = context.Dest.Save();
                // Captures the current output box so it can be put back after the chart has drawn
                // into a box sized to this shape.
                BoundingRect oldBBox = new BoundingRect(context.Dest.BBox.Left, context.Dest.BBox.Bottom, context.Dest.BBox.Right, context.Dest.BBox.Top);
                context.Dest.BBox = new BoundingRect(0, 0, Bounds.Width, Bounds.Height);
                // Moves the origin to the shape's lower-left corner, so the chart draws in
                // coordinates from (0, 0) to (width, height).
                context.Dest.ConcatMatrix(AffineMatrix.CreateTranslation(Bounds.Left, Bounds.Bottom));

                ParseContext info = ChartNode.Info;
                string relationId = ChartNode.Attributes.Get(285215287).ToString();
                if (relationId != null)
                {
                    // The relationship is resolved against the package part stored as the parse
                    // context's user state. Its target part's XML is the chart definition.
                    DocumentElement2 chart = (DocumentElement2)((PackagePart)info.UserState).Relationships[relationId].GetTargetPart().XmlContent;
                    Dictionary<string, ColorValue> colors = Owner.Context.Master.NamedColors;
                    WordContentFormatter formatter = Owner.Context.Builder;
                    if (chart != null && formatter != null)
                    {
                        ChartBuilder.Build(chart, formatter.StyleSheet, colors, context.Dest);
                    }
                }

                context.Dest.BBox = oldBBox;
                context.Dest.RestoreTo(state);
            }
            Owner.Context.PlaceFloatingObject(Bounds, depth, GetName());
        }

        public DocumentElement2 Definition
        {
            get { return DiagramNode; }
        }
    }
}
