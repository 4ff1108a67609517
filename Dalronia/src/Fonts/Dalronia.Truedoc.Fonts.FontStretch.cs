/*
 * Converts font stretch between percentages of normal width, indexes 1 to 9 and names, and steps a
 * percentage one class wider or narrower.
 */
namespace Dalronia.Fonts
{
	internal sealed class FontStretch
	{
		public const float UltraCondensed = 50f;

		public const float ExtraCondensed = 62.5f;

		public const float Condensed = 75f;

		public const float SemiCondensed = 87.5f;

		public const float Normal = 100f;

		public const float SemiExpanded = 112.5f;

		public const float Expanded = 125f;

		public const float ExtraExpanded = 150f;

		public const float UltraExpanded = 200f;

		public static double IndexToPercentage(int value)
		{
			// Indexes outside 1 to 9 give 100.
			switch (value)
			{
			case 1:
				return 50.0;
			case 2:
				return 62.5;
			case 3:
				return 75.0;
			case 4:
				return 87.5;
			case 5:
				return 100.0;
			case 6:
				return 112.5;
			case 7:
				return 125.0;
			case 8:
				return 150.0;
			case 9:
				return 200.0;
			default:
				return 100.0;
			}
		}

		/// <summary>
		/// Only exact values match; anything else, such as 90, gives 5.
		/// </summary>
		public static int PercentageToIndex(double value)
		{
			if (value == 50.0)
			{
				return 1;
			}
			if (value == 62.5)
			{
				return 2;
			}
			if (value == 75.0)
			{
				return 3;
			}
			if (value == 87.5)
			{
				return 4;
			}
			if (value == 100.0)
			{
				return 5;
			}
			if (value == 112.5)
			{
				return 6;
			}
			if (value == 125.0)
			{
				return 7;
			}
			if (value == 150.0)
			{
				return 8;
			}
			if (value == 200.0)
			{
				return 9;
			}
			return 5;
		}

		/// <summary>
		/// Each bound is the midpoint of two neighbouring named widths, so 90 is SemiCondensed.
		/// </summary>
		public static string ToString(double value)
		{
			if (value <= 56.25)
			{
				return "UltraCondensed";
			}
			if (value <= 68.75)
			{
				return "ExtraCondensed";
			}
			if (value <= 81.25)
			{
				return "Condensed";
			}
			if (value <= 93.75)
			{
				return "SemiCondensed";
			}
			if (value <= 106.25)
			{
				return "Normal";
			}
			if (value <= 118.75)
			{
				return "SemiExpanded";
			}
			if (value <= 137.5)
			{
				return "Expanded";
			}
			if (value <= 175.0)
			{
				return "ExtraExpanded";
			}
			return "UltraExpanded";
		}

		/// <summary>
		/// Up to 112.5, a step adds 12.5. Above that, the distance past 112.5 or 125 is doubled, so
		/// 118.75 becomes 137.5 and 150 becomes 200. Larger values give 200, and negative ones give
		/// 62.5.
		/// </summary>
		public static float Wider(float value)
		{
			if (value < 0f)
			{
				return 62.5f;
			}
			if (value <= 112.5f)
			{
				return value + 12.5f;
			}
			if (value <= 125f)
			{
				return 125f + 2f * (value - 112.5f);
			}
			if (value <= 150f)
			{
				return 150f + 2f * (value - 125f);
			}
			return 200f;
		}

		/// <summary>
		/// Mirrors Wider, so 137.5 becomes 118.75 and 200 becomes 150. Results never drop below 50,
		/// and values above 200 give 150.
		/// </summary>
		public static float Narrower(float value)
		{
			if (value <= 62.5f)
			{
				return 50f;
			}
			if (value <= 125f)
			{
				return value - 12.5f;
			}
			if (value <= 150f)
			{
				return 112.5f + (value - 125f) / 2f;
			}
			if (value <= 200f)
			{
				return 125f + (value - 150f) / 2f;
			}
			return 150f;
		}
	}
}
