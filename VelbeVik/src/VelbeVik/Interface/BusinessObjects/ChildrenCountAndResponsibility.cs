/*
 * Mutable totals about children: whole and half counts as integers, counts per age band as
 * decimals, and a responsibility type.
 */
using VelbeVik.Interface.Enum;

namespace VelbeVik.Interface.BusinessObjects
{
    public class ChildrenCountAndResponsibility
    {
        /// <summary>
        /// Setters store values as given, with no lower bound and no link between the counts; a new
        /// instance starts with every count at 0.
        /// </summary>
        private int _childrenCount;

        private int _childrenHalfCount;

        /// <summary>
        /// The age-band counts are decimal, so they can hold fractional amounts such as 0.5, unlike
        /// the integer counts above.
        /// </summary>
        private decimal _childrenUntil18Count;

        private decimal _childrenUntil25Count;

        private decimal _childrenUntil99Count;

        /// <summary>
        /// Holds the enum's zero value until set.
        /// </summary>
        private ChildrenResponsibilityType _childrenResponsibility;

        public int ChildrenCount
        {
            get
            {
                return this._childrenCount;
            }
            set
            {
                this._childrenCount = value;
            }
        }

        public int ChildrenHalfCount
        {
            get
            {
                return this._childrenHalfCount;
            }
            set
            {
                this._childrenHalfCount = value;
            }
        }

        public decimal ChildrenUntil18Count
        {
            get
            {
                return this._childrenUntil18Count;
            }
            set
            {
                this._childrenUntil18Count = value;
            }
        }

        public decimal ChildrenUntil25Count
        {
            get
            {
                return this._childrenUntil25Count;
            }
            set
            {
                this._childrenUntil25Count = value;
            }
        }

        public decimal ChildrenUntil99Count
        {
            get
            {
                return this._childrenUntil99Count;
            }
            set
            {
                this._childrenUntil99Count = value;
            }
        }

        public ChildrenResponsibilityType ChildrenResponsibility
        {
            get
            {
                return this._childrenResponsibility;
            }
            set
            {
                this._childrenResponsibility = value;
            }
        }
    }
}
