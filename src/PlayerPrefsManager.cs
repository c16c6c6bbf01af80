/*
 * Wraps Unity PlayerPrefs for the audio mute flags, tutorial, rating and push flags, and the
 * chosen language. Each bool is stored as an int, 1 for true and 0 for false. Each getter first
 * writes a default when its key is missing, so reading a setting also creates it. The three static
 * bool fields are not written to PlayerPrefs and live only in memory.
 */
using UnityEngine;

public class PlayerPrefsManager
{
    /// <summary>
    /// These plain static fields start false on every launch.
    /// </summary>
    public static bool IsDeleteAll;
    public static bool IsSetValue;
    public static bool IsRecoverLand;

    public static void DeleteAll()
    {
        // NowLanguage is not deleted; after this, the next read of each deleted flag stores it
        // again as 0, false.
        PlayerPrefs.DeleteKey("IsMusicMute");
        PlayerPrefs.DeleteKey("IsSoundMute");
        PlayerPrefs.DeleteKey("IsFinishTutorial");
        PlayerPrefs.DeleteKey("IsRateUs");
        PlayerPrefs.DeleteKey("IsDoPush");
    }

    public static bool IsMusicMute
    {
        get
        {
            if (!PlayerPrefs.HasKey("IsMusicMute"))
                PlayerPrefs.SetInt("IsMusicMute", 0);
            // Any stored value other than 1 reads as false.
            return PlayerPrefs.GetInt("IsMusicMute") == 1;
        }
        set
        {
            PlayerPrefs.SetInt("IsMusicMute", value ? 1 : 0);
        }
    }

    public static bool IsSoundMute
    {
        get
        {
            if (!PlayerPrefs.HasKey("IsSoundMute"))
                PlayerPrefs.SetInt("IsSoundMute", 0);
            return PlayerPrefs.GetInt("IsSoundMute") == 1;
        }
        set
        {
            PlayerPrefs.SetInt("IsSoundMute", value ? 1 : 0);
        }
    }

    public static bool IsFinishTutorial
    {
        get
        {
            if (!PlayerPrefs.HasKey("IsFinishTutorial"))
                PlayerPrefs.SetInt("IsFinishTutorial", 0);
            return PlayerPrefs.GetInt("IsFinishTutorial") == 1;
        }
        set
        {
            PlayerPrefs.SetInt("IsFinishTutorial", value ? 1 : 0);
        }
    }

    public static bool IsRateUs
    {
        get
        {
            if (!PlayerPrefs.HasKey("IsRateUs"))
                PlayerPrefs.SetInt("IsRateUs", 0);
            return PlayerPrefs.GetInt("IsRateUs") == 1;
        }
        set
        {
            PlayerPrefs.SetInt("IsRateUs", value ? 1 : 0);
        }
    }

    public static bool IsDoPush
    {
        get
        {
            if (!PlayerPrefs.HasKey("IsDoPush"))
                PlayerPrefs.SetInt("IsDoPush", 0);
            return PlayerPrefs.GetInt("IsDoPush") == 1;
        }
        set
        {
            PlayerPrefs.SetInt("IsDoPush", value ? 1 : 0);
        }
    }

    public static string NowLanguage
    {
        get
        {
            // A missing language key is set to "EN" before it is returned.
            if (!PlayerPrefs.HasKey("NowLanguage"))
                PlayerPrefs.SetString("NowLanguage", "EN");
            return PlayerPrefs.GetString("NowLanguage");
        }
        set
        {
            PlayerPrefs.SetString("NowLanguage", value);
        }
    }
}
