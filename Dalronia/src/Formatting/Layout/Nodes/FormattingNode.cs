/*
 * Resolves attribute values for a layout area. It turns unit kinds into conversion factors,
 * derives reference lengths from enclosing areas for percentages, and builds text decoration
 * styles from content flags. Convert handles conversions into Percent itself and hands every other
 * pair to UnitMath. For a percentage of a packed reference, DecodeReference splits the value and
 * ResolveUnitLength reads a span from the parent, the current inline box, or the ancestor chosen
 * by FindPageAncestor. ContentOwner and FindPageAncestor both walk the Parent chain, so results
 * depend on the tree around the node.
 */
using System;
using Dalronia.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Xml.FoInput;
using Dalronia.Xml.Css;
using Dalronia.Collections;
using Dalronia.Formatting.Contents;
using Dalronia.Text;

namespace Dalronia.Formatting.Layout.Nodes {
    partial class FormattingNode : Area, IAttributeResolver {
        /// <summary>
        /// Passes src to the Area base constructor and adds nothing of its own.
        /// </summary>
        public FormattingNode(Area src) : base(src) { }

        public FormattingNode(FlowContentBuilder context, ContentBase definition, Area parent, ContentElement content, IXmlNode source, WritingOrientation edges, CellState layout)
            : base(context, definition, parent, content, source, edges, layout) {
        }

        public override DecorationStyle CreateListStyle() {
            // Only text areas whose content style carries the decorated flag produce a style;
            // every other node returns null.
            if (Definition.type == ElementKind.Text && Content != null && (Content.Style.Flags & LineFlags.Decorated) != 0) {
                // Each of the three flags is tested on its own, so Underline with LineThrough
                // yields a style with underline and lineThrough set and overline left as
                // DecorationStyle's constructor leaves it.
                DecorationStyle landmarks = new DecorationStyle();
                if ((Content.Style.Flags & LineFlags.Underline) != 0) {
                    landmarks.underline = true;
                }
                if ((Content.Style.Flags & LineFlags.Overline) != 0) {
                    landmarks.overline = true;
                }
                if ((Content.Style.Flags & LineFlags.LineThrough) != 0) {
                    landmarks.lineThrough = true;
                }
                return landmarks;
            }
            return null;
        }

        /// <summary>
        /// Nearest content element on the Parent chain, starting at this node; null only when
        /// neither this node nor any ancestor has content.
        /// </summary>
        protected ContentElement ContentOwner {
            get {
                Area f = this;
                while (f != null && f.Content == null)
                    f = f.Parent;
                return f != null ? f.Content : null;
            }
        }

        /// <summary>
        /// Both IAttributeResolver hooks have empty bodies, so this node neither validates nor
        /// resets any attribute.
        /// </summary>
        public void ValidateAttribute(IAttributeValue attribute, AttributeDefinition definition, IXmlNode node) { }

        public void ResetAttribute(IAttributeValue attribute, AttributeDefinition definition, IXmlNode node) { }

        /// <summary>
        /// Returns the first ancestor (never this node itself) that ends the loop below, or null
        /// when the top of the chain is passed without a match.
        /// </summary>
        protected FormattingNode FindPageAncestor() {
            // Parent and each further ancestor are cast to FormattingNode, so a parent of any
            // other Area type raises InvalidCastException.
            FormattingNode srcRect = (FormattingNode) Parent;

            // Climbs past non-breakable ancestors, Root2 ancestors and those that have no content
            // or whose content has no source, but always stops at a Marker or Page.
            while (srcRect != null && 
                          ((!srcRect.Definition.Breakable || 
                            srcRect.Definition.Type == ElementKind.Root2 || 
                            srcRect.Content == null ||
                            srcRect.Content.source == null) && (
                              srcRect.Definition.type != ElementKind.Marker && 
                              srcRect.Definition.type != ElementKind.Page))) {
                srcRect = (FormattingNode)srcRect.Parent;
            }
            return srcRect;
        }

