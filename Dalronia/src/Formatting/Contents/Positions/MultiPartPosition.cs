using System;
using Dalronia.Collections;
namespace Dalronia.Formatting.Contents.Positions
{
    /// <summary>
    /// Represents position of page or part group coordinator.
    /// </summary>
    /// <seealso cref="ContentPosition" />
    internal class MultiPartPosition : ContentPosition
    {
        #region Fields

        internal ContentState Owner;
        private readonly ChainedDictionary<Tag, TablePartPosition> parts;
        internal bool Modified;

        #endregion

        #region Constructors

        ///<summary>
        /// Construct by specifying a value.
        ///</summary>
        protected MultiPartPosition(MultiPartPosition src)
            : base(src.element)
        {
            Owner = src.Owner;
            // Part positions are cloned per tag so that advancing this copy leaves the source
            // untouched.
            parts = CommonUtilities.Clone<Tag, TablePartPosition>(src.parts);
            Modified = src.Modified;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MultiPartPosition"/> class.
        /// </summary>
        /// <param name="owner">Context of positions belonging to.</param>
        public MultiPartPosition(ContentState owner)
            : base(owner.element)
        {
            this.Owner = owner;
            parts = new ChainedDictionary<Tag, TablePartPosition>(owner.elementsByTag.Count);
            foreach (var pair in owner.elementsByTag)
                parts.Add(pair.Key, owner.document.CreatePosition(pair.Value, owner));
        }

        #endregion

        #region Publics

        //Propeties
        /// <summary>
        /// Gets a value indicating whether last point of rendering was at 
        /// the start of a group.
        /// </summary>
        /// <value><c>true</c> if rendering was at the start of a group; otherwise, <c>false</c>.</value>
        public bool IsFinished
        {
            get { return false; }
        }

        /// <summary>
        /// Gets all part positions of the part group.
        /// </summary>
        public ChainedDictionary<Tag, TablePartPosition> Parts
        {
            get { return parts; }
        }

        /// <inheritdoc />
        public override bool IsAtEnd
        {
            get
            {
                foreach (var coordPos in parts.Values)
                {
                    if (coordPos.IsAtEnd)
                        return true;
                }
                return false;
            }
        }

        /// <inheritdoc />
        public override bool IsEmpty
        {
            get
            {
                foreach (var coordPos in parts.Values)
                {
                    // Page or part groups are skipped; the coordinator is empty only when every
                    // other part is empty and nothing was modified.
                    if (!coordPos.IsComplete && !coordPos.IsEmpty)
                        return false;
                }

                return !Modified;
            }
        }

        //Methods
        /// <inheritdoc />
        public override void AdvanceTo(ContentPosition limit)
        {
            // Coordinator positions move only through their part positions; direct advancing is
            // not supported.
            throw new InvalidOperationException();
        }

        /// <inheritdoc />
        public override void RetreatTo(ContentPosition source)
        {
            MultiPartPosition pos = (MultiPartPosition) source;

            if (pos != null)
            {
                foreach (var coordPos in parts)
                {
                    // The source must hold a part for every tag here, or the lookup fails.
                    coordPos.Value.RetreatTo(pos.parts[coordPos.Key]);
                }
                Modified = pos.Modified;
            }
            else
            {
                foreach (var coordPos in parts)
                {
                    coordPos.Value.RetreatTo(null);
                }
                // Retreating to the end also clears the modified flag; retreating to a source
                // takes the flag of that source.
                Modified = false;
            }
        }

        /// <inheritdoc />
        public override ContentPosition Clone()
        {
            return new MultiPartPosition(this);
        }

        /// <inheritdoc />
        public override bool IsBefore(ContentPosition limit)
        {
            var pos = (MultiPartPosition)limit;
            if (pos != null)
            {
                foreach (var coordPos in parts)
                {
                    // Any unfinished part that is still before its counterpart makes the whole
                    // coordinator before the limit.
                    if (!coordPos.Value.IsComplete
                        && coordPos.Value.IsBefore(pos.parts[coordPos.Key]))
                        return true;
                }
                // If no part is behind, a modification this position has and the limit lacks still
                // counts as being before.
                return Modified && !pos.Modified;
            }

            foreach (var coordPos in parts.Values)
            {
                if (!coordPos.IsComplete && coordPos.IsBefore(null))
                    return true;
            }
            return Modified;
        }

        /// <inheritdoc />
        public override ContentPosition Next(ContentPosition limit, out ContentPosition childLimit, CellState context)
        {
            throw new InvalidOperationException();
        }

        #endregion
    }
}
