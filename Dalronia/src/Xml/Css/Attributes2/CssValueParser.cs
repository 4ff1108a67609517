/*
 * Turns the raw text of CSS-style attribute values into typed IAttributeValue objects and stores
 * them on XML nodes under this definition as the key. The Read methods take a shared position into
 * a NumberReader. They advance it past what they consume, and most put it back when they fail, so
 * callers can try one reader after another at the same spot. The TryParse methods start at
 * position 0 and write node.Attributes[this] only when the whole text matched; for most of them,
 * trailing whitespace is allowed. The GetAttribute overloads then read a stored value back,
 * climbing to ancestor nodes for inherited properties and falling back to DefaultValue.
 */
using System;
using Dalronia.Xml.Attributes;
using Dalronia.Xml.Collections;
using Dalronia.Collections;
using System.Xml;
using System.Collections.Generic;
using Dalronia.Drawing.Colors;
using System.Text;

namespace Dalronia.Xml.Css.Attributes2
{
	/// <summary>
	/// The parsing helpers are protected so that derived definitions can combine them in their own
	/// Parse overrides; the base Parse only stores the raw text.
	/// </summary>
	internal class CssValueParser : AttributeDefinition
	{
		/// <summary>
		/// This scratch buffer is shared by every ReadString call on this instance and is cleared
		/// at the start of each call, so the text of a decoded string lives only until the next
		/// call.
		/// </summary>
		private readonly StringBuilder buffer = new StringBuilder();

		public CssValueParser()
		{
		}

		public CssValueParser( Tag tag, Tag altTag )
			: base( tag, altTag )
		{
		}

		#region Static Parse

		/// <summary>
		/// Passing -1 as the length makes the callee measure the identifier itself.
		/// </summary>
		protected static IAttributeValue ReadTableValue( NumberReader text, ref int position, IXmlNode node, StringSegmentTable<IAttributeValue> table )
		{
			int n = -1;
			return ReadTableValue( text, ref position, ref n, node, table );
		}

		/// <summary>
		/// The length parameter works as a cache across calls. A negative value is measured here,
		/// and a miss keeps the measured value so the next table reader at the same position can
		/// reuse it. A hit resets it to -1 because the next token is at a different position.
		/// </summary>
		protected static IAttributeValue ReadTableValue( NumberReader text, ref int position, ref int length,
			IXmlNode node, StringSegmentTable<IAttributeValue> table )
		{
			if( !text.SkipWhitespace( ref position ) )
				return null;

			// The key is the run of identifier characters at the position, so for "bold 12px" only
			// "bold" is looked up.
			if( length < 0 )
				length = text.CountIdentifierChars( position );

			int index = position;
			position += length;

			int n = text.GetHashCode( table, index, length );

			int nItem = text.SearchWith( table, index, length, n );
			if( nItem != -1 )
			{
				// Resetting to -1 forces the next reader to measure the following token instead of
				// reusing this one's length.
				length = -1;
				return table.Entries[nItem].value;
			}
			else
			{
				// The position is rewound to the token start, after the leading whitespace, so
				// another reader can try the same token.
				position = index;
				return null;
			}
		}

		/// <summary>
		/// Uses the same lookup and length-caching rules as ReadTableValue. A hit is wrapped in a
		/// ColorAttribute that also keeps the table key as its text, and a null table simply yields
		/// no color.
		/// </summary>
		private static ColorAttribute ReadNamedColor( NumberReader text, ref int position, ref int length, StringSegmentTable<ColorValue> table )
		{
			if( table == null )
				return null;

			if( !text.SkipWhitespace( ref position ) )
				return null;

			if( length < 0 )
				length = text.CountIdentifierChars( position );

			int index = position;
			position += length;

			int n = text.GetHashCode( table, index, length );

			int nItem = text.SearchWith( table, index, length, n );
			if( nItem != -1 )
			{
				length = -1;
				return new ColorAttribute( table.Entries[nItem].value,
					table.Entries[nItem].Key );
			}
			else
			{
				position = index;
				return null;
			}
		}

