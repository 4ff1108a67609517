/*
 * A position inside a leaf element such as an image, leader or break, with only two states: before
 * the element or past it. Comparing and retreating accept only a leaf position on the same
 * element, and stepping through or skipping children throws.
 */
namespace Dalronia.Formatting.Contents.Positions
{
    using System;

    internal class LeafPosition : ContentPosition
    {
        private bool atEnd;

        public LeafPosition(ContentElement element) : base(element)
        {
        }

        /// <summary>
        /// True only when this position is before the element and the other one is past it, or is
        /// not a leaf position at all; a leaf position on another element throws.
        /// </summary>
        public override bool IsBefore(ContentPosition other)
        {
            LeafPosition leaf = other as LeafPosition;
            if ((null != leaf) && !ReferenceEquals(leaf.element, base.element))
            {
                throw new ArgumentException("Invalid position.");
            }
            return !this.atEnd && ((null == leaf) || leaf.atEnd);
        }

        public override bool IsEmpty =>
            this.atEnd;

        public override bool IsAtEnd =>
            this.atEnd;

        public override void RetreatTo(ContentPosition position)
        {
            // Retreating to null marks the position as past the element.
            if (null == position)
            {
                this.atEnd = true;
            }
            else
            {
                LeafPosition leaf = position as LeafPosition;
                if ((null == leaf) || !ReferenceEquals(leaf.element, base.element))
                {
                    throw new ArgumentException("Invalid position.");
                }
                this.atEnd = leaf.atEnd;
            }
        }

        public override ContentPosition Next(ContentPosition other, out ContentPosition child, CellState context)
        {
            throw new InvalidOperationException("Leaf elements can not iterate children.");
        }

        public override ContentPosition Clone() =>
            new LeafPosition(base.element) { atEnd = this.atEnd };

        public override void AdvanceTo(ContentPosition other)
        {
            throw new InvalidOperationException("Leaf elements can not skip chilren.");
        }

        /// <summary>
        /// Lets the caller move past the element, since Next and AdvanceTo are not available on a
        /// leaf.
        /// </summary>
        public void MarkAtEnd()
        {
            this.atEnd = true;
        }

        public override string ToString()
        {
            if (base.element != null)
            {
                return $"LeafCP: {base.element}";
            }
            return "LeafContentPosition";
        }
    }
}
