/*
 * Shows one business of one tax payer in one domicile. The description and dates come straight
 * from the business object, while the asset and balance figures come from the matching business
 * result. When the calculation logic reports a new result, OnResultChanged picks out the tax
 * payer, then the domicile, then the business by id and stores that result. The base class then
 * raises the domicile-result group, and the business group is raised as well only when this
 * domicile is the one being edited in the parent.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.Logic;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using IncomeTaxPayer = LorroTia.SelneRel.BusinessObjects.IncomeTaxPayer;
using Domicile = LorroTia.SelneRel.BusinessObjects.IncomeDomicile;
using DetailBusiness = LorroTia.SelneRel.BusinessObjects.IncomeDetailBusiness;

namespace LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.ViewModel.Repartition
{
    public class BusinessForDomicileViewModel : BusinessBaseViewModel
    {
        private readonly IncomeTaxPayer taxPayer;
        private readonly Domicile domicile;
        private readonly TaxCalculatorViewModel parent;
        /// <summary>
        /// Set only in OnResultChanged, so the domicile-result properties below need a result to
        /// have arrived first.
        /// </summary>
        private DetailBusinessResult businessResult;
        private const string PROPERTY_CHANGED_GROUP_BUSINESS = "Business";
        
        public BusinessForDomicileViewModel(TaxCalculatorViewModel taxCalculatorViewModel, IncomeAssetCalculationLogic calculationLogic, IncomeTaxPayer taxPayer, Domicile domicile, DetailBusiness business) : base(calculationLogic)
        {
            parent = taxCalculatorViewModel;
            Business = business;
            this.taxPayer = taxPayer;
            this.domicile = domicile;
        }

        internal DetailBusiness Business
        {
            get; private set;
        }

        [PropertyChangedGroup(PROPERTY_CHANGED_GROUP_BUSINESS)]
        public string Description 
        { 
            get
            {
                return Business.Description;
            }
        }

        [PropertyChangedGroup(PROPERTY_CHANGED_GROUP_DOMICILE_RESULT)]
        public decimal BusinessAssets
        {
            get
            {
                return businessResult.RepartitionAssets.BusinessAssets;
            }
        }

        [PropertyChangedGroup(PROPERTY_CHANGED_GROUP_BUSINESS)]
        public DateTime? StartDate
        {
            get
            {
                return Business.StartDate;
            }
        }

        [PropertyChangedGroup(PROPERTY_CHANGED_GROUP_BUSINESS)]
        public DateTime? EndDate
        {
            get
            {
                return Business.EndDate;
            }
        }

        [PropertyChangedGroup(PROPERTY_CHANGED_GROUP_DOMICILE_RESULT)]
        public decimal OpeningBalance
        {
            get
            {
                return businessResult.RepartitionAssets.OpeningBalance;
            }
        }

        [PropertyChangedGroup(PROPERTY_CHANGED_GROUP_DOMICILE_RESULT)]
        public decimal LiquidationBalance
        {
            get
            {
                return businessResult.RepartitionAssets.LiquidationBalance;
            }
        }

        [PropertyChangedGroup(PROPERTY_CHANGED_GROUP_DOMICILE_RESULT)]
        public decimal OutsideCapitalLiquidation
        {
            get
            {
                return businessResult.RepartitionAssets.OutsideCapitalLiquidation;
            }
        }

        /// <summary>
        /// Called by the base handler before it raises the domicile-result group, so businessResult
        /// is already current when bindings re-read the values.
        /// </summary>
        protected override void OnResultChanged(IncomeVariantResult incomeVariantResult)
        {
            base.OnResultChanged(incomeVariantResult);
            // Each Single throws unless exactly one tax payer result, and within it exactly one
            // domicile result, carries the stored ids.
            var domicileResult = incomeVariantResult.TaxPayerResults.Single(tp => tp.TaxPayerId == taxPayer.Id).DomicileResults.Single(d => d.DomicileId == domicile.Id);
            // The same rule holds for the business: exactly one result with the business id must
            // exist, and DetailResult must be present for this domicile.
            businessResult = domicileResult.DetailResult.BusinessResults.Single(rer => rer.Id == Business.Id);
            //main window repartition tab page should be refreshed if the domicile of this vm is the selected edit domicile
            if (parent.EditTaxCalculatorViewModel != null && parent.EditTaxCalculatorViewModel.EditDomicile != null && parent.EditTaxCalculatorViewModel.EditDomicile.Domicile.Id == domicile.Id)
            {
                // The base handler raises the domicile-result group afterwards for every instance,
                // so this only adds a refresh of the description and dates.
                RaisePropertyChangedForGroup(PROPERTY_CHANGED_GROUP_BUSINESS);
            }
        }
    }
}
