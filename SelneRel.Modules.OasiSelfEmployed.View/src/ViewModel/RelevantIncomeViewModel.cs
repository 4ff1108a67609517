/*
 * Binds the relevant income inputs of one variant and shows the income results computed for it.
 * Every input setter writes through to the business object inside the owning VariantViewModel's
 * RecalcDelayed scope and raises a notification under the view-model property name. The result
 * properties read from the variant's Result and are refreshed together through one
 * property-changed group. The group is raised whenever the Result dependency property changes. The
 * constructor subscribes to those changes, and UnsubscribeEvents must be called to detach.
 */
using System;
using System.ComponentModel;

using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Modules.OasiSelfEmployed.View.ViewModel;

namespace LorroTia.SelneRel.Modules.OasiSelfEmployed.View.ViewModel
{
    public class RelevantIncomeViewModel : ViewModelBasePropertyChangedGroup
    {
        private readonly VariantViewModel variantViewModel;
        /// <summary>
        /// Group name that ties PensionersAllowance, RelevantIncomeTotal and PayableCharges to a
        /// single refresh call.
        /// </summary>
        private const string RelevantIncomeGroup = "RelevantIncomeGroup";

        public RelevantIncomeViewModel(VariantViewModel variantViewModel, OasiSelfEmployedRelevantIncome relevantIncome)
        {
            this.variantViewModel = variantViewModel;
            // The business object is kept for the lifetime of this view model. All wrappers below
            // read and write it directly.
            OasiSelfYEmployedRelevantIncome = relevantIncome;

            SubscribeEvents();
        }

        public OasiSelfEmployedRelevantIncome OasiSelfYEmployedRelevantIncome { get; }

        #region BusinessObject wrappers

        /// <summary>
        /// The notification string must match the name NetProftit as spelled here, not the business
        /// object's NetProfit, or bound controls will not refresh.
        /// </summary>
        public decimal NetProftit
        {
            get { return OasiSelfYEmployedRelevantIncome.NetProfit; }
            set
            {
                // The assignment and notification both run inside the scope, which is disposed
                // when the block ends, even if the assignment throws.
                using (this.variantViewModel.RecalcDelayed())
                {
                    OasiSelfYEmployedRelevantIncome.NetProfit = value;
                    RaisePropertyChanged("NetProftit");
                }
            }
        }

        public decimal OwnersWage
        {
            get { return OasiSelfYEmployedRelevantIncome.OwnersWage; }
            set
            {
                using (this.variantViewModel.RecalcDelayed())
                {
                    OasiSelfYEmployedRelevantIncome.OwnersWage = value;
                    RaisePropertyChanged("OwnersWage");
                }
            }
        }

        public decimal PrivateShares
        {
            // Maps to the business object's PrivateShared. The view-model name PrivateShares is
            // the one used for notification.
            get { return OasiSelfYEmployedRelevantIncome.PrivateShared; }
            set
            {
                using (this.variantViewModel.RecalcDelayed())
                {
                    OasiSelfYEmployedRelevantIncome.PrivateShared = value;
                    RaisePropertyChanged("PrivateShares");
                }
            }
        }

        public decimal FamilyAllowances
        {
            get { return OasiSelfYEmployedRelevantIncome.FamilyAllowances; }
            set
            {
                using (this.variantViewModel.RecalcDelayed())
                {
                    OasiSelfYEmployedRelevantIncome.FamilyAllowances = value;
                    RaisePropertyChanged("FamilyAllowances");
                }
            }
        }

        public decimal OtherWages
        {
            get { return OasiSelfYEmployedRelevantIncome.OtherWages; }
            set
            {
                using (this.variantViewModel.RecalcDelayed())
                {
                    OasiSelfYEmployedRelevantIncome.OtherWages = value;
                    RaisePropertyChanged("OtherWages");
                }
            }
        }

        public decimal MortgageInterests
        {
            get { return OasiSelfYEmployedRelevantIncome.MortgageInterests; }
            set
            {
                using (this.variantViewModel.RecalcDelayed())
                {
                    OasiSelfYEmployedRelevantIncome.MortgageInterests = value;
                    RaisePropertyChanged("MortgageInterests");
                }
            }
        }

        public decimal LobPurchases
        {
            get { return OasiSelfYEmployedRelevantIncome.LobPurchases; }
            set
            {
                using (this.variantViewModel.RecalcDelayed())
                {
                    OasiSelfYEmployedRelevantIncome.LobPurchases = value;
                    RaisePropertyChanged("LobPurchases");
                }
            }
        }

        #endregion

        #region Result properties
        [PropertyChangedGroup(RelevantIncomeGroup)]
        public decimal? PensionersAllowance
        {
            // Null while the variant view model or its Result is null. All three result properties
            // are therefore nullable.
            get { return this.variantViewModel?.Result?.PensionersAllowance; }
        }

        [PropertyChangedGroup(RelevantIncomeGroup)]
        public decimal? RelevantIncomeTotal
        {
            get { return this.variantViewModel?.Result?.RelevantIncome; }
        }

        [PropertyChangedGroup(RelevantIncomeGroup)]
        public decimal? PayableCharges
        {
            // Reads the same Result.PayableCharges value that the equity capital view model shows,
            // so both panels display one figure.
            get { return this.variantViewModel?.Result?.PayableCharges; }
        }

        #endregion

        private void SubscribeEvents()
        {
            // Attaches to the Result property of this specific variant only. Other variants'
            // results do not trigger a refresh here.
            DependencyPropertyDescriptor dpd = DependencyPropertyDescriptor.FromProperty(VariantViewModel.ResultProperty, typeof(VariantViewModel));
            dpd.AddValueChanged(this.variantViewModel, OasiSelfEmployedResultsChanged);
        }

        public void UnsubscribeEvents()
        {
            // Removes the same descriptor and handler pair added in SubscribeEvents. Until it
            // runs, result changes keep reaching this view model.
            DependencyPropertyDescriptor dpd = DependencyPropertyDescriptor.FromProperty(VariantViewModel.ResultProperty, typeof(VariantViewModel));
            dpd.RemoveValueChanged(this.variantViewModel, OasiSelfEmployedResultsChanged);
        }

        private void OasiSelfEmployedResultsChanged(object sender, EventArgs e)
        {
            // One call refreshes all three result properties after the variant's Result changes.
            RaisePropertyChangedForGroup(RelevantIncomeGroup);
        }
    }
}
