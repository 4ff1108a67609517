/*
 * Renders a group. After the same Display check that shapes use, it sets up transform, fill,
 * stroke, mask and clip, then renders its children between Begin and End.
 */
using System;
using Dalronia.Drawing;
using Dalronia.Xml.Attributes;

namespace Dalronia.Xml.Svg.Elements
{
	internal class GroupContent : GraphicElement
	{
		#region Initialization
		private GroupContent(ElementDefinition name, IXmlNode parent, ParseContext parseContext) :
			base(name, parent, parseContext)
		{
		}

		internal new static ElementNode Create(ElementDefinition name, IXmlNode parent, ParseContext parseContext)
		{
			return new GroupContent(name, parent, parseContext);
		}
		#endregion

		#region Rendering
		public override void Render(SvgRenderer renderer)
		{
			IAttributeValue ln;

			if((renderer.CurrentRenderMode == SvgRenderer.RenderMode.Normal) || (renderer.CurrentRenderMode == SvgRenderer.RenderMode.BBox))
			{
				ln = Attributes[renderer.attributeNames.Display];

				if((ln != null) && (ln.Type == 17))
				{
					return;
				}
			}

			renderer.Begin(this);

			renderer.ApplyTransform();

			LineOptions options = LineOptions.NoPaint;

			renderer.ApplyFill(ref options);
			renderer.ApplyStroke(ref options);

			renderer.ApplyMask();
			renderer.ApplyClipPath();

			// Children render after the group's setup calls and before its End; the group's own
			// progress is reported only once they finish.
			renderer.RenderChildren();

			renderer.End(this);

			ReportProgress(renderer);
		}
		#endregion
	}
}
