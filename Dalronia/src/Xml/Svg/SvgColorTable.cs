/*
 * Builds a table of named colors from an embedded XML resource, once, when the type is first
 * initialized, and parses "rgb(r,g,b)" text into sRGB colors. The loader walks the root element's
 * children and, for each color element carrying both name and value attributes, parses the value
 * with the same public parser and adds it to the table.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml;

using Dalronia.Collections;
using Dalronia.Drawing.Colors;

namespace Dalronia.Xml.Svg
{
	class SvgColorTable
	{
		/// <summary>
		/// If the resource is missing or malformed, the exceptions thrown while loading surface as
		/// a type-initialization failure on first use of this class.
		/// </summary>
		static readonly StringSegmentTable<ColorValue> _colorsDictionary = LoadDictionary();

		static StringSegmentTable<ColorValue> LoadDictionary()
		{
			StringSegmentTable<ColorValue> dictionary = new StringSegmentTable<ColorValue>(150, false);
			lock (dictionary)
			{
				Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("SvgColors.xml");
				if (stream == null)
					throw new InvalidOperationException("Lost embedded resources");

				using (XmlReader xmlReader = XmlReader.Create(stream))
				{
					// Moving to the svg-colors element
					while (xmlReader.NodeType != XmlNodeType.Element)
					{
						if (!xmlReader.Read())
							throw new InvalidOperationException("Invalid SvgColors.xml resource - no root element.");
					}

					if (xmlReader.LocalName != "svg-colors")
						throw new InvalidOperationException("Invalid SvgColors.xml resource - invalid root element.");

					if (xmlReader.IsEmptyElement)
						throw new InvalidOperationException("Invalid SvgColors.xml resource - empty root element.");

					bool cont = xmlReader.Read();
					while (cont)
					{
						switch (xmlReader.NodeType)
						{
							case XmlNodeType.Element:
								if (xmlReader.LocalName == "color")
								{
									string name = null;
									ColorValue colorSpace = null;
									if (xmlReader.MoveToFirstAttribute())
									{
										do
										{
											switch (xmlReader.LocalName)
											{
												case "name":
													name = xmlReader.Value;
													break;
												case "value":
													// Values the parser cannot read become white, so
													// they are still added under their name.
													colorSpace = ParseColor((NumberReader)xmlReader.Value);
													break;
											}
										}
										while (xmlReader.MoveToNextAttribute());
									}

									if (name != null && colorSpace != null)
										dictionary.Add(name, colorSpace);
								}

								if (!xmlReader.IsEmptyElement)
									xmlReader.Skip();

								xmlReader.Read();
								break;
							// With child elements skipped whole, the first end tag seen here is
							// the root's own closing tag, which ends the loop.
							case XmlNodeType.EndElement:
								cont = false;
								xmlReader.Read();
								break;
							default:
								xmlReader.Read();
								break;
						}
					}
				}
			}
			return dictionary;
		}

		public static StringSegmentTable<ColorValue> NamedColors
		{
			get
			{
				return SvgColorTable._colorsDictionary;
			}
		}

		public static ColorValue ParseColor(NumberReader colorText)
		{
			int index = 0;
			if (colorText.StartsWith("rgb(", index))
			{
				index += 4;
				int red;
				int green;
				int blue;
				// Example: "rgb(255,128,0)" starts at index 4, reads 255, a comma, 128, a comma
				// and 0, then finds ')'.
				if (colorText.TryParseInt(ref index, out red) && colorText.TryExpectChar(',', ref index) &&
					colorText.TryParseInt(ref index, out green) && colorText.TryExpectChar(',', ref index) &&
					colorText.TryParseInt(ref index, out blue) && colorText[index] == ')')
				{
					// Components are scaled from 0 to 255 into 0 to 1, so 128 becomes about 0.502.
					return new ColorValue(SRgbColorSpace.Instance, new double[] { red / 255.0, green / 255.0, blue / 255.0 });
				}
			}

			// Any other text, including a malformed rgb() form, falls back to white.
			return new ColorValue(SRgbColorSpace.Instance, new double[] { 1, 1, 1 });
		}
	}
}
