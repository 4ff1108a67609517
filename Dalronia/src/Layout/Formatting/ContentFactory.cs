/*
 * Gives each element kind its box properties. CreateLayout either builds fixed edge values itself
 * or hands the area to its formatter, with flags chosen from the kind and from the instance's
 * breakable and collapsible settings. The static instances are shared, preset combinations of
 * those settings and of the Nested and Transparent flags, which the object initializers set after
 * the constructor runs.
 */
using Dalronia.Formatting;
using Dalronia.Formatting.Layout;
using Dalronia.Xml;

namespace Dalronia.Layout.Formatting
{
	internal class ContentFactory : ContentBase
	{
		protected internal ContentFactory(bool breakable, bool collapsible, ElementKind type)
			: base(breakable, collapsible, type)
		{
		}

		protected internal override BoxProperties CreateLayout(Area area, CellState state)
		{
			// Context is cast before any check, so for every kind it must be a
			// WordContentFormatter or null. Every path that calls the formatter also needs the
			// area to be a ReportItemBox.
			WordContentFormatter formatter = (WordContentFormatter)area.Context;
			IXmlNode source = area.Source;
			// An area without a source goes to the formatter with only the first flag set, unless
			// it is a Group, which is handled by its kind below.
			if (source == null && type != ElementKind.Group)
			{
				return formatter.CreateLayout(source, (ReportItemBox)area, true, false, false, false, false, state);
			}
			switch (type)
			{
				case ElementKind.Marker:
					return new BoxProperties(area, new Thickness(), new UniformValue<LengthValue>(new FixedLength(0d, false, true)));
				case ElementKind.Field2:
				case ElementKind.FieldEnd:
					// The pairs follow this area's edges: stackable empty lengths for the first
					// pair and fixed zero for the second.
					return new BoxProperties(area, new Thickness(), SideSet<LengthValue>.FromPairs(area.Edges, new StackableLength(FuzzyValue.Empty), new StackableLength(FuzzyValue.Empty), new FixedLength(0d, false, true), new FixedLength(0d, false, true)));
				case ElementKind.Row:
					return formatter.CreateLayout(source, (ReportItemBox)area, breakable, collapsible, true, false, false, state);
				case ElementKind.Body:
				case ElementKind.Image:
				case ElementKind.Group:
				case ElementKind.Page:
					return formatter.CreateLayout(source, (ReportItemBox)area, breakable, collapsible, true, true, true, state);
				// Among the static instances, Frame, Section, Text and Break end up here. The
				// breakable ones go to the formatter. The collapsible ones get fixed zero on the
				// first pair and stackable lengths on the second, taken from the parent's edges.
				// An instance that is neither gets zero on every side.
				default:
					if (breakable)
					{
						return formatter.CreateLayout(source, (ReportItemBox)area, true, false, true, true, true, state);
					}
					if (collapsible)
					{
						return new BoxProperties(area, new Thickness(), SideSet<LengthValue>.FromPairs(area.Parent.Edges, new FixedLength(0d, false, true), new FixedLength(0d, false, true), new StackableLength(FuzzyValue.Empty), new StackableLength(FuzzyValue.Empty)));
					}
					return new BoxProperties(area, new Thickness(), new UniformValue<LengthValue>(new FixedLength(0d, false, true)));
			}
		}

		/// <summary>
		/// These instances are shared by every caller, and several of them share the same kind and
		/// differ only in their flags.
		/// </summary>
		public static ContentFactory Image = new ContentFactory(false, true, ElementKind.Image);
		public static ContentFactory ImageNoBreak = new ContentFactory(false, false, ElementKind.Image) { Nested = true };
		public static ContentFactory Text = new ContentFactory(false, true, ElementKind.Text);
		public static ContentFactory FrameFactory = new ContentFactory(true, false, ElementKind.Frame);
		public static ContentFactory ImageInlineEnd = new ContentFactory(true, false, ElementKind.Body) { Nested = true, Transparent = true };
		public static ContentFactory GroupFloat = new ContentFactory(true, false, ElementKind.Group);
		public static ContentFactory GroupInline = new ContentFactory(false, true, ElementKind.Group);
		public static ContentFactory Marker = new ContentFactory(false, false, ElementKind.Marker);
		public static ContentFactory Field = new ContentFactory(false, false, ElementKind.Field2);
		public static ContentFactory FieldEnd = new ContentFactory(true, false, ElementKind.FieldEnd);
		public static ContentFactory Page = new ContentFactory(false, false, ElementKind.Page);
		public static ContentFactory Section = new ContentFactory(true, false, ElementKind.Root2);
		public static ContentFactory Skipped = new ContentFactory(true, false, ElementKind.Row);
		public static ContentFactory TableCell = new ContentFactory(true, false, ElementKind.Body);
		public static ContentFactory TableCellEnd = new ContentFactory(false, false, ElementKind.Body) { Nested = true, Transparent = false };
		public static ContentFactory Break = new ContentFactory(false, true, ElementKind.Break);
		public static ContentFactory ImageAnchored = new ContentFactory(false, false, ElementKind.Image) { Transparent = true, Nested = true };
		public static ContentFactory SkippedAnchor = new ContentFactory(true, false, ElementKind.Row) { Transparent = true, Nested = true };
		public static ContentFactory ImageCaption = new ContentFactory(true, false, ElementKind.Body) { Transparent = true, Nested = true };
	}
}
