/*
 * Holds one DebtInterestsSurplusRepartition pushed in from outside and exposes its figures for
 * binding. Unlike the calculation-based view models, it has no event subscription. SetRepartition
 * replaces the object and raises the repartition group, so every property is re-read together.
 */
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;

namespace LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.ViewModel.Repartition
{
    public class DebtInterestsSurplusRepartitionBaseViewModel : ViewModelBasePropertyChangedGroup
    {
        private DebtInterestsSurplusRepartition repartition;
        /// <summary>
        /// Group name shared by all six properties, so one notification refreshes the whole row.
        /// </summary>
        private const string REPARTITION_GROUP = "Repartition_Group";

        /// <summary>
        /// Protected, so only subclasses can create instances.
        /// </summary>
        protected DebtInterestsSurplusRepartitionBaseViewModel()
        {
        }                

        /// <summary>
        /// Passing null clears the row: every property then reads as null, which bindings show as
        /// empty.
        /// </summary>
        public void SetRepartition(DebtInterestsSurplusRepartition newRepartition)
        {
            repartition = newRepartition;
            RaisePropertyChangedForGroup(REPARTITION_GROUP);
        }

        [PropertyChangedGroup(REPARTITION_GROUP)]
        public int? Sequence
        {
            get
            {
                // Each getter maps a missing repartition to null rather than throwing; with a
                // repartition set, the value is passed through unchanged.
                return repartition != null ? repartition.Sequence : (int?)null;
            }
        }

        [PropertyChangedGroup(REPARTITION_GROUP)]
        public decimal? YieldAssets
        {
            get
            {
                return repartition != null ? repartition.YieldAssets : (decimal?)null;
            }
        }

        [PropertyChangedGroup(REPARTITION_GROUP)]
        public decimal? DebtInterestsSurplusBeforeRepartition
        {
            get
            {
                return repartition != null ? repartition.DebtInterestsSurplusBeforeRepartition : (decimal?)null;
            }
        }

        [PropertyChangedGroup(REPARTITION_GROUP)]
        public decimal? AssetsWithPositiveYield
        {
            get
            {
                return repartition != null ? repartition.AssetsWithPositiveYield : (decimal?)null;
            }
        }

        [PropertyChangedGroup(REPARTITION_GROUP)]
        public decimal? AssetsQuota
        {
            get
            {
                return repartition != null ? repartition.AssetsQuota : (decimal?)null;
            }
        }

        [PropertyChangedGroup(REPARTITION_GROUP)]
        public decimal? DebtInterestsSurplusAfterRepartition
        {
            get
            {
                return repartition != null ? repartition.DebtInterestsSurplusAfterRepartition : (decimal?)null;
            }
        }
    }
}
