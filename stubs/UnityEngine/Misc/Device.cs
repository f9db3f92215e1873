// Stands in for Unity's engine (the Android device side: calls do nothing) in the headless build.
namespace UnityEngine
{
    public static class Handheld
    {
        public static void Vibrate()
        {
        }
    }

    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args)
        {
        }

        public void Call(string methodName, params object[] args)
        {
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return Result<T>();
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return Result<T>();
        }

        public T GetStatic<T>(string fieldName)
        {
            return Result<T>();
        }

        /// <summary>default(T), but a fresh object where a Java object is expected, so calls can go on.</summary>
        private static T Result<T>()
        {
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(typeof(T).Name) : default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
