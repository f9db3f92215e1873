using System;
using System.Collections.Generic;

/// <summary>
/// Sends UIEventID messages to their listeners at once, in the order they were added.
/// </summary>
public static class MsgMgr
{
    private static Dictionary<UIEventID, List<Action<Message>>> mListeners = new Dictionary<UIEventID, List<Action<Message>>>();

    public static void AddListener(UIEventID id, Action<Message> listener)
    {
        List<Action<Message>> list;
        if (!mListeners.TryGetValue(id, out list))
        {
            list = new List<Action<Message>>();
            mListeners[id] = list;
        }
        list.Add(listener);
    }

    public static void RemoveListener(UIEventID id, Action<Message> listener)
    {
        List<Action<Message>> list;
        if (mListeners.TryGetValue(id, out list))
        {
            list.Remove(listener);
        }
    }

    /// <summary>
    /// Walks a copy of the list, so listeners may be removed while it runs; a removed one is skipped.
    /// </summary>
    public static void SendMessage(UIEventID id, params object[] args)
    {
        List<Action<Message>> list;
        if (!mListeners.TryGetValue(id, out list))
        {
            return;
        }
        Message msg = new Message(args);
        foreach (Action<Message> listener in list.ToArray())
        {
            if (list.Contains(listener))
            {
                listener(msg);
            }
        }
    }
}
