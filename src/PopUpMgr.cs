/*
 * Keeps pop-ups in a queue where only the first entry is active. ShowPopUp hands the transform to
 * UIManager at the given level and queues it. A newly queued pop-up stays hidden unless it is
 * first in the queue. RemoveMessage drops an entry and reactivates the new head.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public static class PopUpMgr
{
    private static List<GameObject> messageUIList = new List<GameObject>();
    private static void ShowMessage(GameObject msg)
    {
        msg.SetActive(false);
        // IndexOf returns the first match, so only the queue head (index 0) is reactivated.
        if (messageUIList.IndexOf(msg) ==0)
        {
            msg.SetActive(true);
        }
    }
    private static void Show(GameObject obj)
    {
        messageUIList.Add(obj);
        ShowMessage(obj);
    }
    /// <summary>
    /// 移除弹窗
    /// </summary>
    /// <param name="obj"></param>
    public static void RemoveMessage(GameObject obj)
    {
        if (messageUIList.Contains(obj))
        {
            messageUIList.Remove(obj);
            if (messageUIList.Count>0)
            {
                messageUIList[0].SetActive(true);
            }
        }
    }
    public static T GetPopUpUI<T>() where T : BasePopUp
    {
        for (int i = 0; i < messageUIList.Count; i++)
        {
            T _ui = messageUIList[i].GetComponent<T>();
            if (_ui != null)
                return _ui;
        }
        // Scans in queue order; returns null when no pop-up carries T.
        return default(T);
    }
    #region showPopUp

    private static void ShowPopUp(Transform tra,UILevel level)
    {
        MonoSingleton<UIManager>.Instance.ShowElement(tra, level);
        Show(tra.gameObject);
    }
    #endregion



}
