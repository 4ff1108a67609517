using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using DevExpress.Mvvm;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Localization;
using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.Messages;
using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.ViewModel;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProvidenceCapital.Ranking;
using LorroTia.SelneRel.TaxCalculation.Calculations.ProvidenceCapital;
using LorroTia.EvriVia.WpfControls.UserControls;
using SelneRel.Modules.Utilities.Calculation;

namespace LorroTia.SelneRel.Modules.ProvidenceCapital.View.Ranking
{
    /// <summary>
    /// Viewmodel for rank parameter detail.
    /// </summary>
    public class ProvidenceCapitalParamDetailViewModel : RankingParamDetailViewModelBase
    {
        #region Private fields

        /// <summary>
        /// rank parameter
        /// </summary>
        private readonly ProvidenceCapitalRankingParameter parameter;

        /// <summary>
        /// The buisiness logic
        /// </summary>
        private readonly RankingLogic logic;

        /// <summary>
        /// taxpayer
        /// </summary>
        private ProvidenceCapitalTaxPayer taxPayer;

        /// <summary>
        /// partnershipType
        /// </summary>
        private readonly List<EnumLocalized<PartnershipType>> partnershipTypeLocalizedCollection = new List<EnumLocalized<PartnershipType>>();

        /// <summary>
        /// denominationtype
        /// </summary>
        private readonly List<EnumLocalized<DenominationType>> denominationTypeLocalizedCollection = new List<EnumLocalized<DenominationType>>();

        #endregion

        #region Konstruktoren

        /// <summary>
        /// Initializes a new instance of the <see cref="ProvidenceCapitalParamDetailViewModel"/> class.
        /// </summary>
        /// <param name="ranRankParameter">The ran rank parameter.</param>
        /// <param name="messenger">The messanger.</param>
        /// <param name="logic">buisiness logic</param>
        internal ProvidenceCapitalParamDetailViewModel(ProvidenceCapitalRankingParameter ranRankParameter, Messenger messenger, RankingLogic logic)
            : base(messenger)
        {
            // The fields must be set before registering, since a message handled later reads both
            // parameter and logic.
            this.logic = logic;
            this.parameter = ranRankParameter;
            // Every DomicileChangedMessage on the shared messenger triggers OnMessage; the message
            // contents are not read, only the current parameter.
            this.Messenger.Register<DomicileChangedMessage>(this, this.OnMessage);
            // Fills the localized lists and years only; taxPayer stays null until the first
            // DomicileChangedMessage, so getters reading it throw before then.
            Initialize();
        }

        /// <summary>
        /// Handles the <see cref="DomicileChangedMessage"/> event.
        /// </summary>
        /// <param name="message">The message.</param>
        private void OnMessage(DomicileChangedMessage message)
        {
            // Calculates the whole variant once and copies the calculated partnership, children
            // count and denominations back through the setters, so each of them starts a delayed
            // recalculation.
            var result = ProvidenceCapitalCalculator.Calculate(Variant);
            SelectedPartnershipType = result.Partnership;
            // Resolved after the partnership is set and before the results are searched, because
            // the lookups below need its Id; null here if neither taxpayer owns the domicile,
            // which makes the next line throw.
            taxPayer = GetTaxPayer();
            // Single throws unless exactly one result matches the taxpayer, and likewise one
            // domicile result below.
            var taxPayerres = result.TaxPayerResults.Single(a => a.TaxPayerId == taxPayer.Id);
            var domicileResult = taxPayerres.CapitalDomicileResults.Single(b => b.DomicileId == parameter.DomicileId);
            this.ChildrenCount = domicileResult.ChildrenCount;
            this.SelectedDenominationType = taxPayerres.DenominationLeading;
            this.SelectedDenominationTypePartner = taxPayerres.DenominationSecond;
            // IsTaxAtSource has no setter, so the view is told explicitly that it may now differ
            // for the new domicile.
            RaisePropertyChanged(() => IsTaxAtSource);
        }

        /// <summary>
        /// Initializes the specified .
        /// </summary>
        private void Initialize()
        {
            PartnershipTypeLocalizer typeLocalizer = new PartnershipTypeLocalizer();
            partnershipTypeLocalizedCollection.AddRange(typeLocalizer.GetLocalizedEnumList());

            var denomLocalizer = new DenominationTypeLocalizer();
            denominationTypeLocalizedCollection.AddRange(denomLocalizer.GetLocalizedEnumList());
            // Materialized once; later changes to the fiscal year source are not seen.
            this.AvailableYears = DomicileLogic.Instance.GetFiscalYearsIndividuals().ToList();
        }

