/*
 * Builds layout box properties for formatting-object elements from a fixed set of shared formatter
 * instances. Each instance pairs a breakable flag, a collapsible flag and an element kind, and
 * some are also marked nested, transparent or placeholder. CreateLayout casts the area to
 * FormatNode and its context to FoLayoutBuilder, then switches on the kind. Page gets a box with
 * default thickness and a uniform zero fixed length. Every other kind goes to BuildPositions with
 * a kind-specific set of flags, and for Body those flags depend on whether the parent area's
 * definition is a Row.
 */
using System;
using Dalronia.Xml;

namespace Dalronia.Xml.Fo.Formatting {
    internal class ElementFormatter : Dalronia.Formatting.Layout.ContentBase {
        protected internal ElementFormatter(bool breakable, bool collapsible, Dalronia.Formatting.Layout.ElementKind type)
            : base(breakable, collapsible, type) {
        }

        /// <summary>
        /// Read-only view of PlaceholderFlag, which is set only through object initializers on the
        /// static instances below.
        /// </summary>
        public bool IsPlaceholder {
            get {
                return PlaceholderFlag;
            }
        }

        /// <summary>
        /// These instances are shared by every area that uses them, so any change to one affects
        /// all of those areas. Image and ImageCompact share the Image kind but differ in
        /// collapsible and in the nested and placeholder settings.
        /// </summary>
        public static ElementFormatter Image = new ElementFormatter(false, true, Dalronia.Formatting.Layout.ElementKind.Image);
        public static ElementFormatter ImageCompact = new ElementFormatter(false, false, Dalronia.Formatting.Layout.ElementKind.Image) { Nested = true, PlaceholderFlag = true };

        public static ElementFormatter Text = new ElementFormatter(false, true, Dalronia.Formatting.Layout.ElementKind.Text);

        public static ElementFormatter Inline = new ElementFormatter(true, false, Dalronia.Formatting.Layout.ElementKind.Frame);

        /// <summary>
        /// The two Group variants have opposite breakable and collapsible values, and the Group
        /// case passes both values straight to BuildPositions.
        /// </summary>
        public static ElementFormatter GroupRaw = new ElementFormatter(true, false, Dalronia.Formatting.Layout.ElementKind.Group);
        public static ElementFormatter GroupWrapped = new ElementFormatter(false, true, Dalronia.Formatting.Layout.ElementKind.Group);
        public static ElementFormatter NamedItem = new ElementFormatter(false, false, Dalronia.Formatting.Layout.ElementKind.Marker) { PlaceholderFlag = true };
        public static ElementFormatter Header = new ElementFormatter(false, false, Dalronia.Formatting.Layout.ElementKind.Field2) { PlaceholderFlag = true };
        public static ElementFormatter Footer = new ElementFormatter(true, false, Dalronia.Formatting.Layout.ElementKind.FieldEnd) { PlaceholderFlag = true };
        public static ElementFormatter Page = new ElementFormatter(false, false, Dalronia.Formatting.Layout.ElementKind.Page) { PlaceholderFlag = true };
        public static ElementFormatter Marker = new ElementFormatter(true, false, Dalronia.Formatting.Layout.ElementKind.Root2) { PlaceholderFlag = true };
        public static ElementFormatter Fragment = new ElementFormatter(true, false, Dalronia.Formatting.Layout.ElementKind.Row);
        /// <summary>
        /// The Body variants differ only in breakable, collapsible, nested and transparent, and the
        /// Body case passes breakable and collapsible through.
        /// </summary>
        public static ElementFormatter ListItemBlock = new ElementFormatter(true, false, Dalronia.Formatting.Layout.ElementKind.Body) { PlaceholderFlag = true };
        public static ElementFormatter ListItemCompact = new ElementFormatter(false, false, Dalronia.Formatting.Layout.ElementKind.Body) { Nested = true, PlaceholderFlag = true };
        public static ElementFormatter ListItemWrapped = new ElementFormatter(false, true, Dalronia.Formatting.Layout.ElementKind.Body) { PlaceholderFlag = true };
        public static ElementFormatter Sidebar = new ElementFormatter(false, true, Dalronia.Formatting.Layout.ElementKind.Break);
        public static ElementFormatter GroupInline = new ElementFormatter(true, false, Dalronia.Formatting.Layout.ElementKind.Group) { Transparent = true, PlaceholderFlag = true };
        public static ElementFormatter ListItemSeparate = new ElementFormatter(false, false, Dalronia.Formatting.Layout.ElementKind.Body) { Transparent = true, Nested = true, PlaceholderFlag = true };