		/// <summary>
		/// Reads a color optionally followed by an icc-color(name) or icc-color(name, n1, n2, ...)
		/// clause. The result is a two-item list of the color and a NumericListValue holding the
		/// profile name and components. If the clause is malformed, the clause is left unread and
		/// the plain color is returned.
		/// </summary>
		protected IAttributeValue ReadColorWithIcc( NumberReader text, ref int position, IXmlNode node )
		{
			IAttributeValue attr = ReadColor( text, ref position, node, ColorTable.Colors );
			if( attr == null )
				return null;
			// Without a following "icc-color(", the plain color is the result and the position
			// stays after it.
			if( !text.SkipWhitespace( ref position ) || !text.StartsWith( "icc-color(", position ) )
				return attr;
			int prevPoz = position;
			// 10 is the length of "icc-color(", so the position lands on the profile name.
			position += 10;
			StringAttribute value = ReadProfileName( text, ref position, node );
			if( value == null )
			{
				position = prevPoz;
				return attr;
			}
			// If only whitespace follows the name, there is no closing parenthesis, and the code
			// falls through to the rewind below.
			if( text.SkipWhitespace( ref position ) )
			{
				ListAttribute iccColor = new ListAttribute( 2 );
				iccColor.Children.Add( attr );
				if( text[ position ] == ')' )
				{
					position++;
					text.SkipWhitespace( ref position );
					iccColor.Children.Add( new NumericListValue( value, null ) );
					return iccColor;
				}
				else
				{
					double number;
					List<double> components = new List<double>();
					// Components are read until a number fails to parse. A NaN result ends the
					// loop the same way, so "icc-color(p, 0.2, 0.4)" yields the components 0.2 and
					// 0.4.
					while( text.TrySkipOptional( ',', ref position ) )
					{
						text.TryParseDouble( ref position, out number );
						if( double.IsNaN( number ) )
						{
							break;
						}
						components.Add( number );
					}
					// At least one component and a closing parenthesis are both required;
					// otherwise, execution reaches the rewind below.
					if( components.Count > 0 && text[ position ] == ')' )
					{
						position++;
						text.SkipWhitespace( ref position );
						iccColor.Children.Add( new NumericListValue( value, components ) );
						return iccColor;
					}
				}
			}
			// The rewind goes back to before "icc-color(", so the unmatched clause stays in the
			// text for the caller.
			position = prevPoz;
			return attr;
		}

		protected IAttributeValue ReadInteger( NumberReader text, ref int position, IXmlNode node )
		{
			int n;
			if( text.TryParseInt( ref position, out n ) )
				return new IntegerAttribute( n );
			return null;
		}

		protected LengthAttribute ReadNumber( NumberReader text, ref int position, IXmlNode node )
		{
			return ParseExpression( text, ref position, 0, true, false, false );
		}

		/// <summary>
		/// Collects numbers for as long as TrySkipOptional and ParseNumber both succeed. An empty
		/// result rewinds to the first non-whitespace character and returns null.
		/// </summary>
		protected ListAttribute ReadNumberList( NumberReader text, ref int position, IXmlNode node )
		{
			text.SkipWhitespace( ref position );
			int n = position;
			ListAttribute v = new ListAttribute();
			while( text.TrySkipOptional( ',', ref position ) )
			{
				NumberAttribute v2;
				if( ( v2 = ParseNumber( text, ref position ) ) == null )
					break;
				v.Children.Add( v2 );
			}
			if( v.Children.Count > 0 )
				return v;
			position = n;
			return null;
		}

		protected ListAttribute ReadAttributeList( NumberReader text, ref int position, IXmlNode node,
			StringSegmentTable<IAttributeValue> table )
		{
			text.SkipWhitespace( ref position );
			int n = position;
			ListAttribute v = new ListAttribute();
			while( text.TrySkipOptional( ',', ref position ) )
			{
				IAttributeValue v2;
				if( ( v2 = ReadTableValue( text, ref position, node, table ) ) == null )
					break;
				v.Children.Add( v2 );
			}
			if( v.Children.Count > 0 )
				return v;
			position = n;
			return null;
		}

		/// <summary>
		/// The list must cover the whole text apart from whitespace; a list followed by anything
		/// else leaves the node unchanged.
		/// </summary>
		protected bool TryReadAttributeList( NumberReader text, IXmlNode node, StringSegmentTable<IAttributeValue> table )
		{
			int n = 0;
			IAttributeValue v;
			if( ( v = ReadAttributeList( text, ref n, node, table ) ) != null &&
				!text.SkipWhitespace( ref n ) )
			{
				node.Attributes[this] = v;
				return true;
			}
			return false;
		}

		/// <summary>
		/// The percent sign must come straight after the number, so "50 %" is rejected and the
		/// position is restored.
		/// </summary>
		protected static IAttributeValue ReadPercentage( NumberReader text, ref int position, IXmlNode node )
		{
			double v;
			int n = position;
			if( text.TryParseDouble( ref position, out v ) && text[ position ] == '%' )
			{
				position++;
				return new NumberAttribute( v, AttributeKind.Percent2 );
			}
			position = n;
			return null;
		}

		protected LengthAttribute ReadNumberValue( NumberReader text, ref int position )
		{
			return ParseExpression( text, ref position, 0, true, false, false );
		}

