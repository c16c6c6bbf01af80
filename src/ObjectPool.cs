/*
 * Reuses instances of T. Get pops a released instance, or constructs a new one when the stack is
 * empty, then runs the optional get callback. Release runs the optional release callback before
 * pushing the element back for a later Get.
 */
using System.Collections.Generic;
using UnityEngine.Events;

/// <summary>
/// 簡單物件池: 空了就 new 一個。
/// </summary>
public class ObjectPool<T> where T : new()
{
    readonly Stack<T> Stack = new Stack<T>();
    readonly UnityAction<T> ActionOnGet;
    readonly UnityAction<T> ActionOnRelease;

    public ObjectPool(UnityAction<T> actionOnGet, UnityAction<T> actionOnRelease)
    {
        ActionOnGet = actionOnGet;
        ActionOnRelease = actionOnRelease;
    }

    public T Get()
    {
        T element = Stack.Count == 0 ? new T() : Stack.Pop();
        if (ActionOnGet != null) ActionOnGet(element);
        return element;
    }

    public void Release(T element)
    {
        if (ActionOnRelease != null) ActionOnRelease(element);
        Stack.Push(element);
    }
}
