/*
 * Scores one candidate font entry against a requested weight, style and stretch. FontMatch starts
 * from a base score, subtracts penalties whose sizes come from FontMetricWeights, and adds the
 * entry's own MatchRank to get Rank. Higher Rank means a better match. CompareTo orders matches by
 * descending Rank, so a sorted list puts the best candidate first.
 */
using System;

namespace Dalronia.Fonts.Layout
{
	internal class FontMatch : IComparable<FontMatch>
	{
		private double score;

		private double penalty;

		private FontEntry info;

		public double Score => score;

		public FontEntry Entry => info;

		public Font Font => info.Font;

		/// <summary>
		/// Demote lowers score, so it lowers this value too; the penalty is fixed once the
		/// constructor finishes.
		/// </summary>
		public double Rank => score - penalty + (double)info.MatchRank;

		public FontMatch(double score, FontEntry info, bool exactFamily)
		{
			this.score = score;
			if (!exactFamily)
			{
				// An entry whose family name differs from the requested one starts 25 points lower
				// than an exact-family entry.
				this.score -= 25.0;
			}
			this.info = info;
		}

		public FontMatch(double score, FontEntry info, FontMetricWeights weights, int weight, FontStyle style, double stretch, bool exactFamily)
			: this(score, info, exactFamily)
		{
			if (info.Weight != weight)
			{
				// The arithmetic is integer, so the division truncates. A lighter entry (400 for
				// requested 700) costs 300*120/800 = 45 with default weights. A heavier one (700
				// for 400) costs 300*1400/800 = 525, so heavier substitutes are penalised far
				// more.
				if (info.Weight < weight)
				{
					penalty += (weight - info.Weight) * weights.LighterWeightPenalty / 800;
				}
				else
				{
					penalty += (info.Weight - weight) * weights.HeavierWeightPenalty / 800;
				}
			}
			// An upright entry for a slanted request costs ItalicPenalty. A slanted entry for an
			// upright request costs half of SlantPenalty, and a slant in the opposite direction
			// costs all of it. Same-style pairs add nothing.
			switch (info.Style)
			{
			case FontStyle.Normal:
				switch (style)
				{
				case FontStyle.Italic:
				case FontStyle.Oblique:
				case FontStyle.ReverseOblique:
					penalty += weights.ItalicPenalty;
					break;
				}
				break;
			case FontStyle.Italic:
			case FontStyle.Oblique:
				switch (style)
				{
				case FontStyle.Normal:
					penalty += (double)weights.SlantPenalty * 0.5;
					break;
				case FontStyle.ReverseOblique:
					penalty += weights.SlantPenalty;
					break;
				}
				break;
			case FontStyle.ReverseOblique:
				switch (style)
				{
				case FontStyle.Italic:
				case FontStyle.Oblique:
					penalty += weights.SlantPenalty;
					break;
				case FontStyle.Normal:
					penalty += (double)weights.SlantPenalty * 0.5;
					break;
				}
				break;
			}
			// The ratio is taken in whichever direction is at most 1, so the mismatch lies in [0,
			// 1). For example, entry 75 and request 100 give min(0.75, 1.333) = 0.75, a mismatch
			// of 0.25 and a cost of 0.25*40 = 10 at the exact-size weight.
			double stretchMismatch = 1.0 - Math.Min(info.Stretch / stretch, stretch / info.Stretch);
			if (info.Stretch == 100.0)
			{
				penalty += stretchMismatch * weights.ExactSizePenalty;
			}
			else
			{
				penalty += stretchMismatch * weights.InexactSizePenalty;
			}
		}

		public void Demote()
		{
			score -= 10.0;
		}

		public int CompareTo(FontMatch other)
		{
			// The operands are reversed so that List.Sort yields the highest Rank first.
			return other.Rank.CompareTo(Rank);
		}
	}
	internal struct FontMetricWeights
	{
		private int exactSizePenalty;

		private int inexactSizePenalty;

		private int italicPenalty;

		private int slantPenalty;

		private int heavierWeightPenalty;

		private int lighterWeightPenalty;

		public int ExactSizePenalty
		{
			get
			{
				return exactSizePenalty;
			}
			set
			{
				exactSizePenalty = value;
			}
		}

		public int InexactSizePenalty
		{
			get
			{
				return inexactSizePenalty;
			}
			set
			{
				inexactSizePenalty = value;
			}
		}

		public int ItalicPenalty
		{
			get
			{
				return italicPenalty;
			}
			set
			{
				italicPenalty = value;
			}
		}

		public int SlantPenalty
		{
			get
			{
				return slantPenalty;
			}
			set
			{
				slantPenalty = value;
			}
		}

		public int HeavierWeightPenalty
		{
			get
			{
				return heavierWeightPenalty;
			}
			set
			{
				heavierWeightPenalty = value;
			}
		}

		public int LighterWeightPenalty
		{
			get
			{
				return lighterWeightPenalty;
			}
			set
			{
				lighterWeightPenalty = value;
			}
		}

		/// <summary>
		/// The defaults are assigned before the switch, so any mode other than Default or Strict
		/// keeps them. Strict raises the stretch penalty for non-100 entries from 80 to 1400 and
		/// lowers the slant penalty from 1400 to 160.
		/// </summary>
		public FontMetricWeights(LoadMode mode)
		{
			exactSizePenalty = 40;
			inexactSizePenalty = 80;
			italicPenalty = 80;
			slantPenalty = 1400;
			heavierWeightPenalty = 1400;
			lighterWeightPenalty = 120;
			switch (mode)
			{
			case LoadMode.Default:
				exactSizePenalty = 40;
				inexactSizePenalty = 80;
				italicPenalty = 80;
				slantPenalty = 1400;
				heavierWeightPenalty = 1400;
				lighterWeightPenalty = 120;
				break;
			case LoadMode.Strict:
				exactSizePenalty = 40;
				inexactSizePenalty = 1400;
				italicPenalty = 80;
				slantPenalty = 160;
				heavierWeightPenalty = 1400;
				lighterWeightPenalty = 120;
				break;
			}
		}
	}
}