		protected IAttributeValue ReadColor( NumberReader text, ref int position, IXmlNode node, StringSegmentTable<ColorValue> table )
		{
			int n = -1;
			return ReadColor( text, ref position, ref n, node, table );
		}

		/// <summary>
		/// Reads a quoted string, a url(...) form or a bare token. For the url form, the result is
		/// the inner text with the quotes removed. For a quoted string, the result keeps its
		/// quotes. Each result is tagged with the node's source location and a "#line#column"
		/// string built from the node's line info.
		/// </summary>
		protected IAttributeValue ReadUriOrToken( NumberReader text, ref int position, bool stopAtWhiteSpace, string terminators, IXmlNode node )
		{
			string url = string.Format( "#{0}#{1}", node.Info.LineNumber, node.Info.LinePosition );
			text.SkipWhitespace( ref position );
			int index = position;
			char nCh = text[ position ];
			switch( nCh )
			{
				// The loop stops on the closing quote or at the end of the text, and the following
				// increment steps past that quote.
				case '\'':
					do
					{
						position++;
					}
					while( position < text.Length && text[ position ] != '\'' );
					position++;
					break;
				case '"':
					do
					{
						position++;
					}
					while( position < text.Length && text[ position ] != '"' );
					position++;
					break;
				// Only "url(" is treated as a URL here; the quoted or unquoted reference inside it
				// is isolated between n2 and n3.
				case 'u':
					if( text.StartsWith( "url(", position ) )
					{
						position += 4;
						text.SkipWhitespace( ref position );

						int n2 = position;
						int n3;
						nCh = text[ position ];
						switch( nCh )
						{
							case '"':
								do
								{
									position++;
								}
								while( position < text.Length && text[ position ] != '"' );
								n3 = position;
								position++;

								// n2 moves past the opening quote and n3 sits on the closing
								// quote, so url("a.png") gives a.png.
								n2++;
								text.SkipWhitespace( ref position );
								break;
							case '\'':
								do
								{
									position++;
								}
								while( position < text.Length && text[ position ] != '\'' );
								n3 = position;
								position++;

								n2++;
								text.SkipWhitespace( ref position );
								break;
							// Unquoted content runs up to the closing parenthesis, so whitespace
							// before ')' stays part of the value.
							default:
								while( position < text.Length && text[ position ] != ')' )
								{
									position++;
								}
								n3 = position;
								break;
						}
						if( text[ position ] == ')' )
						{
							position++;
							text.SkipWhitespace( ref position );
							return new PrimitiveAttribute( text.ToString( n2, n3 - n2 ), node.Info.Source.Location, url );
						}
						position = index;
						return null;
					}
					break;
				default:
					// Terminators win over stopAtWhiteSpace; with neither set, the token is
					// everything up to the end of the text.
					if( !string.IsNullOrEmpty( terminators ) )
					{
						while( position < text.Length && terminators.IndexOf( text[ position ] ) == -1 )
							position++;
						break;
					}
					else if( stopAtWhiteSpace )
					{
						while( position < text.Length && !char.IsWhiteSpace( text[ position ] ) )
							position++;
					}
					else
					{
						while( position < text.Length )
							position++;
					}
					break;
			}
			// A zero-length match, for example at the very end of the text, yields null and
			// restores the position.
			if( position > index && position <= text.Length )
				return new PrimitiveAttribute( text.ToString( index, position - index ), node.Info.Source.Location, url );
			position = index;
			return null;
		}

		/// <summary>
		/// Reads url(...) and returns the text between the parentheses with baseUri and location
		/// passed through. Any other input, or a missing ')', restores the starting position and
		/// returns null.
		/// </summary>
		protected IAttributeValue ReadUrl( NumberReader text, ref int position, string baseUri, string location )
		{
			text.SkipWhitespace( ref position );
			int n = position;
			if( text.StartsWith( "url(", position ) )
			{
				position += 4;
				int nStart = position;

				text.SkipWhitespace( ref position );
				char nCh = text[ position ];
				switch( nCh )
				{
					case '"':
						do
						{
							position++;
						}
						while( position < text.Length && text[ position ] != '"' );
						position++;
						text.SkipWhitespace( ref position );
						break;
					case '\'':
						do
						{
							position++;
						}
						while( position < text.Length && text[ position ] != '\'' );
						position++;
						text.SkipWhitespace( ref position );
						break;
					default:
						while( position < text.Length && text[ position ] != ')' )
						{
							position++;
						}
						break;
				}
				if( text[ position ] == ')' )
				{
					position++;
					text.SkipWhitespace( ref position );
					return new PrimitiveAttribute( text.ToString( nStart, position - nStart - 1 ), baseUri, location );
				}
				position = n;
				return null;
			}
			position = n;
			return null;
		}

