/*
 * Draws one arrow-like figure between two points by placing a preset shape in a rotated and scaled
 * frame along the segment. Render first seeds the shared ShapeDefinition's AdjustValues with "w"
 * and "h" taken from the segment length. It then overlays the values from the chosen shape's guide
 * and adjust lists, pushes a transform on context.Destination, applies fill and stroke from the
 * stored elements and renders the shape group. The destination state is saved before the transform
 * and restored after drawing, so the transform does not carry into later output.
 */
using System;
using System.Collections.Generic;
using Dalronia.Drawing;
using Dalronia.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Diagrams.Import.Attributes;
using Dalronia.Publishing;

namespace Dalronia.Diagrams.Import
{
    internal class ArrowRenderer
    {
        /// <summary>
        /// Codes compared against element and attribute name codes to find the shape's line figure,
        /// its index attribute, and its guide and adjust lists.
        /// </summary>
        private const int FigureTag = 436212675;
        private const int LineTag = 620761198;
        private const int IdxAttribute = 4203;
        private const int GuideListTag = 620757346;
        private const int AdjustListTag = 620759315;
        private const int NameAttribute = 3537;
        private const int ValueAttribute = 2140;

        /// <summary>
        /// Set once by the constructor; the AdjustValues of commands is replaced on every Render
        /// call.
        /// </summary>
        private DocumentElement2 drwSemicircumference = null;
        private DocumentElement2 spLine = null;
        private ShapeDefinition commands = null;
        /// <summary>
        /// Passed to ApplyFill and ApplyStroke together with the two stored elements.
        /// </summary>
        public int Number = 1;

        //---------------------------------------------------------------------
        public ArrowRenderer(DocumentElement2 drwSemicircumference, DocumentElement2 spLine, ShapeDefinition commands, int n)
        {
            this.drwSemicircumference = drwSemicircumference;
            this.spLine = spLine;
            this.commands = commands;
            this.Number = n;
        }

        //---------------------------------------------------------------------
        public void Render(double x1, double y1, double x2, double y2, ShapeConverter context)
        {
            double radSide = 0.225;
            double hRad = 1.35;
            // Distance between the points; if the points are equal it is 0, and the later
            // divisions by width give non-finite matrix entries.
            double width = Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1));
            // (hx,hy) and (hw,hh) are the points 22.5% and 77.5% of the way from (x1,y1) to
            // (x2,y2); for (0,0) to (100,0) they are (22.5,0) and (77.5,0), and width is 100.
            double hx = (double)x2 - (1.0 - radSide) * ((double)x2 - (double)x1);
            double hy = (double)y2 - (1.0 - radSide) * ((double)y2 - (double)y1);
            double hw = (double)x2 - radSide * ((double)x2 - (double)x1);
            double hh = (double)y2 - radSide * ((double)y2 - (double)y1);

            // set drawing parameters
            commands.AdjustValues = new Dictionary<string, double>();
            commands.AdjustValues.Add("w", width * radSide);
            commands.AdjustValues.Add("h", hRad * width * radSide);
            DocumentElement2 figure;
            DocumentElement2 shape = null;

            // get shape and style
            if ((figure = drwSemicircumference.FindChild(FigureTag)) != null)
            {
                if ((figure = figure.FindChild(LineTag)) != null)
                {
                    shape = context.NodeMap[figure.Attributes[IdxAttribute].ToString()];
                }
            }
            shape = shape ?? context.NodeMap[this.commands.Label];
            // Guide list entries are evaluated first and adjust list entries second, so on a
            // duplicate name the adjust list value wins; every value is evaluated with the
            // Vertical axis.
            DocumentElement2 group = shape.FindChild(GuideListTag);
            if (group != null)
            {
                foreach (IXmlNode an in group.Children3)
                {
                    commands.AdjustValues[an.Attributes[NameAttribute].ToString()]
                        = (an.Attributes[ValueAttribute] as ExpressionAttribute)
                        .GetLength(AttributeKind.None, context, ShapeConverter.GradientAxis.Vertical);
                }
            }
            group = shape.FindChild(AdjustListTag);
            if (group != null)
            {
                foreach (IXmlNode an in group.Children3)
                {
                    commands.AdjustValues[an.Attributes[NameAttribute].ToString()]
                        = (an.Attributes[ValueAttribute] as ExpressionAttribute)
                        .GetLength(AttributeKind.None, context, ShapeConverter.GradientAxis.Vertical);
                }
            }

            // Saved before the matrix is concatenated; RestoreTo at the end returns the
            // destination to this state.
            int state = context.Destination.Save();
            // The translation moves the origin off the 22.5% point by half of 1.35 times the
            // perpendicular (hh−hy, −(hw−hx)); in the example this is (22.5, −37.125) before
            // scaling by AngleUnitScale.
            AffineMatrix ctm = new AffineMatrix(1.0, 0.0, 0.0, 1.0, 
                (hx + hRad / 2.0 * (hh - hy)) * PresetShapeInput.AngleUnitScale, (hy - hRad / 2.0 * (hw - hx)) * PresetShapeInput.AngleUnitScale);

            // A rotation whose x axis follows the segment direction, scaled by
            // (hw−hx)/width/0.225; for any segment this length factor is 0.55/0.225 ≈ 2.44.
            AffineMatrix currentCTM = new AffineMatrix((hw - hx) / width / radSide, (hh - hy) / width / radSide, 
                -(hh - hy) / width / radSide, (hw - hx) / width / radSide, 
                0.0, 0.0);
            // The innermost matrix mirrors the y axis and shifts by the scaled h, so the shape is
            // flipped within its h-high box and then combined with the rotation and translation.
            context.Destination.ConcatMatrix(ctm.Multiply(currentCTM.Multiply(new AffineMatrix(1.0, 0.0, 0.0, -1.0, 
                0.0, hRad * width * radSide * PresetShapeInput.AngleUnitScale))));

            // draw
            context.ApplyFill(spLine, this.drwSemicircumference, this.Number, ShapeConverter.GradientAxis.Vertical);
            context.ApplyStroke(spLine, this.drwSemicircumference, this.Number, ShapeConverter.GradientAxis.Vertical);
            context.RenderGroup(shape, ShapeConverter.GradientAxis.Vertical);
            context.Destination.RestoreTo(state);
        }
    }
}
