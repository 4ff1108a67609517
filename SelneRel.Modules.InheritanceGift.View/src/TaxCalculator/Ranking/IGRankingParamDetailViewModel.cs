using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.WpfControls.UserControls;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Localization;
using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.Messages;
using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.ViewModel;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.InheritanceGift.Ranking;
using SelneRel.Modules.Utilities.Calculation;

namespace LorroTia.SelneRel.Modules.InheritanceGift.View.TaxCalculator.Ranking
{
    /// <summary>
    /// The ranking parameters a user may change for the inheritance and gift ranking: the tax year and the
    /// relationship of the beneficiary owning the ranked domicile. Each change recalculates the ranking.
    /// </summary>
    public class IGRankingParamDetailViewModel : RankingParamDetailViewModelBase
    {
        private readonly IGRankingParameter parameter;
        private readonly RankingLogic logic;

        internal IGRankingParamDetailViewModel(IGRankingParameter rankParameter, Messenger messenger, RankingLogic logic)
            : base(messenger)
        {
            this.logic = logic;
            parameter = rankParameter;
            // Both lists are built once here. A later change in the available fiscal years does
            // not reach this view model.
            RelationshipTypes = new BeneficiaryTypeLocalizer().GetLocalizedEnumList().ToList();
            AvailableYears = DomicileLogic.Instance.GetFiscalYearsIndividuals().ToList();
            // When the ranked domicile changes, the year and the owning tax payer may differ, so
            // both selections are re-read in OnMessage.
            Messenger.Register<DomicileChangedMessage>(this, OnMessage);
        }

        public ICollection<int> AvailableYears { get; }

        public IList<EnumLocalized<BeneficiaryType>> RelationshipTypes { get; }

        public int SelectedTaxYear
        {
            get { return parameter.Variant.Year; }
            set
            {
                // The usings are disposed in reverse order, so the recalculation scope ends while
                // the progress indicator is still shown.
                using (ProgressIndicator.ShowProgressIndicator(null))
                using (logic.RecalculateDelayed())
                {
                    // The notification is raised inside the recalculation scope, before that scope
                    // is disposed.
                    parameter.Variant.Year = value;
                    RaisePropertyChanged(() => SelectedTaxYear);
                }
            }
        }

        /// <summary>
        /// Gets or sets the relationship of the beneficiary owning the ranked domicile; null when no beneficiary owns it.
        /// </summary>
        public BeneficiaryType? SelectedRelationshipType
        {
            get { return GetTaxPayer()?.RelationshipType; }
            set
            {
                var taxPayer = GetTaxPayer();
                // A null value, or no tax payer owning the domicile, changes nothing and opens no
                // recalculation scope. Unlike the year setter, no progress indicator is shown
                // here.
                if (taxPayer == null || value == null)
                {
                    return;
                }

                using (logic.RecalculateDelayed())
                {
                    taxPayer.RelationshipType = value.Value;
                    RaisePropertyChanged(() => SelectedRelationshipType);
                }
            }
        }

        private InheritanceGiftTaxPayer GetTaxPayer()
        {
            // Only the first tax payer with a domicile matching DomicileId counts. A null Variant
            // gives null, and no match gives null as well.
            return parameter.Variant?.TaxPayers.FirstOrDefault(tp => tp.Domiciles.Any(d => d.Id == parameter.DomicileId));
        }

        private void OnMessage(DomicileChangedMessage message)
        {
            RaisePropertyChanged(() => SelectedTaxYear);
            RaisePropertyChanged(() => SelectedRelationshipType);
        }
    }
}