        /// <summary>
        /// Defaults to false, so IsPlaceholder is true only for instances whose initializer sets
        /// it.
        /// </summary>
        internal bool PlaceholderFlag = false;


        protected internal override Dalronia.Formatting.BoxProperties CreateLayout(Dalronia.Formatting.Layout.Area area, Dalronia.Formatting.CellState state) {
            // These casts throw InvalidCastException if the area is not a FormatNode or its
            // context is not a FoLayoutBuilder.
            FormatNode target = (FormatNode)area;
            IXmlNode element = area.Source;
            FoLayoutBuilder ctx = (FoLayoutBuilder)area.Context;

            switch (type) {
                case Dalronia.Formatting.Layout.ElementKind.Page:
                    // Page ignores the element, the builder and the state.
                    return new Dalronia.Formatting.BoxProperties(area, new Thickness(), new UniformValue<Dalronia.Formatting.LengthValue>(new Dalronia.Formatting.FixedLength(0, false, true)));

                case Dalronia.Formatting.Layout.ElementKind.Marker:
                    // The fifth argument is true only when the element's local name hash is 4343.
                    return ctx.BuildPositions(element, target, false, false, element.Name.LocalNameHash == 4343, true, true, state);
                case Dalronia.Formatting.Layout.ElementKind.Field2:
                case Dalronia.Formatting.Layout.ElementKind.FieldEnd:
                    // These kinds ignore the instance flags and pass a fixed true and false, the
                    // same arguments that Root2 and Frame pass below.
                    return ctx.BuildPositions(element, target, true, false, false, false, false, state);

                case Dalronia.Formatting.Layout.ElementKind.Root2:
                case Dalronia.Formatting.Layout.ElementKind.Frame:
                    return ctx.BuildPositions(element, target, true, false, false, false, false, state);

                case Dalronia.Formatting.Layout.ElementKind.Image:
                    // Image passes the instance flags followed by three true values, so
                    // ImageCompact yields false, false, true, true, true.
                    return ctx.BuildPositions(element, target, breakable, collapsible, true, true, true , state);

                case Dalronia.Formatting.Layout.ElementKind.Break:
                    // Break ignores the instance flags and always passes false then true.
                    return ctx.BuildPositions(element, target, false, true, true, true, true, state);

                case Dalronia.Formatting.Layout.ElementKind.Group:
                    return ctx.BuildPositions(element, target, breakable, collapsible, true, true, true, state);                
                case Dalronia.Formatting.Layout.ElementKind.Body:
                    // area.Parent must not be null here. Under a Row parent the next two flags
                    // become false, so ListItemWrapped yields false, true, false, false, true.
                    if (area.Parent.Definition.Type != Dalronia.Formatting.Layout.ElementKind.Row) {
                        return ctx.BuildPositions(element, target, breakable, collapsible, true, true, true, state);
                    } else {
                        return ctx.BuildPositions(element, target, breakable, collapsible, false, false, true, state);
                    }
                case Dalronia.Formatting.Layout.ElementKind.Row:
                    return ctx.BuildPositions(element, target, breakable, collapsible, true, false, false, state);
                default:
                    // Other kinds, such as Text, pass the instance flags with three false values,
                    // so Text yields false, true, false, false, false.
                    return ctx.BuildPositions(element, target, breakable, collapsible, false, false, false, state);
            }
        }
    }
}