		/// <summary>
		/// This is the override point for color parsing used by ReadColor and ReadColorWithIcc; by
		/// default, it accepts the hex, rgb(), rgb-icc() and named forms handled in ReadColorValue.
		/// </summary>
		protected virtual IAttributeValue ReadColor( NumberReader text, ref int position, ref int length,
			IXmlNode node, StringSegmentTable<ColorValue> table )
		{
			return ReadColorValue( text, ref position, ref length, node, table );
		}

		/// <summary>
		/// The color form is picked by the first non-whitespace text. Failures in the hex, rgb and
		/// rgb-icc branches restore the original position; the named branch leaves that to
		/// ReadNamedColor.
		/// </summary>
		protected IAttributeValue ReadColorValue( NumberReader text, ref int position, ref int length, IXmlNode node, StringSegmentTable<ColorValue> table )
		{
			int n = position;
			if( !text.SkipWhitespace( ref position ) )
				return null;

			int r, g, b;
			// The first three hex digits are required. A further three make the six-digit form,
			// and anything shorter falls back to three digits with the extra characters left
			// unread, so "#abcd" consumes only "#abc".
			if( text[ position ] == '#' )
			{
				position++;
				if( ( r = text.ReadHexDigit( ref position ) ) == -1 || ( g = text.ReadHexDigit( ref position ) ) == -1 || ( b = text.ReadHexDigit( ref position ) ) == -1 )
				{
					position = n;
					return null;
				}
				int v1, v2, v3;
				n = position;
				if( ( v1 = text.ReadHexDigit( ref position ) ) == -1 || ( v2 = text.ReadHexDigit( ref position ) ) == -1 || ( v3 = text.ReadHexDigit( ref position ) ) == -1 )
				{
					position = n;
					// Each digit scales by 15, so "#f80" gives 1.0, 8/15 and 0; the stored text is
					// '#' plus the three digits.
					return new ColorAttribute( new ColorValue( SRgbColorSpace.Instance, r / 15.0, g / 15.0, b / 15.0 ), text.ToString( position - 4, 4 ) );
				}
				// Digits pair up into bytes: for "#1a2b3c", (1<<4)+10 = 26, (2<<4)+11 = 43 and
				// (3<<4)+12 = 60, each divided by 255.
				return new ColorAttribute( new ColorValue( SRgbColorSpace.Instance, ( ( r << 4 ) + g ) / 255.0, ( ( b << 4 ) + v1 ) / 255.0, ( ( v2 << 4 ) + v3 ) / 255.0 ), text.ToString( position - 7, 7 ) );
			}
			else if( text.StartsWith( "rgb(", position ) )
			{
				// Each channel is read with ReadNumber and converted through GetLength with 255.0,
				// truncated to an int and divided by 255; a channel whose value comes out as 128
				// becomes about 0.502.
				position += 4;
				LengthAttribute v;
				if( ( v = ReadNumber( text, ref position, node ) ) != null && text.TrySkipOptional( ',', ref position ) )
				{
					r = ( int ) v.GetLength( AttributeKind.None, null, 255.0 );
					if( ( v = ReadNumber( text, ref position, node ) ) != null && text.TrySkipOptional( ',', ref position ) )
					{
						g = ( int ) v.GetLength( AttributeKind.None, null, 255.0 );
						if( ( v = ReadNumber( text, ref position, node ) ) != null
							&& text[ position ] == ')' )
						{
							b = ( int ) v.GetLength( AttributeKind.None, null, 255.0 );
							position++;
							length = -1;
							return new ColorAttribute( new ColorValue( SRgbColorSpace.Instance,
								r / 255.0, g / 255.0, b / 255.0 ), text.ToString( n, position - n ) );
						}
					}
				}
			}
			else if( text.StartsWith( "rgb-icc(", position ) )
			{
				// The rgb-icc form starts with the same three channels as rgb(). The channels may
				// be followed by an optional "#SpotColor", name, tint part, and then by an
				// optional "#profile" with components.
				position += 8;
				LengthAttribute v;
				if( ( v = ReadNumber( text, ref position, node ) ) != null && text.TrySkipOptional( ',', ref position ) )
				{
					r = ( int ) v.GetLength( AttributeKind.None, null, 255.0 );
					if( ( v = ReadNumber( text, ref position, node ) ) != null && text.TrySkipOptional( ',', ref position ) )
					{
						g = ( int ) v.GetLength( AttributeKind.None, null, 255.0 );
						if( ( v = ReadNumber( text, ref position, node ) ) != null )
						{
							b = ( int ) v.GetLength( AttributeKind.None, null, 255.0 );
							// The character straight after the blue channel is skipped
							// unconditionally before the optional comma is looked for.
							position++;
							length = -1;

							ColorValue color = new ColorValue( SRgbColorSpace.Instance,
									r / 255.0, g / 255.0, b / 255.0 );
							// Without a comma here, the rgb-icc branch ends without a result and
							// the position is restored.
							if( text.TrySkipOptional( ',', ref position ) )
							{
								double tintValue = 0;
								StringAttribute name = null;
								bool useName = false;
								// A spot color needs a quoted name read by ReadString. The tint
								// defaults to 0 when no spot part is present and to 1 when the
								// tint number does not parse.
								if( text.StartsWith( "#SpotColor", position ) )
								{
									useName = true;
									position += 10;
									if( text.TrySkipOptional( ',', ref position ) )
									{
										if( ( name = ReadString( text, ref position ) ) != null )
										{
											text.TrySkipOptional( ',', ref position );
											if( !text.TryParseDouble( ref position, out tintValue ) )
												tintValue = 1;
										}
									}
								}

								string noSpaceDesc;
								List<double> componenets;

								// A '#' followed by identifier characters names the color space,
								// and the numbers after it are its components.
								if( text.TrySkipOptional( ',', ref position ) && text[ position ] == '#' &&
									( length = text.CountIdentifierChars( position + 1 ) ) > 0 )
								{
									double compValue;
									if( !useName )
									{
										position++;
										noSpaceDesc = text.ToString( position, length );
										position += length;
									}
									else
									{
										// When a spot name was read, the stored description keeps
										// its leading '#'; otherwise, the '#' is dropped.
										noSpaceDesc = text.ToString( position, length + 1 );
										position += length + 1;
									}
									length = -1;
									componenets = new List<double>();

									while( text.TrySkipOptional( ',', ref position ) && text.TryParseDouble( ref position, out compValue ) )
									{
										// Components are given as percentages, so 50 is stored as
										// 0.5.
										componenets.Add( compValue / 100 );
									}
								}
								else
								{
									// Without an explicit color space, the description becomes
									// "#RGB" and the channels themselves, scaled to 0..1, are the
									// components.
									noSpaceDesc = "#RGB";
									componenets = new List<double> { r / 255.0, g / 255.0, b / 255.0 };
								}
								// A named spot color returns a ColorAttribute built from a
								// ColorDefinition; otherwise, a two-item list holds the sRGB color
								// and the description with its components.
								if( text[ position ] == ')' )
								{
									position++;
									if( name != null )
									{
										ColorDefinition profile = new ColorDefinition();
										profile.Label = name.Value;
										profile.Name = noSpaceDesc;
										profile.Values = componenets.ToArray();
										return new ColorAttribute( new ColorValue( tintValue, profile, r / 255.0, g / 255.0, b / 255.0 ),
											text.ToString( n, position - n ) );
									}
									else
										return new ListAttribute( 2, text ) { Children = {
								new ColorAttribute(color, color.ToString()), 
								new NumericListValue(new StringAttribute(noSpaceDesc), componenets)} };
								}
							}
						}
					}
				}
			}
			else
			{
				return ReadNamedColor( text, ref position, ref length, table );
			}

			// This rewind is reached for every incomplete rgb or rgb-icc form.
			position = n;
			return null;
		}

