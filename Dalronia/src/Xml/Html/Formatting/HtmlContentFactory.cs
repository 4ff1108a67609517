/*
 * Builds layout box properties for HTML content by choosing, per element kind, which flags to pass
 * to the area's ContentFormatter. Each instance fixes breakable, collapsible and a kind at
 * construction, and the static fields are preset instances. CreateLayout reads the source node and
 * formatter from the area, clears both direction flags when Nested, then switches on the kind.
 * Page returns zero-thickness, fixed zero-length properties without calling the formatter, and
 * unmatched kinds format a null node.
 */
using System;
using Dalronia;
using Dalronia.Formatting;
using Dalronia.Formatting.Layout;
using Dalronia.Formatting.Contents;

namespace Dalronia.Xml.Html.Formatting {
	internal class HtmlContentFactory : ContentBase {
		protected internal HtmlContentFactory(bool breakable, bool collapsible, ElementKind type) : base(breakable, collapsible, type) { }

		protected internal override BoxProperties CreateLayout(Area context, CellState options) {

			IXmlNode content = context.Source;
			// Every kind except Page casts the area to TableBox and its Context to
			// ContentFormatter, so other types throw InvalidCastException.
			ContentFormatter controls = (ContentFormatter)context.Context;
			// canSplit is false for a null source and for a ContentElement whose source field is
			// null; any other non-null node counts as splittable.
			bool canSplit = content != null && (!(content is ContentElement) || ((ContentElement)content).source != null);

			// Nested content never passes either direction flag: a nested TableCellBlock, for
			// example, formats with both false instead of false and true.
			bool dirx = breakable, diry = collapsible;
			if (Nested) {
				dirx = diry = false;
			}

			switch (type) {
				case ElementKind.Page:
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
					// A Body whose parent area's kind is Row passes false for the two flags after
					// diry; anywhere else all three trailing flags are true.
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
					return controls.FormatElement(null, (TableBox)context, dirx, diry, false, false, false, options);
			}
		}
		/// <summary>
		/// Block presets, and Text, pass breakable false and collapsible true; the Inline presets
		/// pass the reverse.
		/// </summary>
		public static HtmlContentFactory ImageBlock = new HtmlContentFactory(false, true, ElementKind.Image);
		public static HtmlContentFactory ImageInline = new HtmlContentFactory(true, false, ElementKind.Image);
		public static HtmlContentFactory Text = new HtmlContentFactory(false, true, ElementKind.Text);
		public static HtmlContentFactory SpanFormatter = new HtmlContentFactory(true, false, ElementKind.Frame);
		public static HtmlContentFactory GroupInline = new HtmlContentFactory(true, false, ElementKind.Group);
		public static HtmlContentFactory GroupBlock = new HtmlContentFactory(false, true, ElementKind.Group);
		public static HtmlContentFactory PlainFormatter = new HtmlContentFactory(false, false, ElementKind.Marker);
		public static HtmlContentFactory DetachedFormatter = new HtmlContentFactory(false, false, ElementKind.Field2);
		public static HtmlContentFactory DetachedInlineFormatter = new HtmlContentFactory(true, false, ElementKind.FieldEnd);
		public static HtmlContentFactory Page = new HtmlContentFactory(false, false, ElementKind.Page);
		public static HtmlContentFactory LeadingFormatter = new HtmlContentFactory(true, false, ElementKind.Root2);
		public static HtmlContentFactory TrailingFormatter = new HtmlContentFactory(true, false, ElementKind.Row);
		public static HtmlContentFactory TableCellInline = new HtmlContentFactory(true, false, ElementKind.Body);
		public static HtmlContentFactory TableCellBlock = new HtmlContentFactory(false, true, ElementKind.Body);
	}
}
