/*
 * Circle shape whose path is a single Circle call on the Cx, Cy and R lengths.
 */
using Dalronia.Xml.Dom.Shapes;

namespace Dalronia.Xml.Svg.Elements
{
	internal class CircleContent : PathElement
	{
		#region Initialization
		private CircleContent(ElementDefinition name, IXmlNode parent, ParseContext parseContext) :
			base(name, parent, parseContext)
		{
		}

		internal new static ElementNode Create(ElementDefinition name, IXmlNode parent, ParseContext parseContext)
		{
			return new CircleContent(name, parent, parseContext);
		}
		#endregion

		public override void ResolvePath()
		{
			// The lengths go into the generic builder unresolved, as LengthAttribute values.
			path.Circle(Get(Schema.Cx), Get(Schema.Cy), Get(Schema.R));
		}
	}
}
