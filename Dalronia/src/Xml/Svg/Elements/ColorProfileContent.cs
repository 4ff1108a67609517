/*
 * Registers a named color profile with the renderer instead of drawing anything.
 */
using System;

namespace Dalronia.Xml.Svg.Elements
{
	#region ColorProfileContent
	internal class ColorProfileContent : GraphicElement
	{
		#region Initialization
		private ColorProfileContent(ElementDefinition name, IXmlNode parent, ParseContext parseContext) :
			base(name, parent, parseContext)
		{
		}

		internal new static ElementNode Create(ElementDefinition name, IXmlNode parent, ParseContext parseContext)
		{
			return new ColorProfileContent(name, parent, parseContext);
		}
		#endregion

		#region Rendering
		public override void Render(SvgRenderer renderer)
		{
			// An Href of Type 1 stops here, with no progress reported.
			if(Attributes[renderer.attributeNames.Href].Type == 1)
			{
				return;
			}

			String lnHref = Attributes[renderer.attributeNames.Href].ToString();

			// Only a location that exists is stored, keyed by the trimmed name; a later profile
			// with the same name replaces the earlier entry.
			if(CommonUtilities.UrlOrFileExists(lnHref))
			{
				renderer.colorSpaceNames[Attributes[renderer.attributeNames.name].ToString().Trim()] = lnHref;
			}

			ReportProgress(renderer);
		}
		#endregion
	}
	#endregion
}
