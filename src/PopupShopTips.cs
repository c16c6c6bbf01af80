/*
 * Shows a popup that points the player to the shop. On start it nudges the button group to fit a
 * few screen shapes. Clicking the shop button opens the shop popup, hides the shop exclamation
 * marker on PageClick and slides this popup away.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class PopupShopTips : Popup
{
    [SerializeField]
    GameObject ButtonShop;

    [SerializeField]
    RectTransform ButtonGroupRectTransform;

    void Start()
    {
        FixDPI();
        EventTriggerListener.Get(ButtonShop).onClick += OnClickEvent;
    }

    // 修正 DPI 解析度
    void FixDPI()
    {
        // The height-to-width ratio is rounded to two decimals so it can match the listed shapes.
        // For example, 2048 / 1536 = 1.333 rounds to 1.33, and the group moves 180 to the right.
        // Any other ratio keeps the authored layout.
        float Proportion = (float)Math.Round((float)Screen.height / Screen.width, 2);
        if (Proportion == 1.33f)
        {
            ButtonGroupRectTransform.anchoredPosition += Vector2.right * 180;
        }
        else if (Proportion == 1.67f)
        {
            ButtonGroupRectTransform.anchoredPosition += Vector2.right * 35;
        }
        else if (Proportion == 1.6f)
        {
            ButtonGroupRectTransform.anchoredPosition += Vector2.right * 60;
        }
        else if (Proportion == 2.17f)
        {
            // Unlike the other cases, this one sets an absolute position rather than adding an
            // offset.
            ButtonGroupRectTransform.anchoredPosition = Vector2.right * 28 + Vector2.up * -258;
        }
    }

    // 顯示  商店頁面提示 彈窗
    public void ShowShopTips()
    {
        MoveInScreen();
    }

    // 點擊 按鈕事件
    void OnClickEvent(GameObject gameObjectClick)
    {
        if (gameObjectClick.Equals(ButtonShop))
        {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            SingletonMono<PopupManager>.Instance.ShowPopupShop();
            SingletonMono<PageClick>.Instance.HideExclamationShop();
            MoveOutScreen();
        }
    }
}
