using UnityEngine;

/// <summary>
/// Texts of the Tips table in the system language: CN for any Chinese, else EN.
/// </summary>
public class SystemLanguage : MonoBehaviour
{
    public static SystemLanguage Instance;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// The Tips row's text; empty for an unknown id.
    /// </summary>
    public string GetDescribe(int id)
    {
        TipsData tips;
        if (!GameCache.GetInstance().TipsData.TryGetValue(id, out tips))
        {
            return "";
        }
        UnityEngine.SystemLanguage lan = Application.systemLanguage;
        if (lan == UnityEngine.SystemLanguage.Chinese || lan == UnityEngine.SystemLanguage.ChineseSimplified || lan == UnityEngine.SystemLanguage.ChineseTraditional)
        {
            return tips.CN;
        }
        return tips.EN;
    }
}
