/*
 * A panel data type with no fields of its own.
 */
using HS.Base;
using UnityEngine;
using UnityEngine.UI;

public class UI_CommonData : UIPanelData
{
    
}
