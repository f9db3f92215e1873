using UnityEngine;

/// <summary>
/// The HS_SingletonGameObject instance, as a property.
/// </summary>
public class MonoSingleton<T> : HS.Base.HS_SingletonGameObject<T> where T : MonoBehaviour
{
    public static T Instance
    {
        get { return GetInstance(); }
    }
}

/// <summary>
/// One plain instance of T, made on first use.
/// </summary>
public class Singleton<T> where T : class, new()
{
    private static T mInstance;

    public static T Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new T();
            }
            return mInstance;
        }
    }
}
