/*
 * Schedules two local notifications when the app is paused or quits, and cancels them when it
 * starts or regains focus. Start loads both localized message texts before the first cancel, so
 * they are ready whenever a pause comes. Each pause or quit schedules again under ids 11 and 12
 * and sets the IsDoPush preference.
 */
using UnityEngine;

public class NotificationManager : MonoBehaviour
{
    private string PushFreeGiftContent;
    private string PushNotPlayContent;

    private void Awake()
    {
    }

    private void Start()
    {
        PushFreeGiftContent = Singleton<LocaliztionManager>.Instance.LocaliztionText(1200024);
        PushNotPlayContent = Singleton<LocaliztionManager>.Instance.LocaliztionText(1200025);
        CancelPush();
    }

    private void CancelPush()
    {
        // Ids 11 and 12 are the ones PushFreeGift and PushNotPlay use, so these calls remove
        // anything those methods scheduled.
        LocalNotification.CancelNotification(11);
        LocalNotification.CancelNotification(12);
    }

    private void OnApplicationPause(bool pause)
    {
        // Only going into the background schedules; coming back is handled by OnApplicationFocus.
        if (!pause)
            return;
        PushFreeGift();
        PushNotPlay();
        PlayerPrefsManager.IsDoPush = true;
    }

    private void OnApplicationQuit()
    {
        PushFreeGift();
        PushNotPlay();
        PlayerPrefsManager.IsDoPush = true;
    }

    private void OnApplicationFocus(bool focus)
    {
        if (!focus)
            return;
        CancelPush();
    }

    private void TestPush()
    {
        LocalNotification.SendNotification(101, new System.TimeSpan(0, 0, 10), "Fuse City", "JoJoooooooooooooooooooo", Color.clear, true, true, true, "app_icon");
    }

    private void PushFreeGift()
    {
        if (PlayerSave.GetFreeGiftBoxTime(1) <= 0)
            return;
        int hours = PlayerSave.GetFreeGiftBoxTime(1) / 3600;
        // The stored value is read as seconds, e.g. 3725 gives 1 hour, (3725-3600)/60 = 2 minutes
        // and 125-120 = 5 seconds.
        int minutes = (PlayerSave.GetFreeGiftBoxTime(1) - hours * 60 * 60) / 60;
        int seconds = PlayerSave.GetFreeGiftBoxTime(1) - hours * 60 * 60 - minutes * 60;
        LocalNotification.SendNotification(11, new System.TimeSpan(hours, minutes, seconds), "Fuse City", PushFreeGiftContent, Color.clear, true, true, true, "app_icon");
    }

    private void PushNotPlay()
    {
        LocalNotification.SendNotification(12, new System.TimeSpan(10, 0, 0), "Fuse City", PushNotPlayContent, Color.clear, true, true, true, "app_icon");
    }
}
