/*
 * Describes one employment of a person: its accident cover and the incomes, wage continuations and
 * pension fund policies tied to it.
 */
#region Using Directives

using LorroTia.SelneRel.BusinessObjects;

using System;
using System.Collections.ObjectModel;

#endregion

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence
{
    [Serializable]
    public class Employment
    {
        #region public properties

        public string Description { get; set; }

        public AdditionalAccidentInsurance AdditionalAccidentInsurance { get; set; }

        public AccidentInsurance AccidentInsurance { get; set; }
        
        /// <summary>
        /// These three lists start empty but have public setters, so they can be replaced or set to
        /// null, and code reading them cannot assume a list is present.
        /// </summary>
        public Collection<Income> Incomes { get; set; } = new Collection<Income>();

        public Collection<WageContinuation> WageContinuations { get; set; } = new Collection<WageContinuation>();

        public Collection<PensionFundPolicy> PensionFundPolicies { get; set; } = new Collection<PensionFundPolicy>();
        #endregion
    }
}
