using System;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.TaxCalculation.Wrapper.ExchangeObjects
{
    /// <summary>
    /// Input of one person for the OASI contribution of non-gainfully employed persons.
    /// </summary>
    public class OasiNonGainfulPersonParams
    {
        public decimal RelevantAssets { get; set; }

        /// <summary>
        /// The widowed figures are nullable, so they can be absent while the regular ones always
        /// hold a value.
        /// </summary>
        public decimal? RelevantAssetsWidowed { get; set; }

        public decimal RelevantPensions { get; set; }

        public decimal? RelevantPensionsWidowed { get; set; }

        public GenderType Gender { get; set; }

        /// <summary>
        /// Non-nullable, so an unset date is DateTime.MinValue rather than null.
        /// </summary>
        public DateTime DateOfBirth { get; set; }

        public decimal ContributionEmployment { get; set; }

        public bool IsFullyEmployed { get; set; }

        public int ContributionMonths { get; set; }

        public int? ContributionMonthsWidowed { get; set; }

        public decimal? AdministrationCostRate { get; set; }

        /// <summary>
        /// Nullable, so a person may carry no canton.
        /// </summary>
        public CantonType? Canton { get; set; }
    }
}
