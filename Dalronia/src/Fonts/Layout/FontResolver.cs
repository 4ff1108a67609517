/*
 * Chooses a font for a descriptor (an ordered family list with weight, style and stretch) and one
 * character code. FindFont tries each family in turn through FindInFamily, which scores cached
 * entries with FontMatch and returns at once when a match is good enough and can show the code.
 * Otherwise each family records, per cached font, its best FontMatch in a shared candidate list,
 * and FindFont sorts that list and takes the first usable entry. CreateFont keeps one Font per
 * entry under a lock and returns a variant for the requested weight, style and stretch. Filter
 * adds a further acceptance test to every choice.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using Dalronia.IO;
using Dalronia.Publisher.Configuration;

namespace Dalronia.Fonts.Layout
{
	internal class FontResolver
	{
		private readonly FontCache cache;

		internal readonly FontsSettings Settings;

		private readonly FontMetricWeights weights;

		/// <summary>
		/// Holds one base font per entry, filled lazily by CreateFont. Standard fonts are stored as
		/// they are; other kinds are cloned first.
		/// </summary>
		private readonly Dictionary<FontEntry, Font> fonts = new Dictionary<FontEntry, Font>();

		/// <summary>
		/// By default only fixed-pitch fonts are accepted; setting Filter to null removes the test.
		/// </summary>
		public FontVisitor Filter = new FontVisitor(DefaultFilter);

		public ICollection<Font> Fonts => fonts.Values;

		public FontResolver(FontsSettings settings, FontCache cache)
		{
			this.cache = cache;
			this.Settings = settings;
			weights = settings.MetricWeights;
		}

		private bool CanUse(Font font, bool isSymbolic, int code)
		{
			if (font == null)
			{
				return false;
			}
			if (this.Filter != null && !this.Filter.Invoke(font))
			{
				return false;
			}
			// Symbolic descriptors skip the character check, so any font that passes the filter
			// will do.
			if (isSymbolic)
			{
				return true;
			}
			return font.HasCode(code);
		}

		private Font CreateFont(int weight, FontStyle style, double stretch, FontMatch match)
		{
			bool lockTaken = false;
			// Locks on this instance because the shared dictionary is read and written here.
			Monitor.Enter(this, ref lockTaken);
			try
			{
				if (!fonts.TryGetValue(match.Entry, out Font value))
				{
					value = ((match.Font.Kind != CidFontKind.StandardFont) ? match.Font.Clone() : match.Font);
					fonts.Add(match.Entry, value);
				}
				return value.GetVariant(weight, style, stretch, Settings);
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(this);
				}
			}
		}

		private Font FindInFamily(FontDescriptor descriptor, int familyIndex, int code, List<FontMatch> candidates, ref double bestRank, out double rank)
		{
			// Each later family in the list starts 50 points lower, so the third family (index 2)
			// loses 100.
			int offset = familyIndex * 50;
			FontFamily fontFamily = descriptor.Families[familyIndex];
			int weight = descriptor.Weight;
			FontStyle style = descriptor.Style;
			double stretch = descriptor.Stretch;
			bool singleFamily = descriptor.Families.Count == 1;
			double times;
			int count;
			if (!fontFamily.IsGeneric)
			{
				FamilyKey familyKey = new FamilyKey(fontFamily.Name);
				// The family key may change the weight, style and stretch used for scoring and for
				// the returned variant.
				FamilyKey.ApplyAttributes(familyKey, ref weight, ref style, ref stretch);
				// Cached ranks are rescaled by this divisor: a key count of 1 gives 100 and 2
				// gives 200. For example, a cached rank of 150 with a count of 2 becomes
				// 1000*150/200 = 750, minus the family offset.
				times = 100.0 * Math.Pow(2.0, familyKey.Count - 1);
				count = 0;
				List<FontMatch> list = cache.GetMatches(familyKey);
				FontMatch best = null;
				List<FontMatch> matches = new List<FontMatch>();
				Dictionary<FontEntry, double> dictionary = new Dictionary<FontEntry, double>();
				foreach (FontMatch cached in list)
				{
					dictionary[cached.Entry] = cached.Score;
					FontEntry entry = cached.Entry;
					// Entries with no font are skipped. Type1, CFF and standard fonts are also
					// skipped when UsePostScriptFonts is off.
					if (cached.Font == null || (!Settings.UsePostScriptFonts && !(cached.Font.Kind != CidFontKind.Type1Font && cached.Font.Kind != CidFontKind.CffFontParser && cached.Font.Kind != CidFontKind.StandardFont)))
					{
						continue;
					}
					double value = 1000.0 * cached.Rank / times - (double)offset;
					FontMatch match = new FontMatch(value, entry, weights, weight, style, stretch, fontFamily.Name.ToLower() == cached.Font.FontFamily.ToLower());
					if (best == null || match.Rank > best.Rank)
					{
						best = match;
						// A near-perfect match returns at once if it can show the code. Otherwise
						// it is demoted by 10 and stays in the list.
						if (best.Rank >= 988 - offset)
						{
							if (CanUse(best.Font, descriptor.IsSymbolic, code))
							{
								rank = match.Rank;
								return CreateFont(weight, style, stretch, best);
							}
							best.Demote();
						}
					}
					matches.Add(match);
				}
				// With only one family, the matches are tried best first, and the scan stops at
				// the first non-positive rank.
				if (singleFamily)
				{
					matches.Sort();
					{
						foreach (FontMatch candidate in matches)
						{
							if (!(candidate.Rank > 0.0))
							{
								break;
							}
							if (CanUse(candidate.Font, descriptor.IsSymbolic, code))
							{
								rank = candidate.Rank;
								return CreateFont(weight, style, stretch, candidate);
							}
						}
					}
					matches.Clear();
				}
				if (best != null)
				{
					bestRank = Math.Max(bestRank, best.Rank);
				}
				foreach (FontEntry item4 in cache.Fonts)
				{
					if (!Settings.UsePostScriptFonts && !(item4.Font.Kind != CidFontKind.Type1Font && item4.Font.Kind != CidFontKind.CffFontParser && item4.Font.Kind != CidFontKind.StandardFont))
					{
						continue;
					}
					// Fonts that were not among the family matches start from 0, because
					// TryGetValue yields 0 on a miss. With offset 50 such a font scores -50 before
					// penalties.
					if (dictionary.TryGetValue(item4, out double value))
					{
						value = 1000.0 * value / times;
					}
					value -= (double)offset;
					FontMatch match = new FontMatch(value, item4, weights, weight, style, stretch, true);
					if (singleFamily && match.Rank > -0.1 && CanUse(match.Font, false, code))
					{
						rank = match.Rank;
						return CreateFont(weight, style, stretch, match);
					}
					// Candidate slots are indexed by position in the filtered cache.Fonts. The
					// first family fills them, and each later family replaces a slot only with a
					// higher rank. This requires the same enumeration order and the same filter on
					// every call.
					if (offset == 0)
					{
						candidates.Add(match);
					}
					else
					{
						FontMatch previous = candidates[count];
						if (match.Rank > previous.Rank)
						{
							candidates[count] = match;
						}
					}
					count++;
				}
			}
			else
			{
				count = 0;
				foreach (FontEntry item5 in cache.Fonts)
				{
					if (Settings.UsePostScriptFonts || (item5.Font.Kind != CidFontKind.Type1Font && item5.Font.Kind != CidFontKind.CffFontParser && item5.Font.Kind != CidFontKind.StandardFont))
					{
						// For a generic family, the score is ten times the entry's rating for that
						// generic kind.
						double value = 10.0 * item5.Generic[fontFamily.Generic] - (double)offset;
						FontMatch match;
						// For cursive requests, italic and oblique entries are scored against
						// their own style, so they take no slant penalty.
						if (fontFamily.Generic == FontFlags.Cursive && (item5.Style == FontStyle.Italic || item5.Style == FontStyle.Oblique))
						{
							match = new FontMatch(value, item5, weights, weight, item5.Style, stretch, true);
						}
						else
						{
							match = new FontMatch(value, item5, weights, weight, style, stretch, true);
						}
						if (match.Rank >= 990.0 && CanUse(match.Font, false, code))
						{
							rank = match.Rank;
							return CreateFont(weight, style, stretch, match);
						}
						if (offset == 0)
						{
							candidates.Add(match);
						}
						else
						{
							FontMatch previous = candidates[count];
							if (match.Rank > previous.Rank)
							{
								candidates[count] = match;
							}
						}
						count++;
					}
				}
			}
			rank = 0.0;
			return null;
		}

		private static bool DefaultFilter(Font font)
		{
			return font.IsFixedPitch;
		}

		public static bool AcceptAll(Font font)
		{
			return true;
		}

		public static bool AcceptAllFonts(Font font)
		{
			return true;
		}

		/// <summary>
		/// Accepts only fixed-pitch fonts of the Type1, TrueType or standard kinds.
		/// </summary>
		public static bool IsUsableFont(Font font)
		{
			switch (font.Kind)
			{
			case CidFontKind.Type1Font:
			case CidFontKind.TrueTypeFont:
			case CidFontKind.StandardFont:
				return font.IsFixedPitch;
			default:
				return false;
			}
		}

		public static bool IsStandardOrEmbedded(Font font)
		{
			// Standard fonts always pass; any other kind must be fixed-pitch.
			if (font.Kind != CidFontKind.StandardFont)
			{
				return font.IsFixedPitch;
			}
			return true;
		}

		public static bool CanUseStandardOrEmbedded(Font font)
		{
			if (font.Kind != CidFontKind.StandardFont)
			{
				return font.IsFixedPitch;
			}
			return true;
		}

		public static bool IsStandardKind(Font font)
		{
			return font.Kind == CidFontKind.StandardFont;
		}

		public Font FindFont(FontDescriptor descriptor, int code, out double rank)
		{
			List<FontMatch> list = new List<FontMatch>();
			double bestRank = double.NegativeInfinity;
			for (int i = 0; i < descriptor.Families.Count; i++)
			{
				Font font = FindInFamily(descriptor, i, code, list, ref bestRank, out rank);
				if (font != null)
				{
					return font;
				}
			}
			// Fallback: candidates are tried in descending rank using the descriptor's own weight,
			// style and stretch, not values changed by a family key.
			list.Sort();
			for (int j = 0; j < list.Count; j++)
			{
				FontMatch match = list[j];
				if (CanUse(match.Font, false, code))
				{
					rank = match.Rank;
					return CreateFont(descriptor.Weight, descriptor.Style, descriptor.Stretch, match);
				}
			}
			// Reports rank 0 when no candidate can show the code.
			rank = 0.0;
			return null;
		}
	}
}
