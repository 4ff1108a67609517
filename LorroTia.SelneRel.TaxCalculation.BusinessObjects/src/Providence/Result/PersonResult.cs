/*
 * Result for one person as the list of analysed events, which is null until assigned.
 */
#region Using Directives

using System;
using System.Collections.ObjectModel;

#endregion

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result
{
    [Serializable]
    public class PersonResult
    {
        #region public properties

        public Collection<Event> Events { get; set; }

        #endregion
    }
}
