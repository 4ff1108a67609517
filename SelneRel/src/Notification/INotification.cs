namespace LorroTia.SelneRel.Notification
{
    using System;

    /// <summary>
    /// A notification shown by <see cref="NotificationService"/>; disposing it takes it away again.
    /// </summary>
    public interface INotification : IDisposable
    {
    }
}
