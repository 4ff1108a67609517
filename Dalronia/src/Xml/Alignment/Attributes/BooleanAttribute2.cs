namespace Dalronia.Xml.Alignment.Attributes
{
	/// <summary>
	/// .represents attribute of HTML document
	/// </summary>
    internal class BooleanAttribute2 : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public const int
			False = 1,
            TrueValue = 2;

		/// <summary>
		/// .Set of available table named values
		/// </summary>
		private readonly Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> namedValues =
			AttributeDefinition.CreateValueTable
			(
				1, "false",
				2, "true"
			);

		/// <summary>
		/// new instance
		/// </summary>
		public BooleanAttribute2()
			: base()
		{
			// nothing to do
		}

		/// <summary>
		/// new instance
		/// </summary>
		public BooleanAttribute2(Tag primaryTag, Tag secondaryTag)
			: base(primaryTag, secondaryTag)
		{
			// nothing to do
		}

		/// <summary>
		/// Accepts a list of false and true keywords. If the list does not match, or anything
		/// follows it, the value is reported as unknown and nothing is stored.
		/// </summary>
		public override void Parse(NumberReader buffer, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, ParseContext parseContext)
		{
			int position = 0;
			Dalronia.Xml.Attributes.ListAttribute foundedAttribute = ReadAttributeList(buffer, ref position, node, namedValues);

			if (foundedAttribute != null)
			{
				if (!buffer.SkipWhitespace(ref position))
				{
					node.Attributes[this] = foundedAttribute;

					return;
				}
			}

			ReportUnknownValue(buffer, node, lineInfo, parseContext);
		}
	}
}
