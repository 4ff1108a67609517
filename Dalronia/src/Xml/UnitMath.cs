/*
 * Converts numbers between AttributeKind units and builds and evaluates computed lengths. The
 * static constructor fills a factor table indexed by the kinds' integer values once, and
 * GetConversion reads it. The Convert overloads use that table only when no IAttributeResolver is
 * given and otherwise defer to the resolver. The nested function attributes evaluate their
 * arguments through GetLength and scale the result with Convert, while EvaluateFunction reduces
 * rounding and min/max calls to plain numbers.
 */
using System;
using Dalronia.Xml.Attributes;
using NumericFunction=Dalronia.Xml.Attributes.Functions.UnaryFunctionAttribute.NumericFunction;

namespace Dalronia.Xml
{
	internal static class UnitMath
	{
		/// <summary>
		/// A 13 by 13 table in which factors[a][b] multiplies a value in kind a to give kind b. NaN
		/// marks a pair with no fixed conversion.
		/// </summary>
		static readonly double[][] factors;
		
		static UnitMath()
		{
			factors=CommonUtilities.CreateFilledJagged<double>(13,13,double.NaN);
			factors[0][3]=double.NaN;
			// Column 3 holds each kind's factor into kind 3, the reference for kinds 0 to 7.
			// Column 9 plays the same role for kinds 8 to 12.
			factors[1][3]=2.834645669291339;
			factors[2][3]=28.346456692913385826771653543307;
			factors[3][3]=1.0;
			factors[4][3]=0.7443;
			factors[5][3]=72.0;
			factors[6][3]=12.0;
			factors[8][9]=57.295779513082320876798154814105;
			factors[10][9]=0.9;
			factors[11][9]=double.NaN;
			factors[12][9]=double.NaN;
			
			// Fills the landanor with 1.0 and each pair above it, then writes the reciprocal
			// below, so factors[j][i] is always 1/factors[i][j] for i,j under 11.
			for(int i=0;i<11;i++)
			{
				// Kinds 11 and 12 lie outside the loop, so even their diagonal stays NaN, and so
				// does every conversion to or from them.
				factors[i][i]=1.0;
				for(int j=i+1;j<11;j++)
				{
					if(j!=3 && j!=9)
					{
						// Two length kinds divide their column-3 factors, e.g. kind 2 to kind 1 is
						// 28.35/2.83 = 10. Any pair touching index 8 or higher divides column-9
						// entries, and NaN results propagate through the reciprocal.
						if(i<8 && j<8)
						{
							// Worked case: i=1, j=5 gives 2.8346/72 = 0.03937, so the reciprocal
							// makes factors[5][1] equal to 25.4.
							factors[i][j]=factors[i][3]/factors[j][3];
						}
						else
						{
							factors[i][j]=factors[i][9]/factors[j][9];
						}
					}
					// This step also runs when j is 3 or 9, where nothing was computed, so the
					// reference column's preset values are mirrored into row 3 or row 9.
					factors[j][i]=1.0/factors[i][j];
				}
			}
		}

		/// <summary>
		/// A kind whose integer falls outside 0 to 12 gives NaN instead of an index error.
		/// </summary>
		public static double GetConversion(AttributeKind src, AttributeKind dest)
		{
			int src2=(int)src;
			int dest2=(int)dest;
			return src2>=0 && src2<13 && dest2>=0 && dest2<13 ? factors[src2][dest2] : double.NaN;
		}

		public static double Convert(AttributeKind src, AttributeKind dest, IAttributeResolver resolver, object source)
		{
			// Without a resolver, Percent2 ignores dest and returns the source, which must be a
			// boxed double or the cast throws, times 0.01. Every other kind reads the table, and a
			// resolver, when given, decides everything.
			return resolver==null ? (src==AttributeKind.Percent2 ? (double)source*0.01 : GetConversion(src, dest)) : resolver.Convert(src, dest, source);
		}

		public static double Convert(AttributeKind left, AttributeKind right, ArithmeticOperator op, out AttributeKind kind, IAttributeResolver resolver, object source)
		{
			return resolver!=null ? resolver.ResolveLengthWithFallback(left, right, op, out kind, source) : ResolveConversion(left, right, op, out kind, resolver, source);
		}

		/// <summary>
		/// With Multiply2, a kind 0 on one side takes the other side's kind at factor 1; otherwise
		/// the result falls through to NaN. Divide cancels equal kinds to kind None at factor 1 and
		/// keeps the left kind over a kind 0 on the right. For two kinds in 1 to 6 it returns
		/// Convert(left, right) with kind None; everything else is NaN.
		/// </summary>
		public static double ResolveConversion(AttributeKind left, AttributeKind right, ArithmeticOperator op, out AttributeKind kind, IAttributeResolver resolver, object source)
		{
			if(op==ArithmeticOperator.Multiply2)
			{
				if((int)left==0)
				{
					kind=right;
					return 1.0;
				}
				if((int)right==0)
				{
					kind=left;
					return 1.0;
				}
			}
			if(op==ArithmeticOperator.Divide)
			{
				if(left==right)
				{
					kind=AttributeKind.None;
					return 1.0;
				}
				if((int)right==0)
				{
					kind=left;
					return 1.0;
				}
				if((int)right>0 && (int)left>0 && (int)right<7 && (int)left<7)
				{
					kind=AttributeKind.None;
					return Convert(left, right, resolver, source);
				}
			}
			kind=AttributeKind.None;
			return double.NaN;
		}

