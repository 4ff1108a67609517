/*
 * Wraps the notification list in one object, the shape that NotificationService saves to and reads
 * from JSON.
 */
namespace LorroTia.SelneRel.Notification.DataStructure
{
    using System.Collections.ObjectModel;

    public class NotificationContainer
    {
        public NotificationContainer()
        {
            // Starts with an empty collection, so callers can add notifications right after
            // construction.
            Notifications = new Collection<Notification>();
        }

        public Collection<Notification> Notifications { get; set; }
    }
}
