/*
 * Draws one indexed shape of a definition. It resolves the preset geometry, evaluates the preset's
 * two guide lists into the owning definition's GuideValues, and then works inside a saved graphics
 * state: it translates to the shape's corner, mirrors it vertically, applies fill and stroke, and
 * renders the preset's geometry group.
 */
using Dalronia.Drawing;
using Dalronia.Packaging;
using Dalronia.Drawing.Colors;
using Dalronia.Documents.Theme;
using Dalronia.Xml.Attributes;
using Dalronia.Publishing;

namespace Dalronia.Diagrams.Import
{
    #region ShapePath
    internal class ShapePath
    {
        private DocumentElement2 _presetNode;
        private DocumentElement2 _layoutNode;
        private ShapeDefinition _variations;

        public int Number = 0;
        public ShapePath(DocumentElement2 presetNode, DocumentElement2 layoutNode, ShapeDefinition variations, int index)
        {
            _presetNode = presetNode;
            _layoutNode = layoutNode;
            _variations = variations;
            Number = index;
        }

        /// <summary>
        /// x and y are the shape's centre and w and h its size, all in raw units. GuideValues is
        /// reset on every call and seeded with "w" and "h" before any guide is evaluated.
        /// </summary>
        public void Draw(double x, double y, double w, double h, ShapeConverter context)
        {
            _variations.GuideValues = new System.Collections.Generic.Dictionary<string, double>();
            _variations.GuideValues.Add("w", w);
            _variations.GuideValues.Add("h", h);
            DocumentElement2 geometry = null;
            DocumentElement2 preset = null;
            // A preset named on the node's own geometry wins; otherwise the definition's NodeType
            // is looked up. Either dictionary lookup throws KeyNotFoundException for an unknown
            // name.
            if ((geometry = _presetNode.FindChild(436212675)) != null && (geometry = geometry.FindChild(620761198)) != null)
                preset = context.NodeMap[geometry.Attributes[4203].ToString()];
            preset = preset ?? context.NodeMap[_variations.NodeType];
            
            // The two guide lists are evaluated in order, and assignment by indexer lets later
            // entries overwrite same-named values, including "w" and "h".
            DocumentElement2 gdList = preset.FindChild(620757346);
            if (gdList != null)
            {
                foreach (Dalronia.Xml.IXmlNode child in gdList.Children3)
                {
                    _variations.GuideValues[child.Attributes[3537].ToString()] = (child.Attributes[2140] as Dalronia.Diagrams.Import.Attributes.ExpressionAttribute).GetLength(Dalronia.Xml.Attributes.AttributeKind.None, context, ShapeConverter.GradientAxis.Horizontal);
                }
            }
            gdList = preset.FindChild(620759315);
            if (gdList != null)
            {
                foreach (Dalronia.Xml.IXmlNode child in gdList.Children3)
                {
                    _variations.GuideValues[child.Attributes[3537].ToString()] = (child.Attributes[2140] as Dalronia.Diagrams.Import.Attributes.ExpressionAttribute).GetLength(Dalronia.Xml.Attributes.AttributeKind.None, context, ShapeConverter.GradientAxis.Horizontal);
                }
            }
            int cSize = context.Destination.Save();
            {
                // Example: x=100, y=50, w=40, h=20 gives a translation of (80, 40), with each
                // value multiplied by AngleUnitScale.
                AffineMatrix matrix = new AffineMatrix(1, 0, 0, 1, 
                    (x - w / 2.0) * PresetShapeInput.AngleUnitScale, 
                    (y - h / 2.0) * PresetShapeInput.AngleUnitScale);
                // The translation is combined with a matrix that negates y and shifts it by the
                // scaled height, which mirrors the shape vertically within its box.
                context.Destination.ConcatMatrix(matrix.Multiply(new AffineMatrix(1, 0, 0, -1, 0, h * PresetShapeInput.AngleUnitScale)));

                context.ApplyFill(_layoutNode, _presetNode, Number, ShapeConverter.GradientAxis.Horizontal);
                context.ApplyStroke(_layoutNode, _presetNode, Number, ShapeConverter.GradientAxis.Horizontal);

                context.RenderGroup(preset, ShapeConverter.GradientAxis.Horizontal);
                // Restoring to the saved depth undoes the transform and any fill or stroke state
                // set above.
                context.Destination.RestoreTo(cSize);
            }
        }
    }

    #endregion
}
