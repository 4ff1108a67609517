/*
 * Shows one real estate of one tax payer in one domicile. The description and dates come from the
 * real estate object, and the values come from its matching result. On each new result,
 * OnResultChanged finds the tax payer, the domicile and the real estate result by id. The base
 * class then raises the domicile-result group, and the real estate group is raised too when this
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
using DetailRealestate = LorroTia.SelneRel.BusinessObjects.IncomeDetailRealEstate;

namespace LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.ViewModel.Repartition
{
    public class RealestateForDomicileViewModel : RealestateBaseViewModel
    {
        private readonly IncomeTaxPayer taxPayer;
        private readonly Domicile domicile;
        private readonly TaxCalculatorViewModel parent;
        /// <summary>
        /// Set only in OnResultChanged; it is null until then, and whenever no result carries this
        /// real estate's id.
        /// </summary>
        private DetailRealEstateResult realEstateResult;
        private const string PROPERTY_CHANGED_GROUP_REALESTATE = "RealEstate";
        
        public RealestateForDomicileViewModel(TaxCalculatorViewModel taxCalculatorViewModel, IncomeAssetCalculationLogic calculationLogic, IncomeTaxPayer taxPayer, Domicile domicile, DetailRealestate realEstate) : base(calculationLogic)
        {
            parent = taxCalculatorViewModel;
            RealEstate = realEstate;
            this.taxPayer = taxPayer;
            this.domicile = domicile;
        }
        
        internal DetailRealestate RealEstate
        {
            get;
            private set;
        }

        [PropertyChangedGroup(PROPERTY_CHANGED_GROUP_REALESTATE)]
        public string Description 
        { 
            get
            {
                return RealEstate.Description;
            }
        }

        [PropertyChangedGroup(PROPERTY_CHANGED_GROUP_DOMICILE_RESULT)]
        public decimal? TaxablePropertyValue
        {
            get
            {
                return realEstateResult.RepartitionAssets.TaxablePropertyValue;
            }
        }

        [PropertyChangedGroup(PROPERTY_CHANGED_GROUP_REALESTATE)]
        public DateTime? BuyDate
        {
            get
            {
                return RealEstate.BuyDate;
            }
        }

        [PropertyChangedGroup(PROPERTY_CHANGED_GROUP_REALESTATE)]
        public DateTime? SellDate
        {
            get
            {
                return RealEstate.SellDate;
            }
        }

        [PropertyChangedGroup(PROPERTY_CHANGED_GROUP_DOMICILE_RESULT)]
        public decimal? PurchaseValue
        {
            get
            {
                return realEstateResult.RepartitionAssets.TaxablePropertyValue;
            }
        }

        [PropertyChangedGroup(PROPERTY_CHANGED_GROUP_DOMICILE_RESULT)]
        public decimal? SellValue
        {
            get
            {
                return realEstateResult.RepartitionAssets.TaxablePropertyValue;
            }
        }

        /// <summary>
        /// Runs before the base handler raises the domicile-result group, so the value getters see
        /// the new result.
        /// </summary>
        protected override void OnResultChanged(IncomeVariantResult incomeVariantResult)
        {
            base.OnResultChanged(incomeVariantResult);
            // Each Single throws unless exactly one tax payer result and one domicile result match
            // the stored ids.
            var domicileResult = incomeVariantResult.TaxPayerResults.Single(tp => tp.TaxPayerId == taxPayer.Id).DomicileResults.Single(d => d.DomicileId == domicile.Id);
            // Unlike the business view model, SingleOrDefault yields null when no result has this
            // id, and it still throws when several do.
            realEstateResult = domicileResult.DetailResult.RealEstateResults.SingleOrDefault(rer => rer.Id == RealEstate.Id); //Egal ob OtherIncome, Business, RealEstate, ... => In all cases we have a ResultBase with the correct ID!
            //main window repartition tab page should be refreshed if the domicile of this vm is the selected edit domicile
            if (parent.EditTaxCalculatorViewModel != null && parent.EditTaxCalculatorViewModel.EditDomicile != null && parent.EditTaxCalculatorViewModel.EditDomicile.Domicile.Id == domicile.Id)
            {
                // For any domicile other than the edited one, the description and dates are not
                // refreshed; the base handler raises the domicile-result group for all instances.
                RaisePropertyChangedForGroup(PROPERTY_CHANGED_GROUP_REALESTATE);
            }
        }
    }
}
