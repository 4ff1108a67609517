/*
 * Start and length of a range, in public mutable fields.
 */
namespace Dalronia.Formatting.Contents
{
    internal class Segment
    {
        public int Start;
        public int Length;

        public Segment(int start, int length)
        {
            this.Start = start;
            this.Length = length;
        }
    }
}
