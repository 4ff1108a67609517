/*
 * Base for shape elements that draw one path. A subclass's ResolvePath fills the path builder on
 * the first render, and later renders reuse it. Render then runs the renderer's steps in a fixed
 * order between Begin and End, and draws the path with the options that fill and stroke produced.
 */
using System;
using Dalronia.Drawing;
using Dalronia.Drawing.Graphics;
using Dalronia.Xml.Attributes;
using Dalronia.Xml.Svg;
using Dalronia.Xml.Svg.Elements;

namespace Dalronia.Xml.Dom.Shapes
{
	#region PathElement
	internal abstract class PathElement : GraphicElement
	{
		public PathBuilder<LengthAttribute> path;

		#region Fields
		protected LineOptions lineOptions = LineOptions.NoPaint;
		#endregion

		#region Initialization
		protected PathElement(ElementDefinition name, IXmlNode parent, ParseContext parseContext) :
			base(name, parent, parseContext)
		{
		}
		#endregion

		#region Attributes
		public LengthAttribute Get(AttributeDefinition key)
		{
			return (LengthAttribute) key.GetAttribute(this);
		}
		#endregion

		public override void Render(SvgRenderer renderer)
		{
			IAttributeValue ln;

			// In Normal and BBox modes, an element whose Display value has Type 17 is skipped
			// outright and reports no progress; other modes draw it anyway.
			if(((renderer.CurrentRenderMode == SvgRenderer.RenderMode.Normal) || (renderer.CurrentRenderMode == SvgRenderer.RenderMode.BBox)) &&
				((ln = Attributes[renderer.attributeNames.Display]) != null) && (ln.Type == 17))
			{
				return;
			}

			if(path == null)
			{
				path = new PathBuilder<LengthAttribute>();
				ResolvePath();

				if(Attributes[renderer.attributeNames.FillRule].Type == 2)
				{
					path.EndPath();
				}
			}

			// Copied after ResolvePath, so a subclass's change to lineOptions counts; copied at
			// all so that ApplyFill and ApplyStroke, which take it by ref, leave the field
			// untouched.
			LineOptions options = lineOptions;

			renderer.Begin(this);

			renderer.ApplyTransform();

			renderer.ApplyFill(ref options);
			renderer.ApplyStroke(ref options);

			renderer.ApplyMask();
			renderer.ApplyClipPath();

			renderer.RenderWithPaint(path, options);
			renderer.ApplyMarkers();

			renderer.AddLinkAnnotation(true);

			renderer.End(this);

			ReportProgress(renderer);
		}

		public abstract void ResolvePath();
	}
	#endregion
}
