using System;
using Dalronia;
using Dalronia.Formatting;
using Dalronia.Formatting.Layout;
using Dalronia.Formatting.Contents;

namespace Dalronia.Xml.Html.Formatting {
	/// <summary>
	/// Layout settings for one kind of content element: whether it may break, whether it may
	/// collapse, and which split flags it passes to FormatElement; the shared instances below cover
	/// each combination in use.
	/// </summary>
	internal class ContentFormatter2 : ContentBase {
		protected internal ContentFormatter2(bool breakable, bool collapsible, ElementKind type) : base(breakable, collapsible, type) { }

		protected internal override BoxProperties CreateLayout(Area context, CellState options) {

			IXmlNode content = context.Source;
			ContentFormatter controls = (ContentFormatter)context.Context;
			// Splitting needs a source node, and a ContentElement also needs a non-null source;
			// otherwise Root2 and Frame pass false for all three split flags.
			bool canSplit = content != null && (!(content is ContentElement) || ((ContentElement)content).source != null);

			bool dirx = breakable, diry = collapsible;
			// A nested element never breaks or collapses, whatever its instance was built with.
			if (Nested) {
				dirx = diry = false;
			}

			switch (type) {
				case ElementKind.Page:
					// A page gets empty bounds and a zero fixed length instead of going through
					// FormatElement.
					return new BoxProperties(context, new Thickness(), new UniformValue<LengthValue>(new FixedLength(0d, false, true)));
				case ElementKind.Marker:
					return controls.FormatElement(content, (TableBox)context, false, false, true, true, true, options);
				case ElementKind.Field2:
				case ElementKind.FieldEnd:
					return controls.FormatElement(content, (TableBox)context, true, false, false, false, false, options);
				case ElementKind.Root2:
				case ElementKind.Frame:
					return controls.FormatElement(content, (TableBox)context, dirx, false, canSplit, canSplit, canSplit, options);
				case ElementKind.Body:
					// A Body whose parent is a Row passes false for the first two split flags, so
					// only the last stays true.
					if (context.Parent.Definition.Type != ElementKind.Row) {
						return controls.FormatElement(content, (TableBox)context, dirx, diry, true, true, true, options);
					}
					return controls.FormatElement(content, (TableBox)context, dirx, diry, false, false, true, options);
				case ElementKind.Image:
				case ElementKind.Group:
					return controls.FormatElement(content, (TableBox)context, dirx, diry, true, true, true, options);
				case ElementKind.Row:
					return controls.FormatElement(content, (TableBox)context, dirx, diry, true, false, false, options);
				default:
					// Any other kind, Text included, is formatted with a null node and all split
					// flags false.
					return controls.FormatElement(null, (TableBox)context, dirx, diry, false, false, false, options);
			}
		}
		/// <summary>
		/// Block and inline pairs differ only in their flags: block collapses, inline breaks.
		/// </summary>
		public static ContentFormatter2 ImageBlock = new ContentFormatter2(false, true, ElementKind.Image);
		public static ContentFormatter2 ImageInline = new ContentFormatter2(true, false, ElementKind.Image);
		public static ContentFormatter2 Text = new ContentFormatter2(false, true, ElementKind.Text);
		public static ContentFormatter2 SpanFormatter = new ContentFormatter2(true, false, ElementKind.Frame);
		public static ContentFormatter2 GroupInline = new ContentFormatter2(true, false, ElementKind.Group);
		public static ContentFormatter2 GroupBlock = new ContentFormatter2(false, true, ElementKind.Group);
		public static ContentFormatter2 PlainFormatter = new ContentFormatter2(false, false, ElementKind.Marker);
		public static ContentFormatter2 DetachedFormatter = new ContentFormatter2(false, false, ElementKind.Field2);
		public static ContentFormatter2 DetachedInlineFormatter = new ContentFormatter2(true, false, ElementKind.FieldEnd);
		public static ContentFormatter2 Page = new ContentFormatter2(false, false, ElementKind.Page);
		public static ContentFormatter2 LeadingFormatter = new ContentFormatter2(true, false, ElementKind.Root2);
		public static ContentFormatter2 TrailingFormatter = new ContentFormatter2(true, false, ElementKind.Row);
		public static ContentFormatter2 TableCellInline = new ContentFormatter2(true, false, ElementKind.Body);
		public static ContentFormatter2 TableCellBlock = new ContentFormatter2(false, true, ElementKind.Body);
	}
}
