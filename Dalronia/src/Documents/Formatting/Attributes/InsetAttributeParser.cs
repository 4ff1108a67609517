/*
 * Turns attribute text into typed values for document formatting, and models two values that are
 * computed when they are read. Each parser reads its NumberReader from position zero. On success
 * it stores the result in node.Attributes under the parser itself; otherwise it calls
 * ReportUnknownValue. FormulaAttribute applies a named arithmetic operation to up to three operand
 * lengths each time a length is requested. VmlPathAttribute.Parse turns a string of command
 * letters into PathBuilder figures, one per 'e'-terminated path.
 */
namespace Dalronia.Documents.Formatting.Attributes
{
	using Dalronia.Publishing;
	using Dalronia.Xml;
	using Dalronia.Xml.Attributes;
	using System;
	using System.Xml;
	/// <summary>
	/// Reads up to four comma-separated lengths, in order; empty slots and missing trailing slots
	/// take the matching entry of DefaultInsets.
	/// </summary>
	internal class InsetAttributeParser : AttributeValueParser
	{
		public InsetAttributeParser()
		{
		}
		internal InsetAttributeParser(Tag firstTag, Tag secondTag) : base(firstTag, secondTag)
		{
		}
		/// <summary>
		/// Returns the shared static DefaultInsets instance itself, not a new one.
		/// </summary>
		protected override IAttributeValue DefaultValue
		{
			get { return DefaultInsets; }
		}
		public override void Parse(NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
		{
			int position = 0;
			MultipleAttribute insets = new MultipleAttribute();
			// Each pass starts at the next non-blank character, and the loop ends when only
			// whitespace is left.
			while (text.SkipWhitespace(ref position))
			{
				LengthAttribute value;
				// A number is kept, and one comma after it is consumed if present. So '1cm,2cm'
				// and '1cm 2cm' both give two values.
				if ((value = ReadNumberValue(text, ref position)) != null)
				{
					insets.Children.Add(value);
					text.TryExpectChar(',', ref position);
				}
				else if (!text.TryExpectChar(',', ref position))
				{
					// Text that is neither a number nor a comma stops parsing without an error
					// report; the values already read are still padded and stored.
					break;
				}
				else
				{
					// A comma with no number before it marks an empty slot, filled with the
					// default at that index. For '1cm,,2cm' the parser reads 1cm, the bare comma
					// adds DefaultInsets[1] (0.127 cm), and then it reads 2cm.
					insets.Children.Add(DefaultInsets[insets.Children.Count]);
				}
			}
			// Pads to four values using the defaults at the same positions, so '1cm' becomes 1cm,
			// 0.127cm, 0.254cm and 0.127cm.
			for (int index = insets.Children.Count; index < 4; index++)
			{
				insets.Children.Add(DefaultInsets[index]);
			}
			node.Attributes[this] = insets;
		}
		/// <summary>
		/// Default insets in centimeters: 0.254 at positions 0 and 2, and 0.127 at positions 1 and
		/// 3. Padding and empty slots add these same child instances to each result.
		/// </summary>
		internal static MultipleAttribute DefaultInsets = new MultipleAttribute(new IAttributeValue[] { new NumberAttribute(254/1000d, AttributeKind.Centimeter), new NumberAttribute(127/1000d, AttributeKind.Centimeter), new NumberAttribute(254/1000d, AttributeKind.Centimeter), new NumberAttribute(127/1000d, AttributeKind.Centimeter) });
	}
}
namespace Dalronia.Documents.Formatting.Attributes
{
	using Dalronia.Drawing.Colors;
	using Dalronia.Publishing;
	using Dalronia.Xml;
	using Dalronia.Xml.Attributes;
	using Dalronia.Xml.Css;
	using System;
	using System.Xml;
	/// <summary>
	/// Accepts either a color that ReadColorValue finds via ColorTable.Colors, or the form 'shadow
	/// add(n)', which becomes a gray sRGB color.
	/// </summary>
	internal class ShadowColorParser : AttributeValueParser
	{
		public ShadowColorParser()
		{
		}
		public ShadowColorParser(Tag firstTag, Tag secondTag) : base(firstTag, secondTag)
		{
		}
		public override void Parse(NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
		{
			int position = 0;
			int end = -1;
			IAttributeValue color = ReadColorValue(text, ref position, ref end, node, ColorTable.Colors);
			if (color != null)
			{
				node.Attributes[this] = color;
				return;
			}
			else if (text.StartsWith("shadow add(", position))
			{
				// Skips the 11 characters of 'shadow add(' so that the position lands on the
				// number.
				position += 11;
				NumberAttribute level = ParseNumber(text, ref position);
				// Succeeds only when ')' follows the number directly and nothing but whitespace
				// remains; otherwise control falls through to the unknown-value report.
				if (level != null && text[position++] == ')' && !text.SkipWhitespace(ref position))
				{
					// The level is used for all three sRGB channels, so 'shadow add(0.5)' gives
					// components 0.5, 0.5, 0.5. The whole original text is kept with the color.
					node.Attributes[this] = new ColorAttribute(new ColorValue(SRgbColorSpace.Instance, new double[] { level.Number, level.Number, level.Number }), text.ToString());
					return;
				}
			}
			// Reached when the text is neither a known color nor a complete 'shadow add(...)'
			// form.
			ReportUnknownValue(text, node, lineInfo, context);
		}
	}
}
namespace Dalronia.Documents.Formatting.Attributes
{
	using Dalronia.Publishing;
	using Dalronia.Xml;
	using Dalronia.Xml.Attributes;
	using System;
	using System.Xml;
	/// <summary>
	/// Reads one number with an optional 'f' or '%' suffix and stores it as a unitless
	/// NumberAttribute.
	/// </summary>
	internal class LengthParser : AttributeValueParser
	{
		public LengthParser()
		{
		}
		internal LengthParser(Tag firstTag, Tag secondTag) : base(firstTag, secondTag)
		{
		}
		public override void Parse(NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
		{
			double number;
			int position = 0;
			NumberAttribute value = null;
			if (text.TryParseDouble(ref position, out number))
			{
				// An 'f' suffix marks a fixed-point value scaled by 65536, so '32768f' becomes
				// 0.5.
				if (text[position] == 'f')
				{
					position++;
					value = new NumberAttribute(number / 65536);
				}
				else if (text[position] == '%')
				{
					position++;
					value = new NumberAttribute(number / 100);
				}
				else
				{
					value = new NumberAttribute(number);
				}
			}
			// Anything left after the number and its suffix, such as a unit name, makes the whole
			// value unknown, and nothing is stored.
			if (text.SkipWhitespace(ref position))
			{
				ReportUnknownValue(text, node, lineInfo, context);
				return;
			}
			node.Attributes[this] = value;
		}
	}
}
namespace Dalronia.Documents.Formatting.Attributes
{
	using Dalronia.Collections;
	using Dalronia.Drawing;
	using Dalronia.Xml;
	using Dalronia.Xml.Attributes;
	using System;
	/// <summary>
	/// A length computed from up to three operand lengths by the operation in type. Each request
	/// evaluates the operands again through their GetLength.
	/// </summary>
	internal class FormulaAttribute : LengthAttribute
	{
		/// <summary>
		/// Operation codes. These numbers must match both the registrations in Names and the
		/// literal cases in GetLength, so all three must change together.
		/// </summary>
		public const int Value = 2;
		public const int Sum = 3;
		public const int Product = 4;
		public const int Mid = 5;
		public const int Abs = 6;
		public const int Min = 7;
		public const int Max = 8;
		public const int If = 9;
		public const int Mod = 10;
		public const int Atan2 = 11;
		public const int Sin = 12;
		public const int Cos = 13;
		public const int CosAtan2 = 14;
		public const int SinAtan2 = 15;
		public const int Sqrt = 16;
		public const int SumAngle = 17;
		public const int Ellipse = 18;
		public const int Tan = 19;
		private readonly LengthAttribute first;
		private readonly LengthAttribute second;
		private readonly LengthAttribute third;
		private readonly int type;
		/// <summary>
		/// Maps operation names to codes and back for ToString. It is shared by all instances and
		/// filled once by the static constructor.
		/// </summary>
		public static TagTable Names;
		/// <summary>
		/// One degree in radians divided by 65536, so dividing a radian angle by it gives degrees
		/// scaled by 65536.
		/// </summary>
		private readonly double fixedDegree = Math.PI/180/Math.Pow(2, 16);
		/// <summary>
		/// Leaves type at 0, which GetLength has no case for, so such a formula evaluates to NaN.
		/// </summary>
		public FormulaAttribute()
		{
		}
		public FormulaAttribute(LengthAttribute first, LengthAttribute second, LengthAttribute third, int type)
		{
			this.first = first;
			this.second = second;
			this.third = third;
			this.type = type;
		}
		static FormulaAttribute()
		{
			Names = new TagTable(Ellipse, false);
			Names.RegisterTag("val", 2);
			Names.RegisterTag("sum", 3);
			Names.RegisterTag("product", 4);
			// Both 'product' and 'prod' are registered for code 4, so either spelling finds it by
			// name.
			Names.RegisterTag("prod", 4);
			Names.RegisterTag("mid", 5);
			Names.RegisterTag("abs", 6);
			Names.RegisterTag("min", 7);
			Names.RegisterTag("max", 8);
			Names.RegisterTag("if", 9);
			Names.RegisterTag("mod", Mod);
			Names.RegisterTag("atan2", Atan2);
			Names.RegisterTag("sin", Sin);
			Names.RegisterTag("cos", Cos);
			Names.RegisterTag("cosatan2", CosAtan2);
			Names.RegisterTag("sinatan2", SinAtan2);
			Names.RegisterTag("sqrt", Sqrt);
			Names.RegisterTag("sumangle", SumAngle);
			Names.RegisterTag("ellipse", Ellipse);
			Names.RegisterTag("tan", Tan);
		}
		public override double GetLength(AttributeKind unit, IAttributeResolver context, object state)
		{
			// Each case reads only the operands it needs, so a formula must carry every operand
			// that its type uses.
			switch (type)
			{
				case 2:
					return first.GetLength(unit, context, state);
				case 3:
					// Returns first + second - third; for example, sum 10 5 3 gives 12.
					return first.GetLength(unit, context, state) + second.GetLength(unit, context, state) - third.GetLength(unit, context, state);
				case  4:
					// Taking the floor of the value plus 0.5 rounds halves upward: prod 3 4 5 is
					// 12 / 5 = 2.4, which gives 2. Because this is double arithmetic, a zero third
					// operand gives infinity or NaN rather than an exception.
					return Math.Floor(first.GetLength(unit, context, state) * second.GetLength(unit, context, state) / third.GetLength(unit, context, state) + 0.5d);
				case  5:
					// Averages two operands and rounds the result with Round, so mid 3 4 gives 3.5
					// and then 4.
					return Round((first.GetLength(unit, context, state) + second.GetLength(unit, context, state)) / 2);
				case  6:
					return Math.Abs(first.GetLength(unit, context, state));
				case  7:
					return Math.Min(first.GetLength(unit, context, state), second.GetLength(unit, context, state));
				case  8:
					return Math.Max(first.GetLength(unit, context, state), second.GetLength(unit, context, state));
				case  9:
					// Only a strictly positive first operand selects second; zero or a negative
					// value selects third.
					return first.GetLength(unit, context, state) > 0 ? second.GetLength(unit, context, state)
						: third.GetLength(unit, context, state);
				case  Mod :
					// Returns the rounded length of the vector (first, second, third), so 3, 4, 0
					// gives 5.
					return Math.Floor(Math.Sqrt(Math.Pow(first.GetLength(unit, context, state), 2) + Math.Pow(second.GetLength(unit, context, state), 2) + Math.Pow(third.GetLength(unit, context, state), 2)) + 0.5d);
				case  Atan2 :
					// Returns the angle of the point (first, second) in degrees scaled by 65536,
					// rounded. For (1, 1) that is 45 × 65536 = 2949120.
					return Math.Floor(Math.Atan2(second.GetLength(unit, context, state), first.GetLength(unit, context, state)) / fixedDegree + 0.5d);
				case  Sin :
					// The angle operand is read in radians with the FullTurn axis as its state,
					// not with the caller's unit and state. The 65536 scaling is removed before
					// Math.Sin, and the result is first times the sine, rounded.
					return Math.Floor(first.GetLength(unit, context, state) * Math.Sin(second.GetLength(AttributeKind.Radian, context, LengthConverter.ShapeAxis.FullTurn) / 65536) + 0.5);
				case  Cos :
					return Math.Floor(first.GetLength(unit, context, state) * Math.Cos(second.GetLength(AttributeKind.Radian, context, LengthConverter.ShapeAxis.FullTurn) / 65536) + 0.5);
				case  CosAtan2 :
					// Scales first by the cosine of the angle of the point (second, third). With
					// first 10 and the point (3, 4) this gives 10 × 0.6 = 6.
					return Math.Floor(first.GetLength(unit, context, state) * Math.Cos(Math.Atan2(third.GetLength(unit, context, state), second.GetLength(unit, context, state))) + 0.5d);
				case  SinAtan2 :
					return Math.Floor(first.GetLength(unit, context, state) * Math.Sin(Math.Atan2(third.GetLength(unit, context, state), second.GetLength(unit, context, state))) + 0.5d);
				case  Sqrt :
					return Round(Math.Sqrt(first.GetLength(unit, context, state)));
				case  SumAngle :
					// Second and third are scaled by 65536 while first is added unscaled, so
					// sumangle 0 1 0 gives 65536.
					return first.GetLength(unit, context, state) + second.GetLength(unit, context, state) * 65536 - third.GetLength(unit, context, state) * 65536;
				case  Ellipse :
					// Computes third × sqrt(1 - (first / second)²), rounded; 3, 5, 10 gives 10 ×
					// 0.8 = 8. When |first| is greater than |second| the square root is of a
					// negative number and the result is NaN.
					return Math.Floor(third.GetLength(unit, context, state) *
						Math.Sqrt(1 - Math.Pow(first.GetLength(unit, context, state) / second.GetLength(unit, context, state), 2)) + 0.5d);
				case  Tan :
					// As in Sin and Cos, the angle is divided by 65536 to remove the fixed-point
					// scaling.
					return Math.Floor(first.GetLength(unit, context, state) * Math.Tan(second.GetLength(AttributeKind.Radian, context, LengthConverter.ShapeAxis.FullTurn) / 65536) + 0.5d);
				default:
					// Unknown codes evaluate to NaN, including 0 from the parameterless
					// constructor.
					return double.NaN;
			}
		}
		public override double GetNumberAndUnit(out AttributeKind unit, IAttributeResolver context, object state)
		{
			// Evaluates with the default AttributeKind and reports that same default as the unit.
			return GetLength(unit = default(AttributeKind), context, state);
		}
		/// <summary>
		/// Adds 0.5 and then truncates toward zero through the int cast. Positive halves round up,
		/// but -2.7 becomes -2, not -3.
		/// </summary>
		private static double Round(double value)
		{
			return (int) (value + 0.5);
		}
		/// <summary>
		/// Two formulas are equal only when the type and all three operands match.
		/// </summary>
		/// <summary>Writes the formula as its operation name followed by the operands it has.</summary>
		public override void ToString(TextBuilder builder)
		{
			// Operands are separated by single spaces, so a sum whose operands write as plain
			// numbers 10, 5 and 3 comes out as 'sum 10 5 3'.
			builder.Append(Names.LookupTag(type).Name);
			foreach (LengthAttribute operand in new[] { first, second, third })
			{
				if (operand != null)
				{
					builder.Append(' ');
					operand.ToString(builder);
				}
			}
		}
		public override bool Equals(LengthAttribute other)
		{
			// Only another FormulaAttribute can be equal; a plain number with the same computed
			// value is not.
			FormulaAttribute r = other as FormulaAttribute;
			if (r == null)
				return false;
			return CommonUtilities.Equals(type,r.type)
				&& CommonUtilities.Equals(first,r.first)
				&& CommonUtilities.Equals(second,r.second)
				&& CommonUtilities.Equals(third, r.third);
		}
	}
}
namespace Dalronia.Documents.Formatting.Attributes
{
	using Dalronia.Drawing;
	using Dalronia.Drawing.Graphics;
	using Dalronia.Xml;
	using Dalronia.Xml.Attributes;
	using System;
	/// <summary>
	/// One path from a path string, holding a PathBuilder of LengthAttribute points and the
	/// LineOptions chosen for it. Parse returns these as the children of a MultipleAttribute.
	/// </summary>
	internal class VmlPathAttribute : IAttributeValue, IEquatable<IAttributeValue>
	{
		/// <summary>
		/// The control-point fraction that AddQuarterEllipse uses to approximate a quarter ellipse
		/// with a single cubic curve.
		/// </summary>
		private const double CurveFactor = 0.552;
		private readonly PathBuilder<LengthAttribute> path;
		private readonly LineOptions options;
		public VmlPathAttribute()
		{
		}
		internal VmlPathAttribute(PathBuilder<LengthAttribute> path, LineOptions options)
		{
			this.path = path;
			this.options = options;
		}
		public PathBuilder<LengthAttribute> Path
		{
			get { return path; }
		}
		public LineOptions ShapeId
		{
			get { return options; }
		}
		public int Type
		{
			get { return 1; }
		}
		/// <summary>
		/// Fills arguments[0..count-1] and returns true only when all count values were read. A
		/// bare comma stands for a 0 argument, and so does a missing final argument right before a
		/// letter. On a command's first call (firstArgument true) a short read sets error; on later
		/// calls it only ends that command's repetition.
		/// </summary>
		private static bool ReadArguments(NumberReader text, ref int position , int count, LengthAttribute[] arguments , ref bool firstArgument, ref bool error)
		{
			text.SkipWhitespace(ref position);
			int i = 0;
			for (; i < count; i++)
			{
				if ((arguments[i] = ShapeLengthAttribute.ParseSimpleLength(text, ref position)) == null)
				{
					// Stops reading unless a comma marks an empty slot, or this is the last slot
					// and a letter follows.
					if (!text.TryExpectChar(',', ref position)
						&& !(Char.IsLetter(text[position]) && i == count - 1))
						break;
					arguments[i] = new NumberAttribute(0);
				}
				else
				{
					text.TryExpectChar(',', ref position);
				}
			}
			if (firstArgument && i != count )
				error = true;
			firstArgument = false;
			return i == count ? true : false;
		}

