/*
 * Hooks this component into the native plugin's notification service. OnEnable adds five handlers
 * to its static events, and OnDisable removes the same five, so the handlers are attached only
 * while the component is enabled. Start finds the AnalyticsHelper that the handlers report to and
 * asks for remote notification registration. It then clears pending local notifications and
 * schedules one daily reminder built by CreateNotification. Each launch or receive event, local or
 * remote, turns into one AnalyticsHelper call, and the registration result is ignored.
 */
using System;
using UnityEngine;
using VoxelBusters.NativePlugins;

public class GCMManager : MonoBehaviour{

    /// <summary>
    /// Assigned in Start with FindObjectOfType. The four launch and receive handlers call through
    /// it, so they rely on Start having run and on an AnalyticsHelper existing in the scene.
    /// </summary>
    private AnalyticsHelper analyticsHelper;

    #region MONOBEHAVIOUR_METHODS
    //METHOD CALLS TO ADD LISTENERS FOR NOTIFICATION SERVICE!
    void OnEnable()
    {
        //In order to receive callback related to notification service, you need to register event handler of type, NotificationService.
        NotificationService.DidFinishRegisterForRemoteNotificationEvent += OnFinishedRemoteNotificationRegistration;
        NotificationService.DidLaunchWithLocalNotificationEvent += OnLaunchedWithLocalNotification;
        NotificationService.DidLaunchWithRemoteNotificationEvent += OnLaunchedWithRemoteNotification;
        NotificationService.DidReceiveLocalNotificationEvent += OnReceivingLocalNotification;
        NotificationService.DidReceiveRemoteNotificationEvent += OnReceivingRemoteNotification;
    }

    /// <summary>
    /// Gets either a device token or an error text once registration ends, and does nothing with
    /// either.
    /// </summary>
    private void OnFinishedRemoteNotificationRegistration(string _deviceToken, string _error)
    {
    }

    /// <summary>
    /// Launch handlers run when the app is opened from a notification, and receive handlers run
    /// when one arrives. Only the kind of event goes to analytics; the notification argument is not
    /// read.
    /// </summary>
    private void OnLaunchedWithLocalNotification(CrossPlatformNotification _notification)
    {
        analyticsHelper.AnalyticsOpenedOnLocalNotification();
    }

    private void OnLaunchedWithRemoteNotification(CrossPlatformNotification _notification)
    {
        analyticsHelper.AnalyticsOpenedOnRemoteNotification();
    }

    private void OnReceivingLocalNotification(CrossPlatformNotification _notification)
    {
        analyticsHelper.LocalNotificationReceived();
    }

    private void OnReceivingRemoteNotification(CrossPlatformNotification _notification)
    {
        analyticsHelper.RemoteNotificationReceived();
    }
    // Method called to remove listener for notifications

    void OnDisable()
    {
        // Each -= matches a += in OnEnable with the same method group. Disabling removes exactly
        // these handlers, so a later OnEnable does not stack duplicates.
        NotificationService.DidFinishRegisterForRemoteNotificationEvent -= OnFinishedRemoteNotificationRegistration;
        NotificationService.DidLaunchWithLocalNotificationEvent -= OnLaunchedWithLocalNotification;
        NotificationService.DidLaunchWithRemoteNotificationEvent -= OnLaunchedWithRemoteNotification;
        NotificationService.DidReceiveLocalNotificationEvent -= OnReceivingLocalNotification;
        NotificationService.DidReceiveRemoteNotificationEvent -= OnReceivingRemoteNotification;
    }

    #endregion
    void Start()
    {
        analyticsHelper = FindObjectOfType<AnalyticsHelper>();

        // The outcome comes back later through OnFinishedRemoteNotificationRegistration, not as a
        // return value.
        NPBinding.NotificationService.RegisterForRemoteNotifications();
        // The first reminder fires one second after start and then repeats once a day; the one
        // an earlier Start scheduled is cancelled first, so only one stays.
        NPBinding.NotificationService.CancelAllLocalNotification();
        // 1L is the delay in seconds that becomes _fireAfterSec.
        CrossPlatformNotification _notification = CreateNotification(1L, eNotificationRepeatInterval.DAY);
        NPBinding.NotificationService.ScheduleLocalNotification(_notification);
    }

    // Method called to create notification object 
    private CrossPlatformNotification CreateNotification(long _fireAfterSec, eNotificationRepeatInterval _repeatInterval)
    {
        // Various user defined info (required)
        System.Collections.IDictionary _userInfo = new System.Collections.Generic.Dictionary<string, string> ();
        // UserInfo gets one fixed entry, and nothing in this class reads it back.
        _userInfo["data"] = "add what is required";

        // iOS specific properties.
        CrossPlatformNotification.iOSSpecificProperties _iosProperties   = new CrossPlatformNotification.iOSSpecificProperties ();
        // These fields are only in the iOS block; the Android block below fills its own title,
        // ticker and icon fields instead.
        _iosProperties.HasAction    = true;
        _iosProperties.AlertAction  = "alert action";

        // Android specific properties.
        CrossPlatformNotification.AndroidSpecificProperties _androidProperties   = new CrossPlatformNotification.AndroidSpecificProperties();
        _androidProperties.ContentTitle     = "Come Back!";
        _androidProperties.TickerText       = "It's time to play Dradelix again!";
        // LargeIcon here and SoundName below refer to asset files by file name.
        _androidProperties.LargeIcon        = "NotificationImage.png";

        // Create notification object
        CrossPlatformNotification _notification   = new CrossPlatformNotification()
        {
            AlertBody           = "It\'s time to play Dradelix again!",
            FireDate            = System.DateTime.Now.AddSeconds(_fireAfterSec),
            RepeatInterval      = _repeatInterval,
            UserInfo            = _userInfo,
            SoundName           = "Notification.mp3",
            iOSProperties       = _iosProperties,
            AndroidProperties   = _androidProperties
        };

        // FireDate was taken from local DateTime.Now when the object was built. With _fireAfterSec
        // 1 and Start at 10:00:00 it is 10:00:01, and the DAY interval repeats from that time.
        return _notification;
    }




}
