/*
 * Wraps one LobWithdrawalEntry so its amount and date can be edited, and offers a command that
 * asks the owning BvgPlanViewModel to remove this entry. Setters write straight to the entry and
 * raise a notification, without any recalculation scope.
 */
using System;
using LorroTia.SelneRel.BusinessObjects.Provision.Lob;
using System.Windows.Input;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.Lob.Plans;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.ViewModel;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.Lob.Plans
{
    public class WithdrawalViewModel : ViewModelBase
    {
        /// <summary>
        /// The owner that removes this entry from its withdrawals when RemoveCommand runs.
        /// </summary>
        private readonly BvgPlanViewModel parent;
        private ICommand removeCommand;

        public WithdrawalViewModel(BvgPlanViewModel parent, LobWithdrawalEntry lobWithdrawalEntry)
        {
            this.parent = parent;
            DataObject = lobWithdrawalEntry;
        }

        #region Data

        public LobWithdrawalEntry DataObject { get; }

        public decimal Withdrawal
        {
            get => DataObject.Withdrawal;
            set
            {
                DataObject.Withdrawal = value;
                RaisePropertyChanged(nameof(Withdrawal));
            }
        }

        public DateTime? WithdrawalDate
        {
            get => DataObject.WithdrawalDate;
            set
            {
                // Stores only the date part, dropping any time of day.
                DataObject.WithdrawalDate = value?.Date;
                RaisePropertyChanged(nameof(WithdrawalDate));
            }
        }

        /// <summary>
        /// Created on first access and then reused for later bindings.
        /// </summary>
        public ICommand RemoveCommand => removeCommand ?? (removeCommand = new RelayCommand(RemoveItem));

        private void RemoveItem(object o)
        {
            // Removal is handled entirely by the parent, and the command argument is ignored.
            parent.RemoveWithdrawal(this);
        }

        #endregion
    }
}
