/*
 * Parses weight strings into numeric weights, and moves a weight 300 up or down, clamped to 100
 * through 900.
 */
using System;

namespace Dalronia.Fonts
{
	internal sealed class FontWeight
	{
		public const int Light = 200;

		public const int Normal = 400;

		public const int Bold = 700;

		public const int MinValue = 100;

		public const int MaxValue = 900;

		/// <summary>
		/// Spaces are removed and case is ignored. A numeric string is returned unchecked, so
		/// "1200" stays 1200, while unknown words give 400.
		/// </summary>
		public static int Parse(string weight)
		{
			string text = weight.Replace(" ", "").ToLower();
			int numericWeight = CommonUtilities.ParseIntOrDefault(text, -1);
			if (numericWeight != -1)
			{
				return numericWeight;
			}
			switch (text)
			{
			case "lighter":
				return MinValue;
			case "light":
				return Light;
			case "medium":
				return 500;
			case "demibold":
				return 600;
			case "bold":
				return Bold;
			case "heavy":
				return 800;
			case "bolder":
			case "black":
				return MaxValue;
			default:
				return Normal;
			}
		}

		public static int Bolder(int weight)
		{
			return Math.Min(900, weight + 300);
		}

		public static int Lighter(int weight)
		{
			return Math.Max(100, weight - 300);
		}
	}
}
