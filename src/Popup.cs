/*
 * Shows a popup by moving its RectTransform to the anchor origin and hides it 10000 units to the
 * right. IsShow records which, so ClosePage moves only a shown popup.
 */
using UnityEngine;

/// <summary>
/// 彈窗基底: 移進畫面顯示，移到 x 10000 隱藏 (物件保持啟用)。
/// </summary>
public class Popup : MonoBehaviour
{
    public bool IsShow { get; protected set; }

    protected void MoveInScreen()
    {
        ((RectTransform)transform).anchoredPosition = Vector2.zero;
        IsShow = true;
    }

    protected void MoveOutScreen()
    {
        ((RectTransform)transform).anchoredPosition = Vector2.right * 10000f;
        IsShow = false;
    }

    public void ClosePage()
    {
        if (IsShow) MoveOutScreen();
    }
}
