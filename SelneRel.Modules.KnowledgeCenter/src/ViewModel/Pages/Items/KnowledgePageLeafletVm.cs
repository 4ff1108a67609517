/*
 * Keeps five boolean tax-kind switches for the leaflet page and mirrors them into one combined
 * TaxKindType value that filters the leaflet document query. Each property setter stores its
 * field, raises the change notification, updates its own flag in taxKinds and then calls Refresh,
 * so every toggle reloads the list through LoadLinksAsync. The constructor first seeds the
 * switches from an incoming Calculator filter, if there is one. It then registers one
 * BooleanFilterCriteriaVm per switch, whose getter and setter go through the same properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Five.Services.Knowledge.Core.Model.V1.Document;
using Five.Services.Knowledge.Core.Model.V1.Enums;
using LorroTia.SelneRel.Modules.TaxCalculators.Knowledge;
using SelneRel.Modules.KnowledgeCenter.Enums;
using SelneRel.Modules.KnowledgeCenter.Properties;
using SelneRel.Modules.KnowledgeCenter.ViewModel.Pages.Filter;
using SelneRel.Modules.KnowledgeCenter.ViewModel.Pages.Items.Details;

namespace SelneRel.Modules.KnowledgeCenter.ViewModel.Pages.Items
{
    /// <summary>
    /// The page of leaflets.
    /// </summary>
    public class KnowledgePageLeafletVm : KnowledgePageLinksVm<DocumentLinkVm>
    {
        /// <summary>
        /// Combined flag set passed to the document query; it starts at default(TaxKindType) and is
        /// changed only by the five setters below.
        /// </summary>
        private TaxKindType taxKinds;
        /// <summary>
        /// Backing fields for the switches; each one tracks a single flag in taxKinds.
        /// </summary>
        private bool incomeAssets;
        private bool providenceCapital;
        private bool realEstate;
        private bool inheritanceGift;
        private bool profitCapital;

        /// <summary>
        /// Initializes a new instance of the <see cref="KnowledgePageLeafletVm"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="filters">The filters.</param>
        public KnowledgePageLeafletVm(KnowledgeViewModel parent, ICollection<KnowledgeFilterValueBase> filters)
            : base(parent)
        {
            // Runs after the base constructor, so Parent and Filters are already available here.
            this.Initialize(filters);
        }

        /// <summary>
        /// Gets the title.
        /// </summary>
        /// <returns>The title.</returns>
        public override string Title => Resources.KnowledgeNavigationItemTitleLeaflets;

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <returns>The description.</returns>
        public override string Description => Resources.KnowledgeNavigationItemDescriptionLeaflets;

        /// <summary>
        /// Gets the filter place holder text as <see cref="string" />.
        /// </summary>
        public override string FilterPlaceHolderText => Resources.PlaceHolderFilterLeafLet;

        /// <summary>
        /// Gets or sets the income asset flag.
        /// </summary>
        public bool IncomeAsset
        {
            get
            {
                return this.incomeAssets;
            }

            set
            {
                this.incomeAssets = value;
                this.RaisePropertyChanged(nameof(this.IncomeAsset));
                // SetFlagValue returns a new value, and the result must be assigned back because
                // the enum is a value type. Each setter passes only its own flag and its new
                // boolean, which keeps taxKinds in step with the five fields.
                this.taxKinds = this.taxKinds.SetFlagValue(TaxKindType.IncomeAsset, value);
                // Refresh comes last so the reload reads the field and the flag already updated.
                this.Refresh();
            }
        }

        /// <summary>
        /// Gets or sets the providence capital flag.
        /// </summary>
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
                // This property drives the TaxKindType.Providence flag, not a flag named after the
                // property.
                this.taxKinds = this.taxKinds.SetFlagValue(TaxKindType.Providence, value);
                this.Refresh();
            }
        }

        /// <summary>
        /// Gets or sets the real estate provided.
        /// </summary>
        public bool RealEstate
        {
            get
            {
                return this.realEstate;
            }

            set
            {
                this.realEstate = value;
                this.RaisePropertyChanged(nameof(this.RealEstate));
                // Same pattern as the other setters: the flag is updated before Refresh so the
                // query sees the new state.
                this.taxKinds = this.taxKinds.SetFlagValue(TaxKindType.RealEstate, value);
                this.Refresh();
            }
        }

        /// <summary>
        /// Gets or sets the inheritance gift.
        /// </summary>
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

        /// <summary>
        /// Gets or sets the profit capital.
        /// </summary>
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

        /// <summary>
        /// Loads the links as an asynchronous operation.
        /// </summary>
        /// <returns>A <see cref="Task"/> containing the links.</returns>
        protected override async Task<IList<DocumentLinkVm>> LoadLinksAsync()
        {
            // The parent's language VMs supply the language order that is handed to the service
            // query.
            var languages = this.Parent.LanguageVms.GetOrderedLanguages();
            // The query uses the parent's selected canton, document type LeafLet and the current
            // taxKinds. It returns whatever the service yields for that combination.
            var result = await SelneRel.Modules.KnowledgeCenter.Service.KnowledgeService.Instance.GetDocumentLinksAsync(this.Parent.SelectedCanton, false, DocumentType.LeafLet, this.taxKinds, languages);

            var links = new List<DocumentLinkVm>();
            // Wraps each returned document in a DocumentLinkVm; the fresh list replaces the page's
            // previous result.
            links.AddItemsAsDocumentLinkVms(result);
            return links;
        }

        /// <summary>
        /// Initializes the filters.
        /// </summary>
        /// <param name="filters">The filters.</param>
        private void Initialize(IEnumerable<KnowledgeFilterValueBase> filters)
        {
            // A null filters collection skips seeding. SingleOrDefault throws if more than one
            // Calculator filter is present. The as cast yields null when the Calculator entry is
            // not an enum filter value.
            var enumFilterValue = filters?.SingleOrDefault(f => f.Key == KnowledgeFilterType.Calculator) as KnowledgeEnumFilterValue;
            if (enumFilterValue != null)
            {
                // Every setter calls Refresh whatever the value, so a present filter causes five
                // refreshes here. For example, a value holding IncomeAsset and Realestate sets
                // those two switches to true and the other three to false.
                this.IncomeAsset = enumFilterValue.Value.HasFlag(TaxCalculatorType.IncomeAsset);
                this.ProfitCapital = enumFilterValue.Value.HasFlag(TaxCalculatorType.ProfitCapital);
                this.InheritanceGift = enumFilterValue.Value.HasFlag(TaxCalculatorType.InheritanceGift);
                this.RealEstate = enumFilterValue.Value.HasFlag(TaxCalculatorType.Realestate);
                this.ProvidenceCapital = enumFilterValue.Value.HasFlag(TaxCalculatorType.ProvidenceCapital);
            }

            // The criteria are added after seeding, so they read the seeded values. Their lambdas
            // call the property setters, so a UI toggle updates the flag and refreshes the list.
            this.Filters.Add(new BooleanFilterCriteriaVm(Resources.KnowledgePageFilterTitleIncomeAssets, () => this.IncomeAsset, value => this.IncomeAsset = value));
            this.Filters.Add(new BooleanFilterCriteriaVm(Resources.KnowledgePageFilterTitleProvidenceCapital, () => this.ProvidenceCapital, value => this.ProvidenceCapital = value));
            this.Filters.Add(new BooleanFilterCriteriaVm(Resources.KnowledgePageFilterTitleRealestateGain, () => this.RealEstate, value => this.RealEstate = value));
            this.Filters.Add(new BooleanFilterCriteriaVm(Resources.KnowledgePageFilterTitleInheritanceGift, () => this.InheritanceGift, value => this.InheritanceGift = value));
            this.Filters.Add(new BooleanFilterCriteriaVm(Resources.KnowledgePageFilterTitleProfitCapital, () => this.ProfitCapital, value => this.ProfitCapital = value));
        }
    }
}
