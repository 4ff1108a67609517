namespace LorroTia.SelneRel.Notification
{
    /// <summary>
    /// How a notification is shown: kept until its module drops it, kept until the user confirms it,
    /// or shown for a few seconds.
    /// </summary>
    public enum NotificationType
    {
        Permanent,
        Confirmable,
        Temporary
    }
}
