/*
 * Coordinates ad components of several kinds. On a device build with ads enabled it attaches the
 * Union video, banner and interstitial components to its own GameObject and keeps them in per-kind
 * lists. Every show call walks PriorityList in order and, for each entry, looks for a component
 * whose AdsType matches, acting on the first match and stopping there. Update keeps calling
 * IsShowBanner until one banner has been shown; when the cached IsShowADS flag is false it removes
 * every banner and empties the banner list. OnWatchAdsReward is replaced with the caller's
 * callback each time a video is shown.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System;

public class ADSManage : MonoBehaviour
{
    public Action OnWatchAdsReward;//设置完之后的回调

    /// <summary>
    /// Set in Awake; GetInstance falls back to adding the component when none exists.
    /// </summary>
    private static ADSManage Instance;
    private float ChangeBannerTime = 30;
    private float ShowBannerTime = 0;
    //各种广告列表
    List<ADSType> PriorityList = new List<ADSType>() { };//优先级
    List<BaseBanner> BannerList = new List<BaseBanner>();
    public List<BaseVideo> VideoList = new List<BaseVideo>();
    List<BaseInterstitial> InterstitialList = new List<BaseInterstitial>();
    /// <summary>
    /// Becomes true after the first banner shown through IsShowBanner and is not reset here, so
    /// Update stops calling IsShowBanner from then on.
    /// </summary>
    private bool IsClock = false;

    void Awake()
    {
        Instance = this;
        PriorityList.Add(ADSType.UNION);
    }

    public static ADSManage GetInstance()
    {
        // Unity's overloaded bool test also treats a destroyed instance as missing, so in that
        // case a new component is added to the GameCache object.
        if (!Instance)
        {
            Instance = GameCache.GetInstance().gameObject.AddComponent<ADSManage>();
        }
        return Instance;
    }

    void Start()
    {
        // Components are created only here, once; if IsShowADS is false at Start, all three lists
        // stay empty and later calls find nothing to act on.
        if (Application.platform != RuntimePlatform.OSXEditor && Application.platform != RuntimePlatform.WindowsEditor && GameAccountCahche.GetInstance().GameCacheInfo.IsShowADS == true)
        {
            VideoList.Add(gameObject.AddComponent<ADSVideoUnion>());
            BannerList.Add(gameObject.AddComponent<ADSBannerUnion>());
            InterstitialList.Add(gameObject.AddComponent<ADSInsterstitialUnion_fullRewardVideo>());
        }
    }

    //请求banner广告
    void RequestBanner()
    {
        if (Application.platform != RuntimePlatform.OSXEditor && Application.platform != RuntimePlatform.WindowsEditor && GameAccountCahche.GetInstance().GameCacheInfo.IsShowADS == true)
        {
            // Only banners whose IsPlaying flag is true are asked to load again.
            for (int i = 0; i < BannerList.Count; i++)
            {
                if (BannerList[i].IsPlaying == true)
                {
                    BannerList[i].RequestBanner();
                }
            }
        }
    }

    //显示banner广告
    public void IsShowBanner()
    {
        if (Application.platform != RuntimePlatform.OSXEditor && Application.platform != RuntimePlatform.WindowsEditor && GameAccountCahche.GetInstance().GameCacheInfo.IsShowADS == true)
        {
            //优先级顺序显示广告
            for (int i = 0; i < PriorityList.Count; i++)
            {
                // With PriorityList holding UNION and one ADSBannerUnion whose bannerCanShow is
                // true, that banner is shown and the method returns at once; with none ready,
                // nothing happens and Update tries again next frame.
                for (int j = 0; j < BannerList.Count; j++)
                {
                    if (PriorityList[i] == BannerList[j].AdsType && BannerList[j].bannerCanShow() == true)
                    {
                        Debug.Log("ADSManager ShowBanner");
                        BannerList[j].ShowBanner();
                        IsClock = true;
                        return;
                    }
                }
            }
        }
    }

    //移除banner广告
    public void RemoveBanner()
    {
        // Unlike the other entry points, this runs regardless of platform or the IsShowADS flag.
        for (int i = 0; i < BannerList.Count; i++)
        {
            BannerList[i].RemoveBanner();
        }
    }
    void Update()
    {
        if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
        {
            return;
        }
        ShowBannerTime += Time.deltaTime;
        if (GameAccountCahche.GetInstance().GameCacheInfo.IsShowADS == true)
        {
            if (IsClock == false)
            {
                // While no banner has been shown yet, this polls on every frame.
                IsShowBanner();
            }
        }
        else
        {
            for (int i = 0; i < BannerList.Count; i++)
            {
                BannerList[i].RemoveBanner();
            }
            // After clearing, later frames have no banners to touch, and Start does not add them
            // back.
            BannerList.Clear();
        }
    }

    //显示视频广告
    public void ShowVideo(Action action, string slotid)
    {
        Debug.Log("ADSManager showVideo, slotid = " + slotid);
        if (Application.platform != RuntimePlatform.OSXEditor && Application.platform != RuntimePlatform.WindowsEditor && GameAccountCahche.GetInstance().GameCacheInfo.IsShowADS == true)
        {
            for (int i = 0; i < PriorityList.Count; i++)
            {
                for(int j = 0; j < VideoList.Count; j++)
                {
                    // The loaded check goes through IsAnyVideoLoaded across all videos rather than
                    // VideoList[j] alone, so the first component matching the priority is shown
                    // whenever any video reports loaded.
                    if (PriorityList[i] == VideoList[j].AdsType && IsAnyVideoLoaded()==true)
                    {
                        // The callback is replaced only when a video is actually shown; if nothing
                        // matches, the previous callback stays.
                        OnWatchAdsReward = action;
                        VideoList[j].ShowVideo(slotid);
                        return;
                    }
                }
            }
        }
    }
    public void ShowVideoIgnorePay(Action action, string slotid, List<ADSType> targetType = null)
    {
        Debug.Log("ADSManager ShowVideoIgnorePay, slotid = " + slotid);
        if (Application.platform != RuntimePlatform.OSXEditor && Application.platform != RuntimePlatform.WindowsEditor)
        {
            List<ADSType> PriorityListTemp = null;
            if (targetType == null)
            {
                PriorityListTemp = PriorityList;
            }
            else
            {
                PriorityListTemp = targetType;
            }
            for (int i = 0; i < PriorityListTemp.Count; i++)
            {
                for (int j = 0; j < VideoList.Count; j++)
                {
                    if (PriorityListTemp[i] == VideoList[j].AdsType && IsAnyVideoLoaded() == true)
                    {
                        OnWatchAdsReward = action;
                        VideoList[j].ShowVideo(slotid);
                        return;
                    }
                }
            }
        }
    }

    //请求视频广告
    public void RequestVideo()
    {
        if (Application.platform != RuntimePlatform.OSXEditor && Application.platform != RuntimePlatform.WindowsEditor && GameAccountCahche.GetInstance().GameCacheInfo.IsShowADS == true)
        {
            for (int i = 0; i < VideoList.Count; i++)
            {
                // Only videos whose IsPlaying flag is true request again.
                if (VideoList[i].IsPlaying == true)
                {
                    VideoList[i].RequestVideo();
                }
            }
        }
    }

    /// <summary>
    /// Returns true as soon as one video reports new_loadComplete; an empty list gives false.
    /// </summary>
    public bool IsAnyVideoLoaded()
    {
        for (int i = 0; i < VideoList.Count; i++)
        {
            if (VideoList[i].new_loadComplete() == true)
            {
                return true;
            }
        }
        return false;
    }

    public void ShowInterstitial()
    {
        Debug.Log("ADSManager ShowInterstitial isShowAds " + GameAccountCahche.GetInstance().GameCacheInfo.IsShowADS.ToString());
        if (Application.platform != RuntimePlatform.OSXEditor && Application.platform != RuntimePlatform.WindowsEditor && GameAccountCahche.GetInstance().GameCacheInfo.IsShowADS == true)
        {
            for (int i = 0; i < PriorityList.Count; i++)
            {
                for (int j = 0; j < InterstitialList.Count; j++)
                {
                    // Unlike banners and videos, no ready check is made here: the first
                    // interstitial matching the priority is asked to play.
                    if (InterstitialList[j].AdsType == PriorityList[i])
                    {
                        InterstitialList[j].PlayInterstitial();
                        return;
                    }
                }
            }
        }
    }
}
