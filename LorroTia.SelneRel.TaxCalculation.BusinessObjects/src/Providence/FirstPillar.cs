/*
 * Holds first-pillar pension figures for one person, split by event (disability, death,
 * retirement) and by person, spouse or both, together with relevant incomes and retirement ages.
 * Providence creates an empty instance per person, and ProvisionFirstPillarResult carries one
 * instance for each partner. Every value is a separate stored figure; this type computes nothing
 * and checks no ranges.
 */
#region Using Directives

using System;
using System.Collections.Generic;

#endregion

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence
{
    [Serializable]
    public class FirstPillar
    {
        #region public properties

        /// <summary>
        /// Retirement ages in whole years for the person and the spouse; unlike
        /// DesiredAgeOfRetirement these are not nullable and read as 0 when never set.
        /// </summary>
        public int AgeOfRetirement { get; set; }

        public int AgeOfRetirementSpouse { get; set; }

        /// <summary>
        /// Non-nullable decimals default to 0, so an unset disability or death figure reads as zero
        /// rather than as missing.
        /// </summary>
        public decimal RiskBasePension { get; set; }

        public decimal DisabilityPension { get; set; }

        /// <summary>
        /// Properties ending in Spouse sit beside a same-named property without that suffix; each
        /// is stored on its own, and none is derived from its partner in this type.
        /// </summary>
        public decimal DisabilityChildrenPension { get; set; }

        public decimal DisabilityChildrenPensionSpouse { get; set; }

        public decimal DisabilityRetirementPension { get; set; }

        public decimal DisabilityRetirementPensionSpouse { get; set; }

        public decimal DisabilityRetirementChildrenPension { get; set; }

        public decimal DisabilityRetirementChildrenPensionSpouse { get; set; }

        public decimal DisabilityRetirementBothPension { get; set; }

        public decimal DisabilityRetirementBothPensionSpouse { get; set; }

        public decimal DisabilityRetirementBothChildrenPension { get; set; }

        public decimal DisabilityRetirementBothChildrenPensionSpouse { get; set; }

        public decimal SurvivorsPension { get; set; }

        public decimal OrphansPension { get; set; }

        public decimal FullOrphansPension { get; set; }

        public decimal DeathRetirementPension { get; set; }

        public decimal DeathRetirementPensionSpouse { get; set; }

        public decimal DeathRetirementChildrenPensionSpouse { get; set; }

        public decimal DeathRetirementOrphanPension { get; set; }

        /// <summary>
        /// From here on the figures are decimal?, so null marks a value that was never set,
        /// distinct from a real zero.
        /// </summary>
        public decimal? RetirementIndividualBasePension { get; set; }

        public decimal? RetirementIndividualBasePensionSpouse { get; set; }

        public decimal? RetirementIndividualPension { get; set; }

        public decimal? RetirementIndividualPensionSpouse { get; set; }

        public decimal? RetirementIndividualChildrenPension { get; set; }

        /// <summary>
        /// Each children pension has an Augmented twin kept as a separate value; neither is derived
        /// from the other here.
        /// </summary>
        public decimal? RetirementIndividualAugmentedChildrenPension { get; set; }

        public decimal? RetirementIndividualChildrenPensionSpouse { get; set; }

        public decimal? RetirementIndividualAugmentedChildrenPensionSpouse { get; set; }

        public decimal? RetirementBothChildrenPension { get; set; }

        public decimal? RetirementBothAugmentedChildrenPension { get; set; }

        public decimal? RetirementBothChildrenPensionSpouse { get; set; }

        public decimal? RetirementBothAugmentedChildrenPensionSpouse { get; set; }

        public decimal? RetirementBothPension { get; set; }

        public decimal? RetirementBothPensionSpouse { get; set; }
        
        public decimal? RiskRelevantIncome { get; set; }
        
        public decimal? DisabilityRetirementRelevantIncome { get; set; }

        public decimal? DisabilityRetirementRelevantIncomeSpouse { get; set; }

        public decimal? DisabilityRetirementBothRelevantIncome { get; set; }

        public decimal? DisabilityRetirementBothRelevantIncomeSpouse { get; set; }

        public decimal? DeathRetirementRelevantIncomeSpouse { get; set; }

        public decimal? RetirementRelevantIncome { get; set; }

        public decimal? RetirementRelevantIncomeSpouse { get; set; }

        public decimal? RetirementBothRelevantIncome { get; set; }

        public decimal? RetirementBothRelevantIncomeSpouse { get; set; }

        /// <summary>
        /// Desired retirement age and month; null means the regular OASI retirement age.
        /// </summary>
        public int? DesiredAgeOfRetirement { get; set; }

        /// <summary>
        /// No range check is applied, so a month outside 1 to 12 is accepted as is.
        /// </summary>
        public int? DesiredMonthOfRetirement { get; set; }

        /// <summary>
        /// Retirement and children's pensions period by period, for the person and the spouse.
        /// </summary>
        public List<RetirementPension> RetirementPensions { get; set; } = new List<RetirementPension>();

        /// <summary>
        /// Both lists start empty but have public setters, so they can be replaced or set to null.
        /// </summary>
        public List<RetirementChildPension> RetirementChildrenPensions { get; set; } = new List<RetirementChildPension>();
        #endregion
    }
}