		/// <summary>
		/// Returns the identifier at the position, or null when there is none; leading whitespace
		/// is consumed either way.
		/// </summary>
		protected static StringAttribute ReadProfileName( NumberReader text, ref int position, IXmlNode node )
		{
			text.SkipWhitespace( ref position );
			int i = text.CountIdentifierChars( position );
			int nB = position;
			position += i;
			if( i > 0 )
				return new StringAttribute( text.ToString( nB, i ) );
			return null;
		}

		/// <summary>
		/// The character at the position is taken as the quote and read as the delimiter; decoded
		/// characters collect in the shared buffer.
		/// </summary>
		protected StringAttribute ReadString( NumberReader text, ref int position )
		{
			char nExpected = text[ position ];
			position++;
			buffer.Remove( 0, buffer.Length );
			while( text[ position ] != nExpected && position < text.Length )
			{
				if( text[ position ] == '\\' )
				{
					char nCh = ReadEscape( text, ref position );
					if( nCh != '\0' )
						buffer.Append( nCh );
				}
				else
				{
					buffer.Append( text[ position ] );
					position++;
				}
			}
			// The closing quote is consumed when the text does not end first.
			if( position != text.Length )
				position++;

			return new StringAttribute( buffer.ToString() );
		}

		/// <summary>
		/// Decodes a backslash escape of up to six hex digits and consumes one trailing space, as
		/// CSS escapes do; for example, "\41 " yields 'A' (0x41). If no hex digit follows, the
		/// result is '\0', which ReadString drops, and the next character is then read as a
		/// literal.
		/// </summary>
		private static char ReadEscape( NumberReader text, ref int position )
		{
			position++; //Bypass \
			int n = 0;
			int v = 0;
			while( n < 6 && position < text.Length )
			{
				int nHex = CommonUtilities.HexDigitValue( text[ position ] );
				if( nHex == -1 )
					break;
				v <<= 4;
				v += nHex;
				n++;
				position++;
			}
			if( text[ position ] == ' ' )
				position++;

			return ( char ) v;
		}

