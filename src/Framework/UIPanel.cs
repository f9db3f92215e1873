using UnityEngine;

/// <summary>
/// Base of every panel. UIMgr drives the steps below through Show and Close.
/// </summary>
public abstract class UIPanel : MonoBehaviour
{
    protected IUIData mUIData;

    /// <summary>
    /// UIMgr's record of this panel.
    /// </summary>
    internal UIPanelInfo PanelInfo;

    private bool mEventsRegistered;

    public abstract UIMoveType MoveType { get; }

    protected abstract void InitUI(IUIData uiData = null);

    protected abstract void RegisterUIEvent();

    protected abstract void OnUpdate();

    protected abstract void ClearUIComponents();

    protected virtual void OnShow()
    {
    }

    protected virtual void OnClose()
    {
    }

    private void Update()
    {
        OnUpdate();
    }

    /// <summary>
    /// Activates the panel and runs InitUI, RegisterUIEvent (first show only) and OnShow.
    /// </summary>
    internal void Show(IUIData uiData)
    {
        gameObject.SetActive(true);
        InitUI(uiData);
        if (!mEventsRegistered)
        {
            mEventsRegistered = true;
            RegisterUIEvent();
        }
        OnShow();
    }

    internal void Close()
    {
        OnClose();
        ClearUIComponents();
    }
}
