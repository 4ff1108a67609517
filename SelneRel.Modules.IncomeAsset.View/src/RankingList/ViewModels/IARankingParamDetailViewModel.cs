/*
 * Edits one ranking parameter: its tax year, partnership type, and the children count and
 * denominations of the tax payer who owns the parameter's selected domicile. Every setter writes
 * its change inside a scope from logic.RecalculateDelayed(). The constructor resolves that tax
 * payer from parameter.DomicileId and subscribes to DomicileChangedMessage. On that message the
 * whole variant is calculated by IACalculator, and its partnership, children and denomination
 * results are written back through the same setters. Changing the year first moves every domicile
 * of both tax payers to the municipality that CommonLogic maps for the new year, and only then
 * stores the year.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using DevExpress.Mvvm;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.WpfControls.UserControls;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Localization;
using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.Messages;
using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.ViewModel;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset.Ranking;
using LorroTia.SelneRel.TaxCalculation.Calculations.Common;
using LorroTia.SelneRel.TaxCalculation.Calculations.IncomeAsset;
using LorroTia.SelneRel.Modules.IncomeAsset.View.Properties;
using LorroTia.SelneRel.Modules.IncomeAsset.View.RankingList.Logic;
using SelneRel.Modules.Utilities.Calculation;

namespace LorroTia.SelneRel.Modules.IncomeAsset.View.RankingList.ViewModels
{
    public class IARankingParamDetailViewModel : RankingParamDetailViewModelBase
    {
        /// <summary>
        /// Every property reads through parameter.Variant on each access, so replacing the variant
        /// through IncomeVariant is seen at once.
        /// </summary>
        private readonly IARankingParameter parameter;
        private readonly RankingLogic logic;
        /// <summary>
        /// The tax payer whose Domiciles contain parameter.DomicileId. The denomination and
        /// children properties dereference it, so it must be non-null whenever they are read or
        /// written.
        /// </summary>
        private IncomeTaxPayer incomeTaxPayer;

        /// <summary>
        /// Filled once in Initialize. The public getters wrap this list in a new Collection on each
        /// read rather than copying it.
        /// </summary>
        private readonly List<EnumLocalized<PartnershipType>> partnershipTypeLocalizedCollection =
            new List<EnumLocalized<PartnershipType>>();

        private readonly List<EnumLocalized<TariffType>> tariffTypeLocalizedCollection =
            new List<EnumLocalized<TariffType>>();

        private readonly List<EnumLocalized<DenominationType>> denominationTypeLocalizedCollection =
            new List<EnumLocalized<DenominationType>>();

        /// <summary>
        /// logic and parameter must be assigned before GetTaxPayer, because GetTaxPayer reads
        /// parameter.Variant.
        /// </summary>
        internal IARankingParamDetailViewModel(IARankingParameter ranRankParameter, Messenger messenger, RankingLogic logic)
            : base(messenger)
        {
            this.logic = logic;
            this.parameter = ranRankParameter;
            this.incomeTaxPayer = this.GetTaxPayer();

            Messenger.Register<DomicileChangedMessage>(this, OnMessage);

            this.Initialize();
        }

        /// <summary>
        /// Calculates the current variant first, outside the delayed scope, then applies the
        /// results inside one RecalculateDelayed scope. The setters called here open their own
        /// nested scopes.
        /// </summary>
        private void OnMessage(DomicileChangedMessage message)
        {
            IncomeVariantResult incomeVariantResult = IACalculator.Calculate(IncomeVariant);

            using (logic.RecalculateDelayed())
            {
                this.SelectedPartnershipType = incomeVariantResult.Partnership;

                // Resolved again before the lookup, because the new domicile may belong to the
                // other tax payer. The setters below then write into that payer. Single throws if
                // the result holds no entry, or more than one entry, with this payer's Id.
                this.incomeTaxPayer = this.GetTaxPayer();
                var result = incomeVariantResult.TaxPayerResults.Single(a => a.TaxPayerId == this.incomeTaxPayer.Id);

                this.ChildrenCount = result.ChildrenCount;
                this.SelectedDenominationType = result.DenominationLeading;
                this.SelectedDenominationTypePartner = result.DenominationSecond;
            }
        }

        private void Initialize()
        {
            PartnershipTypeLocalizer partnershipTypeLocalizer = new PartnershipTypeLocalizer();
            TariffTypeLocalizer tariffTypeLocalizer = new TariffTypeLocalizer();
            DenominationTypeLocalizer denominationTypeLocalizer = new DenominationTypeLocalizer();

            this.partnershipTypeLocalizedCollection.AddRange(partnershipTypeLocalizer.GetLocalizedEnumList());
            this.tariffTypeLocalizedCollection.AddRange(tariffTypeLocalizer.GetLocalizedEnumList());
            this.denominationTypeLocalizedCollection.AddRange(denominationTypeLocalizer.GetLocalizedEnumList());

            // Materialized once here. A change of the fiscal years after construction is not
            // reflected.
            AvailableYears = DomicileLogic.Instance.GetFiscalYearsIndividuals().ToList();
        }

        /// <summary>
        /// Example with DomicileId 7: found in the leading payer returns the leading payer. Found
        /// only in the second payer returns the second payer. Found nowhere while a second payer
        /// exists returns null. Found nowhere with no second payer returns the leading payer.
        /// </summary>
        private IncomeTaxPayer GetTaxPayer()
        {
            IncomeTaxPayer retval = null;
            IncomeDomicile domicile = this.parameter.Variant.TaxPayerLeading.Domiciles.FirstOrDefault(d => d.Id == this.parameter.DomicileId);

            if (null == domicile && this.parameter.Variant.TaxPayerSecond != null)
            {
                domicile = this.parameter.Variant.TaxPayerSecond.Domiciles.FirstOrDefault(d => d.Id == this.parameter.DomicileId);
                if (null != domicile)
                {
                    retval = this.parameter.Variant.TaxPayerSecond;
                }
            }
            else
            {
                retval = this.parameter.Variant.TaxPayerLeading;
            }

            return retval;
        }

        public ICollection<int> AvailableYears { get; set; }

        public int SelectedTaxYear
        {
            get
            {
                return this.parameter.Variant.Year;
            }
            set
            {
                // The progress indicator and the delayed-recalculation scope both close after the
                // municipalities and the year have been updated.
                using (ProgressIndicator.ShowProgressIndicator(null))
                {
                    using (logic.RecalculateDelayed())
                    {
                        // Must be read before Variant.Year is overwritten. Otherwise the old year
                        // and the target year would be equal when the municipalities are mapped.
                        int oldYear = this.SelectedTaxYear;

                        // calculate target municipality if necessary
                        this.CalculateTargetMunicipalityForAllTaxPayers(oldYear, value);

                        //yield update
                        this.parameter.Variant.Year = value;

                        RaisePropertyChanged(() => this.SelectedTaxYear);
                    }
                }
            }
        }

        /// <summary>
        /// False when no partnership type is chosen. Otherwise it is true only when CommonHelper
        /// reports no active second person for that type.
        /// </summary>
        public bool HasNoSecond
        {
            get
            {
                if (this.SelectedPartnershipType.HasValue)
                    return !CommonHelper.IsSecondPersonActive(this.SelectedPartnershipType.Value);
                return false;
            }
        }

        public Collection<EnumLocalized<PartnershipType>> PartnershipTypeLocalizedCollection
        {
            get { return new Collection<EnumLocalized<PartnershipType>>(this.partnershipTypeLocalizedCollection); }
        }

        public Collection<EnumLocalized<DenominationType>> DenominationTypeLocalizedCollection
        {
            get { return new Collection<EnumLocalized<DenominationType>>(this.denominationTypeLocalizedCollection); }
        }

        /// <summary>
        /// The setter also raises HasNoSecond, because that value is derived from the partnership.
        /// </summary>
        public PartnershipType? SelectedPartnershipType
        {
            get { return this.IncomeVariant.Partnership; }
            set
            {
                using (logic.RecalculateDelayed())
                {
                    this.IncomeVariant.Partnership = value;

                    RaisePropertyChanged(() => HasNoSecond);
                    RaisePropertyChanged(() => SelectedPartnershipType);
                }
            }
        }

        /// <summary>
        /// The denomination and children properties use incomeTaxPayer, which is resolved at
        /// construction and resolved again on every domicile change.
        /// </summary>
        public DenominationType? SelectedDenominationType
        {
            get { return this.incomeTaxPayer.DenominationLeading; }
            set
            {
                using (logic.RecalculateDelayed())
                {
                    this.incomeTaxPayer.DenominationLeading = value;
                    RaisePropertyChanged(() => SelectedDenominationType);
                }
            }
        }

        public DenominationType? SelectedDenominationTypePartner
        {
            get { return this.incomeTaxPayer.DenominationSecond; }
            set
            {
                using (logic.RecalculateDelayed())
                {
                    this.incomeTaxPayer.DenominationSecond = value;
                    RaisePropertyChanged(() => SelectedDenominationTypePartner);
                }
            }
        }

        /// <summary>
        /// A stored null reads as 0. The setter always stores the given int, so after any write the
        /// value is no longer null.
        /// </summary>
        public int ChildrenCount
        {
            get { return this.incomeTaxPayer.ChildrenCount ?? 0; }
            set
            {
                using (logic.RecalculateDelayed())
                {
                    this.incomeTaxPayer.ChildrenCount = value;
                    RaisePropertyChanged(() => ChildrenCount);
                }
            }
        }

        /// <summary>
        /// Replacing the variant does not resolve incomeTaxPayer again.
        /// </summary>
        public IncomeVariant IncomeVariant
        {
            get { return this.parameter.Variant; }
            set
            {
                using (logic.RecalculateDelayed())
                {
                    parameter.Variant = value;
                    RaisePropertyChanged(() => IncomeVariant);
                }
            }
        }

        /// <summary>
        /// The leading payer is handled before the second one, and a missing payer is skipped.
        /// </summary>
        private void CalculateTargetMunicipalityForAllTaxPayers(int oldYear, int targetYear)
        {
            if (null != this.parameter.Variant.TaxPayerLeading)
            {
                this.CalculateTargetMunicipality(oldYear, targetYear, this.parameter.Variant.TaxPayerLeading);
                
            }

            if (null != parameter.Variant.TaxPayerSecond)
            {

                this.CalculateTargetMunicipality(oldYear, targetYear, this.parameter.Variant.TaxPayerSecond);
            }
        }

        /// <summary>
        /// For each domicile, CommonLogic maps the current municipality from oldYear to targetYear
        /// within the same canton. Only a changed name is written back. Example: if the name is the
        /// same for both years, nothing is written.
        /// </summary>
        private void CalculateTargetMunicipality(
            int oldYear, int targetYear, IncomeTaxPayer taxPayer)
        {
            foreach (var incomeDomicile in taxPayer.Domiciles)
            {
                // The exception leaves Variant.Year at the old value. Domiciles processed before
                // it keep their new municipality.
                if (null == incomeDomicile)
                {
                    throw new InvalidOperationException("domicile not found");
                
                }
                
                string currentMunicipality = incomeDomicile.DomicileData.Municipality;
                string targetMunicipality = CommonLogic.GetTargetMunicipality(
                    oldYear,
                    incomeDomicile.DomicileData.Canton,
                    currentMunicipality,
                    targetYear);
            
                // The static object.Equals compares the strings by value and also accepts null on
                // either side.
                if (!Equals(currentMunicipality, targetMunicipality))
                {
                    // The write goes back through the variant by Id. Single throws if two
                    // domiciles of that payer share the Id.
                    if (
                        null
                        != this.parameter.Variant.TaxPayerLeading.Domiciles.FirstOrDefault(
                            d => d.Id == incomeDomicile.Id))
                    {
                        this.parameter.Variant.TaxPayerLeading.Domiciles
                            .Single(d => d.Id == incomeDomicile.Id)
                            .DomicileData.Municipality = targetMunicipality;
                        
                    }
                    else
                    {
                        this.parameter.Variant.TaxPayerSecond.Domiciles
                            .Single(d => d.Id == incomeDomicile.Id)
                            .DomicileData.Municipality = targetMunicipality;
                    }
                }

            }
        }
    }
}
