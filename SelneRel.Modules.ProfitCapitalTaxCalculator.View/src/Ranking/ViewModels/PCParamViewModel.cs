namespace LorroTia.SelneRel.Modules.ProfitCapitalTaxCalculator.View.TaxCalculator.Ranking.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Controls;

    using LorroTia.EvriVia.UtilitiesStandard.Extensions;
    using LorroTia.SelneRel.BusinessObjects;
    using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.Messages;
    using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.ToggleTree;
    using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.ViewModel;

    using global::SelneRel.Modules.Utilities.Calculation;

    using SelneRel.TaxCalculation.BusinessObjects.ProfitCapital.Ranking;

    using DevExpress.Mvvm;

    /// <summary>
    /// The <see cref="RankingParamViewModel{TVariant,TTaxPayer,TDomicile,TRankingParameter,TRankingResult}"/> for profit and capital tax.
    /// </summary>
    internal class PCParamViewModel
        : RankingParamViewModel<ProfitCapitalVariant, ProfitCapitalTaxPayer, ProfitCapitalDomicile, PCRankingParameter, PCRankingResult>
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PCParamViewModel"/> class.
        /// </summary>
        /// <param name="toggleTreeVariants">
        /// The toggle tree variants.
        /// </param>
        /// <param name="paramDetailView">
        /// The param detail view.
        /// </param>
        /// <param name="messenger">
        /// The messenger.
        /// </param>
        /// <param name="rankParameter">
        /// The rank parameter.
        /// </param>
        /// <param name="calculationLogic">
        /// The calculation Logic.
        /// </param>
        public PCParamViewModel(
            IEnumerable<ToggleTreeVariant<ProfitCapitalVariant, ProfitCapitalTaxPayer, ProfitCapitalDomicile>> toggleTreeVariants,
            UserControl paramDetailView,
            Messenger messenger,
            PCRankingParameter rankParameter,
            CalculationLogic<PCRankingResult> calculationLogic)
            : base(toggleTreeVariants, paramDetailView, messenger, rankParameter, calculationLogic)
        {
        }
        #endregion

        #region Methods

        /// <summary>
        /// Updates the selected domicile.
        /// </summary>
        /// <param name="variant">The variant.</param>
        /// <param name="taxPayer">The tax payer.</param>
        /// <param name="domicile">The domicile.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="variant"/> is <see langword="null"/>.
        /// or
        /// <paramref name="domicile"/> is <see langword="null"/>.
        /// </exception>
        protected override void UpdateSelectedDomicile(
            ProfitCapitalVariant variant,
            ProfitCapitalTaxPayer taxPayer,
            ProfitCapitalDomicile domicile)
        {
            // Without a ranking parameter there is nothing to update, and no domicile change
            // message is sent.
            if (this.RankParameter == null)
            {
                return;
            }

            if (variant == null)
            {
                throw new ArgumentNullException(nameof(variant));
            }

            if (domicile == null)
            {
                throw new ArgumentNullException(nameof(domicile));
            }

            // The variant is cloned only when the variant or domicile id actually changes, so the
            // parameter keeps its own copy and edits to the source variant do not leak into it.
            if (this.RankParameter.Variant.Id != variant.Id || this.RankParameter.DomicileId != domicile.Id)
            {
                this.RankParameter.Variant = variant.Clone();
                this.RankParameter.DomicileId = domicile.Id;
            }

            // The canton change message is sent even when the selection is unchanged, so listeners
            // always get the canton of the chosen domicile.
            this.Messenger?.Send(new DomicileChangedMessage(domicile.DomicileData.Canton));
        }
        #endregion
    }
}