		/// <summary>
		/// Matches space-separated parts in any order, each to one slot of readers. For each part,
		/// the first reader whose slot is still empty and that accepts it takes it. A part that no
		/// reader accepts, or input with no parts, fails the whole value. Slots nothing matched
		/// stay null in the stored list. "inherit" alone is stored as the inherit value instead.
		/// </summary>
		protected bool ReadSequence( NumberReader text, IAttributeReader[] readers, IXmlNode node )
		{
			if( !TryParseInherit( text, node ) )
			{
				List<IAttributeValue> list = new List<IAttributeValue>( readers.Length );
				int n;
				for( n = 0; n < readers.Length; n++ )
					list.Add( null );
				int nPoz = 0;
				int nLen = -1;
				bool hasAttributes = false;
				// nLen is shared across the readers, so a table reader that misses leaves the
				// measured token length for the next reader to reuse.
				while( text.SkipWhitespace( ref nPoz ) )
				{
					for( n = 0; n < readers.Length; n++ )
					{
						// A filled slot is never offered a second part, so two color-like parts,
						// for example, cannot both be stored.
						if( list[ n ] == null )
						{
							IAttributeValue attr = readers[ n ].Read( text, ref nPoz, ref nLen, node );
							if( attr != null )
							{
								list[ n ] = attr;
								hasAttributes = true;
								break;
							}
						}
					}
					// Reaching the end of the reader array means no empty slot accepted the part
					// at nPoz, and the whole value fails.
					if( n == readers.Length )
					{
						hasAttributes = false;
						break;
					}
				}
				if( !hasAttributes )
					return false;

				node.Attributes[this] = new ListAttribute( list, text );
			}

			return true;
		}

		/// <summary>
		/// After trimming, the entire text must be one key of the table; the table's value object
		/// itself is stored on the node.
		/// </summary>
		protected bool TryParseKeyword( NumberReader text, IXmlNode node, StringSegmentTable<IAttributeValue> table )
		{
			text = text.Trim();
			int n = text.GetHashCode( table, 0, text.Length );
			int nItem = text.SearchWith( table, 0, text.Length, n );
			if( nItem != -1 )
			{
				node.Attributes[this] = table.Entries[nItem].value;
				return true;
			}
			return false;
		}

		protected bool TryParseInteger( NumberReader text, IXmlNode node )
		{
			int n = 0;
			int v;
			if( text.TryParseInt( ref n, out v ) && !text.SkipWhitespace( ref n ) )
			{
				node.Attributes[this] = new IntegerAttribute( v );
				return true;
			}
			return false;
		}

		#endregion

		/// <summary>
		/// Reads a unit suffix after a number and advances past it. Two-letter units are matched on
		/// both letters, and an unknown or missing suffix returns None with the position unchanged.
		/// </summary>
		protected override AttributeKind ParseNumberUnit( NumberReader text, ref int position )
		{
			switch( text[ position ] )
			{
				case '%':
					position += 1;
					return AttributeKind.Percent2;
				case 'c':
					if( text[ position + 1 ] != 'm' )
						break;
					position += 2;
					return AttributeKind.Centimeter;
				case 'm':
					if( text[ position + 1 ] != 'm' )
						break;
					position += 2;
					return AttributeKind.Millimeter;
				case 'i':
					if( text[ position + 1 ] != 'n' )
						break;
					position += 2;
					return AttributeKind.Inch;
				case 'p':
					switch( text[ position + 1 ] )
					{
						case 't':
							position += 2;
							return AttributeKind.Percent;
						case 'x':
							position += 2;
							return AttributeKind.Pixel;
						case 'c':
							position += 2;
							return AttributeKind.Pica;
					}
					break;
				case 'e':
					switch( text[ position + 1 ] )
					{
						case 'm':
							position += 2;
							return AttributeKind.Em;
						case 'x':
							position += 2;
							return AttributeKind.Ex;
					}
					break;
			}
			return AttributeKind.None;
		}

