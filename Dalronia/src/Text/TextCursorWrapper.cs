/*
 * Gives a cursor-style view over a TextNavigator that is limited to one TextSpan: moves stop at
 * the span's end or start node, positions can be saved and restored as TextCursor snapshots, and
 * the read-only properties pass through values from the navigator's current position.
 */
using System;
using Dalronia.Fonts;

namespace Dalronia.Text
{
    internal class TextCursorWrapper
    {
        internal readonly TextSpan Source;
        private readonly TextNavigator navigator;

        /// <summary>
        /// The wrapper does not copy the navigator, so moving it here also moves the navigator for
        /// any other code that holds it.
        /// </summary>
        internal TextCursorWrapper(TextSpan source, TextNavigator navigator)
        {
            this.Source = source;
            this.navigator = navigator;
        }

        /// <summary>
        /// Moving forward is bounded by the span's EndNode and moving back by its StartNode; the
        /// bool comes straight from the navigator.
        /// </summary>
        public bool MoveNext()
        {
            return navigator.MoveNext(Source.EndNode, 0xFFFFFFF);
        }

        public bool MovePrevious()
        {
            return navigator.MovePrevious(Source.StartNode, 0xFFFFFFF);
        }

        public TextCursor CopyPosition()
        {
            return navigator.Clone();
        }

        /// <summary>
        /// Restores a position saved by CopyPosition by copying the cursor's state into the shared
        /// navigator; a null cursor is rejected before the navigator is touched.
        /// </summary>
        public void SetPosition(TextCursor cursor)
        {
            if (object.ReferenceEquals(cursor, null))
                throw new ArgumentNullException("textCursor");

            navigator.CopyFrom(cursor);
        }

        public GlyphMetrics Font { get { return navigator.Font; } }

        public TextFlags Flags { get { return navigator.Flags; } }

        public Double Advance { get { return navigator.Size; } }

        public Double Ascent { get { return navigator.Kerning; } }

        public Double Descent { get { return navigator.Offset; } }

        public Double Size { get { return navigator.Advance; } }

        public Double Baseline { get { return navigator.Spacing; } }

        public WritingOrientation Style { get { return navigator.Style; } }

        public Double Scale { get { return navigator.Position; } }

        public Int32 Index { get { return navigator.Value; } }
    }
}
