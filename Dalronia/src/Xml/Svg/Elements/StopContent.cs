/*
 * Reads a gradient stop's offset and color, resolving lengths with no renderer and a reference
 * value of 1.
 */
using System;
using Dalronia.Drawing.Colors;
using Dalronia.Xml.Attributes;

namespace Dalronia.Xml.Svg.Elements
{
	internal class StopContent : ElementNode
	{
		#region Initialization
		public StopContent(ElementDefinition name, IXmlNode parent, ParseContext parseContext) :
			base(name, parent, parseContext)
		{
		}

		internal static ElementNode Create(ElementDefinition name, IXmlNode parent, ParseContext parseContext)
		{
			return new StopContent(name, parent, parseContext);
		}
		#endregion

		public Double GetOffset()
		{
			return ((LengthAttribute) Attributes[Schema.Offset]).GetLength(AttributeKind.None, null, 1d);
		}

		public ColorValue GetColor()
		{
			Double opacity = ((LengthAttribute) Attributes[Schema.StopOpacity]).GetLength(AttributeKind.None, null, 1d);

			// Opacity is consulted only when stop opacity is exactly 1. Stop opacity 1 with
			// opacity 0.5 gives alpha 0.5, while stop opacity 0.3 keeps 0.3 whatever opacity says.
			if(opacity == 1)
			{
				opacity = ((LengthAttribute) Attributes[Schema.Opacity]).GetLength(AttributeKind.None, null, 1d);
			}

			return ((ColorAttribute) Attributes[Schema.StopColor]).Color.WithAlpha(opacity);
		}
	}
}
