/*
 * View models that wrap a Notification for display. The base class resolves the localized message
 * and exposes the alert type. The temporary variant adds a remove command that raises
 * RemoveNotification, which NotificationService handles by removing the view model from the
 * window, the timer map and the container.
 */
namespace LorroTia.SelneRel.Notification
{
    using System;
    using System.Windows.Input;

    using LorroTia.EvriVia.UtilitiesStandard.Localization;
    using LorroTia.EvriVia.WpfControls.Commands;
    using LorroTia.SelneRel.BusinessObjects;
    using LorroTia.SelneRel.Notification.DataStructure;
    using LorroTia.SelneRel.ViewModel;

    public class NotificationViewModelBase
    {
        public NotificationViewModelBase(DataStructure.Notification notification)
        {
            // A null notification is rejected here, so Message and AlertType can always
            // dereference it.
            Notification = notification ?? throw new ArgumentNullException(nameof(notification));
        }

        public DataStructure.Notification Notification { get; private set; }

        public string Message
        {
            get
            {
                // The text is looked up on every read rather than stored.
                return LanguageHelper.GetText(Notification.Message);
            }
        }

        public AlertType AlertType => Notification.AlertType;
    }

    public class PermanentNotificationViewModel :NotificationViewModelBase
    {
        public PermanentNotificationViewModel(DataStructure.Notification notification) : base(notification)
        {
        }
    }

    public class TemporaryNotificationViewModel : NotificationViewModelBase
    {
        private ICommand removeNotificationCommand;
        public event EventHandler<EventArgs> RemoveNotification;

        public TemporaryNotificationViewModel(DataStructure.Notification notification) : base(notification)
        {
        }

        /// <summary>
        /// The command is created on first read and then reused; executing it only raises
        /// RemoveNotification.
        /// </summary>
        public ICommand RemoveNotificationCommand => removeNotificationCommand ?? (removeNotificationCommand = new RelayCommand(param => Remove()));

        private void Remove()
        {
            // Without a subscriber nothing happens, so the view model stays where it is.
            RemoveNotification?.Invoke(this, new EventArgs());
        }
    }
}
