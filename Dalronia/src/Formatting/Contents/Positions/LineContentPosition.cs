/*
 * A sequential position over a frame's children that also carries the frame's shaped text and a
 * line index into it.
 */
namespace Dalronia.Formatting.Contents.Positions
{
    using Dalronia.Text;
    using System.Collections.Generic;

    internal class LineContentPosition : Dalronia.Formatting.Contents.Positions.SequentialPosition
    {
        internal int LineIndex;
        /// <summary>
        /// Clones share this same layout reference.
        /// </summary>
        public readonly Dalronia.Text.TextData Layout;
        protected LineContentPosition(Dalronia.Formatting.Contents.Positions.LineContentPosition src) : base(src)
        {
            this.LineIndex = src.LineIndex;
            this.Layout = src.Layout;
        }

        public LineContentPosition(Dalronia.Formatting.Contents.ContentElement element, List<Dalronia.Formatting.Contents.ContentElement> elements, int lineIndex, Dalronia.Text.TextData layout) : base(element, elements)
        {
            this.LineIndex = lineIndex;
            this.Layout = layout;
            // A frame whose single child has NoKind is treated as having no children at all.
            if (((elements != null) && (elements.Count == 1)) && (elements[0].Kind == Dalronia.Formatting.Contents.ContentElement.NoKind))
            {
                base.Elements = SequentialPosition.EmptyElements;
            }
        }

        public override Dalronia.Formatting.Contents.Positions.ContentPosition Clone() =>
            new Dalronia.Formatting.Contents.Positions.LineContentPosition(this);

        public int Line =>
            this.LineIndex;

        public override string ToString() =>
            $"LineCP:{this.LineIndex}:'{this.Layout}'";
    }
}
