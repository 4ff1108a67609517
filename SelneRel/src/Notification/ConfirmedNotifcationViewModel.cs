namespace LorroTia.SelneRel.Notification
{
    using System.Windows.Input;

    using LorroTia.EvriVia.WpfControls.Commands;

    /// <summary>
    /// View model of a notification that stays until the user confirms it.
    /// </summary>
    public class ConfirmedNotifcationViewModel : NotificationViewModelBase
    {
        private ICommand confirmCommand;

        public ConfirmedNotifcationViewModel(DataStructure.Notification notification) : base(notification)
        {
        }

        /// <summary>
        /// Confirming removes the notification.
        /// </summary>
        public ICommand ConfirmCommand => confirmCommand ?? (confirmCommand = new RelayCommand(param => Notification.Dispose()));
    }
}
