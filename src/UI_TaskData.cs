/*
 * Declares an empty panel data type with only a parameterless constructor.
 */
using HS.Base;
using UnityEngine;
using UnityEngine.UI;

public class UI_TaskData : UIPanelData
{
    public UI_TaskData() { }
}
