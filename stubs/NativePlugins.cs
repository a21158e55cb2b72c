// Stand-in for the native plugins (VoxelBusters.NativePlugins): the device's notifications,
// game services (sign-in, leaderboards) and sharing sheets. No device and no game server: it
// keeps what it is given, prints what a player would see, and calls back at once.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace VoxelBusters.NativePlugins
{
    public static class NPBinding
    {
        public static NotificationService NotificationService { get; } = new NotificationService();
        public static GameServices GameServices { get; private set; } = new GameServices();
        public static Sharing Sharing { get; private set; } = new Sharing();

        /// <summary>The device keeps the local notifications scheduled by an earlier launch.</summary>
        internal static void Reset()
        {
            GameServices = new GameServices();
            Sharing = new Sharing();
            NotificationService.ClearEvents();
        }
    }

    public enum eNotificationRepeatInterval { NONE, DAY }

    public class CrossPlatformNotification
    {
        public string AlertBody { get; set; }
        public DateTime FireDate { get; set; }
        public eNotificationRepeatInterval RepeatInterval { get; set; }
        public IDictionary UserInfo { get; set; }
        public string SoundName { get; set; }
        public iOSSpecificProperties iOSProperties { get; set; }
        public AndroidSpecificProperties AndroidProperties { get; set; }

        public class iOSSpecificProperties
        {
            public bool HasAction { get; set; }
            public string AlertAction { get; set; }
        }

        public class AndroidSpecificProperties
        {
            public string ContentTitle { get; set; }
            public string TickerText { get; set; }
            public string LargeIcon { get; set; }
        }
    }

    public class NotificationService
    {
        public static event Action<string, string> DidFinishRegisterForRemoteNotificationEvent;
        public static event Action<CrossPlatformNotification> DidLaunchWithLocalNotificationEvent;
        public static event Action<CrossPlatformNotification> DidLaunchWithRemoteNotificationEvent;
        public static event Action<CrossPlatformNotification> DidReceiveLocalNotificationEvent;
        public static event Action<CrossPlatformNotification> DidReceiveRemoteNotificationEvent;

        /// <summary>The local notifications scheduled so far.</summary>
        public readonly List<CrossPlatformNotification> Scheduled = new List<CrossPlatformNotification>();

        public void RegisterForRemoteNotifications()
        {
            DidFinishRegisterForRemoteNotificationEvent?.Invoke(Guid.NewGuid().ToString("N"), null);
        }

        public void ScheduleLocalNotification(CrossPlatformNotification notification)
        {
            Scheduled.Add(notification);
        }

        public void CancelAllLocalNotification()
        {
            Scheduled.Clear();
        }

        /// <summary>The device delivers every scheduled notification to the running game.</summary>
        public void DeliverLocalNotifications()
        {
            // This stub prints nothing and has no device. It calls the receive event once for each
            // scheduled notification on a copy of the list, so a handler that cancels or schedules
            // notifications does not break the loop.
            foreach (CrossPlatformNotification n in Scheduled.ToList()) DidReceiveLocalNotificationEvent?.Invoke(n);
        }

        public void ReceiveRemoteNotification(CrossPlatformNotification n) { DidReceiveRemoteNotificationEvent?.Invoke(n); }
        public void LaunchWithLocalNotification(CrossPlatformNotification n) { DidLaunchWithLocalNotificationEvent?.Invoke(n); }
        public void LaunchWithRemoteNotification(CrossPlatformNotification n) { DidLaunchWithRemoteNotificationEvent?.Invoke(n); }

        internal static void ClearEvents()
        {
            DidFinishRegisterForRemoteNotificationEvent = null;
            DidLaunchWithLocalNotificationEvent = null;
            DidLaunchWithRemoteNotificationEvent = null;
            DidReceiveLocalNotificationEvent = null;
            DidReceiveRemoteNotificationEvent = null;
        }
    }

    public enum eLeaderboardTimeScope { ALL_TIME }

    public class LocalUser
    {
        public bool IsAuthenticated { get; private set; }

        public void Authenticate(Action<bool, string> onCompletion)
        {
            // Sign-in always succeeds at once in this stub, with no player prompt and no chance of
            // failure.
            IsAuthenticated = true;
            onCompletion(true, null);
        }

        public override string ToString() { return "local player"; }
    }

    public class GameServices
    {
        /// <summary>The best score reported to each leaderboard id.</summary>
        public readonly Dictionary<string, long> Leaderboards = new Dictionary<string, long>();

        public LocalUser LocalUser { get; } = new LocalUser();

        public bool IsAvailable() { return true; }

        public void ReportScoreWithGlobalID(string globalID, long score, Action<bool, string> onCompletion)
        {
            // The stub keeps only the best score for each leaderboard id, in memory, and always
            // reports success.
            if (!Leaderboards.TryGetValue(globalID, out long best) || score > best) Leaderboards[globalID] = score;
            onCompletion(true, null);
        }

        public void ShowLeaderboardUIWithGlobalID(string globalID, eLeaderboardTimeScope timeScope, Action<string> onCompletion)
        {
            Console.WriteLine("leaderboard " + globalID + ": " + (Leaderboards.TryGetValue(globalID, out long best) ? LocalUser + " " + best : "no scores"));
            onCompletion(null);
        }
    }

    public enum eShareResult { CLOSED }

    public abstract class ShareComposer
    {
        internal abstract string Describe();
    }

    public abstract class ScreenshotShareComposer : ShareComposer
    {
        internal bool screenshot;

        public void AttachScreenShot() { screenshot = true; }

        internal string Screenshot() { return screenshot ? " [screenshot attached]" : string.Empty; }
    }

    public class MessageShareComposer : ShareComposer
    {
        public string Body { get; set; }
        internal override string Describe() { return "message: " + Body; }
    }

    public class MailShareComposer : ScreenshotShareComposer
    {
        public string Subject { get; set; }
        public string Body { get; set; }
        public bool IsHTMLBody { get; set; }
        internal override string Describe() { return "mail: " + Subject + " / " + Body + Screenshot(); }
    }

    public class FBShareComposer : ScreenshotShareComposer
    {
        internal override string Describe() { return "facebook:" + Screenshot(); }
    }

    public class WhatsAppShareComposer : ScreenshotShareComposer
    {
        public string Text { get; set; }
        internal override string Describe() { return "whatsapp: " + Text + Screenshot(); }
    }

    public class TwitterShareComposer : ScreenshotShareComposer
    {
        public string Text { get; set; }
        internal override string Describe() { return "twitter: " + Text + Screenshot(); }
    }

    public class Sharing
    {
        public bool IsMailServiceAvailable() { return true; }
        public bool IsFBShareServiceAvailable() { return true; }
        public bool IsWhatsAppServiceAvailable() { return true; }
        public bool IsTwitterShareServiceAvailable() { return true; }

        public void ShowView(ShareComposer composer, Action<eShareResult> onCompletion)
        {
            // The stub prints the message and reports CLOSED at once; no share sheet is shown.
            Console.WriteLine("share via " + composer.Describe());
            onCompletion(eShareResult.CLOSED);
        }
    }
}

namespace VoxelBusters.NativePlugins.Demo
{
    internal class NamespacePlaceholder { }
}

namespace VoxelBusters.Utility
{
    internal class NamespacePlaceholder { }
}

namespace VoxelBusters.DebugPRO
{
    internal class NamespacePlaceholder { }
}
