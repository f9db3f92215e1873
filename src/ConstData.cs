/*
 * Holds process-wide settings as static fields: resource names and folders, debug and SDK
 * switches, ad values, and two computed properties for the UI root and the screen shape.
 */
using UnityEngine;

public class ConstData
{
    public static string MapEnd = "EndWall";
    public const string LevelUpTitleImg = "UI/UPG_Ribbon green";
    public const string ClickSoundName = "Button";
    public const string BgMusicName = "BGM";

    public static string MusicPath = "Music/";
    public static string SoundPath = "Sound/";

    public static bool IsDrawAppearance = false;
    public static bool IsDebug = true;
    public static bool IsUseSDK = true;

    private static RectTransform canvas;
    public static RectTransform Canvas
    {
        get {
            // The root is looked up by name once and cached. Unity's null check treats a destroyed
            // root as null, so it is looked up again.
            if (canvas == null)
            {
                canvas = GameObject.Find("FixedRoot").GetComponent<RectTransform>();
            }
            return canvas;
        }
    }
    public static bool IsPad
    {
        get
        {
            // A width-to-height ratio within 0.1 of 0.75 counts as a tablet. For example,
            // 1536x2048 is 0 off and gives true; 1080x1920 is 0.1875 off and gives false.
            float scaleRatio = Mathf.Abs(Screen.width * 1f / Screen.height - 0.75f);
            return scaleRatio < 0.1f;
        }
    }
    public static int AutoADSRequestNum = 2;
    public static float AutoADSRequestTime = 60;
    public static string RemoveADS = "removeads_0299";
    public static bool IsShowADS = false;
}
