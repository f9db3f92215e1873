/*
 * Plain record of a panel's data, level, asset bundle and name.
 */
using UnityEngine;
using DG.Tweening;
/// <summary>
/// UI面板信息
/// </summary>
public class UIPanelInfo
{
    public IUIData UIData;
    public UILevel Level;
    public string AssetBundleName;
    public string PanelName;
}
