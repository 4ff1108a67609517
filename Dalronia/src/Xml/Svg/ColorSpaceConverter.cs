/*
 * Answers unit conversion factors from a 13 by 13 table built once in the static constructor.
 * Percent2 is handled by scaling the value through the Percent row, and length fallback and
 * function evaluation are passed on to UnitMath.
 */
namespace Dalronia.Xml.Svg
{
	using System;
	using Dalronia.Xml.Attributes;


	internal class ColorSpaceConverter : IAttributeResolver
	{

		public static double[][] ConversionMatrix;

		static ColorSpaceConverter()
		{
			// Every entry starts as NaN, so any pair the steps below never fill stays NaN; only
			// column 0 is seeded directly.
			ConversionMatrix = CommonUtilities.CreateFilledJagged<double>(13, 13, double.NaN);
			ConversionMatrix[0][0] = 1.00d;
			ConversionMatrix[1][0] = 3.8084719458435297;
			ConversionMatrix[2][0] = 38.08471945843529;
			ConversionMatrix[3][0] = 1.3435442697836895;
			ConversionMatrix[4][0] = 1d;
			ConversionMatrix[5][0] = 96.73518742442565;
			ConversionMatrix[6][0] = 16.122531237404274;
			ConversionMatrix[7][0] = double.NaN;
			ConversionMatrix[9][0] = 1d;
			ConversionMatrix[8][0] = 57.29577951308232;
			ConversionMatrix[10][0] = 0.9;
			ConversionMatrix[11][0] = double.NaN;
			ConversionMatrix[12][0] = double.NaN;

			// For indices 1–10, each pair within 1–7 or within 8–10 gets the ratio of their
			// column-0 factors, and its mirror gets the reciprocal. Mixed pairs stay NaN on both
			// sides because 1 divided by NaN is NaN. Example: [1][2] is 3.808…/38.08… = 0.1, so
			// [2][1] is 10. Rows 11 and 12 stay entirely NaN.
			for (int row = 1; row <= 10; row++)
			{
				ConversionMatrix[row][row] = 1d;
				for (int column = row + 1; column <= 10; column++)
				{
					if (row < 8 && column < 8)
					{
						ConversionMatrix[row][column] = ConversionMatrix[row][0] / ConversionMatrix[column][0];
					}
					else if (row >= 8 && column >= 8)
					{
						ConversionMatrix[row][column] = ConversionMatrix[row][0] / ConversionMatrix[column][0];
					}
					ConversionMatrix[column][row] = 1d / ConversionMatrix[row][column];
				}
				// Row 0 gets the reciprocal of each column-0 factor, which links index 0 to both
				// groups.
				ConversionMatrix[0][row] = 1d / ConversionMatrix[row][0];
			}
		}

		public double Convert(AttributeKind source, AttributeKind target, object value)
		{
			if (source == AttributeKind.Percent2)
			{
				if (target == source)
				{
					return 1d;
				}
				// The value must be a boxed double. Example: 50 with a Percent-to-target factor of
				// 2 gives 0.01 × 50 × 2 = 1.
				double percent = (double)value;
				return 0.01 * percent * this.Convert(AttributeKind.Percent, target, null);
			}

			if (target == AttributeKind.Percent2)
			{
				return double.NaN;
			}

			// Both kinds must map to indices 0–12, or the lookup falls outside the table.
			return ConversionMatrix[(int)source][(int)target];
		}

		public double ResolveLengthWithFallback(AttributeKind left, AttributeKind right, ArithmeticOperator op, out AttributeKind target, object value)
		{
			return UnitMath.Convert(left, right, op, out target, null, value);
		}

		public IAttributeValue ResolveFunction(IAttributeValue[] arguments, Tag name, object value)
		{
			return UnitMath.EvaluateFunction(arguments, name, this, value);
		}
	}
}
