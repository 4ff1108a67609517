/*
 * Backs the instructions page: it keeps a tax year and five tax-kind switches, merges the switches
 * into one TaxKindType value, and asks KnowledgeService for instruction document links for the
 * parent's selected canton, that value, the ordered languages and the year. The constructor seeds
 * the year and switches from incoming filters. It then registers filter criteria whose getters and
 * setters go through the public properties. Any change made from a filter therefore updates
 * taxKinds, notifies the view and calls the base Refresh.
 */
namespace SelneRel.Modules.KnowledgeCenter.ViewModel.Pages.Items
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Enums;
    using Five.Services.Knowledge.Core.Model;
    using Five.Services.Knowledge.Core.Model.V1;
    using Five.Services.Knowledge.Core.Model.V1.Enums;
    using LorroTia.SelneRel.Modules.TaxCalculators.Knowledge;
    using LorroTia.SelneRel.TaxCalculation.Calculations.Common;
    using Pages.Items.Details;
    using Pages.Filter;
    using Properties;
    using Service;

    public class KnowledgePageInstructionsVm : KnowledgePageLinksVm<DocumentLinkVm>
    {
        /// <summary>
        /// Assigned directly in Initialize, so seeding it causes no Refresh; later changes pass
        /// through the Year property.
        /// </summary>
        private int year;
        /// <summary>
        /// Holds the switches as combined flags. It changes only through SetFlagValue in the switch
        /// setters, so it starts at the enum's default value.
        /// </summary>
        private TaxKindType taxKinds;
        private bool incomeAsset;
        private bool providenceCapital;
        private bool realestate;
        private bool inheritanceGift;
        private bool profitCapital;

        public KnowledgePageInstructionsVm(KnowledgeViewModel parent, ICollection<KnowledgeFilterValueBase> filters)
            : base(parent)
        {
            this.Initialize(filters);
        }

        public override string Title => Resources.KnowledgeNavigationItemTitleInstructions;

        public override string Description => Resources.KnowledgeNavigationItemDescriptionInstructions;

        public override string FilterPlaceHolderText => Resources.PlaceHolderFilterInstructionsCanton;

        public bool IncomeAsset
        {
            get
            {
                return this.incomeAsset;
            }

            // Stores the switch, notifies the view, folds the value into the IncomeAsset flag of
            // taxKinds, then refreshes. The other four switch setters follow the same order with
            // their own flag.
            set
            {
                this.incomeAsset = value;
                this.RaisePropertyChanged(nameof(this.IncomeAsset));
                this.taxKinds = this.taxKinds.SetFlagValue(TaxKindType.IncomeAsset, value);
                this.Refresh();
            }
        }

        public bool ProvidenceCapital
        {
            get
            {
                return this.providenceCapital;
            }

            set
            {
                this.providenceCapital = value;
                this.RaisePropertyChanged(nameof(this.ProvidenceCapital));
                this.taxKinds = this.taxKinds.SetFlagValue(TaxKindType.ProvidenceCapital, value);
                this.Refresh();
            }
        }

        public bool Realestate
        {
            get
            {
                return this.realestate;
            }

            set
            {
                this.realestate = value;
                this.RaisePropertyChanged(nameof(this.Realestate));
                this.taxKinds = this.taxKinds.SetFlagValue(TaxKindType.RealEstate, value);
                this.Refresh();
            }
        }

        public bool InheritanceGift
        {
            get
            {
                return this.inheritanceGift;
            }

            set
            {
                this.inheritanceGift = value;
                this.RaisePropertyChanged(nameof(this.InheritanceGift));
                this.taxKinds = this.taxKinds.SetFlagValue(TaxKindType.InheritanceGift, value);
                this.Refresh();
            }
        }

        public bool ProfitCapital
        {
            get
            {
                return this.profitCapital;
            }

            set
            {
                this.profitCapital = value;
                this.RaisePropertyChanged(nameof(this.ProfitCapital));
                this.taxKinds = this.taxKinds.SetFlagValue(TaxKindType.ProfitCapital, value);
                this.Refresh();
            }
        }

        public int Year
        {
            get
            {
                return this.year;
            }

            // Touches no flag set; the year is read only by LoadLinksAsync when the request is
            // built.
            set
            {
                this.year = value;
                this.RaisePropertyChanged(nameof(this.Year));
                this.Refresh();
            }
        }

        /// <summary>
        /// Builds one request from the current state (selected canton, Instructions type, taxKinds,
        /// Year) and wraps every returned item as a DocumentLinkVm.
        /// </summary>
        protected override async Task<IList<DocumentLinkVm>> LoadLinksAsync()
        {
            // Languages come from the parent in its own order and are passed unchanged to the
            // service.
            var orderedLanguages = this.Parent.LanguageVms.GetOrderedLanguages();
            var responseItems =
                await KnowledgeService.Instance.GetDocumentLinksAsync(
                    this.Parent.SelectedCanton,
                    false,
                    DocumentType.Instructions,
                    this.taxKinds,
                    orderedLanguages,
                    this.Year);

            var result = new List<DocumentLinkVm>();
            result.AddItemsAsDocumentLinkVms(responseItems);
            return result;
        }

        /// <summary>
        /// Must run before any filter criteria exist, because it adds them to Filters itself.
        /// </summary>
        private void Initialize(ICollection<KnowledgeFilterValueBase> filters)
        {
            // The default tax year is one year before the current clock year. For example, a clock
            // year of N yields N-1.
            var dateTime = DateTime.Now;
            dateTime = dateTime.AddYears(-1);
            var taxYear = dateTime.Year;

            // A null filters collection skips this step. SingleOrDefault throws if two Year
            // filters are present.
            if (filters?.SingleOrDefault(f => f.Key == KnowledgeFilterType.Year) is KnowledgeIntegerFilterValue yearFilter)
            {
                // A Year filter whose Value is null keeps the default year.
                taxYear = yearFilter.Value ?? taxYear;
            }

            this.year = taxYear;
            // Each HasFlag test maps one calculator type to one switch. The switches are set
            // through their properties, so taxKinds is built up and Refresh runs once per switch.
            if (filters?.SingleOrDefault(f => f.Key == KnowledgeFilterType.Calculator) is KnowledgeEnumFilterValue taxCalculatorFilter)
            {
                this.IncomeAsset = taxCalculatorFilter.Value.HasFlag(TaxCalculatorType.IncomeAsset);
                this.ProfitCapital = taxCalculatorFilter.Value.HasFlag(TaxCalculatorType.ProfitCapital);
                this.InheritanceGift = taxCalculatorFilter.Value.HasFlag(TaxCalculatorType.InheritanceGift);
                this.Realestate = taxCalculatorFilter.Value.HasFlag(TaxCalculatorType.Realestate);
                this.ProvidenceCapital = taxCalculatorFilter.Value.HasFlag(TaxCalculatorType.ProvidenceCapital);
            }

            // Offers only fiscal years up to the next calendar year, newest first. For a clock
            // year N, a year N+2 from the list is dropped.
            var fiscalYearsLegalBodies = CommonLogic.GetFiscalYearsLegalBodies().Where(x => x <= DateTime.Today.Year + 1).OrderByDescending(x => x).ToList();
            // Each criterion reads and writes through the properties, so a selection in the filter
            // UI triggers the same notify-and-refresh path.
            this.Filters.Add(new IntegerSelectionFilterCriteriaVm(Resources.KnowledgePageFilterTaxYear, () => this.Year, value => { this.Year = value; }, fiscalYearsLegalBodies));
            this.Filters.Add(new BooleanFilterCriteriaVm(Resources.KnowledgePageFilterTitleIncomeAssets, () => this.IncomeAsset, value => { this.IncomeAsset = value;}));
            this.Filters.Add(new BooleanFilterCriteriaVm(Resources.KnowledgePageFilterTitleProvidenceCapital, () => this.ProvidenceCapital, value => { this.ProvidenceCapital = value;}));
            this.Filters.Add(new BooleanFilterCriteriaVm(Resources.KnowledgePageFilterTitleRealestateGain, () => this.Realestate, value => { this.Realestate = value;}));
            this.Filters.Add(new BooleanFilterCriteriaVm(Resources.KnowledgePageFilterTitleInheritanceGift, () => this.InheritanceGift, value => { this.InheritanceGift = value; }));
            this.Filters.Add(new BooleanFilterCriteriaVm(Resources.KnowledgePageFilterTitleProfitCapital, () => this.ProfitCapital, value => { this.ProfitCapital = value;}));
        }
    }
}
