/*
 * Shows a simple tip popup and, when its close button is pressed, slides it away and runs the
 * callback passed to ShowTips, if one was passed.
 */
using UnityEngine;
using DG.Tweening;


public class PopupTips : Popup
{
    public delegate void TipsAfterDo();

    [SerializeField]
    GameObject CloseButton;

    public TipsAfterDo ThisTipsAfterDo;

    public void Start()
    {
        EventTriggerListener.Get(CloseButton).onClick += OnclickEvent;
    }

    /// <summary>顯示提示
    /// 
    /// </summary>
    /// <param name="tipsAfterDo"> 提示關閉後要做什麼(無則給NULL)   </param>
    public void ShowTips(TipsAfterDo tipsAfterDo = null)
    {
        MoveInScreen();
        ThisTipsAfterDo = tipsAfterDo;
    }

    // 按下 按鈕
    void OnclickEvent(GameObject gameObjectClick)
    {
        if (gameObjectClick.Equals(CloseButton))
        {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            MoveOutScreen();
            // The callback stays stored after it runs and is replaced only by the next ShowTips
            // call.
            if (ThisTipsAfterDo != null)
            {
                ThisTipsAfterDo();
            }
        }
    }
}
