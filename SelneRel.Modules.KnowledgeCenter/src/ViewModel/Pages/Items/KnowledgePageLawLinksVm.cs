/*
 * Backs a law-links page, either for the parent's selected canton or, when flagged federal, for a
 * single national context. It queries KnowledgeService for law links matching an AreaType, a
 * TaxKindType flag set and the ordered languages. The flag set is built from five switches; each
 * switch setter updates taxKinds, refreshes and then notifies the view. Whether the switches are
 * seeded from incoming filters and shown as filter criteria depends on the addFilters constructor
 * argument.
 */
namespace SelneRel.Modules.KnowledgeCenter.ViewModel.Pages.Items
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Enums;
    using Five.Services.Knowledge.Core.Model;
    using Five.Services.Knowledge.Core.Model.V1.Enums;
    using LorroTia.SelneRel.Modules.TaxCalculators.Knowledge;
    using Pages.Items.Details;
    using Pages.Filter;
    using Properties;
    using Service;

    public class KnowledgePageLawLinksVm : KnowledgePageCategorizedLinksVm<LawLinkVm>
    {
        /// <summary>
        /// Built only by the switch setters. When addFilters is false it stays at the enum's
        /// default for the page's lifetime.
        /// </summary>
        private TaxKindType taxKinds;
        /// <summary>
        /// Read in Initialize. When it is false, neither the calculator filter nor any switch
        /// criteria are applied.
        /// </summary>
        private readonly bool addFilters;
        private readonly ICollection<KnowledgeFilterValueBase> filters;
        private bool _incomeAsset;
        private bool _providenceCapital;
        private bool _realEstate;
        private bool _inheritanceGift;
        private bool _profitCapital;

        /// <summary>
        /// The fields are assigned before Initialize is called because Initialize reads addFilters
        /// and filters.
        /// </summary>
        public KnowledgePageLawLinksVm(
            KnowledgeViewModel parent,
            AreaType areaType,
            bool addFilters,
            ICollection<KnowledgeFilterValueBase> filters,
            bool isFederal = false)
            : base(parent)
        {
            this.IsFederal = isFederal;
            this.AreaType = areaType;
            this.addFilters = addFilters;
            this.filters = filters;
            this.Initialize();
        }

        public override string Title => Resources.KnowledgeNavigationItemTitleLawLinks;

        public override string Description => Resources.KnowledgeNavigationItemDescriptionLawLinks;

        public override string FilterPlaceHolderText => Resources.PlaceHolderFilterLawLinks;

        public AreaType AreaType { get; }

        public bool IsFederal { get; }

        public bool IncomeAsset
        {
            get => this._incomeAsset;
            // Unlike the instructions page, this setter refreshes before raising PropertyChanged.
            // The other four switches follow the same order with their own flag.
            set
            {
                this._incomeAsset = value;
                this.taxKinds = this.taxKinds.SetFlagValue(TaxKindType.IncomeAsset, value);
                this.Refresh();
                this.RaisePropertyChanged(nameof(this.IncomeAsset));
            }
        }

        public bool ProvidenceCapital
        {
            get => this._providenceCapital;
            set
            {
                this._providenceCapital = value;
                this.taxKinds = this.taxKinds.SetFlagValue(TaxKindType.ProvidenceCapital, value);
                this.Refresh();
                this.RaisePropertyChanged(nameof(this.ProvidenceCapital));
            }
        }

        public bool RealEstate
        {
            get => this._realEstate;
            set
            {
                this._realEstate = value;
                this.taxKinds = this.taxKinds.SetFlagValue(TaxKindType.RealEstate, value);
                this.Refresh();
                this.RaisePropertyChanged(nameof(this.RealEstate));
            }
        }

        public bool InheritanceGift
        {
            get => this._inheritanceGift;
            set
            {
                this._inheritanceGift = value;
                this.taxKinds = this.taxKinds.SetFlagValue(TaxKindType.InheritanceGift, value);
                this.Refresh();
                this.RaisePropertyChanged(nameof(this.InheritanceGift));
            }
        }

        public bool ProfitCapital
        {
            get => this._profitCapital;
            set
            {
                this._profitCapital = value;
                this.taxKinds = this.taxKinds.SetFlagValue(TaxKindType.ProfitCapital, value);
                this.Refresh();
                this.RaisePropertyChanged(nameof(this.ProfitCapital));
            }
        }

        /// <summary>
        /// Builds one request per load from IsFederal, the current taxKinds, AreaType and the
        /// parent's language order, and wraps each returned item as a LawLinkVm.
        /// </summary>
        protected override async Task<IList<LawLinkVm>> LoadLinksAsync()
        {
            var items = new List<LawLinkVm>();
            // A federal page uses the national short name as its key. A cantonal page uses the
            // selected canton's string form.
            var contextKey = this.IsFederal ? Resources.SwitzerlandShortName : this.Parent.SelectedCanton.ToString();
            var orderedLanguages = this.Parent.LanguageVms.GetOrderedLanguages();
            var responseItems = await KnowledgeService.Instance.GetLawLinksAsync(
                contextKey,
                this.taxKinds,
                AreaType,
                orderedLanguages);
            items.AddItemsAsLawLinkVms(responseItems);

            return items;
        }

        /// <summary>
        /// Runs the base initialization first and only then adds this page's own switches.
        /// </summary>
        protected sealed override void Initialize()
        {
            base.Initialize();
            if (this.addFilters)
            {
                // A null filters collection, or no Calculator entry, leaves every switch off.
                // SingleOrDefault throws if more than one Calculator filter is present.
                if (this.filters?.SingleOrDefault(f => f.Key == KnowledgeFilterType.Calculator) is KnowledgeEnumFilterValue taxCalculatorFilter)
                {
                    // Setting through the properties updates taxKinds and calls Refresh once per
                    // switch.
                    this.IncomeAsset = taxCalculatorFilter.Value.HasFlag(TaxCalculatorType.IncomeAsset);
                    this.ProfitCapital = taxCalculatorFilter.Value.HasFlag(TaxCalculatorType.ProfitCapital);
                    this.InheritanceGift = taxCalculatorFilter.Value.HasFlag(TaxCalculatorType.InheritanceGift);
                    this.RealEstate = taxCalculatorFilter.Value.HasFlag(TaxCalculatorType.Realestate);
                    this.ProvidenceCapital = taxCalculatorFilter.Value.HasFlag(TaxCalculatorType.ProvidenceCapital);
                }

                // The criteria route through the properties, so toggling one in the UI rebuilds
                // taxKinds and refreshes the links. No year criterion exists here, because law
                // links are not requested by year.
                this.Filters.Add(new BooleanFilterCriteriaVm(Resources.KnowledgePageFilterTitleIncomeAssets, () => this.IncomeAsset, value => { this.IncomeAsset = value;}));
                this.Filters.Add(new BooleanFilterCriteriaVm(Resources.KnowledgePageFilterTitleProvidenceCapital, () => this.ProvidenceCapital, value => { this.ProvidenceCapital = value;}));
                this.Filters.Add(new BooleanFilterCriteriaVm(Resources.KnowledgePageFilterTitleRealestateGain, () => this.RealEstate, value => { this.RealEstate = value;}));
                this.Filters.Add(new BooleanFilterCriteriaVm(Resources.KnowledgePageFilterTitleInheritanceGift, () => this.InheritanceGift, value => { this.InheritanceGift = value; }));
                this.Filters.Add(new BooleanFilterCriteriaVm(Resources.KnowledgePageFilterTitleProfitCapital, () => this.ProfitCapital, value => { this.ProfitCapital = value;}));
            }
        }
    }
}
