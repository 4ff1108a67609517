/*
 * Builds and coordinates the repartition rows shown for one tax payer. It adds an aggregation row
 * first, then one row per domicile, then a federal row last. Rows are created inside a
 * delayed-recalculation scope taken from the calculation logic. Domicile rows raise events that
 * this container handles to keep sibling rows consistent, detaching itself while it writes to
 * them. The special-field flags and the payer total are computed properties in the
 * "DomicileResult" group, and the payer result is replaced each time the base class reports a new
 * variant result.
 */
namespace LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.ViewModel.Repartition
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;

    using LorroTia.EvriVia.UtilitiesStandard.Extensions;
    using LorroTia.EvriVia.WpfControls.ViewModel;
    using LorroTia.SelneRel.BusinessObjects;
    using LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.Logic;
    using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
    using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Enums;

    using global::SelneRel.Modules.Utilities.Calculation;

    public class RepartitionContainerViewModel : CalculationBasedViewModel
    {
        /// <summary>
        /// Kept for the year lookup in the special-field flags, which read the year from its
        /// variant view model.
        /// </summary>
        private readonly TaxPayerViewModel taxPayerVm;

        internal RepartitionContainerViewModel(TaxPayerViewModel taxPayerVm, int domicileId, IncomeAssetCalculationLogic calculationLogic, TaxCalculatorViewModel parent)
            : base(calculationLogic)
        {
            this.Parent = parent;
            this.TaxPayer = taxPayerVm.TaxPayer;
            this.taxPayerVm = taxPayerVm;

            // Parent must already be set here, because Initialize passes it to every domicile row.
            // The scope returned by RecalculateDelayed ends only once Initialize has returned.
            using (calculationLogic.RecalculateDelayed())
            {
                this.Initialize(taxPayerVm, domicileId, calculationLogic);
            }
        }

        /// <summary>
        /// Each special-field flag checks only domestic domiciles, meaning those with no Country
        /// value. It is true when at least one of their cantons has that field for the variant's
        /// year, so a payer with only foreign domiciles gets false.
        /// </summary>
        [PropertyChangedGroup("DomicileResult")]
        public bool IsInvestmentIncomeActive => TaxPayer.Domiciles.Where(dom => !dom.DomicileData.Country.HasValue).Any(dom => DomicileLogic.Instance.HasSpecialField(this.taxPayerVm.VariantViewModel.Year, dom.DomicileData.Canton,
            SpecialFieldType.InvestmentIncome));
     
        [PropertyChangedGroup("DomicileResult")]
        public bool IsTaxRebateGeActive => TaxPayer.Domiciles.Where(dom => !dom.DomicileData.Country.HasValue).Any(
            dom => DomicileLogic.Instance.HasSpecialField(this.taxPayerVm.VariantViewModel.Year, dom.DomicileData.Canton,
                SpecialFieldType.RebateGe));

        [PropertyChangedGroup("DomicileResult")]
        public bool IsMovablePropertyIncomeActive => TaxPayer.Domiciles.Where(dom => !dom.DomicileData.Country.HasValue).Any(
            dom => DomicileLogic.Instance.HasSpecialField(this.taxPayerVm.VariantViewModel.Year, dom.DomicileData.Canton,
                SpecialFieldType.MovablePropertyIncome));

        [PropertyChangedGroup("DomicileResult")]
        public bool IsSecondaryIncomeActive => TaxPayer.Domiciles.Where(dom => !dom.DomicileData.Country.HasValue).Any(
            dom => DomicileLogic.Instance.HasSpecialField(this.taxPayerVm.VariantViewModel.Year, dom.DomicileData.Canton,
                SpecialFieldType.SecondaryIncome));

        [PropertyChangedGroup("DomicileResult")]
        public bool IsSocialDeductionsActive => TaxPayer.Domiciles.Where(dom => !dom.DomicileData.Country.HasValue).Any(
            dom => DomicileLogic.Instance.HasSpecialField(this.taxPayerVm.VariantViewModel.Year, dom.DomicileData.Canton,
                SpecialFieldType.SocialDeductions));

        [PropertyChangedGroup("DomicileResult")]
        public bool IsPureIncomeActive => TaxPayer.Domiciles.Where(dom => !dom.DomicileData.Country.HasValue).Any(
            dom => DomicileLogic.Instance.HasSpecialField(this.taxPayerVm.VariantViewModel.Year, dom.DomicileData.Canton,
                SpecialFieldType.PureIncome));

        [PropertyChangedGroup("DomicileResult")]
        public bool IsTaxPrivilegedDividendActive => this.TaxPayer.Domiciles
            .Where(dom => !dom.DomicileData.Country.HasValue)
            .Any(dom => DomicileLogic.Instance.HasSpecialField(this.taxPayerVm.VariantViewModel.Year, dom.DomicileData.Canton,
                SpecialFieldType.TaxPrivilegedDividend));


        /// <summary>
        /// True only when all seven flags are false. For example, a single domestic domicile whose
        /// canton has only PureIncome makes this false and shows the row.
        /// </summary>
        [PropertyChangedGroup("DomicileResult")]
        public bool IsSpecialFieldsRowHidden =>
            !IsInvestmentIncomeActive && !IsPureIncomeActive && !IsSecondaryIncomeActive && !IsSocialDeductionsActive &&
            !IsTaxRebateGeActive && !IsMovablePropertyIncomeActive && !IsTaxPrivilegedDividendActive;

        public TaxCalculatorViewModel Parent { get; private set; }

        public IncomeTaxPayer TaxPayer { get; private set; }

        /// <summary>
        /// Assigned only in OnResultChanged, and TaxPayerTotal reads through it, so the total
        /// depends on a result having been delivered.
        /// </summary>
        public IncomeTaxPayerResult TaxPayerResult { get; private set; }

        /// <summary>
        /// The order matters: the aggregation row sits at index 0, the domicile rows follow in the
        /// payer's domicile order, and the federal row comes last.
        /// </summary>
        public ObservableCollection<RepartitionBaseViewModel> Domiciles { get; set; }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? TaxPayerTotal => TaxPayerResult.TaxPayerTotal;

        private void Initialize(TaxPayerViewModel taxPayerVm, int domicileId, IncomeAssetCalculationLogic calculationLogic)
        {
            this.Domiciles = new ObservableCollection<RepartitionBaseViewModel>();

            var aggVm = new RepartitionDomicileAggregationViewModel(taxPayerVm, calculationLogic);
            this.Domiciles.Add(aggVm);

            // Each domicile row is subscribed to both events before it is added, so the handlers
            // reach every domicile row.
            foreach (var repVm in
                taxPayerVm.Domiciles.Select(
                    domicileVm => new RepartitionDomicileViewModel(taxPayerVm, calculationLogic, domicileVm.Domicile, this.Parent)))
            {
                repVm.PerspectiveCantonChanged += this.OnPerspectiveCantonChanged;
                repVm.RepartitionFactorOverridenChanged += this.OnRepartitionFactorOverridenChanged;
                this.Domiciles.Add(repVm);
            }

            var allDom = this.Domiciles.OfType<RepartitionDomicileViewModel>().ToList();

            // A perspective canton is picked only if some row is not one yet. If domicileId names
            // a foreign domicile, the first domestic row is marked instead. Single requires
            // domicileId to match exactly one row, and First requires at least one domestic row;
            // otherwise LINQ throws.
            if (allDom.Any(dom => !dom.IsPerspectiveCanton))
            {
                if (allDom.Single(dom => dom.Domicile.Id == domicileId).IsForeignCountry)
                {
                    // utlandet ska ha aktivt kantonschweiz
                    allDom.First(dom => !dom.IsForeignCountry).IsPerspectiveCanton = true;
                }
                else
                {
                    allDom.Single(dom => dom.Domicile.Id == domicileId).IsPerspectiveCanton = true;
                }
            }

            // The federal row is added after the perspective choice, so it stays at the end of the
            // collection.
            var fedVm = new RepartitionFederalViewModel(taxPayerVm, calculationLogic);

            this.Domiciles.Add(fedVm);
        }

        /// <summary>
        /// Handler for OnRepartitionFactorOverridenChanged for all repartition vms
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnRepartitionFactorOverridenChanged(object sender, EventArgs e)
        {
            // Senders that are not domicile rows, and foreign domicile rows, are ignored.
            var repartitionDomicileViewModel = sender as RepartitionDomicileViewModel;

            if (repartitionDomicileViewModel != null && !repartitionDomicileViewModel.IsForeignCountry)
            {
                // Every row is detached first, so that writing the value to sibling rows does not
                // re-enter this handler for each of them.
                foreach (var rep in this.Domiciles.OfType<RepartitionDomicileViewModel>())
                {
                    rep.RepartitionFactorOverridenChanged -= this.OnRepartitionFactorOverridenChanged;
                }

                // The override is copied to every domestic row with the same canton as the sender,
                // the sender included. With two domiciles in one canton and one in another,
                // changing either of the first two updates its partner and leaves the third alone.
                foreach (var rep in this.Domiciles.OfType<RepartitionDomicileViewModel>()
                    .Where(a => !a.IsForeignCountry && a.Canton == repartitionDomicileViewModel.Canton))
                {
                    rep.RepartitionFactorOverridden = repartitionDomicileViewModel.RepartitionFactorOverridden;
                }

                // Subscriptions are restored on every domicile row once the values are in place.
                foreach (var rep in this.Domiciles.OfType<RepartitionDomicileViewModel>())
                {
                    rep.RepartitionFactorOverridenChanged += this.OnRepartitionFactorOverridenChanged;
                }
            }
        }

        /// <summary>
        /// Handler for OnPerspectiveCantonChanged for all repartition vms
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="eventArgs">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnPerspectiveCantonChanged(object sender, EventArgs eventArgs)
        {
            if (sender is RepartitionDomicileViewModel repartitionDomicileViewModel)
            {
                // The same detach, write and reattach pattern as the override handler keeps the
                // bulk updates below from re-entering.
                foreach (var rep in this.Domiciles.OfType<RepartitionDomicileViewModel>())
                {
                    rep.PerspectiveCantonChanged -= this.OnPerspectiveCantonChanged;
                }

                // The flag is cleared on every row and then set on the sender, so exactly one
                // domicile row ends up as the perspective canton.
                foreach (var rep in this.Domiciles.OfType<RepartitionDomicileViewModel>())
                {
                    rep.SetIsPerspectiveCanton(false, true);
                }

                repartitionDomicileViewModel.SetIsPerspectiveCanton(true, true);
                // The chosen canton is also written onto the shared tax payer's repartition
                // assets, not just the view rows.
                repartitionDomicileViewModel
                    .TaxPayerVm
                    .TaxPayer
                    .IncomeTaxPayerRepartitionAssets
                    .PerspectiveOfCanton = repartitionDomicileViewModel.Domicile.DomicileData.Canton;

                foreach (var rep in this.Domiciles.OfType<RepartitionDomicileViewModel>())
                {
                    rep.PerspectiveCantonChanged += this.OnPerspectiveCantonChanged;
                }
            }
        }

        protected override void OnResultChanged(IncomeVariantResult incomeVariantResult)
        {
            // The variant result must contain exactly one entry for this payer's Id; Single throws
            // on none or on duplicates.
            this.TaxPayerResult = incomeVariantResult.TaxPayerResults.Single(tr => tr.TaxPayerId == this.TaxPayer.Id);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                // This disposes every row, the aggregation and federal rows included, and then
                // empties the collection.
                this.Domiciles.ForEach(vm => vm.Dispose());
                this.Domiciles.Clear();
            }
        }
    }
}
