// Stand-in for Plugin.Toasts (Xamarin, not served here): plain; a notification is written as a line on standard output (the host's screen).
using System;
using System.Threading.Tasks;

namespace Plugin.Toasts
{
    public interface INotificationOptions
    {
        string Title { get; }
        string Description { get; }
    }

    public class NotificationOptions : INotificationOptions
    {
        public string Title { get; set; }
        public string Description { get; set; }
    }

    public interface INotificationResult
    {
    }

    public class NotificationResult : INotificationResult
    {
    }

    public interface IToastNotificator
    {
        Task<INotificationResult> Notify(INotificationOptions options);
    }

    public class ToastNotification : IToastNotificator
    {
        public static void Init(object activity)
        {
        }

        public Task<INotificationResult> Notify(INotificationOptions options)
        {
            Console.WriteLine("[Toast] " + options.Title + ": " + options.Description);
            return Task.FromResult<INotificationResult>(new NotificationResult());
        }
    }
}
