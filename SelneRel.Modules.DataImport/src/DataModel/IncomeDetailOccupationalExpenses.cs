using LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Attributes;

namespace LorroTia.SelneRel.Modules.DataImport.DataModel
{
    /// <summary>
    /// Represents an income detail for occupational expenses.
    /// </summary>
    [DataModelClass]
    public class IncomeDetailOccupationalExpenses
    {
        /// <summary>
        /// Gets or sets the travel costs of the leading tax payer.
        /// </summary>
        public decimal TravelCostsLeading { get; set; }

        /// <summary>
        /// Gets or sets the travel costs of the second tax payer.
        /// </summary>
        public decimal TravelCostsSecond { get; set; }

        /// <summary>
        /// Gets or sets the lunch-out costs of the leading tax payer.
        /// </summary>
        public decimal LunchOutCostsLeading { get; set; }

        /// <summary>
        /// Gets or sets the lunch-out costs of the second tax payer.
        /// </summary>
        public decimal LunchOutCostsSecond { get; set; }

        /// <summary>
        /// Gets or sets the further training costs of the leading tax payer.
        /// </summary>
        [DataModelValidToVersion(101)]
        public decimal TrainingCostsLeading { get; set; }

        /// <summary>
        /// Gets or sets the further training costs of the second tax payer.
        /// </summary>
        [DataModelValidToVersion(101)]
        public decimal TrainingCostsSecond { get; set; }

        /// <summary>
        /// Gets or sets the weekly-stay costs of the leading tax payer.
        /// </summary>
        public decimal WeeklyStayCostsLeading { get; set; }

        /// <summary>
        /// Gets or sets the weekly-stay costs of the second tax payer.
        /// </summary>
        public decimal WeeklyStayCostsSecond { get; set; }

        /// <summary>
        /// Gets or sets the effective amount for occupational expenses of the leading tax payer.
        /// </summary>
        [DataModelValidToVersion(101)]
        public decimal? EffectiveCostsTotalLeading { get; set; }

        /// <summary>
        /// Gets or sets the effective amount for occupational expenses of the second tax payer.
        /// </summary>
        [DataModelValidToVersion(101)]
        public decimal? EffectiveCostsTotalSecond { get; set; }

        /// <summary>
        /// Gets or sets if there is second income for leading tax payer.
        /// </summary>
        [DataModelValidFromVersion(102)]
        public bool SecondIncomeLeading { get; set; }

        /// <summary>
        /// Gets or sets if there is second income for second tax payer.
        /// </summary>
        [DataModelValidFromVersion(102)]
        public bool SecondIncomeSecond { get; set; }
    }
}
