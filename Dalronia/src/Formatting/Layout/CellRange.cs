/*
 * Pairs a stage owner with a start and an end stage and a size mode. ToString prints x for the
 * missing end when either stage is null.
 */
namespace Dalronia.Formatting.Layout
{
    internal class CellRange
    {
        internal SplitStage.IStageOwner axis;
        internal SplitStage start;
        internal SplitStage end;
        internal SizeSpec sizeMode;

        public CellRange(SplitStage.IStageOwner axis, SplitStage start, SplitStage end, SizeSpec sizeMode)
        {
            this.axis = axis;
            this.end = end;
            this.start = start;
            this.sizeMode = sizeMode;
        }

        public override string ToString()
        {
            // Example: start null and end e give "x[e]". Both present give "[s]x[e]".
            if (start == null)
            {
                return string.Format("x[{0}]", end);
            }

            if (end == null)
            {
                return string.Format("[{0}]x", start);
            }

            return string.Format("[{0}]x[{1}]", start, end);
        }
    }
}
