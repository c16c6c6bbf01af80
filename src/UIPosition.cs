/*
 * Converts between world positions and coordinates local to a RectTransform by way of
 * Camera.main's viewport space, scaling by half the rect's width and height.
 */
using UnityEngine;

public class UIPosition {
    //取得對應世界座標的UI座標，使用UI的接縮放方式(用於轉換UI中起始物件的RectTransform座標)
    public static Vector2 WorldToUI(RectTransform r, Vector3 pos) {
        // Viewport runs from 0 to 1. For example, x 0.75 minus a pivot of 0.5 gives 0.25.
        Vector2 ViewPos = (Vector2)Camera.main.WorldToViewportPoint(pos) - r.pivot;
        Vector2 result = ViewPos * 2;
        float w = r.rect.width / 2;
        float h = r.rect.height / 2;
        // With a width of 800, x becomes 0.25 * 2 * 400 = 200. Viewport depth is dropped.
        return new Vector2(result.x * w, result.y * h);
    }

    //取得對應UI座標的世界座標，使用UI的接縮放方式(用與當螢幕分辨比與遊戲相反，且有多個相同物件止想要那個座標)
    public static Vector3 UIToWorld(RectTransform r, Vector3 uiPos) {
        float w = r.rect.width / 2;
        float h = r.rect.height / 2;
        // Takes 200 / 400 = 0.5, adds 1 and halves it, giving 0.75. z is passed on as the distance
        // from the camera.
        Vector3 ViewPos = new Vector3((uiPos.x / w + 1) / 2, (uiPos.y / h + 1) / 2, uiPos.z); //轉為ViewPos(即0~1範圍)
        return Camera.main.ViewportToWorldPoint(ViewPos);
    }
}
