/*
 * Serializable holder for a children-deduction total and its per-child list, filled only inside
 * this assembly; the list stays null until set.
 */
using System;
using System.Collections.Generic;

namespace VelbeVik.Interface
{
    [Serializable]
    public class ChildrenDeduction
    {
        public decimal Total
        {
            get;
            internal set;
        }

        public List<DeductionChild> DeductionChildList
        {
            get;
            internal set;
        }

        public ChildrenDeduction()
        {
        }
    }
}
