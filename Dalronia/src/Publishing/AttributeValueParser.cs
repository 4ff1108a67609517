/*
 * Supplies the number, list and colour readers that the attribute parsers call from Parse. Each
 * Try method that can fail stores one value in node.Attributes, keyed by this parser, only on
 * success, and otherwise returns false so the caller can report the value. It also overrides the
 * base reader's colour and unit-suffix hooks, and GetAttribute reads back the stored value.
 */
using System;
using Dalronia.Collections;
using Dalronia.Drawing.Colors;
using Dalronia.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Xml.Collections;

namespace Dalronia.Publishing
{
	internal class AttributeValueParser : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		internal AttributeValueParser(Tag name, Tag parentName) : base(name, parentName)
		{
		}

		public AttributeValueParser()
		{
		}
		
		/// <summary>
		/// Accumulates a double, adding 2 raised to each digit's distance from the right end: "101"
		/// gives 4+0+1 = 5. Any other character returns false before the node is touched, while an
		/// empty text stores 0 and succeeds.
		/// </summary>
		protected bool TryParseBinary(NumberReader text, IXmlNode node)
		{
			double value=0.0;
			for(int i=0;i<text.Length;i++)
			{
				switch(text[i])
				{
				case '0': case '1':
					value+=System.Math.Pow(2, text.Length-i-1)*(text[i]-'0');
					break;
				
				default:
					return false;
				}
			}
			node.Attributes[this]=new NumberAttribute(value, AttributeKind.None);
			return true;
		}

		/// <summary>
		/// Uses the same scheme in base 16 with a long accumulator. Characters are lowercased only
		/// for the switch, so 'A' and 'a' both add 10; "1F" gives 16+15 = 31, and an empty text
		/// stores 0.
		/// </summary>
		protected bool TryParseHex(NumberReader text, IXmlNode node)
		{
			long value=0;
			for(int i=0;i<text.Length;i++)
			{
				switch(char.ToLower(text[i]))
				{
				case '0': case '1': case '2': case '3': case '4': case '5': case '6': case '7': case '8': case '9':
					value+=(long)System.Math.Pow(16, text.Length-i-1)*(text[i]-'0');
					break;
				
				case 'a':
					value+=(long)System.Math.Pow(16, text.Length-i-1)*0xA;
					break;
				case 'b':
					value+=(long)System.Math.Pow(16, text.Length-i-1)*0xB;
					break;
				case 'c':
					value+=(long)System.Math.Pow(16, text.Length-i-1)*0xC;
					break;
				case 'd':
					value+=(long)System.Math.Pow(16, text.Length-i-1)*0xD;
					break;
				case 'e':
					value+=(long)System.Math.Pow(16, text.Length-i-1)*0xE;
					break;
				case 'f':
					value+=(long)System.Math.Pow(16, text.Length-i-1)*0xF;
					break;
				
				default:
					return false;
				}
			}
			node.Attributes[this]=new NumberAttribute(value, AttributeKind.None);
			return true;
		}

		/// <summary>
		/// Splits on single spaces and keeps every piece, so two spaces in a row add an empty
		/// string and an empty text yields one empty entry. It never returns false.
		/// </summary>
		protected bool TryParseTokenList(NumberReader text, IXmlNode node)
		{
			char[] separator={' '};
			string[] slices=text.ToString().Split(separator);
			System.Collections.Generic.List<IAttributeValue> attributes=new System.Collections.Generic.List<IAttributeValue>();
			foreach(string slice in slices)
			{
				attributes.Add(new StringAttribute(slice));
			}
			node.Attributes[this]=new ListAttribute(attributes.ToArray());
			return true;
		}
		
		/// <summary>
		/// The base reader advances i as it reads. The list is stored only when it is non-null and
		/// i has reached the end, so trailing unread text fails the whole value.
		/// </summary>
		protected bool TryReadAttributeList(NumberReader text, IXmlNode node, StringSegmentTable<IAttributeValue> keywords)
		{
			int i=0;
			ListAttribute a=ReadAttributeList(text, ref i, node, keywords);
			if(i==text.Length && a!=null)
			{
				node.Attributes[this]=a;
				return true;
			}
			return false;
		}
		
