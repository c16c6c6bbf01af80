/// <summary>
/// 第一次使用時建立的單例。
/// </summary>
public class Singleton<T> where T : new()
{
    static T instance;

    public static T Instance
    {
        get
        {
            // For a class T, the first read constructs the object and later reads return that same
            // object.
            if (instance == null) instance = new T();
            return instance;
        }
    }
}
