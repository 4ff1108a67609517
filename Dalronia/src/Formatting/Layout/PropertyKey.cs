/*
 * Defines typed keys for area properties, each pairing a PropertyId with flags for inheritance and
 * compounding; the generic Key<T> subclass fixes the value type a key stands for. Keys are equal
 * only when both their runtime Key<T> type and their id match, and they hash by the id alone. Only
 * this class and its nested Key<T>, whose constructor is internal, can create keys, so the static
 * fields make up the set of known keys.
 */
namespace Dalronia.Formatting.Layout
{
	using System;
	using System.Collections.Generic;
	using Dalronia.Xml.Css;

	internal class PropertyKey : IEquatable<PropertyKey>
	{
		internal readonly PropertyId name;
		/// <summary>
		/// True on keys such as Dimensions, TextFormat, Anchor, IsVisible, Origin, Decoration, the
		/// edge keys, Justification, Selection, Counter and Weight.
		/// </summary>
		internal readonly bool IsInherited;
		/// <summary>
		/// Selection is the only key created with this flag set.
		/// </summary>
		internal readonly bool IsCompound;

		private PropertyKey(PropertyId name, bool isInherited, bool isCompound)
		{
			this.name = name;
			this.IsCompound = isCompound;
			this.IsInherited = isInherited;
		}

		public bool Equals(PropertyKey other)
		{
			// Comparing exact runtime types makes two keys with the same id but different value
			// types unequal.
			return other != null && Object.ReferenceEquals(other.GetType(), this.GetType()) && this.name == other.name;
		}

		public override bool Equals(object obj)
		{
			return this.Equals(obj as PropertyKey);
		}

		public override int GetHashCode()
		{
			// Hashes only the id, so keys that share an id fall into the same bucket and are then
			// told apart by Equals.
			return (int)this.name;
		}

		/// <summary>
		/// Uses PropertyId.Background, the same id as the Background key below; their different
		/// Key&lt;T&gt; types keep the two apart under Equals.
		/// </summary>
		public static readonly Key<SideMap<FuzzyNumber>> Dimensions = new Key<SideMap<FuzzyNumber>>(PropertyId.Background, true, false);

		public static readonly Key<Anchor> Style = new Key<Anchor>(PropertyId.Style, false, false);

		public static readonly Key<Dalronia.Text.TextData> TextFormat = new Key<Dalronia.Text.TextData>(PropertyId.TextFormat, true, false);
		public static readonly Key<Area.AnchorInfo> Anchor = new Key<Area.AnchorInfo>(PropertyId.Anchor, true, false);

		
		public static readonly Key<bool> IsVisible = new Key<bool>(PropertyId.IsVisible, true, false);
		
		public static readonly Key<bool> IsDirty = new Key<bool>(PropertyId.IsDirty, false, false);
		
		public static readonly Key<double> Clear = new Key<double>(PropertyId.Clear, false, false);
		
		public static readonly Key<StageTracker> Margin = new Key<StageTracker>(PropertyId.Margin, false, false);
		
		internal static readonly Key<Dalronia.Collections.IntDictionary<Thickness>> Padding = new Key<Dalronia.Collections.IntDictionary<Thickness>>(PropertyId.Padding, false, false);
		internal static readonly Key<Dalronia.Collections.IntDictionary<Thickness>> Borders = new Key<Dalronia.Collections.IntDictionary<Thickness>>(PropertyId.Borders, false, false);

		public static readonly Key<Dalronia.Collections.IntDictionary<Thickness>> Gutters = new Key<Dalronia.Collections.IntDictionary<Thickness>>(PropertyId.Gutters, false, false);

		public static readonly Key<Dalronia.Collections.IntDictionary<Dalronia.Collections.IntDictionary<Thickness>>> Rows = new Key<Dalronia.Collections.IntDictionary<Dalronia.Collections.IntDictionary<Thickness>>>(PropertyId.Rows, false, false);

		public static readonly Key<Dalronia.Collections.IntDictionary<Thickness>> Heights = new Key<Dalronia.Collections.IntDictionary<Thickness>>(PropertyId.Heights, false, false);

		
		public static readonly Key<Dalronia.Collections.IntDictionary<double>> Sizes = new Key<Dalronia.Collections.IntDictionary<double>>(PropertyId.Sizes, false, false);

		
		/// <summary>
		/// Keyed by PropertyId.ColumnIndexes.
		/// </summary>
		public static readonly Key<System.Collections.Generic.List<int>> Indexes = new Key<System.Collections.Generic.List<int>>(PropertyId.ColumnIndexes, false, false);
		
