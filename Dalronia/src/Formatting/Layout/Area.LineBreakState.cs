/*
 * Holds the mutable state for breaking one range of text into lines within an Area. It keeps
 * start, working and end cursors, candidate spans, line flags and a scale factor. The constructor
 * ties the state to a parent CellState and a text range. It also seeds the origin bounds from the
 * area.
 */
using Dalronia.Formatting.Contents.Positions;
using Dalronia.Annotations;
using Dalronia.Text;

namespace Dalronia.Formatting.Layout
{
    internal partial class Area : SplitStage.IStageOwner
    {
        protected internal class LineBreakState 
        {
            [Inject] public FuzzyValue Origin;
            public FuzzyValue Pivot;
            [Children] public FuzzyValue Reference;
            public TextData.CharEntry Measurement;
            [Inject] public TextNavigator StartPosition;
            [Inject] public TextCursor WorkingPosition;
            [Inject] public TextCursor EndPosition;
            [Children] public QuadSpan current;
            [Children] public QuadSpan Pending;
            [Children] public QuadSpan Candidate;
            public bool HasBreak;
            public bool HasSpace;
            public bool AtLineStart;
            public bool AtLineEnd;
            [Inject] public CellState Parent;
            public TextCursor Marker;
            public bool IsDone;
            public WritingOrientation State;
            [Children] public TextCursor Limit;
            [Children] public QuadSpan Boundary;
            [Inject] public SplitStage stage;
            public bool IsActive = true;
            public double Scale = 1;

            public LineBreakState([Inject] Area area, [Inject] CellState parent, [Inject] TextPosition startPosition, [Children] TextPosition endPosition)
            {
                this.Parent = parent;
                this.StartPosition = startPosition.Cursor;
                // A null end position means the range runs to the end of the start position's
                // text.
                this.EndPosition = endPosition == null ? startPosition.EndText : endPosition.Cursor;
                // WorkingPosition begins as a Clone of the start cursor, not the same cursor
                // object.
                WorkingPosition = startPosition.Cursor.Clone();
                var context = area.EndBounds;
                // The empty bounds are stored back on the area, so later states built for the same
                // area reuse them.
                if(context == null)
                {
                    area.EndBounds = context = area.EmptyBounds();
                }
                Origin = context;
                // The orientation starts at 0 in the area's edge mode.
                State = WritingOrientation.Create(0, area.Edges.Mode);
                // Scale is 1.0 unless the area sets a Weight property.
                Scale = area.GetProperty(PropertyKey.Weight, 1.0);
            }
        }
    }
}
