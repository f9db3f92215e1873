using UnityEngine;

/// <summary>
/// Base of the interstitial providers; the HandleOnAd* hooks hear the ad's events.
/// </summary>
public abstract class BaseInterstitial : MonoBehaviour
{
    public ADSType AdsType;

    public abstract void RequestInterstitial();

    public abstract void PlayInterstitial();

    public virtual void RemoveInterstitial()
    {
    }

    public virtual void HandleOnAdLoaded()
    {
    }

    public virtual void HandleOnAdFailedToLoad()
    {
    }

    public virtual void HandleOnAdOpened()
    {
    }

    public virtual void HandleOnAdClosed()
    {
    }
}
