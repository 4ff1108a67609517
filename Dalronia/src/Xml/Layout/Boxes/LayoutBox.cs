/*
 * Base class for layout boxes built from layout elements. Each box keeps its source element, its
 * parent, the shared layout context, its bounds and its offset from the parent. CreateChild maps a
 * child element's code to a box type and formats the box immediately, so parents can read child
 * bounds as soon as it returns; Draw then works top down through the accumulated offsets. The
 * class also resolves attribute lengths and functions by delegating to UnitMath, with this box as
 * the resolver.
 */
namespace Dalronia.Xml.Layout.Boxes
{
    using Dalronia.Publisher.Output;
    using Dalronia.Xml.Attributes;
    using Dalronia.Xml.Forms.Elements;
    using System;
    using System.Collections.Generic;

    internal partial class LayoutBox : IAttributeResolver
    {
        internal LayoutBox parent;
        protected internal LayoutElement source;
        protected internal HorizontalRowLayout context;
        /// <summary>
        /// Extent of this box on each Side, set by Format.
        /// </summary>
        internal Thickness bounds;
        /// <summary>
        /// Position relative to the parent's drawing position, set by the parent's Format.
        /// </summary>
        internal Vector2D offset;

        public LayoutBox(LayoutElement source, LayoutBox parent, HorizontalRowLayout context)
        {
            this.source = source;
            this.parent = parent;
            this.context = context;
        }

        public static LayoutBox Create(LayoutElement source, LayoutBox parent, HorizontalRowLayout context)
        {
            // Keyed on LocalNameHash, unlike CreateChild. Only 0xd3a is handled, and it returns an
            // unformatted ConnectorBox; any other element throws InvalidOperationException.
            switch (source.Name.LocalNameHash)
            {
                case 0xd3a:
                    return new ConnectorBox(source, parent, context);
            }
            throw new InvalidOperationException("Unsupported element");
        }

        protected LayoutBox CreateChild(int index, bool required)
        {
            // A missing child gives null when optional and throws when required, for example index
            // 1 on a source with a single child.
            if (this.source.Children3.Count < (index + 1))
            {
                if (!required)
                {
                    return null;
                }
                throw new Exception("There is no requared child");
            }
            LayoutElement element = this.source.Children3[index] as LayoutElement;
            LayoutBox r;
            // Any code not listed falls back to a text run layout.
            switch (element.Name.LocalName.Code)
            {
                case 0xd39:
                    r = new HorizontalStack(element, this, this.context);
                    break;

                case 0xd3a:
                    r = new ConnectorBox(element, this, this.context);
                    break;

                case 0xd3c:
                case 0xd75:
                case 0xd76:
                    r = new WrapperLayout(element, this, this.context);
                    break;

                case 0xd74:
                    r = new DualColumnLayout(element, this, this.context);
                    break;

                case 0xd8f:
                case 0xdcc:
                case 0xdcd:
                    r = new OptionalSlotLayout(element, this, this.context);
                    break;

                case 0xda0:
                case 0xdb3:
                    r = new BraceLayout(element, this, this.context);
                    break;

                case 0xda1:
                    r = new HorizontalGroupLayout(element, this, this.context);
                    break;

                case 0xdb5:
                case 0xdb6:
                case 0xdb7:
                    r = new ThreeSlotLayout(element, this, this.context);
                    break;

                case 0xdb8:
                    r = new GridLayout(element, this, this.context);
                    break;

                case 0xdbb:
                    r = new ItemListLayout(element, this, this.context);
                    break;

                case 0xdb9:
                    r = new HorizontalSequenceLayout(element, this, this.context);
                    break;

                default:
                    r = new TextRunLayout(element, this, this.context);
                    break;
            }
            // Formatting before returning is what lets callers read the child's bounds
            // immediately.
            r.Format();
            return r;
        }

        protected internal List<LayoutBox> CreateChildren()
        {
            var list = new List<LayoutBox>();
            for (int i = 0; i < this.source.Children3.Count; i++)
            {
                // Every index here is in range, so the list has one box per source child, in
                // order.
                list.Add(this.CreateChild(i, false));
            }
            return list;
        }

        protected LayoutBox CreateFirstLabel()
        {
            Dalronia.Xml.Layout.TextNode element = null;
            foreach (IXmlNode n in this.source.Children3)
            {
                if ((element = n as Dalronia.Xml.Layout.TextNode) == null)
                {
                    break;
                }
            }
            // With no children, element stays null and no label is built. Otherwise a formatted
            // TextRunLayout is made from whatever node the loop leaves in element.
            if (element == null)
            {
                return null;
            }
            var visStyle = new TextRunLayout(element, this, this.context);
            visStyle.Format();
            return visStyle;
        }

        /// <summary>
        /// The base Format does no layout, leaving bounds and offset at their defaults.
        /// </summary>
        public virtual void Format()
        {
        }

        public virtual void Draw(GraphicsContext graphics, Vector2D position)
        {
            var total = position + this.offset;
        }

        public double Convert(AttributeKind src, AttributeKind kind, object value)
        {
            // A Percent value comes back as the raw number, which must be a boxed double or the
            // unboxing cast throws. Other kinds convert through UnitMath without a resolver.
            return src == AttributeKind.Percent ? (double)value : UnitMath.Convert(src, kind, (IAttributeResolver)null, value);
        }

        public double ResolveLengthWithFallback(AttributeKind sourceKind, AttributeKind targetKind, ArithmeticOperator op, out AttributeKind kind, object value)
        {
            // Passes a null resolver and reports the resulting kind through kind.
            return UnitMath.Convert(sourceKind, targetKind, op, out kind, null, value);
        }

        public IAttributeValue ResolveFunction(IAttributeValue[] arguments, Tag name, object context)
        {
            // Functions are evaluated with this box as the resolver.
            return UnitMath.EvaluateFunction(arguments, name, this, context);
        }

        public double GetLength(AttributeDefinition name)
        {
            LengthAttribute attribute;
            // Returns NaN when the attribute is absent or is not a LengthAttribute, which
            // ConnectorBox turns into 0. Otherwise the length is resolved with
            // AttributeKind.Percent and this box as the resolver.
            if ((attribute = this.source.Attributes[name] as LengthAttribute) == null)
            {
                return double.NaN;
            }
            return attribute.GetLength(AttributeKind.Percent, this, null);
        }
    }
}