		protected bool TryParseAttributeList(NumberReader text, IXmlNode node)
		{
			int i=0;
			ListAttribute a=ReadNumberList(text, ref i, node);
			if(i==text.Length && a!=null)
			{
				node.Attributes[this]=a;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Reads three hex digits, then tries three more. Six digits give two per channel over 255
		/// ("ff8000" gives 1.0, 128/255, 0); three give one per channel over 15 ("f80" gives 1.0,
		/// 8/15, 0). The kept text excludes the '#'.
		/// </summary>
		protected override IAttributeValue ReadColor(NumberReader text, ref int position, ref int end, IXmlNode node, StringSegmentTable<ColorValue> colors)
		{
			int pos=position;
			if(!text.SkipWhitespace(ref position))
			{
				return null;
			}
			text.TrySkipOptional('#', ref position);
			int c1, c2, c3;
			if((c1=text.ReadHexDigit(ref position))==-1 || (c2=text.ReadHexDigit(ref position))==-1 || (c3=text.ReadHexDigit(ref position))==-1)
			{
				// Fewer than three digits rewinds to where the call began, before any skipped
				// whitespace or '#', and returns null.
				position=pos;
				return null;
			}
			pos=position;
			int c4, c5, c6;
			if((c4=text.ReadHexDigit(ref position))==-1 || (c5=text.ReadHexDigit(ref position))==-1 || (c6=text.ReadHexDigit(ref position))==-1)
			{
				position=pos;
				// After a failed second triple, position is rewound to just after the third digit,
				// so the kept text is those 3 digits, as the full form keeps its 6.
				return new ColorAttribute(new ColorValue(SRgbColorSpace.Instance, new double[]{c1/15.0, c2/15.0, c3/15.0}), text.ToString(position-3, 3));
			}
			return new ColorAttribute(new ColorValue(SRgbColorSpace.Instance, new double[]{(c1*16+c2)/255.0, (c3*16+c4)/255.0, (c5*16+c6)/255.0}), text.ToString(position-6, 6));
		}
		
		/// <summary>
		/// Reads ahead up to position+3 without a bounds check, so the NumberReader indexer must
		/// tolerate reads past the end. Returns None without moving position when nothing matches.
		/// </summary>
		protected override AttributeKind ParseNumberUnit(NumberReader text, ref int position)
		{
			switch(text[position])
			{
				case 'p':
					switch(text[position+1])
					{
						case 't':
							position+=2;
							return AttributeKind.Percent;
						case 'x':
							position+=2;
							return AttributeKind.Pixel;
						case 'c':
							position+=2;
							return AttributeKind.Pica;
					}
					break;
				case 'm':
					if(text[position+1]!='m')
					{
						break;
					}
					position+=2;
					return AttributeKind.Millimeter;
				case 'c':
					if(text[position+1]!='m')
					{
						break;
					}
					position+=2;
					return AttributeKind.Centimeter;
				case 'i':
					if(text[position+1]!='n')
					{
						break;
					}
					position+=2;
					return AttributeKind.Inch;
				case '%':
					position+=1;
					return AttributeKind.Percent2;
				// "emu" is tested before settling on "em", so the longer suffix wins.
				case 'e':
					switch(text[position+1])
					{
						case 'm':
							if(text[position+2]=='u')
							{
								position+=3;
								return AttributeKind.Emu;
							}
							position+=2;
							return AttributeKind.Em;
						case 'x':
							position+=2;
							return AttributeKind.Ex;
					}
					break;
				// Unlike the other branches, a lone 'f' is already a match. Position moves past
				// it, and a following 'd' extends the match to FixedDegree.
				case 'f':
					position+=1;
					if(text[position]=='d')
					{
						position+=1;
						return AttributeKind.FixedDegree;
					}
					return AttributeKind.F;
				case 'd':
					if(text[position+1]!='e' || text[position+2]!='g')
					{
						break;
					}
					position+=3;
					return AttributeKind.Degree;
				case 'g':
					if(text[position+1]!='r' || text[position+2]!='a' || text[position+3]!='d')
					{
						break;
					}
					position+=4;
					return AttributeKind.Gradian;
				case 'r':
					if(text[position+1]!='a' || text[position+2]!='d')
					{
						break;
					}
					position+=3;
					return AttributeKind.Radian;
			}
			return AttributeKind.None;
		}

		/// <summary>
		/// Looks only at this node's own collection, keyed by this parser. A null collection or a
		/// missing entry falls back to DefaultValue.
		/// </summary>
		public override IAttributeValue GetAttribute(IXmlNode node)
		{
			AttributeCollection2 attributes=node.Attributes;
			IAttributeValue value=attributes!=null ? attributes.Get(this) : null;
			return value ?? DefaultValue;
		}
	}
}