		public static double AngleBetween(double ux, double uy, double vx, double vy)
		{
			// n is the product of the two lengths. A zero-length vector returns 0 instead of
			// dividing by zero.
			double n=System.Math.Sqrt(ux*ux+uy*uy)*System.Math.Sqrt(vx*vx+vy*vy);
			if(n==0)
			{
				return 0.0;
			}
			double c=(ux*vx+uy*vy)/n;
			// The clamp keeps rounding from pushing the cosine outside the domain of Acos. The
			// cross product gives the sign, so (1,0) to (0,1) gives +π/2, and opposite vectors
			// give -π.
			return (ux*vy-uy*vx>0.0 ? 1 : -1)*System.Math.Acos(System.Math.Min(1.0, System.Math.Max(-1.0, c)));
		}

		public static string ToString(AttributeKind value)
		{
			// These suffixes match the ones ParseNumberUnit reads, including "pt" for Percent.
			// Kinds without a case here, such as Emu, F and FixedDegree, print as an empty string.
			switch(value)
			{
				case AttributeKind.None:
					return string.Empty;
				case AttributeKind.Millimeter:
					return "mm";
				case AttributeKind.Centimeter:
					return "cm";
				case AttributeKind.Percent:
					return "pt";
				case AttributeKind.Pixel:
					return "px";
				case AttributeKind.Inch:
					return "in";
				case AttributeKind.Pica:
					return "pc";
				case AttributeKind.Percent2:
					return "%";
				case AttributeKind.Radian:
					return "rad";
				case AttributeKind.Degree:
					return "deg";
				case AttributeKind.Gradian:
					return "grad";
				case AttributeKind.Em:
					return "em";
				case AttributeKind.Ex:
					return "ex";
				default:
					return string.Empty;
			}
		}

		class UnaryFunctionAttribute : LengthAttribute
		{
			readonly LengthAttribute argument;
			readonly NumericFunction function;
			readonly AttributeKind inputKind;
			readonly AttributeKind resultKind;
			readonly string name;
			readonly object conversionSource;

			public UnaryFunctionAttribute(LengthAttribute argument, NumericFunction function, AttributeKind inputKind, AttributeKind resultKind, object conversionSource, string name)
			{
				this.argument=argument;
				this.function=function;
				this.inputKind=inputKind;
				this.resultKind=resultKind;
				this.name=name;
				this.conversionSource=conversionSource;
			}

			public override double GetLength(AttributeKind kind, IAttributeResolver context, object source)
			{
				// The argument is evaluated with the stored conversionSource. The caller's source
				// is used only for the final conversion from resultKind to the requested kind.
				return function(argument.GetLength(inputKind, context, conversionSource))*UnitMath.Convert(resultKind, kind, context, source);
			}
			
			public override double GetNumberAndUnit(out AttributeKind kind, IAttributeResolver context, object source)
			{
				kind=resultKind;
				return function(argument.GetLength(inputKind, context, conversionSource));
			}
			
			public override void ToString(TextBuilder builder)
			{
				builder.Append(name);
				builder.Append("(");
				argument.ToString(builder);
				builder.Append(")");
			}
			
			/// <summary>
			/// Equality compares only the name and the argument, so the delegate and the kinds are
			/// not compared.
			/// </summary>
			public override bool Equals(LengthAttribute other)
			{
				UnaryFunctionAttribute a=other as UnaryFunctionAttribute;
				return a!=null && CommonUtilities.Equals(name, a.name) && CommonUtilities.Equals(argument, a.argument);
			}
		}

		class BinaryFunctionAttribute : LengthAttribute
		{
			readonly LengthAttribute first;
			readonly LengthAttribute second;
			readonly BinaryFunction function;
			readonly AttributeKind inputKind;
			readonly AttributeKind resultKind;
			readonly string name;
			readonly object conversionSource;
			
			public BinaryFunctionAttribute(LengthAttribute first, LengthAttribute second, BinaryFunction function, AttributeKind inputKind, AttributeKind resultKind, object conversionSource, string name)
			{
				this.first=first;
				this.second=second;
				this.function=function;
				this.inputKind=inputKind;
				this.resultKind=resultKind;
				this.name=name;
				this.conversionSource=conversionSource;
			}

			public override double GetLength(AttributeKind kind, IAttributeResolver context, object source)
			{
				return function(first.GetLength(inputKind, context, conversionSource), second.GetLength(inputKind, context, conversionSource))*UnitMath.Convert(resultKind, kind, context, source);
			}

