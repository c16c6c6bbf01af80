/*
 * Offers to double money income in exchange for watching a full ad. The popup's state is driven
 * from outside: callers push the remaining time text, the slider value and the button state while
 * a boost runs. Only a Finished ad result starts the boost, opens the active-boost popup and
 * closes this one.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class PopupDoubleMoney : Popup {

    [SerializeField]
    private GameObject ButtonX;
    [SerializeField]
    private GameObject ButtonDoIt;

    [SerializeField]
    private Image ImageButtonDoIt;
    [SerializeField]
    private Sprite[] SpriteButtonDoIt;

    [SerializeField]
    private Button ButtonDoItScript;

    [SerializeField]
    private Text TextRemainTime;
    [SerializeField]
    private Slider SliderTime;

    [SerializeField]
    private RectTransform RectTransformLight;

    void Start() {
        EventTriggerListener.Get(ButtonX).onClick += OnClickEvent;
        EventTriggerListener.Get(ButtonDoIt).onClick += OnClickEvent;
    }

    public void ShowDoubleMoney() {
        MoveInScreen();
    }

    private void OnClickEvent(GameObject gameObjectClick) {
        if (gameObjectClick.Equals(ButtonX)) {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            MoveOutScreen();
        }
        else if (gameObjectClick.Equals(ButtonDoIt) && PlayerSave.GetDoubleMoneyTime() <= 0) {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            ShowOptions options = new ShowOptions();
            options.resultCallback = AdsResult;
            SingletonMono<AdsManager>.Instance.ShowAds(options);
        }
    }

    /// <summary>
    /// Skipped and Failed results do nothing, so the popup stays open and no boost is granted.
    /// </summary>
    private void AdsResult(ShowResult showResult) {
        switch (showResult) {
            case ShowResult.Finished:
                SingletonMono<GameSystem>.Instance.StartDoubleMoney();
                SingletonMono<PopupManager>.Instance.ShowPopupDoubleMoneyActive();
                MoveOutScreen();
                break;
            case ShowResult.Skipped:
                break;
            case ShowResult.Failed:
                break;
        }
    }

    public void SetTextRemainTime(string timeString) {
        TextRemainTime.text = timeString;
    }

    public void SetSliderTime(float timeValue) {
        SliderTime.value = timeValue;
    }

    /// <summary>
    /// A positive time means a boost is active. In that case the glow moves 10000 units right, off
    /// screen, the second sprite is used and the button is disabled. Zero or below restores the
    /// glow to y 273, uses the first sprite and enables the button, so SpriteButtonDoIt needs at
    /// least two entries.
    /// </summary>
    public void CheckButtonState(float time) {
        if (time > 0) {
            RectTransformLight.anchoredPosition = Vector2.right * 10000f;
            ImageButtonDoIt.sprite = SpriteButtonDoIt[1];
            ButtonDoItScript.enabled = false;
        }
        else {
            RectTransformLight.anchoredPosition = Vector2.up * 273f;
            ImageButtonDoIt.sprite = SpriteButtonDoIt[0];
            ButtonDoItScript.enabled = true;
        }
    }

}
