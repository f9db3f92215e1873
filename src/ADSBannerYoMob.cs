/*
 * YoMob banner component. Awake tags it with the YoMob ad type, Start publishes it as Instance and
 * requests a banner, and each lifecycle override hands straight to BaseBanner.
 */
using UnityEngine;
using HS.Base;

public class ADSBannerYoMob : BaseBanner 
{
    public static string slotId = "YOUR_BANNER_SLOT_ID";
    private static string object_name = "S_GameCache";

    #region Fun
    public static ADSBannerYoMob Instance = null;

    void Awake()
    {
        AdsType = ADSType.YOMOB;
    }

    void Start()
    {
        Instance = this;
        RequestBanner();
    }

    public override void RequestBanner()
    {
        base.RequestBanner();
    }

    public override void BannerLoadFailed()
    {
        base.BannerLoadFailed();
    }

    public override void BannerLoadedFinish()
    {
        base.BannerLoadedFinish();
    }

    public override void ShowBanner()
    {
        base.ShowBanner();
    }

    /// <summary>
    /// Reports false whatever the load state, so any caller that checks readiness through this
    /// override will not show this banner.
    /// </summary>
    public override bool bannerCanShow()
    {
        return false;
    }

    public override void RemoveBanner()
    {
        base.RemoveBanner();
    }
    #endregion

}
