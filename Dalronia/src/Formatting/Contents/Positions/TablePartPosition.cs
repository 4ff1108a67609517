using System.Collections.Generic;
using Dalronia.Collections;
using Dalronia.Formatting.Layout;
namespace Dalronia.Formatting.Contents.Positions
{
    /// <summary>
    /// Represents position of compiled structured content.
    /// </summary>
    internal class TablePartPosition : SequentialPosition
    {
        #region Fields

        private readonly bool isPageOrPartGroup;
        internal bool Modified;
        internal ContentState Parent;

        /// <summary>
        /// Lists are copied per key on clone and retreat, so each position can change its own
        /// lists.
        /// </summary>
        internal readonly ChainedDictionary<int, List<Area.ContentPosition>> CellsByColumn 
            = new ChainedDictionary<int, List<Area.ContentPosition>>();

        #endregion

        #region Constructors

        protected TablePartPosition(TablePartPosition src)
            : base(src)
        {
            isPageOrPartGroup = src.isPageOrPartGroup;
            Modified = src.Modified;
            Parent = src.Parent;
            
            foreach (var pair in src.CellsByColumn)
				CellsByColumn.Add(pair.Key, new List<Area.ContentPosition>(pair.Value));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TablePartPosition"/> class.
        /// </summary>
        /// <param name="element">Element of current content position.</param>
        /// <param name="parent">Parent context.</param>
        /// <param name="elements">List of elements inside element <paramref name="element"/>.</param>
        /// <param name="isPageOrPartGroup">Indicates that current group is either page or part group.</param>
        public TablePartPosition(ContentElement element, ContentState parent, List<ContentElement> elements, bool isPageOrPartGroup)
            : base(element, elements)
        {
            this.isPageOrPartGroup = isPageOrPartGroup;
            this.Parent = parent;
        }

        #endregion

        #region Publics

        #region Properties

        /// <summary>
        /// Gets a value indicating whether position is of page or part group.
        /// </summary>
        /// <value> <c>true</c> if current position is of page or part group. </value>
        public bool IsComplete
        {
            // Returns the page-or-part-group flag set at construction.
            get { return isPageOrPartGroup; }
        }
        	
        /// <inheritdoc />
        public override void RetreatTo(ContentPosition source)
        {
            base.RetreatTo(source);
            // A hard cast: a source of another type throws InvalidCastException, while null falls
            // through and just clears the cells.
            var tocPos = (TablePartPosition) source;
            // Cells are cleared before copying so no entries from this position survive the
            // retreat.
            CellsByColumn.Clear();
            if (tocPos != null)
            {
	            foreach (var pair in tocPos.CellsByColumn)
					CellsByColumn.Add(pair.Key, new List<Area.ContentPosition>(pair.Value));
            }
        }

        #endregion

        #region Methods

        /// <inheritdoc />
        public override ContentPosition Clone()
        {
            return new TablePartPosition(this);
        }

        #endregion

        #endregion
    }
}
