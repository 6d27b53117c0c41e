using UnityEngine;

#if UNITY_IOS
using Unity.Notifications.iOS;
#elif UNITY_ANDROID
using Unity.Notifications.Android;
#endif

public class LocalPushNotificationHandler : MonoBehaviour
{
    private const string CHANNEL = "goosegoosechannel";

    public static LocalPushNotificationHandler Instance;

    void Start()
    {
#if UNITY_IOS
        AuthorizationRequest request = new AuthorizationRequest(
            AuthorizationOption.Badge |
            AuthorizationOption.Sound |
            AuthorizationOption.Alert, true);
#elif UNITY_ANDROID
        var c = new AndroidNotificationChannel()
        {
            Id = CHANNEL,
            Name = "GooseGooseCaller",
            Importance = Importance.Default,
            Description = "Title",
            CanShowBadge = true,
            CanBypassDnd = true,
            LockScreenVisibility = LockScreenVisibility.Public,
            EnableLights = true,
            EnableVibration = true,
        };

        AndroidNotificationCenter.RegisterNotificationChannel(c);
#endif
    }

    public static void UpdateAdStreakNotification()
    {
        // Set notification text here
        string[] adStreakText =
        {
            $"Honk Honk! Advertise playing Goose Goose Duck!", 
            $"Want to be an Influencer? Advertise playing Goose Goose Duck!", 
            $"Want to help your favourite streamers? Help them advertise playing Goose Goose Duck!",
            $"Want to win in Goose Goose Duck? Come back and get a sneaky advantage!",
        };
        string adStreakTitle = "ad";

        int notificationTriggerDay = 1;

        #if UNITY_IOS

        #elif UNITY_ANDROID
        AndroidNotificationCenter.CancelNotification(adStreakTitle.GetHashCode());
        AndroidNotification gameNotification = new AndroidNotification();
        gameNotification.FireTime = System.DateTime.Now.AddDays(notificationTriggerDay);
        gameNotification.Title = adStreakTitle;
        gameNotification.Text = adStreakText[notificationTriggerDay - 1];
        gameNotification.ShowTimestamp = true;

        AndroidNotificationCenter.SendNotificationWithExplicitID(gameNotification, CHANNEL, adStreakTitle.GetHashCode());
        #endif
    }
}
