/*
 * Parses a system-color attribute given as one of thirty keywords, such as "window" or "btnFace",
 * into an integer code from 1 to 30, and reports values the table lacks. No keyword maps to 0.
 */
using System.Xml;
using Dalronia.Xml;
using Dalronia.Publishing;


namespace Dalronia.Attributes
{
	internal class SystemColorAttribute : AttributeValueParser  
	{

		/// <summary>
		/// The first keyword in the list, "3dDkShadow", takes 30 rather than 0, so codes 1 to 29
		/// follow the list from "3dLight" to "windowText" and 30 closes the range.
		/// </summary>
		public const int ThreeDDarkShadow = 30;
		
		/// <summary>
		/// Keywords that start with a digit get a ThreeD prefix, since a C# name cannot begin with
		/// "3".
		/// </summary>
		public const int ThreeDLight = 1;
		
		public const int ActiveBorder = 2;
		
		public const int ActiveCaption = 3;
		
		public const int AppWorkspace = 4;
		
		public const int Background = 5;
		
		/// <summary>
		/// Abbreviated keywords such as "btnFace" and "infoBk" are kept as written, and the
		/// constant names stay close to them.
		/// </summary>
		public const int BtnFace = 6;
		
		public const int BtnHighlight = 7;
		
		public const int BtnShadow = 8;
		
		public const int BtnText = 9;
		
		public const int CaptionText = 10;
		
		public const int GradientActiveCaption = 11;
		
		public const int GradientInactiveCaption = 12;
		
		public const int GrayText = 13;
		
		public const int Highlight = 14;
		
		public const int HighlightText = 15;
		
		public const int HotLight = 16;
		
		public const int InactiveBorder = 17;
		
		public const int InactiveCaption = 18;
		
		public const int InactiveCaptionText = 19;
		
		public const int InfoBk = 20;
		
		public const int InfoText = 21;
		
		public const int Menu = 22;
		
		public const int MenuBar = 23;
		
		public const int MenuHighlight = 24;
		
		public const int MenuText = 25;
		
		public const int ScrollBar = 26;
		
		public const int Window = 27;
		
		public const int WindowFrame = 28;
		
		public const int WindowText = 29;

		/// <summary>
		/// For example, "hotLight" is the seventeenth pair and maps to 16, equal to HotLight.
		/// </summary>
		private readonly Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> valueTable = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[]{30, "3dDkShadow", 1, "3dLight", 2, "activeBorder", 3, "activeCaption", 4, "appWorkspace", 5, "background", 6, "btnFace", 7, "btnHighlight", 8, "btnShadow", 9, "btnText", 10, "captionText", 11, "gradientActiveCaption", 12, "gradientInactiveCaption", 13, "grayText", 14, "highlight", 15, "highlightText", 16, "hotLight", 17, "inactiveBorder", 18, "inactiveCaption", 19, "inactiveCaptionText", 20, "infoBk", 21, "infoText", 22, "menu", 23, "menuBar", 24, "menuHighlight", 25, "menuText", 26, "scrollBar", 27, "window", 28, "windowFrame", 29, "windowText"});
		
		public SystemColorAttribute()
		{
		}
		
		internal SystemColorAttribute(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
		{

		}



		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
		{
			// This uses the same lookup-then-report flow as the other attribute parsers.
			if (!TryParseKeyword(context, node, valueTable))
			{
				ReportUnknownValue(context, node, lineInfo, xmlContext);
			}
		}
	}
}
