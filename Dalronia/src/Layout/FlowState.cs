// Written from its callers (ArticleLayout, which starts its flow at 0, and the slide formatter's
// automatic numbering, which reads and then advances the counter of one outline level).
namespace Dalronia.Layout
{
    using System.Collections.Generic;

    /// <summary>The position reached in a layout's flow of content, counted per outline level.</summary>
    internal class FlowState
    {
        private readonly Dictionary<int, int> counters = new Dictionary<int, int>();

        public FlowState(int position)
        {
            Position = position;
        }

        /// <summary>Where every level's count starts.</summary>
        public int Position { get; set; }

        /// <summary>The count reached at a level; a level not yet counted stands at Position.</summary>
        public int this[int level]
        {
            get
            {
                int count;
                return counters.TryGetValue(level, out count) ? count : Position;
            }
        }

        public void Increment(int level)
        {
            counters[level] = this[level] + 1;
        }
    }
}
