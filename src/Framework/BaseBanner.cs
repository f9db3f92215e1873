using UnityEngine;

/// <summary>
/// Base of the banner providers; a loaded banner can be shown once.
/// </summary>
public class BaseBanner : MonoBehaviour
{
    public ADSType AdsType;

    /// <summary>
    /// True while the provider is in use; ADSManage asks only these for banners.
    /// </summary>
    public bool IsPlaying = true;

    private bool mLoaded;

    public virtual void RequestBanner()
    {
    }

    public virtual void BannerLoadedFinish()
    {
        mLoaded = true;
    }

    public virtual void BannerLoadFailed()
    {
        mLoaded = false;
    }

    /// <summary>
    /// True after a load until ShowBanner.
    /// </summary>
    public virtual bool bannerCanShow()
    {
        return mLoaded;
    }

    public virtual void ShowBanner()
    {
        mLoaded = false;
    }

    public virtual void RemoveBanner()
    {
    }
}