		/// <summary>
		/// Reads commands until only whitespace is left. x and y track the current point, and
		/// startX and startY track the start of the current subpath, all as LengthAttribute values
		/// so that relative commands can build on them. On any error the position is put back to
		/// where it started and null is returned, so no partial result escapes.
		/// </summary>
		public static MultipleAttribute Parse(NumberReader text, ref int position)
		{
			bool error = false;
			int start = position;
			LengthAttribute[] arguments = new LengthAttribute[9];
			MultipleAttribute result = new MultipleAttribute();
			PathBuilder<LengthAttribute> builder = new PathBuilder<LengthAttribute>();
			LengthAttribute startX = new NumberAttribute(0);
			LengthAttribute startY = new NumberAttribute(0);
			LengthAttribute x = new NumberAttribute(0);
			LengthAttribute y = new NumberAttribute(0);
			LineOptions lineOptions = LineOptions.NoPaint;
			// Counts the segments drawn since the last 'm'. More than one marks the subpath as
			// closed when the next 'm' or 'e' arrives.
			int segmentCount = 0;
			bool closed = false;
			while (text.SkipWhitespace(ref position))
			{
				// These are reset for each command letter. The first argument group of a command
				// must be complete, and the first arc of an arc command starts a new figure.
				bool firstArgument = true;
				bool newFigure = true;
				bool horizontalFirst;
				switch (text[position++])
				{
					case 'm':
						// 'm' moves to an absolute point, which also becomes the subpath start
						// that a later 'x' returns to.
						if (ReadArguments(text, ref position, 2, arguments, ref firstArgument, ref error))
						{
							builder.MoveTo((x = startX = arguments[0]), (y = startY = arguments[1]));
						}
						if (segmentCount > 1)
						{
							closed = true;
						}
						segmentCount = 0;
						break;
					case 'l':
						// 'l' repeats for every complete coordinate pair that follows. The
						// ++segmentCount test is there to count each drawn segment.
						while (ReadArguments(text, ref position, 2, arguments, ref firstArgument, ref error) && ++segmentCount > 0)
						{
							builder.SetPosition((x = arguments[0]), (y = arguments[1]));
						}
						break;
					case 'c':
						while (ReadArguments(text, ref position, 6, arguments, ref firstArgument, ref error) && ++segmentCount > 0)
						{
							// 'c' takes two control points and an end point, all absolute.
							builder.SetEndPoint(arguments[0], arguments[1], arguments[2], arguments[3], (x = arguments[4]), (y = arguments[5]));
						}
						break;
					case 'x':
						// 'x' returns the current point to the subpath start and marks the subpath
						// closed.
						x = startX;
						y = startY;
						builder.BeginPath();
						closed = true;
						break;
					case 'e':
						// 'e' stores the builder and its options as one child, then starts a fresh
						// builder and options for the next path. A path that is not closed has its
						// options masked with StrokeFlag first.
						if (segmentCount > 1)
						{
							closed = true;
						}
						if (!closed)
						{
							lineOptions &= LineOptions.StrokeFlag;
						}
						closed = false;
						result.Children.Add(new VmlPathAttribute(builder, lineOptions));
						builder = new PathBuilder<LengthAttribute>();
						lineOptions = LineOptions.NoPaint;
						break;
					case 't':
						if (ReadArguments(text, ref position, 2, arguments, ref firstArgument, ref error))
						{
							// 't' is a relative move: the offset is added to the current point,
							// which then also becomes the subpath start.
							builder.MoveTo((startX = x = x + arguments[0]), (startY = y = y + arguments[1]));
						}
						break;
					case 'r':
						while (ReadArguments(text, ref position, 2, arguments, ref firstArgument, ref error) && ++segmentCount > 0)
						{
							// 'r' is the relative form of 'l'; each pair is added to the current
							// point.
							builder.SetPosition((x = x + arguments[0]), (y = y + arguments[1]));
						}
						break;
					case 'v':
						while (ReadArguments(text, ref position, 6, arguments, ref firstArgument, ref error) && ++segmentCount > 0)
						{
							// 'v' is the relative form of 'c'. C# evaluates arguments left to
							// right, so the control points are offset from the point before this
							// segment; x and y are reassigned only in the last two arguments.
							builder.SetEndPoint(x + arguments[0], y + arguments[1], x + arguments[2], y + arguments[3], (x = x + arguments[4]), (y = y + arguments[5]));
						}
						break;
					case 'n':
						switch (text[position++])
						{
							case 'f':
								// 'nf' masks the options with StrokeFlag and 'ns' masks them with
								// FillFlag; any other letter after 'n' is an error.
								lineOptions &= LineOptions.StrokeFlag;
								break;
							case 's':
								lineOptions &= LineOptions.FillFlag;
								break;
							default:
								error = true;
								break;
						}
						break;
					case 'a':
						switch (text[position++])
						{
							// 'ae' and 'al' read center, size, start angle and sweep. 'ae'
							// connects to the current point, while 'al' moves without drawing
							// before its first arc.
							case 'e':
								while (ReadArguments(text, ref position, 6, arguments, ref firstArgument, ref error))
								{
									AddAngleArc(arguments, builder, out x, out y, true, ref newFigure);
								}
								break;
							case 'l':
								while (ReadArguments(text, ref position, 6, arguments, ref firstArgument, ref error))
								{
									AddAngleArc(arguments, builder, out x, out y, false, ref newFigure);
								}
								break;
							case 'r':
								// 'ar' and 'at' read a bounding box and two ray points, both with
								// clockwise false. 'at' connects, while 'ar' moves before its
								// first arc.
								while (ReadArguments(text, ref position, 8, arguments, ref firstArgument, ref error))
								{
									AddBoxArc(arguments, builder, out x, out y, false, false, ref newFigure);
								}
								break;
							case 't':
								while (ReadArguments(text, ref position, 8, arguments, ref firstArgument, ref error))
								{
									AddBoxArc(arguments, builder, out x, out y, true, false, ref newFigure);
								}
								break;
							default:
								error = true;
								break;
						}
						break;
					case 'w':
						switch (text[position++])
						{
							case 'a':
								// 'wa' and 'wr' pass clockwise true and otherwise match 'at' and
								// 'ar'.
								while (ReadArguments(text, ref position, 8, arguments, ref firstArgument, ref error))
								{
									AddBoxArc(arguments, builder, out x, out y, true, true, ref newFigure);
								}
								break;
							case 'r':
								while (ReadArguments(text, ref position, 8, arguments, ref firstArgument, ref error))
								{
									AddBoxArc(arguments, builder, out x, out y, false, true, ref newFigure);
								}
								break;
							default:
								error = true;
								break;
						}
						break;
					case 'q':
						switch (text[position++])
						{
							case 'x':
								// 'qx' starts along the horizontal and 'qy' along the vertical.
								// AddQuarterEllipse flips the axis after each segment, so
								// consecutive pairs alternate.
								horizontalFirst = true;
								while (ReadArguments(text, ref position, 2, arguments, ref firstArgument, ref error) && ++segmentCount > 0)
								{
									AddQuarterEllipse(arguments, builder, ref x, ref y, ref horizontalFirst);
								}
								break;
							case 'y':
								horizontalFirst = false;
								while (ReadArguments(text, ref position, 2, arguments, ref firstArgument, ref error) && ++segmentCount > 0)
								{
									AddQuarterEllipse(arguments, builder, ref x, ref y, ref horizontalFirst);
								}
								break;
							case 'b':
								// 'qb' reads one control point and an end point. Each further pair
								// is another end point, whose control point is the previous
								// control point reflected through the current point: control (10,
								// 0) with current point (20, 20) gives (30, 40).
								if (ReadArguments(text, ref position, 4, arguments, ref firstArgument, ref error) && ++segmentCount > 0)
								{
									LengthAttribute controlX;
									LengthAttribute controlY;
									builder.Ellipse(controlX = arguments[0], controlY = arguments[1], x = arguments[2], y = arguments[3]);
									while (ReadArguments(text, ref position, 2, arguments, ref firstArgument, ref error) && ++segmentCount > 0)
									{
										builder.Ellipse(controlX = 2d * x - controlX, controlY = 2d * y - controlY, x = arguments[0], y = arguments[1]);
									}
								}
								break;
							default:
								error = true;
								break;
						}
						break;
					case 'h':
						switch (text[position++])
						{
							// 'h' followed by a letter from 'a' to 'i' is accepted and has no
							// effect on the path.
							case 'a':
							case 'b':
							case 'c':
							case 'd':
							case 'e':
							case 'f':
							case 'g':
							case 'h':
							case 'i':
								break;
							default:
								error = true;
								break;
						}
						break;
					default:
						// Any other command letter is an error.
						error = true;
						break;
				}
				if (error)
				{
					position = start;
					return null;
				}
			}
			return result;
		}
		/// <summary>
		/// The arguments hold a bounding box (left, top, right, bottom), then a start ray point and
		/// an end ray point. Each ray point is taken relative to the center and scaled by the box's
		/// half-size. For example, box 0,0,100,50 with ray point (200, 25) gives center (50, 25)
		/// and direction (3, 0).
		/// </summary>
		private static void AddBoxArc(LengthAttribute[] arguments, PathBuilder<LengthAttribute> builder, out LengthAttribute endX, out LengthAttribute endY, bool connect, bool clockwise, ref bool newFigure)
		{
			LengthAttribute width = arguments[2] - arguments[0];
			LengthAttribute height = arguments[3] - arguments[1];
			LengthAttribute centerX = 0.5 * (arguments[0] + arguments[2]);
			LengthAttribute centerY = 0.5 * (arguments[1] + arguments[3]);
			LengthAttribute startDirectionX = 2d * (arguments[4] - centerX) / width;
			LengthAttribute startDirectionY = 2d * (arguments[5] - centerY) / height;
			LengthAttribute endDirectionX = 2d * (arguments[6] - centerX) / width;
			LengthAttribute endDirectionY = 2d * (arguments[7] - centerY) / height;
			LengthAttribute startRadius = UnitMath.CreateLength(startDirectionX, startDirectionY);
			LengthAttribute endRadius = UnitMath.CreateLength(endDirectionX, endDirectionY);
			LengthAttribute startX = 0.5 * (startDirectionX / startRadius) * width + centerX;
			LengthAttribute startY = 0.5 * (startDirectionY / startRadius) * height + centerY;
			// Only a non-connecting arc that is the first of its command moves without drawing;
			// otherwise SetPosition is used, as for 'l'.
			if (!connect && newFigure)
			{
				builder.MoveTo(startX, startY);
			}
			else
			{
				builder.SetPosition(startX, startY);
			}
			builder.Chord(centerX, centerY, 0.5 * width, 0.5 * height, UnitMath.CreateAngle(startDirectionX, startDirectionY), UnitMath.CreateAngle(endDirectionX, endDirectionY), clockwise);
			// The end point is returned through endX and endY so that the caller's current point
			// follows the arc.
			endX = 0.5 * (endDirectionX / endRadius) * width + centerX;
			endY = 0.5 * (endDirectionY / endRadius) * height + centerY;
			newFigure = false;
		}
		/// <summary>
		/// The arguments are center, full width and height, start angle and sweep. Both angles are
		/// divided by 65536 and negated, and the end angle is start plus sweep: a start of 65536
		/// becomes -1, and a sweep of 131072 then ends at -3.
		/// </summary>
		private static void AddAngleArc(LengthAttribute[] arguments, PathBuilder<LengthAttribute> builder, out LengthAttribute endX, out LengthAttribute endY, bool connect, ref bool newFigure)
		{
			LengthAttribute centerX = arguments[0];
			LengthAttribute centerY = arguments[1];
			LengthAttribute width = arguments[2];
			LengthAttribute height = arguments[3];
			LengthAttribute startAngle = -1d / 65536 * arguments[4];
			LengthAttribute endAngle = -1d / 65536 * arguments[5] + startAngle;
			LengthAttribute startX = centerX + 0.5 * UnitMath.Cos(startAngle) * width;
			LengthAttribute startY = 0.5 * UnitMath.Sin(startAngle) * height + centerY;
			if (!connect && newFigure)
			{
				builder.MoveTo(startX, startY);
			}
			else
			{
				builder.SetPosition(startX, startY);
			}
			// The radii passed to Chord are half the given width and height.
			builder.Chord(centerX, centerY, 0.5 * width, 0.5 * height, startAngle, endAngle, false);
			endX = 0.5 * UnitMath.Cos(endAngle) * width + centerX;
			endY = 0.5 * UnitMath.Sin(endAngle) * height + centerY;
			newFigure = false;
		}
		/// <summary>
		/// Draws one cubic curve from the current point to the target, leaving along one axis and
		/// arriving along the other. Going horizontal first from (0, 0) to (100, 100) gives
		/// controls (55.2, 0) and (100, 44.8). x and y are assigned inside the call, after the
		/// control-point arguments have already used their old values.
		/// </summary>
		private static void AddQuarterEllipse(LengthAttribute[] arguments, PathBuilder<LengthAttribute> builder, ref LengthAttribute x, ref LengthAttribute y, ref bool horizontalFirst)
		{
			LengthAttribute targetX = arguments[0];
			LengthAttribute targetY = arguments[1];
			if (horizontalFirst)
			{
				LengthAttribute deltaX = targetX - x;
				LengthAttribute deltaY = y - targetY;
				builder.SetEndPoint(x + CurveFactor * deltaX, y, targetX, targetY + CurveFactor * deltaY, x = targetX, y = targetY);
			}
			else
			{
				LengthAttribute deltaX = x - targetX;
				LengthAttribute deltaY = targetY - y;
				builder.SetEndPoint(x, y + CurveFactor * deltaY, targetX + CurveFactor * deltaX, targetY, x = targetX, y = targetY);
			}
			// Flips the starting axis so the next segment of the same command leaves along the
			// other axis.
			horizontalFirst = !horizontalFirst;
		}
		/// <summary>Two paths are equal when they write the same text.</summary>
		public bool Equals(IAttributeValue other)
		{
			VmlPathAttribute path = other as VmlPathAttribute;
			// The full ToString output is compared, so the options and every segment's string must
			// match; values of any other type never match.
			if (path == null)
				return false;
			TextBuilder mine = new TextBuilder(), theirs = new TextBuilder();
			ToString(mine);
			path.ToString(theirs);
			return mine.ToString() == theirs.ToString();
		}
		public void ToString(TextBuilder builder)
		{
			// Writes 'vml:v' and the options, then each segment's own string with no separator. A
			// path from the parameterless constructor writes only this prefix.
			builder.Append(string.Concat("vml:v", options));
			if (path != null)
			{
				foreach (IPathBuilder<LengthAttribute> command in path.Segments)
				{
					builder.Append(command.ToString());
				}
			}
		}
	}
}
namespace Dalronia.Documents.Formatting.Attributes
{
	using Dalronia.Publishing;
	using Dalronia.Xml;
	using Dalronia.Xml.Attributes;
	using System;
	using System.Xml;
	/// <summary>
	/// Reads two numbers and stores them as an AttributePair.
	/// </summary>
	internal class CoordinatePairParser : AttributeValueParser
	{
		public CoordinatePairParser()
		{
		}
		internal CoordinatePairParser(Tag firstTag, Tag secondTag) : base(firstTag, secondTag)
		{
		}
		/// <summary>
		/// On failure the position goes back to where the pair started and null is returned.
		/// </summary>
		private AttributePair ReadPair(NumberReader text, ref int position)
		{
			int start = position;
			NumberAttribute first = ParseNumber(text, ref position);
			if (first == null)
			{
				position = start;
				return null;
			}
			// The comma between the two numbers is optional.
			text.TryExpectChar(',', ref position);
			NumberAttribute second = ParseNumber(text, ref position);
			if (second == null)
			{
				position = start;
				return null;
			}
			return new AttributePair(first, second);
		}
		public override void Parse(NumberReader text, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, ParseContext context)
		{
			int position = 0;
			AttributePair pair = ReadPair(text, ref position);
			if (pair == null)
			{
				// A missing or incomplete pair is reported as an unknown value, and nothing is
				// stored.
				ReportUnknownValue(text, node, lineInfo, context);
			}
			else
			{
				node.Attributes[this] = pair;
			}
		}
	}
}