			public override double GetNumberAndUnit(out AttributeKind kind, IAttributeResolver context, object source)
			{
				kind=resultKind;
				return function(first.GetLength(inputKind, context, conversionSource), second.GetLength(inputKind, context, conversionSource));
			}

			public delegate double BinaryFunction(double first, double second);

			public override void ToString(TextBuilder builder)
			{
				builder.Append(name);
				builder.Append("(");
				first.ToString(builder);
				builder.Append(", ");
				second.ToString(builder);
				builder.Append(")");
			}
			
			public override bool Equals(LengthAttribute other)
			{
				BinaryFunctionAttribute a=other as BinaryFunctionAttribute;
				return a!=null && CommonUtilities.Equals(name, a.name) && CommonUtilities.Equals(first, a.first) && CommonUtilities.Equals(second, a.second);
			}
		}

		public static LengthAttribute Sin(LengthAttribute a)
		{
			return new UnaryFunctionAttribute(a, System.Math.Sin, AttributeKind.Radian, AttributeKind.None, Dalronia.Drawing.LengthConverter.ShapeAxis.FullTurn, "sin");
		}

		public static LengthAttribute Cos(LengthAttribute a)
		{
			return new UnaryFunctionAttribute(a, System.Math.Cos, AttributeKind.Radian, AttributeKind.None, Dalronia.Drawing.LengthConverter.ShapeAxis.FullTurn, "cos");
		}

		public static LengthAttribute CreateAngle(LengthAttribute x, LengthAttribute y)
		{
			// Passing (y, x) makes Math.Atan2 receive y first. Both arguments are read with kind
			// None and the result is in radians, so x=1, y=1 gives π/4.
			return new BinaryFunctionAttribute(y, x, System.Math.Atan2, AttributeKind.None, AttributeKind.Radian, Dalronia.Drawing.LengthConverter.ShapeAxis.FullTurn, "angle");
		}

		public static double Length(double y, double x)
		{
			return System.Math.Sqrt(y*y+x*x);
		}

		public static LengthAttribute CreateLength(LengthAttribute x, LengthAttribute y)
		{
			return new BinaryFunctionAttribute(x, y, Length, AttributeKind.None, AttributeKind.None, Dalronia.Drawing.LengthConverter.ShapeAxis.FullTurn, "length");
		}

		/// <summary>
		/// Each branch runs only when the argument count fits and every argument's Type is -1,
		/// which is what permits the cast to LengthAttribute. Any other name, count or type yields
		/// NaN with kind None.
		/// </summary>
		public static IAttributeValue EvaluateFunction(IAttributeValue[] attributes, Tag name, IAttributeResolver context, object source)
		{
			switch(name.Name)
			{
				case "round":
					if(attributes.Length==1 && attributes[0].Type==-1)
					{
						AttributeKind c;
						double value=((LengthAttribute)attributes[0]).GetNumberAndUnit(out c, context, source);
						// Math.Round with no mode rounds halves to even, so 2.5 gives 2 and 3.5
						// gives 4. The argument's own unit is kept.
						return new NumberAttribute(System.Math.Round(value), c);
					}
					break;
				case "floor":
					if(attributes.Length==1 && attributes[0].Type==-1)
					{
						AttributeKind c;
						double value=((LengthAttribute)attributes[0]).GetNumberAndUnit(out c, context, source);
						return new NumberAttribute(System.Math.Floor(value), c);
					}
					break;
				case "ceiling":
					if(attributes.Length==1 && attributes[0].Type==-1)
					{
						AttributeKind c;
						double value=((LengthAttribute)attributes[0]).GetNumberAndUnit(out c, context, source);
						return new NumberAttribute(System.Math.Ceiling(value), c);
					}
					break;
				case "abs":
					if(attributes.Length==1 && attributes[0].Type==-1)
					{
						AttributeKind c;
						double value=((LengthAttribute)attributes[0]).GetNumberAndUnit(out c, context, source);
						return new NumberAttribute(System.Math.Abs(value), c);
					}
					break;
				case "min":
					if(attributes.Length==2 && attributes[0].Type==-1 && attributes[1].Type==-1)
					{
						AttributeKind c;
						double length=((LengthAttribute)attributes[0]).GetNumberAndUnit(out c, context, source);
						// The second argument is converted into the first one's unit before
						// comparing, so the result carries the first argument's kind.
						double value=((LengthAttribute)attributes[1]).GetLength(c, context, source);
						return new NumberAttribute(System.Math.Min(length, value), c);
					}
					break;
				case "max":
					if(attributes.Length==2 && attributes[0].Type==-1 && attributes[1].Type==-1)
					{
						AttributeKind c;
						double length=((LengthAttribute)attributes[0]).GetNumberAndUnit(out c, context, source);
						double value=((LengthAttribute)attributes[1]).GetLength(c, context, source);
						return new NumberAttribute(System.Math.Max(length, value), c);
					}
					break;
			}
			return new NumberAttribute(double.NaN, AttributeKind.None);
		}
	}
}