		/// <summary>
		/// The percent sign must follow the number directly, and only whitespace may come after it.
		/// </summary>
		protected bool TryParsePercentage( NumberReader text, IXmlNode node )
		{
			double v;
			int n = 0;
			if( text.TryParseDouble( ref n, out v ) )
			{
				if( text[ n++ ] == '%' && !text.SkipWhitespace( ref n ) )
				{
					node.Attributes[this] = new NumberAttribute( v, AttributeKind.Percent2 );
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The color must end exactly at the end of the text, so trailing whitespace or leftover
		/// characters fail the parse.
		/// </summary>
		protected bool TryParseColor( NumberReader text, IXmlNode node, StringSegmentTable<ColorValue> table )
		{
			int n = 0;
			IAttributeValue v = ReadColor( text, ref n, node, table );
			if( n == text.Length && v != null )
			{
				node.Attributes[this] = v;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Leading and trailing whitespace are allowed; the value comes from ParseExpression.
		/// </summary>
		protected bool TryParseNumber( NumberReader text, IXmlNode node )
		{
			int n = 0;
			if( text.SkipWhitespace( ref n ) )
			{
				LengthAttribute v2 = ParseExpression( text, ref n, 0, true, false, false );
				IAttributeValue v = v2;
				if( v2 != null && !text.SkipWhitespace( ref n ) )
				{
					node.Attributes[this] = v;
					return true;
				}
			}
			return false;
		}

		protected bool TryParseLength( NumberReader text, IXmlNode node )
		{
			int n = 0;
			if( text.SkipWhitespace( ref n ) )
			{
				LengthAttribute v2 = ParseExpression( text, ref n, 0, true, false, false );
				IAttributeValue v = v2;
				if( v2 != null && !text.SkipWhitespace( ref n ) )
				{
					node.Attributes[this] = v;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Stores a plain number with kind None; a unit or any other trailing text fails the parse.
		/// </summary>
		protected bool TryParseUnitless( NumberReader text, IXmlNode node )
		{
			double v;
			int n = 0;
			if( text.TryParseDouble( ref n, out v ) && !text.SkipWhitespace( ref n ) )
			{
				node.Attributes[this] = new NumberAttribute( v, AttributeKind.None );
				return true;
			}
			return false;
		}

		/// <summary>
		/// Parses a list of plain numbers that must cover the whole text; each number is stored
		/// with NumberAttribute's default kind.
		/// </summary>
		protected bool TryParseNumberList( NumberReader text, IXmlNode node )
		{
			int n = 0;
			text.SkipWhitespace( ref n );
			ListAttribute arr = new ListAttribute();

			while( text.TrySkipOptional( ',', ref n ) )
			{
				double v;
				if( !text.TryParseDouble( ref n, out v ) )
					break;

				arr.Children.Add( new NumberAttribute( v ) );
			}
			if( arr.Children.Count > 0 && !text.SkipWhitespace( ref n ) )
			{
				node.Attributes[this] = arr;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Succeeds only when the text is exactly one character long, with no trimming.
		/// </summary>
		protected bool TryParseSingleToken( NumberReader text, IXmlNode node )
		{
			if( text.Length == 1 )
			{
				node.Attributes[this] = new StringAttribute( text.ToString() );
				return true;
			}
			return false;
		}

		/// <summary>
		/// Always succeeds and stores the text unchanged.
		/// </summary>
		protected bool TryParseString( NumberReader text, IXmlNode node )
		{
			node.Attributes[this] = new StringAttribute( text.ToString() );
			return true;
		}

		/// <summary>
		/// Accepts a single identifier with optional surrounding whitespace; for example, "auto"
		/// matches and "auto x" does not.
		/// </summary>
		protected bool TryParseToken( NumberReader text, IXmlNode node )
		{
			int n = 0;
			text.SkipWhitespace( ref n );
			int nLen = text.CountIdentifierChars( n );
			int nIndex = n;
			n += nLen;
			if( nLen > 0 && !text.SkipWhitespace( ref n ) )
			{
				node.Attributes[this] = new StringAttribute( text.ToString( nIndex, nLen ) );
				return true;
			}
			return false;
		}

		/// <summary>
		/// Data URIs are stored whole without being scanned. Other text goes through ReadUriOrToken
		/// without terminators or a whitespace stop, so a bare token runs to the end of the text.
		/// </summary>
		protected bool TryParseUri( NumberReader text, IXmlNode node )
		{
			int n = 0;
			if( text.StartsWith( "data:", n ) )
			{
				string url = string.Format( "#{0}#{1}", node.Info.LineNumber, node.Info.LinePosition );
				node.Attributes[this] = new PrimitiveAttribute( text.ToString(), node.Info.Source.Location, url );
				return true;
			}
			IAttributeValue n3 = ReadUriOrToken( text, ref n, false, null, node );
			if( n3 != null && !text.SkipWhitespace( ref n ) )
			{
				node.Attributes[this] = n3;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Matches "inherit" alone; "inherit x" and "inherited" both fail because non-whitespace
		/// follows the seven letters.
		/// </summary>
		protected bool TryParseInherit( NumberReader text, IXmlNode node )
		{
			int n = 0;
			if( text.SkipWhitespace( ref n ) && text.StartsWith( "inherit", n ) )
			{
				n += 7;
				if( !text.SkipWhitespace( ref n ) )
				{
					node.Attributes[this] = InheritValue;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Built with 0 as its first argument; GetAttribute treats any stored value of Type 0 as a
		/// request to look at the ancestors.
		/// </summary>
		private static readonly IdentifierAttribute InheritValue =
			new IdentifierAttribute( 0, "inherit" );

		/// <summary>
		/// When true, a node without its own value takes the nearest ancestor's value; when false,
		/// only an explicit value of Type 0 causes the search to climb.
		/// </summary>
		public virtual bool Inherited
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Returned when no node on the search path supplies a usable value.
		/// </summary>
		protected virtual IAttributeValue DefaultValue
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// Walks up through node.Owner. A non-zero Type value ends the search; a Type 0 value
		/// always continues upward. A missing value continues upward only for inherited properties,
		/// and DefaultValue is returned at the top or when the search stops.
		/// </summary>
		public override IAttributeValue GetAttribute( IXmlNode node )
		{
			bool b = Inherited;
			AttributeCollection2 attributes;
			do
			{
				attributes = node.Attributes;
				IAttributeValue attr = attributes == null ? null : attributes.Get( this );
				bool goUp;
				if( attr != null )
				{
					if( attr.Type == 0 )
					{
						goUp = true;
					}
					else
						return attr;
				}
				else
					goUp = b;
				if( !goUp )
					break;
				node = node.Owner;   //parent
			}
			while( node != null );

			return DefaultValue;
		}

		/// <summary>
		/// The base definition keeps the raw text; derived definitions can override this to call
		/// the TryParse helpers instead.
		/// </summary>
		public override void Parse( NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context )
		{
			node.Attributes[this] = new StringAttribute( text.ToString() );
		}

		/// <summary>
		/// Same lookup rules as the other overload, but it climbs through node.Parent and can start
		/// with a value the caller already holds for the first node.
		/// </summary>
		public override IAttributeValue GetAttribute( IXmlNode node, IAttributeValue attribute )
		{
			for( ; ; )
			{
				if( attribute == null && node.Attributes != null )
				{
					attribute = node.Attributes.Get( this );
				}
				if( attribute != null )
				{
					if( attribute.Type != 0 )
					{
						return attribute;
					}
				}
				else if( !Inherited )
					break;
				// The attribute is cleared after the move so that the parent's own stored value is
				// fetched on the next pass.
				if( ( node = node.Parent ) == null )
					break;
				attribute = null;
			}
			return DefaultValue;
		}

		/// <summary>
		/// Parses the text as a separated list, which must cover the whole text apart from
		/// whitespace.
		/// </summary>
		protected bool TryParseList( NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context )
		{
			int n = 0;
			IAttributeValue n3;
			if( ( n3 = ParseList( text, ref n ) ) != null && !text.SkipWhitespace( ref n ) )
			{
				node.Attributes[this] = n3;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Alternates ParseListItem and TryParseSeparator. The position is left after the last
		/// item, so a trailing separator is not consumed, and the list's text is the covered
		/// substring.
		/// </summary>
		protected IAttributeValue ParseList( NumberReader text, ref int position )
		{
			List<IAttributeValue> lst = new List<IAttributeValue>();
			IAttributeValue n3;
			int start = position;
			int n2 = position;
			while( ( n3 = ParseListItem( text, ref position ) ) != null )
			{
				lst.Add( n3 );
				n2 = position;
				if( !TryParseSeparator( text, ref position ) )
					break;
			}
			// This drops a separator that was read but had no item after it.
			position = n2;
			if( lst.Count > 0 )
			{
				return new ListAttribute( lst, text.Substring( start, position - start ) );
			}

			return null;
		}

		/// <summary>
		/// The base version yields no items, so ParseList returns null unless a derived class
		/// supplies items.
		/// </summary>
		protected virtual IAttributeValue ParseListItem( NumberReader text, ref int position )
		{
			return null;
		}

		/// <summary>
		/// The default separator is a comma, read with TryExpectChar; derived classes can override
		/// it.
		/// </summary>
		protected virtual bool TryParseSeparator( NumberReader text, ref int position )
		{
			return text.TryExpectChar( ',', ref position );
		}


	}
}