        /// <summary>
        /// Splits a packed int: the low byte becomes the side and bits 8 to 27 become the reference
        /// kind, so 0x0305 gives side 5 and reference 0x0300. Anything that is not a boxed int
        /// gives Unknown with side None.
        /// </summary>
        BorderFlags DecodeReference(object value, out LengthUnit side) {
            side = LengthUnit.None;
            if (value == null || !(value is int)) {
                return BorderFlags.Unknown;
            }
            side = (LengthUnit) ((int) value & 0xFF);
            int q = (int) value & unchecked((int) 0x0FFFFF00);
            return (BorderFlags) q;
        }

        /// <summary>
        /// Returns a multiplier rather than a converted value, and value is read only for Percent2.
        /// With target Percent, pixels give 72 divided by the configured pixels per inch (0.75 at
        /// 96), and Em gives the owning content's font size. Every other pair, including other
        /// sources converted to Percent, goes to UnitMath.GetConversion.
        /// </summary>
        public double Convert(AttributeKind src, AttributeKind target, object value) {
            if (target == AttributeKind.Percent) {
                switch (src) {
                    case AttributeKind.Pixel: {
                            return 72d / Context.GeneralSettings.PixelsPerInch;
                        }
                    case AttributeKind.Em: {
                            return ContentOwner.FontSize;
                        }
                    case AttributeKind.Percent2: {
                            // A plain double is taken as a percentage number, so 50.0 yields 0.5.
                            // Otherwise the packed reference is resolved to a length and divided
                            // by 100, giving NaN when it cannot be resolved.
                            if (value is double) {
                                return ((double) value) / 100d;
                            }
                            LengthUnit q;
                            BorderFlags r = DecodeReference(value, out q);
                            return ResolveUnitLength(r, q) / 100d;
                        }
                }
            }
            return UnitMath.GetConversion(src, target);
        }

        /// <summary>
        /// Maps a reference kind to a length in the current layout. It returns NaN for any kind not
        /// listed, or when the needed inline box or ancestor is missing; subclasses may override
        /// it.
        /// </summary>
        protected virtual double ResolveUnitLength(BorderFlags reference, LengthUnit side) {
            switch (reference) {
                case BorderFlags.Color:
                case BorderFlags.Font: {
                        // Color and Font both use the Mid value of the current inline box's source
                        // data.
                        InlineBox e = CurrentLayout;
                        return e != null ? e.Source.Data.Mid : double.NaN;
                    }
                case BorderFlags.Page: {
                        // Page reads the parent's span at the End edge directly; unlike the cases
                        // below, it does not search for a qualifying ancestor.
                        return Parent.Metrics.Edges.GetSpan(Edges.End);
                    }
                case BorderFlags.Padding:
                case BorderFlags.Margin:
                case BorderFlags.Border: {
                        // Padding, Margin and Border use the span of the ancestor found by
                        // FindPageAncestor, taken at that ancestor's End edge.
                        FormattingNode table = FindPageAncestor();
                        return table != null ? table.Metrics.Edges.GetSpan(table.Edges.End) : double.NaN;
                    }
                case BorderFlags.Indent:
                case BorderFlags.Text:
                case BorderFlags.Position:
                case BorderFlags.Background: {
                        FormattingNode block = FindPageAncestor();
                        // The side bits from the packed value are cast straight back to the Side
                        // they were packed from.
                        return block != null ? block.Metrics.Edges.GetSpan((Side) side) : double.NaN;
                    }
            }
            return double.NaN;
        }

        /// <summary>
        /// Evaluates a named function over already-resolved arguments by passing this node to
        /// UnitMath as the resolver.
        /// </summary>
        public virtual IAttributeValue ResolveFunction(IAttributeValue[] arguments, Tag name, object context) {
            return UnitMath.EvaluateFunction(arguments, name, this, context);
        }

        /// <summary>
        /// Forwards from, to and operation to UnitMath.Convert, which also sets target; value is
        /// not passed on.
        /// </summary>
        public double ResolveLengthWithFallback(AttributeKind from, AttributeKind to, ArithmeticOperator operation, out AttributeKind target, object value) {
            return UnitMath.Convert(from, to, operation, out target, null, null);
        }
    }
}
