/*
 * Parameter view model for the income ranking. Its constructor hands the toggle tree variants, the
 * detail view, the messenger, the parameter and the ranking logic to the generic base. It only
 * reacts to a domicile being picked in the toggle tree: it points the shared ranking parameter at
 * that variant and domicile, then announces the change through the messenger.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using DevExpress.Mvvm;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.Messages;
using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.ToggleTree;
using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.ViewModel;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset.Ranking;
using SelneRel.Modules.Utilities.Calculation;

namespace LorroTia.SelneRel.Modules.IncomeAsset.View.RankingList.ViewModels
{
    public class IARankingParamViewModel : RankingParamViewModel<
        IncomeVariant,
        IncomeTaxPayer,
        IncomeDomicile,
        IARankingParameter,
        IARankingResult>
    {
        public IARankingParamViewModel(
            IEnumerable<ToggleTreeVariant<IncomeVariant, IncomeTaxPayer, IncomeDomicile>> toggleTreeVariants,
            UserControl paramDetailView,
            IARankingParameter rankParameter,
            Messenger messenger,
            CalculationLogic<IARankingResult> rankingLogic)
            : base(toggleTreeVariants, paramDetailView, messenger, rankParameter, rankingLogic)
        {
        }

        /// <summary>
        /// Nothing happens, not even a message, while RankParameter is null.
        /// </summary>
        protected override void UpdateSelectedDomicile(IncomeVariant variant, IncomeTaxPayer taxPayer, IncomeDomicile domicile)
        {
            if (RankParameter != null)
            {
                // The variant is swapped only when the variant Id or the domicile Id differs, so
                // picking the same domicile again keeps the parameter's current variant. The
                // parameter holds a clone rather than the tree's instance.
                if (this.RankParameter.Variant.Id != variant.Id || this.RankParameter.DomicileId != domicile.Id)
                {
                    this.RankParameter.Variant = variant.Clone();
                    this.RankParameter.DomicileId = domicile.Id;
                    
                }

                // Sent even when nothing was swapped, so the detail view model calculates again
                // and reloads its values. No message is sent when Messenger is null.
                this.Messenger?.Send(new DomicileChangedMessage(domicile.DomicileData.Canton));
            }
        }
    }
}
