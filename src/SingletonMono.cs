using UnityEngine;

/// <summary>
/// 場景中唯一的 T，第一次取用時才找 (不靠自己的 Awake)。
/// </summary>
public class SingletonMono<T> : MonoBehaviour where T : MonoBehaviour
{
    static T instance;

    public static T Instance
    {
        get
        {
            // 被摧毀後 (fake null) 重新找
            if (instance == null) instance = FindObjectOfType<T>();
            return instance;
        }
    }
}
