using System;
using UnityEngine;

/// <summary>
/// Base of the rewarded-video providers that ADSManage holds.
/// </summary>
public abstract class BaseVideo : MonoBehaviour
{
    public ADSType AdsType;

    /// <summary>
    /// True while the provider is in use; ADSManage asks only these for videos.
    /// </summary>
    public bool IsPlaying = true;

    public virtual void Update()
    {
    }

    public virtual void RequestVideo()
    {
    }

    public virtual void VideoLoadedFinish()
    {
    }

    public virtual void VideoLoadFailed()
    {
    }

    public abstract bool new_loadComplete();

    public abstract void ShowVideo(string slotid);

    /// <summary>
    /// Pays the reward once: takes ADSManage's OnWatchAdsReward, clears it, then invokes it.
    /// </summary>
    public virtual void VideoRewarded()
    {
        ADSManage manage = ADSManage.GetInstance();
        Action reward = manage.OnWatchAdsReward;
        manage.OnWatchAdsReward = null;
        if (reward != null)
        {
            reward();
        }
    }

    public virtual void VideoClose()
    {
    }
}
