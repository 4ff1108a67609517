using System;

namespace VelbeVik.Calculations.OasiNonGainful
{
    /// <summary>
    /// Per-person input; the widowed fields are nullable and stay null unless the widowed case
    /// applies.
    /// </summary>
    public class OasiNonGainfulPersonParams 
    {
        /// <summary>
        /// gainful relevant assets as of 01.01 for
        /// age of the taxpayer ≤ 18 years;
        /// age of the taxpayer > 18 years reduced by the minmum
        /// basic allowance in the event of an income less than
        /// zero, or
        /// by half the minimum basic allowance in the event of an
        /// income of zero.
        /// </summary>
        public decimal RelevantAssets { get; set; }

        /// <summary>
        /// relevant income of widowed persons in the event of
        /// an income of zero if the assets, with the addition of
        /// the calculated amount or the partial step, exceed the
        /// relevant minimum limit of income
        /// </summary>
        public decimal? RelevantAssetsWidowed { get; set; }

        /// <summary>
        /// pentions and allowances
        /// </summary>
        public decimal RelevantPensions { get; set; }

        /// <summary>
        /// Pensions counted for a widowed person; null when the widowed case does not apply.
        /// </summary>
        public decimal? RelevantPensionsWidowed { get; set; }

        /// <summary>
        /// gender of person
        /// </summary>
        public EnmGender Gender { get; set; }

        /// <summary>
        /// birth date
        /// </summary>
        public DateTime DateOfBirth { get; set; }

        /// <summary>
        /// obligatory contributions from yearly OASI/AHV
        /// </summary>
        public decimal ContributionEmployment { get; set; }

        /// <summary>
        /// Marks a person as fully employed, alongside the employment contributions already paid.
        /// </summary>
        public bool IsFullyEmployed { get; set; }

        /// <summary>
        /// contribution months where full OASI/AHV is paid with 12
        /// </summary>
        public int ContributionMonths { get; set; }

        /// <summary>
        /// contribuiton months for widowed persons where full OASI/AHV is paid with 12
        /// </summary>
        public int? ContributionMonthsWidowed { get; set; }

        /// <summary>
        /// Optional rate for administration costs; null leaves the rate to be set elsewhere.
        /// </summary>
        public decimal? AdministrationCostRate { get; set; }
        
        /// <summary>
        /// Canton short name, kept as given.
        /// </summary>
        public string ShortNameCanton { get; set; }

        public OasiNonGainfulPersonParams()
        {
            
        }
    }
}
