/*
 * Shows the amount earned while away, with a button offering double through a rewarded ad.
 * ShowBackEarn must be called first, because it stores the amount that the ad callback later pays
 * out. The double button shows an ad and handles the result in AdsResult. The close button only
 * moves the popup off screen.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class PopupBackEarn : Popup
{
    [SerializeField]
    private Text TextEarn;
    [SerializeField]
    private Text TextDouble;
    [SerializeField]
    private GameObject ButtonDouble;

    [SerializeField]
    private Image ImageTitle;
    [SerializeField]
    private Sprite[] SpriteTitle;
    [SerializeField]
    private GameObject ButtonX;

    private float Earn;

    private void Start()
    {
        EventTriggerListener.Get(ButtonDouble).onClick += OnClickEvent;
        EventTriggerListener.Get(ButtonX).onClick += OnClickEvent;
    }

    public void ShowBackEarn(float earn)
    {
        MoveInScreen();
        TextEarn.text = GameSystem.ToUnitString(earn);
        Earn = earn;
        TextDouble.text = GameSystem.ToUnitString(Earn * 2);
        // Only ZH_TW and ZH_CH have their own title sprites. Every other language, and any unknown
        // code, uses index 0.
        switch (PlayerPrefsManager.NowLanguage)
        {
            case "EN":
                ImageTitle.sprite = SpriteTitle[0];
                break;
            case "ZH_TW":
                ImageTitle.sprite = SpriteTitle[1];
                break;
            case "ZH_CH":
                ImageTitle.sprite = SpriteTitle[2];
                break;
            case "JA":
                ImageTitle.sprite = SpriteTitle[0];
                break;
            case "KO":
                ImageTitle.sprite = SpriteTitle[0];
                break;
            default:
                ImageTitle.sprite = SpriteTitle[0];
                break;
        }

    }

    private void OnClickEvent(GameObject gameObjectClick)
    {
        if (gameObjectClick.Equals(ButtonDouble))
        {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            // The ad is shown with AdsResult as its callback, and nothing is paid until that
            // callback reports the result.
            ShowOptions options = new ShowOptions();
            options.resultCallback = AdsResult;
            SingletonMono<AdsManager>.Instance.ShowAds(options);
            return;
        }
        if (gameObjectClick.Equals(ButtonX))
        {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            MoveOutScreen();
            return;
        }
    }

    private void AdsResult(ShowResult showResult)
    {
        switch (showResult)
        {
            case ShowResult.Finished:
                // Adds Earn again plus 20% per prestige level, while the tip shows Earn × 2. For
                // example, Earn 1000 at prestige 2 adds 1000 + 400 = 1400.
                SingletonMono<GameInfo>.Instance.Money += Earn + Earn * 0.2f * PlayerSave.GetPrestige(1);
                SingletonMono<PopupManager>.Instance.ShowPopupBackEarnDoubleTips(Earn * 2);
                MoveOutScreen();
                break;
            // Skipped or failed ads pay nothing and leave the popup open, so the player can try
            // again or close it.
            case ShowResult.Skipped:
                break;
            case ShowResult.Failed:
                break;
        }
    }
}
