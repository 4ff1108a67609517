/*
 * Shape element whose path is built from the Cx, Cy, Rx and Ry lengths.
 */
using Dalronia.Xml.Dom.Shapes;

namespace Dalronia.Xml.Svg.Elements
{
	internal class EllipseContent : PathElement
	{
		#region Initialization
		private EllipseContent(ElementDefinition name, IXmlNode parent, ParseContext parseContext) :
			base(name, parent, parseContext)
		{
		}

		internal new static ElementNode Create(ElementDefinition name, IXmlNode parent, ParseContext parseContext)
		{
			return new EllipseContent(name, parent, parseContext);
		}
		#endregion

		public override void ResolvePath()
		{
			// All four lengths go into one Line call on the generic builder, unresolved.
			path.Line(Get(Schema.Cx), Get(Schema.Cy), Get(Schema.Rx), Get(Schema.Ry));
		}
	}
}
