/*
 * Wraps one progression step result as a read-only grid row, exposing its income, per-level taxes,
 * total and tax rates as decimal properties. The static name fields give the property names for
 * code that addresses the grid's columns by name.
 */
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Progression;

namespace LorroTia.SelneRel.Modules.TaxCalculators.Addons.Progression.ViewModel
{
    public class ProgressionGridViewModel : ViewModelBase
    {
        /// <summary>
        /// The getters read this stored step on every access rather than caching its values.
        /// </summary>
        private readonly ProgressionStepResult result;

        #region PropertyNames
        /// <summary>
        /// Each name is taken from an expression over the matching property rather than a literal
        /// string, so it is checked at compile time against the property.
        /// </summary>
        public static readonly string IncomePropertyName =
            PropertyHelper<ProgressionGridViewModel>.GetPropertyName(x => x.TaxableValue);
        public static readonly string FederalPropertyName =
            PropertyHelper<ProgressionGridViewModel>.GetPropertyName(x => x.TaxFederal);
        public static readonly string CantonPropertyName =
            PropertyHelper<ProgressionGridViewModel>.GetPropertyName(x => x.TaxCanton);
        public static readonly string MunicipalityPropertyName =
            PropertyHelper<ProgressionGridViewModel>.GetPropertyName(x => x.TaxMunicipality);
        public static readonly string ParishPropertyName =
            PropertyHelper<ProgressionGridViewModel>.GetPropertyName(x => x.TaxParish);
        public static readonly string TotalPropertyName =
            PropertyHelper<ProgressionGridViewModel>.GetPropertyName(x => x.TaxTotal);
        public static readonly string MarginalTaxRatePropertyName =
            PropertyHelper<ProgressionGridViewModel>.GetPropertyName(x => x.MarginalTaxRate);
        public static readonly string TotalTaxRatePropertyName =
            PropertyHelper<ProgressionGridViewModel>.GetPropertyName(x => x.TotalTaxRate);
        #endregion

        /// <summary>
        /// There is no null check here, so a null step only fails when a property is first read.
        /// </summary>
        public ProgressionGridViewModel(ProgressionStepResult progressionStepResult)
        {
            result = progressionStepResult;
        }
 
        public decimal TaxableValue => result.TaxableValue;
        /// <summary>
        /// The row property is called TaxFederal, but the step's member is TaxFederation.
        /// </summary>
        public decimal TaxFederal => result.TaxFederation;
        public decimal TaxCanton => result.TaxCanton;
        public decimal TaxMunicipality => result.TaxMunicipality;
        public decimal TaxParish => result.TaxParish;
        public decimal TaxTotal => result.TaxTotal;
        public decimal MarginalTaxRate => result.MarginalTaxRate;
        public decimal TotalTaxRate => result.TotalTaxRate;
    }
}
