using System;
using System.Collections.Generic;
using DevExpress.Mvvm;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.Messages;
using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.ToggleTree;
using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.ViewModel;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProvidenceCapital.Ranking;
using System.Windows.Controls;
using SelneRel.Modules.Utilities.Calculation;

namespace LorroTia.SelneRel.Modules.ProvidenceCapital.View.Ranking
{
    /// <summary>
    /// view model for ProvidenceCapital rank parameter.
    /// </summary>
    public class ProvidenceCapitalParamViewModel
        : RankingParamViewModel<ProvidenceCapitalVariant, ProvidenceCapitalTaxPayer, ProvidenceCapitalDomicile,
            ProvidenceCapitalRankingParameter, ProvidenceCapitalRankingResult>
    {
        #region Konstruktoren

        /// <summary>
        /// Initializes a new instance of the <see cref="ProvidenceCapitalParamViewModel"/> class.
        /// </summary>
        /// <param name="toggleTreeVariants">The toggle tree variants.</param>
        /// <param name="paramDetailView">The param detail view.</param>
        /// <param name="rankParameter">The rank parameter.</param>
        /// <param name="messenger">The messanger.</param>
        /// <param name="calculationLogic">The calculation logic.</param>
        internal ProvidenceCapitalParamViewModel(IEnumerable<ToggleTreeVariant<ProvidenceCapitalVariant, ProvidenceCapitalTaxPayer,
            ProvidenceCapitalDomicile>> toggleTreeVariants, UserControl paramDetailView, ProvidenceCapitalRankingParameter rankParameter, Messenger messenger,
            CalculationLogic<ProvidenceCapitalRankingResult> calculationLogic)
            : base(toggleTreeVariants, paramDetailView, messenger, rankParameter, calculationLogic)
        {
        }

        /// <summary>
        /// Updates the selected domicile.
        /// </summary>
        /// <param name="variant">The variant.</param>
        /// <param name="taxPayer">The taxPayer.</param>
        /// <param name="domicile">The domicile.</param>
        /// <exception cref="System.ArgumentNullException">Thrown if one of the paramter is null not possible.!
        ///</exception>
        protected override void UpdateSelectedDomicile(ProvidenceCapitalVariant variant, ProvidenceCapitalTaxPayer taxPayer,
            ProvidenceCapitalDomicile domicile)
        {
            // All three arguments are checked before RankParameter is touched, so a null leaves
            // the parameter unchanged.
            if (variant == null)
            {
                throw new ArgumentNullException(nameof(variant));
            }
            if (taxPayer == null)
            {
                throw new ArgumentNullException(nameof(taxPayer));
            }
            if (domicile == null)
            {
                throw new ArgumentNullException(nameof(domicile));
            }
            // Without a rank parameter nothing is updated and no message is sent.
            if (this.RankParameter != null)
            {
                // Cloning only on a change of variant or domicile keeps edits made to the existing
                // copy when the same selection is picked again.
                if (this.RankParameter.Variant.Id != variant.Id || this.RankParameter.DomicileId != domicile.Id)
                {
                    // A clone, so edits in the detail view do not change the variant shown in the
                    // tree.
                    this.RankParameter.Variant = variant.Clone();
                    this.RankParameter.DomicileId = domicile.Id;
                }
                // Sent even if nothing changed, so the detail view always reloads. For tax at
                // source the canton is TaxAtSourceCanton, falling back to the default enum value
                // when it is null; otherwise the domicile's canton.
                this.Messenger?.Send(new DomicileChangedMessage(domicile.TaxAtSource ? domicile.TaxAtSourceCanton.GetValueOrDefault() :
                    domicile.DomicileData.Canton));
            }
        }

        #endregion
    }
}
