/*
 * Keeps one counter per outline level for list numbering. AdvanceLevel adds one to a level and
 * resets every deeper level to -1, growing the list as needed. Reading a level that is not yet
 * tracked advances it first.
 */
namespace Dalronia.Publishing {
    using System;
    using System.Collections.Generic;

    internal class LevelCounter {
        private int capacity;
        private List<int> counters;

        public LevelCounter(int capacity) {
            this.capacity = capacity;
            this.counters = new List<int>();
            this.counters.Add(0);
        }

        /// <summary>
        /// Starting from [0], AdvanceLevel(2) pads to [0,0], appends -1 and increments it, giving
        /// [0,0,0]. A later AdvanceLevel(0) then gives [1,-1,-1].
        /// </summary>
        public void AdvanceLevel(int level) {
            int index;
            for (index = this.counters.Count; index < level; index++) {
                this.counters.Add(0);
            }
            if (this.counters.Count == level) {
                this.counters.Add(-1);
            }
            this.counters[level] = this.counters[level] + 1;
            for (index = level + 1; index < this.counters.Count; index++) {
                this.counters[index] = -1;
            }
        }

        /// <summary>
        /// Reading can change state: an unseen level is created through AdvanceLevel, so its first
        /// read returns 0, and any lower unseen levels are padded with 0.
        /// </summary>
        public int this[int level] {
            get {
                if (this.counters.Count <= level) {
                    this.AdvanceLevel(level);
                }
                return this.counters[level];
            }
        }
    }
}
