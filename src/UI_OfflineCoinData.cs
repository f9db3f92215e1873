using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// Data type for the offline coin panel; it carries no fields.
/// </summary>
public partial class UI_OfflineCoinData : UIPanelData
{

}
