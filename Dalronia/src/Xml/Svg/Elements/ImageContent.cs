/*
 * Renders an image element through the renderer, with no Display check or transform calls of its
 * own.
 */
using Dalronia.Publisher.Input;

namespace Dalronia.Xml.Svg.Elements
{
	internal class ImageContent : GraphicElement
	{
		#region Fields
		/// <summary>
		/// Passed by ref on each render, so whatever the renderer stores in it stays here for later
		/// renders.
		/// </summary>
		private InputDocument image;
		#endregion

		#region Initialization
		private ImageContent(ElementDefinition name, IXmlNode parent, ParseContext parseContext) :
			base(name, parent, parseContext)
		{
		}

		internal new static ElementNode Create(ElementDefinition name, IXmlNode parent, ParseContext parseContext)
		{
			return new ImageContent(name, parent, parseContext);
		}
		#endregion

		#region Rendering
		public override void Render(SvgRenderer renderer)
		{
			renderer.Begin(this);
			renderer.RenderImage(ref image);
			renderer.End(this);

			ReportProgress(renderer);
		}
		#endregion
	}
}
