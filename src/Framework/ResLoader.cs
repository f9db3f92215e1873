using UnityEngine;

/// <summary>
/// Loads assets from Resources and makes copies of them.
/// </summary>
public static class ResLoader
{
    public static T Load<T>(string path) where T : Object
    {
        return Resources.Load<T>(path);
    }

    public static GameObject LoadAndCreat(string path, Transform parent = null)
    {
        return Object.Instantiate(Resources.Load<GameObject>(path), parent);
    }

    public static T LoadAndCreat<T>(string path) where T : Object
    {
        return Object.Instantiate(Resources.Load<T>(path));
    }
}