        /// <summary>
        /// Gets the tax payer.
        /// </summary>
        /// <returns></returns>
        private ProvidenceCapitalTaxPayer GetTaxPayer()
        {
            // The leading taxpayer wins when both own a domicile with this Id; null when neither
            // does.
            ProvidenceCapitalTaxPayer payer = null;
            if (parameter.Variant.TaxPayerLeading.Domiciles.FirstOrDefault(d => d.Id == parameter.DomicileId) != null)
            {
                payer = parameter.Variant.TaxPayerLeading;
            }
            else if (parameter.Variant.TaxPayerSecond.Domiciles.FirstOrDefault(d => d.Id == parameter.DomicileId) != null)
            {
                payer = parameter.Variant.TaxPayerSecond;
            }
            return payer;
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Gets the available years.
        /// </summary>
        /// <value>
        /// The available years.
        /// </value>
        public ICollection<int> AvailableYears { get; set; }

        /// <summary>
        /// Gets or sets the selected tax year.
        /// </summary>
        /// <value>
        /// The selected tax year.
        /// </value>
        public new int SelectedTaxYear
        {
            get
            {
                // First throws if the current taxpayer has no domicile with the parameter's
                // DomicileId.
                return this.taxPayer.Domiciles.First(a => a.Id == this.parameter.DomicileId).Year;
            }
            set
            {
                // The progress indicator wraps the delayed recalculation so it stays visible until
                // the recalculation scope is disposed.
                using (ProgressIndicator.ShowProgressIndicator())            
                {
                    using (this.logic.RecalculateDelayed())
                    {
                        // Changes the year on the domicile of the shared variant in place, so the
                        // next recalculation uses it.
                        this.taxPayer.Domiciles.First(a => a.Id == this.parameter.DomicileId).Year = value;
                        this.RaisePropertyChanged(() => this.SelectedTaxYear);
                    }
                }
            }
        }


        /// <summary>
        /// Represents the no second declarant condition.
        /// </summary>
        /// <value>
        /// <c>true</c> if no second declarant exists for the selected domicile; otherwise, <c>false</c>.
        /// </value>
        public bool HasNoSecond => this.SelectedPartnershipType == PartnershipType.Single;

        /// <summary>
        /// Represents the condition whether the selected domicile is tax at the source.
        /// </summary>
        /// <value>
        /// <c>true</c> if the domicile is tax at source, otherwise <c>false</c>.
        /// </value>
        public bool IsTaxAtSource => this.taxPayer.Domiciles.First(domicile => domicile.Id == this.parameter.DomicileId).TaxAtSource;

        /// <summary>
        /// Gets the <see cref="PartnershipType"/> localized collection.
        /// </summary>
        public Collection<EnumLocalized<PartnershipType>> PartnershipTypeLocalizedCollection
        {
            get
            {
                // A new wrapper on each get; the wrapper shares the underlying list, so Add or
                // Remove through it change the list held here.
                return new Collection<EnumLocalized<PartnershipType>>(this.partnershipTypeLocalizedCollection);
            }
        }

        /// <summary>
        /// Gets the <see cref="DenominationType"/> localized collection.
        /// </summary>
        public Collection<EnumLocalized<DenominationType>> DenominationTypeLocalizedCollection
        {
            get
            {
                return new Collection<EnumLocalized<DenominationType>>(this.denominationTypeLocalizedCollection);
            }
        }
        /// <summary>
        /// Hides the base property; bindings through the base type do not reach this one.
        /// </summary>
        public new PartnershipType? SelectedPartnershipType
        {
            get
            {
                return this.Variant.Partnership;
            }
            set
            {
                using (this.logic.RecalculateDelayed())
                {
                    this.Variant.Partnership = value;
                    // HasNoSecond is derived from this value, so it is raised too; both are raised
                    // inside the delay scope, before the recalculation runs.
                    this.RaisePropertyChanged(() => this.HasNoSecond);
                    this.RaisePropertyChanged(() => this.SelectedPartnershipType);
                }
            }
        }

        /// <summary>
        /// Gets or sets the type of the selected denomination.
        /// </summary>
        public DenominationType? SelectedDenominationType
        {
            get
            {
                return this.taxPayer.DenominationLeading;
            }

            set
            {
                // Changes made inside RecalculateDelayed scopes are grouped; setting several
                // values in OnMessage is meant to run in these scopes.
                using (this.logic.RecalculateDelayed())
                {
                    this.taxPayer.DenominationLeading = value;
                    this.RaisePropertyChanged(() => this.SelectedDenominationType);
                }
            }
        }

        /// <summary>
        /// Gets or sets the type of the selected denomination.
        /// </summary>
        public DenominationType? SelectedDenominationTypePartner
        {
            get
            {
                return this.taxPayer.DenominationSecond;
            }

            set
            {
                using (this.logic.RecalculateDelayed())
                {
                    this.taxPayer.DenominationSecond = value;
                    this.RaisePropertyChanged(() => this.SelectedDenominationTypePartner);
                }
            }
        }


        /// <summary>
        /// Represents the child count.
        /// </summary>
        public int? ChildrenCount
        {
            get
            {
                // Uses Single, unlike the year getter's First, so a duplicate domicile Id throws
                // here.
                return this.taxPayer.Domiciles.Single(a => a.Id == this.parameter.DomicileId).ChildrenCount;
            }

            set
            {
                using (this.logic.RecalculateDelayed())
                {
                    this.taxPayer.Domiciles.Single(a => a.Id == this.parameter.DomicileId).ChildrenCount = value;
                    this.RaisePropertyChanged(() => this.ChildrenCount);
                }
            }
        }

        /// <summary>
        /// Gets the variant.
        /// </summary>
        /// <value>
        /// The variant.
        /// </value>
        public new ProvidenceCapitalVariant Variant
        {
            get
            {
                return this.parameter.Variant;
            }
            set
            {
                using (this.logic.RecalculateDelayed())
                {
                    // Replaces the whole variant; taxPayer is not refreshed here and keeps
                    // pointing at a taxpayer of the old variant until the next domicile message.
                    this.parameter.Variant = value;
                    this.RaisePropertyChanged(() => this.Variant);
                }
            }
        }

        #endregion
    }
}
