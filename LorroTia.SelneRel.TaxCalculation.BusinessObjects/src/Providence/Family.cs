/*
 * Groups the leading and second person, their children and partnership data into the household
 * that a scenario analyses.
 */
#region Using Directives

using LorroTia.SelneRel.BusinessObjects;

using System;
using System.Collections.ObjectModel;

#endregion

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence
{
    [Serializable]
    public class Family
    {
        #region constructor
        public Family()
        {
            // Only Children is created here; PersonLeading and PersonSecond stay null until
            // assigned.
            this.Children = new Collection<Child>();
        }
        #endregion

        #region public properties

        public Person PersonLeading { get; set; }

        public Person PersonSecond { get; set; }

        public Collection<Child> Children { get; private set; }

        public PartnershipType Partnership { get; set; }

        public DateTime? DateOfMarriage { get; set; }

        #endregion
    }
}
