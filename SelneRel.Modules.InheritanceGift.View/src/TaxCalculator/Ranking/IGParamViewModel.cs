/*
 * Supplies the ranking parameter editor with its toggle tree variants, detail view, messenger,
 * parameter and calculation logic through the base class, and keeps the ranking parameter in step
 * with the domicile picked by the user. A selection updates the parameter's variant and domicile
 * id, then announces the canton to other listeners.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using DevExpress.Mvvm;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.Messages;
using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.ToggleTree;
using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.ViewModel;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.InheritanceGift.Ranking;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;

using SelneRel.Modules.Utilities.Calculation;

namespace LorroTia.SelneRel.Modules.InheritanceGift.View.TaxCalculator.Ranking
{
	public class IGParamViewModel : RankingParamViewModel<InheritanceGiftVariant, InheritanceGiftTaxPayer, InheritanceGiftDomicile, IGRankingParameter, IGRankingResult>
	{
		public IGParamViewModel(IEnumerable<ToggleTreeVariant<InheritanceGiftVariant, InheritanceGiftTaxPayer, InheritanceGiftDomicile>> toggleTreeVariants, UserControl paramDetailView, IGRankingParameter rankParameter, Messenger messenger, CalculationLogic<IGRankingResult> rankingLogic) : 
			base(toggleTreeVariants, paramDetailView, messenger, rankParameter, rankingLogic)
		{
		}

		/// <summary>
		/// Rejects a null variant, tax payer or domicile before any state is touched. Nothing
		/// happens when RankParameter is null.
		/// </summary>
		protected override void UpdateSelectedDomicile(InheritanceGiftVariant variant, InheritanceGiftTaxPayer taxPayer, InheritanceGiftDomicile domicile)
		{
			if (variant == null) throw new ArgumentNullException(nameof(variant));
			if (taxPayer == null) throw new ArgumentNullException(nameof(taxPayer));
			if (domicile == null) throw new ArgumentNullException(nameof(domicile));

			if (RankParameter != null)
			{
				// The variant and domicile id are reassigned only if either id differs, and what
				// is stored is the result of Clone() on the variant.
				if (RankParameter.Variant.Id != variant.Id || RankParameter.DomicileId != domicile.Id)
				{
					RankParameter.Variant = variant.Clone();
					RankParameter.DomicileId = domicile.Id;
				}

				// Sent on every selection, even when nothing changed, with the canton of the
				// variant RankParameter now holds. Skipped when Messenger is null.
				if (Messenger is { } messenger)
				{
					messenger.Send(new DomicileChangedMessage(RankParameter.Variant.Canton));
				}
			}
		}
	}
}
