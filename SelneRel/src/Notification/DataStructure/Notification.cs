namespace LorroTia.SelneRel.Notification.DataStructure
{
    using System;

    using LorroTia.EvriVia.UtilitiesStandard.Localization;
    using LorroTia.SelneRel.BusinessObjects;

    public class Notification : INotification, IDisposable
    {
        public Notification(Guid? moduleId, NotificationType notificationType, AlertType alertType, LocalizableString message, bool persists)
        {
            ModuleId = moduleId;
            NotificationType = notificationType;
            AlertType = alertType;
            Message = message;
            Persists = persists;
        }

        /// <summary>
        /// Paramaterless constructor needed for deserialization.
        /// </summary>
        public Notification()
        {
        }

        /// <summary>
        /// The module id for which the notification is valid for.
        /// </summary>
        public Guid? ModuleId { get; set; }

        /// <summary>
        /// The type of the alert.
        /// </summary>
        public AlertType AlertType { get; set; }

        /// <summary>
        /// The type of the notification.
        /// </summary>
        public NotificationType NotificationType { get; set; }

        /// <summary>
        /// The message to show.
        /// </summary>
        public LocalizableString Message { get; set; }

        /// <summary>
        /// Determines if a temporary notification should be persistet or not.
        /// </summary>
        public bool Persists { get; set; }

        /// <summary>
        /// Disposing removes the notification from the container and from the window lists,
        /// whether or not a matching view model is shown.
        /// </summary>
        public void Dispose()
        {
            NotificationService.Instance.Remove(this);
        }
    }
}
