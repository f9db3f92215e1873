// Stand-in for Unity's engine (time, input, screen, application, camera, log, WWW, 2D physics parts), for the headless build.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now;

        public static float time { get { return (float)now; } }
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    /// <summary>Fed by Host.TouchDown/TouchMove/TouchUp/PressKey; Down/Up last one frame.</summary>
    public static class Input
    {
        internal static bool down;
        internal static bool up;
        internal static bool held;
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; internal set; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
        public static float GetAxis(string axisName) { return 0; }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 720;
        public static int height { get; private set; } = 1280;
        public static int sleepTimeout { get; set; }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class Application
    {
        internal static string persistentPath;

        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>The folder holding StreamingAssets/ and Resources/ (the build copies them beside the binaries).</summary>
        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
        public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }

        /// <summary>Set by Host.PersistentDataPath, else ./save; made if missing, as on a device.</summary>
        public static string persistentDataPath
        {
            get { return Directory.CreateDirectory(persistentPath ?? Path.GetFullPath("save")).FullName; }
        }

        public static SystemLanguage systemLanguage
        {
            get { return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "zh" ? SystemLanguage.ChineseSimplified : SystemLanguage.English; }
        }

        public static void Quit()
        {
            Host.QuitRequested = true;
        }
    }

    /// <summary>Camera.main is orthographic, 10 world units high, centred on the origin, at z -10.</summary>
    public class Camera : Behaviour
    {
        static Camera main_;

        public float orthographicSize = 5;

        public static Camera main
        {
            get
            {
                if (main_ == null)
                {
                    GameObject go = new GameObject("Main Camera", false) { tag = "MainCamera" };
                    go.transform.position = new Vector3(0, 0, -10);
                    main_ = (Camera)go.Attach(typeof(Camera));
                }
                return main_;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unit = 2 * orthographicSize / Screen.height;
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x - Screen.width * 0.5f) * unit, c.y + (position.y - Screen.height * 0.5f) * unit, c.z + position.z);
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Host.Log.WriteLine(message); }
        public static void LogWarning(object message) { Host.Log.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Host.Log.WriteLine("Error: " + message); }
    }

    /// <summary>Reads a file path or file:// URL at once; a coroutine yielding it resumes next frame.</summary>
    public class WWW : IDisposable
    {
        public WWW(string url)
        {
            try
            {
                bytes = File.ReadAllBytes(url.StartsWith("file://") ? url.Substring(7) : url);
                text = new StreamReader(new MemoryStream(bytes)).ReadToEnd();
            }
            catch (Exception e)
            {
                error = e.Message;
                bytes = new byte[0];
                text = "";
            }
        }

        public string text { get; }
        public byte[] bytes { get; }
        public string error { get; }
        public bool isDone { get { return true; } }

        public void Dispose()
        {
        }
    }

    /// <summary>Moves its object by velocity each fixed step; no gravity, no collision response.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }

        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }
    }

    /// <summary>Every collider is a trigger; sizes are scaled by the object's lossy scale, offsets and rotation ignored.</summary>
    public class Collider2D : Behaviour
    {
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
    }
}
