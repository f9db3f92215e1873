using UnityEngine;

namespace HS.Base
{
    /// <summary>
    /// GetInstance makes the object "S_&lt;type name&gt;" holding one T, kept across scenes, and makes it
    /// again once it is destroyed.
    /// </summary>
    public class HS_SingletonGameObject<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T mInstance;

        public static T GetInstance()
        {
            if (mInstance == null)
            {
                GameObject go = new GameObject("S_" + typeof(T).Name);
                DontDestroyOnLoad(go);
                mInstance = go.AddComponent<T>();
            }
            return mInstance;
        }
    }
}
