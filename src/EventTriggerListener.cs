/*
 * Get gives an object one listener and reuses it on later calls. Pointer click, down and up are
 * forwarded to the matching delegate with the object, and events with no delegate set are ignored.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 點擊、按下、放開的事件轉發。
/// </summary>
public class EventTriggerListener : EventTrigger
{
    public delegate void VoidDelegate(GameObject go);
    /// <summary>
    /// These are public delegate fields, so assigning with = replaces any earlier handler rather
    /// than adding to it.
    /// </summary>
    public VoidDelegate onClick, onDown, onUp;

    public static EventTriggerListener Get(GameObject go)
    {
        EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
        if (listener == null) listener = go.AddComponent<EventTriggerListener>();
        return listener;
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        if (onClick != null) onClick(gameObject);
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        if (onDown != null) onDown(gameObject);
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        if (onUp != null) onUp(gameObject);
    }
}
