/*
 * Keeps every notification in one container and shows those that belong to the active module
 * through the main window view model. It expires temporary notifications with a timer and saves or
 * restores the container as JSON in the dossier's additional data. Data enters through ShowMessage
 * or LoadData. ReInitializeNotifications then rebuilds the window lists and turns each
 * notification into a permanent, confirmable or temporary view model. Temporary view models also
 * sit in a map keyed by the time they were shown; each tick removes the oldest, and every removal
 * reschedules or stops the timer. Module activation and dossier loading and saving reach the
 * service through events subscribed in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.UtilitiesStandard.Serialization;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataManager;
using LorroTia.SelneRel.ModuleHandler;
using LorroTia.SelneRel.ModuleHandler.Events;
using LorroTia.SelneRel.Notification.DataStructure;
using LorroTia.SelneRel.ViewModel;

namespace LorroTia.SelneRel.Notification
{
    public class NotificationService
    {
        /// <summary>
        /// Lifetime of a temporary message, and the timer interval used when the timer is idle.
        /// </summary>
        private const int DEFAULT_INTERVAL_IN_SECONDS = 10;	
        /// <summary>
        /// Key of the additional dossier data entry that holds the serialized container.
        /// </summary>
        private const string NOTIFICATIONS_KEY = "NotificationsKey";
        private static NotificationService instance;

        /// <summary>
        /// Temporary view models keyed by DateTime.Now at the moment they were shown; the smallest
        /// key expires next.
        /// </summary>
        private readonly Dictionary<DateTime, TemporaryNotificationViewModel> temporaryMessages;
        private readonly DispatcherTimer dispatcherTimer;
        /// <summary>
        /// Guards the map, the timer and the temporary list. Monitor locks are re-entrant, so the
        /// nested locks taken by the remove and timer methods on one thread do not block.
        /// </summary>
        private readonly object lockObject;

        private NotificationService()
        {
            lockObject = new object();
            temporaryMessages = new Dictionary<DateTime, TemporaryNotificationViewModel>();
            NotificationContainer = new NotificationContainer();

            dispatcherTimer = new DispatcherTimer();
            dispatcherTimer.Tick += DispatcherTimerTick;

            TaxModuleManager.Instance.AfterActivateModule += ActiveModuleChanged;

            AdditionalDossierDataHandler.Instance.AfterAdditionalDataLoaded += OnAdditionalDataLoaded;
            AdditionalDossierDataHandler.Instance.BeforeAdditionalDataSave += OnAdditonalDataAdditionalDataSave;
        }

        /// <summary>
        /// Created on first access without synchronization. The constructor's event subscriptions
        /// take effect only after something has read Instance.
        /// </summary>
        public static NotificationService Instance => instance ?? (instance = new NotificationService());

        /// <summary>
        /// A notification can be removed/cleared after activate a different module.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ActiveModuleChanged(object sender, TaxModuleEventArgs e)
        {
            // Rebuilds the visible lists for the newly activated module's id, which the cast to
            // ILicensedModule supplies.
            ReInitializeNotifications(((ILicensedModule)e.Module).Id);
        }

        /// <summary>
        /// Shows a temporary message to the user.
        /// </summary>
        /// <param name="message">The message to show.</param>
        /// <param name="moduleId">The module id for which the notification should be active.</param>
        public void ShowMessage(LocalizableString message, Guid? moduleId)
        {
            // Shorthand for a temporary, informational message that is not saved with the dossier.
            ShowMessage(NotificationType.Temporary, AlertType.Information, message, moduleId, false);
        }

        /// <summary>
        /// Shows a message to the user.
        /// </summary>
        /// <param name="notificationType">The type of the notification (Permanent, Confirmable, Temporary).</param>
        /// <param name="alertType">The type of the alert (Info, Error, ...).</param>
        /// <param name="message">The message to show.</param>
        /// <param name="moduleId">The module id for which the notification should be active.</param>
        /// <param name="persists">Only available for temporary notifications. Determines if the message should be saved.</param>
        public INotification ShowMessage(NotificationType notificationType, AlertType alertType, LocalizableString message, Guid? moduleId, bool persists = true)
        {
            var notification = new DataStructure.Notification(moduleId, notificationType, alertType, message, persists);
            NotificationContainer.Notifications.Add(notification);
            // The rebuild uses the active module, so a message for another module is stored but
            // not shown until that module is activated.
            ReInitializeNotifications(((ILicensedModule)TaxModuleManager.Instance.ActiveModule).Id);
            return notification;
        }

        private void AddNotification(NotificationType notificationType, DataStructure.Notification notification, MainWindowViewModel vm)
        {
            // Permanent and confirmable view models go into vm.Notifications, which every rebuild
            // clears. Temporary ones go into a separate list that rebuilds never clear.
            if (notificationType == NotificationType.Permanent)
            {
                var permanentMessageViewModel = new PermanentNotificationViewModel(notification);
                vm.Notifications.Add(permanentMessageViewModel);
            }
            else if (notificationType == NotificationType.Confirmable)
            {
                var confirmableMessageViewModel = new ConfirmedNotifcationViewModel(notification);
                vm.Notifications.Add(confirmableMessageViewModel);
            }
            else if (notificationType == NotificationType.Temporary)
            {
                lock (lockObject)
                {
                    // Because rebuilds do not clear the temporary list, this reference check keeps
                    // a repeated rebuild from adding the same notification twice.
                    if (vm.TemporaryNotifications.Any(tn => ReferenceEquals(tn.Notification, notification)))
                    {
                        return;
                    }

                    var temporaryMessageViewModel = new TemporaryNotificationViewModel(notification);
                    temporaryMessageViewModel.RemoveNotification += OnRemoveNotification;

                    vm.TemporaryNotifications.Add(temporaryMessageViewModel);

                    // A second message shown in the same clock tick would get an existing key; it
                    // is still displayed but is not entered in the map.
                    if (!temporaryMessages.ContainsKey(DateTime.Now))
                    {
                        temporaryMessages.Add(DateTime.Now, temporaryMessageViewModel);
                    }

                    // Restarts the timer so it fires when the oldest message expires.
                    ReInitializeDispatcherTimer();
                }
            }
        }

        private void OnRemoveNotification(object sender, EventArgs e)
        {
            var messageViewModel = sender as TemporaryNotificationViewModel;
            if (messageViewModel == null)
            {
                return;
            }

            RemoveMessageByRemoveClicked(messageViewModel);
        }

        /// <summary>
        /// Called from Notification.Dispose; removes the notification from the container, the
        /// permanent and confirmable list, and the temporary list.
        /// </summary>
        internal void Remove(DataStructure.Notification notification)
        {
            var mainWindowViewModel = ViewModelLocator.MainWindow;
            var notificationViewModel = mainWindowViewModel.Notifications?.FirstOrDefault(n => ReferenceEquals(n.Notification, notification));
            NotificationContainer.Notifications.Remove(notification);
            if (notificationViewModel != null)
            {
                mainWindowViewModel.Notifications.Remove(notificationViewModel);
            }

            var temporaryViewModel = mainWindowViewModel.TemporaryNotifications?.OfType<TemporaryNotificationViewModel>().FirstOrDefault(tn => ReferenceEquals(tn.Notification, notification));
            if (temporaryViewModel != null)
            {
                // Goes through the view-model overload, which also drops the map entry and
                // reschedules the timer.
                Remove(temporaryViewModel);
            }
        }

        private void ReInitializeDispatcherTimer()
        {
            lock (lockObject)
            {
                // When the timer is idle, a new message gets the full 10 seconds.
                var interval = new TimeSpan(0, 0, 0, DEFAULT_INTERVAL_IN_SECONDS);

                if (dispatcherTimer.IsEnabled)
                {
                    dispatcherTimer.Stop();

                    if (temporaryMessages.Count > 0)
                    {
                        var minDateTime = temporaryMessages.Min(p => p.Key);

                        // Example: message A shown at t=0 and B at t=4 give an interval of 0 + 10
                        // - 4 = 6 seconds, so A still expires at t=10.
                        interval = minDateTime.AddSeconds(DEFAULT_INTERVAL_IN_SECONDS).Subtract(DateTime.Now);
                        if (interval.TotalSeconds < 0)
                        {
                            // An overdue oldest message fires after one second, because
                            // DispatcherTimer does not accept a negative interval.
                            interval = new TimeSpan(0, 0, 0, 1);
                        }
                    }
                }

                dispatcherTimer.Interval = interval;
                dispatcherTimer.Start();
            }
        }

        private void DispatcherTimerTick(object sender, EventArgs e)
        {
            lock (lockObject)
            {
                // Removes the entry with the oldest key, which is the one whose 10 seconds are up.
                RemoveMessageByDateTime(temporaryMessages.Min(p => p.Key));
            }
        }

        private void RemoveMessageByDateTime(DateTime keyToRemove)
        {
            lock (lockObject)
            {
                // The key may already be gone if the user dismissed that message first.
                if (!temporaryMessages.TryGetValue(keyToRemove, out var messageViewModel))
                {
                    return;
                }

                // Removal reschedules the timer for the next oldest message or stops it.
                Remove(messageViewModel);
            }
        }

        private void RemoveMessageByRemoveClicked(TemporaryNotificationViewModel temporaryNotification)
        {
            Remove(temporaryNotification);
        }

        private void Remove(TemporaryNotificationViewModel temporaryNotification)
        {
            lock (lockObject)
            {
                // Only a view model still in the list has its handler, map entry and container
                // entry removed; StopTimer runs in either case.
                if (ViewModelLocator.MainWindow.TemporaryNotifications.Remove(temporaryNotification))
                {
                    temporaryNotification.RemoveNotification -= OnRemoveNotification;
                    // If no pair matches, SingleOrDefault returns a default pair whose key is
                    // DateTime.MinValue, and removing that key does nothing.
                    var messageViewModel = temporaryMessages.SingleOrDefault(m => m.Value == temporaryNotification);
                    temporaryMessages.Remove(messageViewModel.Key);
                    // Dropping the notification from the container keeps later rebuilds from
                    // showing it again and SaveData from storing it.
                    NotificationContainer.Notifications.Remove(temporaryNotification.Notification);
                }

                StopTimer();
            }
        }

        private void StopTimer()
        {
            lock (lockObject)
            {
                // Messages still waiting reschedule the timer to the next oldest; an empty map
                // stops it.
                if (temporaryMessages.Count > 0)
                {
                    ReInitializeDispatcherTimer();
                }
                else
                {
                    dispatcherTimer.Stop();
                }
            }
        }

        public void ClearNotifications()
        {
            // Clears only the permanent and confirmable view models and the container; temporary
            // view models and the map stay.
            ViewModelLocator.MainWindow.Notifications.Clear();
            NotificationContainer.Notifications.Clear();
        }

        public void ReInitializeNotifications(Guid moduleId)
        {
            var mainWindowViewModel = ViewModelLocator.MainWindow;
            mainWindowViewModel.Notifications.Clear();
            // Notifications with a null ModuleId never match, so they are never shown here.
            foreach (var notification in NotificationContainer.Notifications.Where(n => n.ModuleId != null && n.ModuleId == moduleId).ToList())
            {
                AddNotification(notification.NotificationType, notification, mainWindowViewModel);
            }
        }

        public NotificationContainer NotificationContainer { get; set; }

        public void LoadData(string data)
        {
            if (!string.IsNullOrWhiteSpace(data))
            {
                try
                {
                    // If parsing throws, the empty catch leaves the container and list cleared
                    // here, and no rebuild happens.
                    ClearNotifications();
                    // The loaded notifications replace the previous set, because both lists were
                    // cleared just before.
                    var notificationCollection = JsonSerializer.Deserialize<NotificationContainer>(data);
                    notificationCollection.Notifications.ForEach(param => NotificationContainer.Notifications.Add(param));
                    ReInitializeNotifications(((ILicensedModule)TaxModuleManager.Instance.ActiveModule).Id);
                }
                catch (Exception)
                {
                    // do nothing if there are some problems with reading data from json file
                }
            }
            else
            {
                ClearNotifications();
                ReInitializeNotifications(((ILicensedModule)TaxModuleManager.Instance.ActiveModule).Id);
            }
        }

        private void OnAdditionalDataLoaded(object sender, EventArgs eventArgs)
        {
            // A missing entry passes null, which takes the blank branch and clears everything.
            var data = AdditionalDossierDataHandler.Instance.GetAdditionalDossierDataEntry(NOTIFICATIONS_KEY);
            LoadData(data?.Value);
        }

        private void OnAdditonalDataAdditionalDataSave(object sender, EventArgs e)
        {
            SaveData();
        }

        public void SaveData()
        {
            // Non-persisting notifications are removed from the live container, not only from the
            // saved copy, so later rebuilds no longer show them either.
            var notificationsToRemove = NotificationContainer.Notifications.Where(n => !n.Persists).ToList();
            
            NotificationContainer.Notifications.RemoveRange(notificationsToRemove);

            var notificationContainerSerialized = JsonSerializer.Serialize(NotificationContainer, true);
            // The stored entry is replaced only when serialization produced text.
            if (!string.IsNullOrEmpty(notificationContainerSerialized))
            {
                // Removing first leaves exactly one entry under the key.
                AdditionalDossierDataHandler.Instance.RemoveAdditionalDataEntry(NOTIFICATIONS_KEY);
                AdditionalDossierDataHandler.Instance.AddAdditionalDataEntry(NOTIFICATIONS_KEY, notificationContainerSerialized);
            }
        }
    }
}
