using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens panels from Prefab/UIPrefab/&lt;name&gt; and keeps one of each by name.
/// </summary>
public static class UIMgr
{
    private const string PrefabPath = "Prefab/UIPrefab/";

    private static Dictionary<string, UIPanel> mPanels = new Dictionary<string, UIPanel>();

    /// <summary>
    /// Shows the panel again if it is open or hidden; otherwise creates it under the level's root.
    /// </summary>
    public static void ShowUI(string uiName, UILevel level = UILevel.Common, IUIData uiData = null, string assetBundleName = "")
    {
        UIPanel panel = GetPanel(uiName);
        if (panel == null)
        {
            GameObject go = ResLoader.LoadAndCreat(PrefabPath + uiName);
            go.name = uiName;
            panel = go.GetComponent<UIPanel>();
            panel.PanelInfo = new UIPanelInfo();
            panel.PanelInfo.PanelName = uiName;
            panel.PanelInfo.Level = level;
            panel.PanelInfo.AssetBundleName = assetBundleName;
            MonoSingleton<UIManager>.Instance.ShowElement(go.transform, level);
            mPanels[uiName] = panel;
        }
        panel.PanelInfo.UIData = uiData;
        panel.Show(uiData);
    }

    public static void ShowUI<T>(UILevel level = UILevel.Common) where T : UIPanel
    {
        ShowUI(typeof(T).Name, level);
    }

    public static void HideUI(string uiName)
    {
        UIPanel panel = GetPanel(uiName);
        if (panel != null)
        {
            panel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Runs OnClose and ClearUIComponents, then destroys the panel; it is forgotten at once.
    /// </summary>
    public static void DestoryUI(string uiName)
    {
        UIPanel panel = GetPanel(uiName);
        if (panel != null)
        {
            mPanels.Remove(uiName);
            panel.Close();
            Object.Destroy(panel.gameObject);
        }
    }

    public static T GetUI<T>() where T : UIPanel
    {
        return GetPanel(typeof(T).Name) as T;
    }

    /// <summary>
    /// The open or hidden panel of that name, or null; a panel destroyed elsewhere is forgotten.
    /// </summary>
    private static UIPanel GetPanel(string uiName)
    {
        UIPanel panel;
        if (mPanels.TryGetValue(uiName, out panel) && panel == null)
        {
            mPanels.Remove(uiName);
            panel = null;
        }
        return panel;
    }
}
