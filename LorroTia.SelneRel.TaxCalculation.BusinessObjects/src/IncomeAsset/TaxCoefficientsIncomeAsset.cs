using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Common;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset
{
    /// <summary>
    /// Provides tax coefficients inside a result object.
    /// </summary>
    public class TaxCoefficientsIncomeAsset
    {
        /// <summary>
        /// Initializes a new instance of the TaxCoefficientsIncomeAsset class.
        /// </summary>
        public TaxCoefficientsIncomeAsset()
        {
        }

        /// <summary>
        /// Gets or sets the canton income.
        /// </summary>
        /// <value>
        /// The canton income.
        /// </value>
        public TaxCoefficient CantonIncome { get; set; }

        /// <summary>
        /// Gets or sets the canton asset.
        /// </summary>
        /// <value>
        /// The canton asset.
        /// </value>
        public TaxCoefficient CantonAsset { get; set; }

        /// <summary>
        /// Gets or sets the canton index.
        /// </summary>
        /// <value>
        /// The canton index.
        /// </value>
        public TaxCoefficient CantonIndex { get; set; }

        /// <summary>
        /// Gets or sets the municipality income.
        /// </summary>
        /// <value>
        /// The municipality income.
        /// </value>
        public TaxCoefficient MunicipalityIncome { get; set; }

        /// <summary>
        /// Gets or sets the municipality asset.
        /// </summary>
        /// <value>
        /// The municipality asset.
        /// </value>
        public TaxCoefficient MunicipalityAsset { get; set; }

        /// <summary>
        /// Gets or sets the municipality index.
        /// </summary>
        /// <value>
        /// The municipality index.
        /// </value>
        public TaxCoefficient MunicipalityIndex { get; set; }

        /// <summary>
        /// Gets or sets the parish income leading.
        /// </summary>
        /// <value>
        /// The parish income leading.
        /// </value>
        public TaxCoefficient ParishIncomeLeading { get; set; }

        /// <summary>
        /// Gets or sets the parish income second.
        /// </summary>
        /// <value>
        /// The parish income second.
        /// </value>
        public TaxCoefficient ParishIncomeSecond { get; set; }

        /// <summary>
        /// Gets or sets the parish asset leading.
        /// </summary>
        /// <value>
        /// The parish asset leading.
        /// </value>
        public TaxCoefficient ParishAssetLeading { get; set; }

        /// <summary>
        /// Gets or sets the parish asset second.
        /// </summary>
        /// <value>
        /// The parish asset second.
        /// </value>
        public TaxCoefficient ParishAssetSecond { get; set; }
    }
}
