/*
 * Parses a writing-mode keyword into one of six integer codes and reports any other input as an
 * unknown value.
 */
using System;
using System.Xml;
using Dalronia.Collections;
using Dalronia.Xml.Attributes;

namespace Dalronia.Xml.Svg.Attributes
{
	internal class WritingModeAttribute : PresentationAttribute
	{
		public const Int32 LrTb = 1;
		public const Int32 RlTb = 2;
		public const Int32 TbRl = 3;
		public const Int32 Lr = 4;
		public const Int32 Rl = 5;
		public const Int32 Tb = 6;
		/// <summary>
		/// Alternating code and keyword pairs; each code must equal the constant above that carries
		/// the same keyword.
		/// </summary>
		private readonly StringSegmentTable<IAttributeValue> modes = AttributeDefinition.CreateValueTable
		(
			new Object[]
			{
				1, "lr-tb",
				2, "rl-tb",
				3, "tb-rl",
				4, "lr",
				5, "rl",
				6, "tb"
			}
		);

		internal WritingModeAttribute(Tag localName, Tag namespaceName) :
			base(localName, namespaceName)
		{
		}

		public override void Parse(NumberReader buffer, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
		{
			if (!TryParseKeyword(buffer, node, modes))
			{
				ReportUnknownValue(buffer, node, lineInfo, context);
			}
		}
	}
}
