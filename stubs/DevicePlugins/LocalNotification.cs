// Stand-in for Plugin.LocalNotification: the phone's notification tray. It prints each notification
// and keeps the ones shown.
namespace Plugin.LocalNotification
{
    public class NotificationRequest
    {
        public int NotificationId { get; set; }
        public string? Title { get; set; }
        public string? Subtitle { get; set; }
        public string? Description { get; set; }
        public int BadgeNumber { get; set; }
        public NotificationRequestSchedule? Schedule { get; set; }
    }

    public class NotificationRequestSchedule
    {
        public DateTime? NotifyTime { get; set; }
    }

    public class LocalNotificationCenter
    {
        public static LocalNotificationCenter Current { get; } = new();

        public List<NotificationRequest> Shown { get; } = new();

        /// <summary>
        /// The notification is shown at once and Schedule.NotifyTime is ignored. The plugin holds a
        /// scheduled notification until that time.
        /// </summary>
        public Task<bool> Show(NotificationRequest request)
        {
            lock (Shown) Shown.Add(request);
            Console.WriteLine($"[notificación #{request.NotificationId}] {request.Title}: {request.Description}");
            return Task.FromResult(true);
        }
    }

    public static class AppBuilderExtensions
    {
        public static MauiAppBuilder UseLocalNotification(this MauiAppBuilder builder) => builder;
    }
}
