/*
 * Line shape: a move to X1, Y1 followed by a line to X2, Y2.
 */
using Dalronia.Drawing;
using Dalronia.Xml.Dom.Shapes;

namespace Dalronia.Xml.Svg.Elements
{
	internal class LineContent : PathElement
	{
		#region Initialization
		private LineContent(ElementDefinition name, IXmlNode parent, ParseContext parseContext) :
			base(name, parent, parseContext)
		{
		}

		internal new static ElementNode Create(ElementDefinition name, IXmlNode parent, ParseContext parseContext)
		{
			return new LineContent(name, parent, parseContext);
		}
		#endregion

		public override void ResolvePath()
		{
			path.MoveTo(Get(Schema.X1), Get(Schema.Y1));
			path.SetPosition(Get(Schema.X2), Get(Schema.Y2));

			// Replaces the NoPaint default with StrokeFlag; Render copies lineOptions after
			// ResolvePath, so this takes effect on the first render.
			lineOptions = LineOptions.StrokeFlag;
		}
	}
}