		public static readonly Key<Dalronia.Collections.IntDictionary<Thickness>> Shadows = new Key<Dalronia.Collections.IntDictionary<Thickness>>(PropertyId.Shadows, false, false);

		
		public static readonly Key<Dalronia.Collections.IntDictionary<Thickness>> Outlines = new Key<Dalronia.Collections.IntDictionary<Thickness>>(PropertyId.Outlines, false, false);

		
		public static readonly Key<bool> IsBreakable = new Key<bool>(PropertyId.IsBreakable, false, false);

		/// <summary>
		/// Uses PropertyId.IsBreakable, the same id as IsBreakable, and only its value type keeps
		/// it apart from that key.
		/// </summary>
		public static readonly Key<Dalronia.Collections.ChainedDictionary<int, System.Collections.Generic.List<Area.ContentPosition>>> Footnotes = new Key<Dalronia.Collections.ChainedDictionary<int, System.Collections.Generic.List<Area.ContentPosition>>>(PropertyId.IsBreakable, false, false);

		
		public static readonly Key<Vector2D> Origin = new Key<Vector2D>(PropertyId.Origin, true, false);

		
		public static readonly Key<System.Collections.Generic.List<Area>> Children = new Key<System.Collections.Generic.List<Area>>(PropertyId.Children, false, false);

		
		public static readonly Key<RuleRenderer> Placement = new Key<RuleRenderer>(PropertyId.Placement, false, false);
		public static readonly Key<Dalronia.Formatting.Contents.Positions.ContentPosition> Layout = new Key<Dalronia.Formatting.Contents.Positions.ContentPosition>(PropertyId.Layout, false, false);

		
		public static readonly Key<InlineBox> Background = new Key<InlineBox>(PropertyId.Background, false, false);

		
		public static readonly Key<bool> IsHidden = new Key<bool>(PropertyId.IsHidden, false, false);

		internal static readonly Key<Area.ColumnSet> Decoration = new Key<Area.ColumnSet>(PropertyId.Decoration, true, false);

		
		public static readonly Key<bool> IsKeepTogether = new Key<bool>(PropertyId.IsKeepTogether, false, false);

		public static readonly Key<FuzzyValue> LeftEdge = new Key<FuzzyValue>(PropertyId.LeftEdge, true, false);
		public static readonly Key<FuzzyValue> RightEdge = new Key<FuzzyValue>(PropertyId.RightEdge, true, false);

		public static readonly Key<Dalronia.Text.CharSpan> Justification = new Key<Dalronia.Text.CharSpan>(PropertyId.Justification, true, false);

		internal static readonly Key<Area.TextRange> Selection = new Key<Area.TextRange>(PropertyId.Selection, true, true);
		internal static readonly Key<SizeSpec> Tooltip = new Key<SizeSpec>(PropertyId.Tooltip, false, false);
		/// <summary>
		/// Keyed by PropertyId.Measure, so a lookup by id finds it under that name.
		/// </summary>
		internal static readonly Key<Area.LineMeasure> Link = new Key<Area.LineMeasure>(PropertyId.Measure, false, false);
		internal static readonly Key<Vector2D> Translation = new Key<Vector2D>(PropertyId.Translation, false, false);
		internal static readonly Key<InlineBox> Frame = new Key<InlineBox>(PropertyId.Frame, false, false);
		internal static readonly Key<FuzzyValue> Corner = new Key<FuzzyValue>(PropertyId.Corner, false, false);
		internal static readonly Key<int> Priority = new Key<int>(PropertyId.Priority, false, false);
		/// <summary>
		/// Keyed by PropertyId.Numbering.
		/// </summary>
		internal static readonly Key<Dalronia.Publisher.Number> Counter = new Key<Dalronia.Publisher.Number>(PropertyId.Numbering, true, false);
		internal static readonly Key<Area.StageState> Alignment = new Key<Area.StageState>(PropertyId.Alignment, false, false);
		internal static readonly Key<Area> Owner = new Key<Area>(PropertyId.Owner, false, false);

		public static readonly Key<double> Weight = new Key<double>(PropertyId.Weight, true, false);
		public static readonly Key<double> Scale = new Key<double>(PropertyId.Scale, false, false);

		public class Key<T> : PropertyKey
		{
			/// <summary>
			/// Internal, so only this assembly can create keys; each instance is one of the static
			/// fields above.
			/// </summary>
			internal Key(PropertyId name, bool isInherited, bool isCompound): base(name, isInherited, isCompound)
			{

			}
		}
	}
}
