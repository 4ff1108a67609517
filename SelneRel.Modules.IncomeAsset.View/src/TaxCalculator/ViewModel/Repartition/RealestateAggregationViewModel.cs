/*
 * Totals real estate figures for one tax payer across all domiciles. OnResultChanged keeps that
 * payer's result, and the base class then raises the domicile-result group so the totals are
 * recomputed on read.
 */
using System.Linq;
using LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.Logic;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using IncomeTaxPayer = LorroTia.SelneRel.BusinessObjects.IncomeTaxPayer;
using System.Runtime.CompilerServices;
using LorroTia.EvriVia.WpfControls.ViewModel;

namespace LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.ViewModel.Repartition
{
    public class RealestateAggregationViewModel : RealestateBaseViewModel
    {
        private readonly IncomeTaxPayer taxPayer;
        private IncomeTaxPayerResult taxPayerResult;
        
        public RealestateAggregationViewModel(IncomeAssetCalculationLogic calculationLogic, IncomeTaxPayer taxPayer) : base(calculationLogic)
        {
            this.taxPayer = taxPayer;
        }

        [PropertyChangedGroup(PROPERTY_CHANGED_GROUP_DOMICILE_RESULT)]
        public decimal TotalTaxablePropertyValue
        {
            get
            {
                // Domiciles without a DetailResult are skipped; for example, domiciles with real
                // estate values 100 and 250 plus one without details give 350. This needs a result
                // to have arrived, since taxPayerResult is set only in OnResultChanged.
                return taxPayerResult.DomicileResults.Where(d => d.DetailResult != null).Sum(d => d.DetailResult.RealEstateResults.Sum(re => re.TaxablePropertyValue));
            }
        }

        [PropertyChangedGroup(PROPERTY_CHANGED_GROUP_DOMICILE_RESULT)]
        public decimal PurchaseTotalValue
        {
            get
            {
                return taxPayerResult.DomicileResults.Where(d => d.DetailResult != null).Sum(d => d.DetailResult.RealEstateResults.Sum(re => re.TaxablePropertyValue));
            }
        }

        protected override void OnResultChanged(IncomeVariantResult incomeVariantResult)
        {
            base.OnResultChanged(incomeVariantResult);
            // Single throws unless exactly one result has this tax payer's id.
            taxPayerResult = incomeVariantResult.TaxPayerResults.Single(tp => tp.TaxPayerId == taxPayer.Id);
        }
    }
}
