/*
 * Bare panel with no controls or listeners. InitUI only stores the passed data, falling back to a
 * new UI_LoadingPanelData when the argument is null or of another type.
 */
using UnityEngine.UI;
using UnityEngine;

public class UI_LoadingPanelData : UIPanelData
{

}
public class UI_LoadingPanel : UIPanel
{
    #region 私有字段

    UI_LoadingPanelData mPrivateData = null;

    #endregion

    #region 公有字段

    public const string NAME = "UI_LoadingPanel";

    #endregion

    #region 属性

    public UI_LoadingPanelData mData
    {
        get
        {
            return mPrivateData ?? (mPrivateData = new UI_LoadingPanelData());
        }
        // The setter also assigns the base mUIData, keeping the framework's copy and the typed
        // field the same object.
        set
        {
            mUIData = value;
            mPrivateData = value;
        }
    }
    public override UIMoveType MoveType
    {
        get{ return UIMoveType.Fixed; }
    }

    #endregion

    #region 继承 UIPanel 的逻辑

    protected override void InitUI(IUIData uiData = null)
    {
        mData = uiData as UI_LoadingPanelData ?? new UI_LoadingPanelData();
    }

    protected override void RegisterUIEvent()
    {
    }

    protected override void OnUpdate()
    {
    }

    protected override void ClearUIComponents()
    {
        
    }
    #endregion
}
