/// <summary>
/// UI面板数据
/// </summary>
public class UIPanelData : IUIData
{
     /// <summary>
     /// Carries no fields.
     /// </summary>
     public UIPanelData()
    { }
}
