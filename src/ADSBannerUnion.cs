/*
 * Loads a banner through the ByteDance Union native-ad API and shows or removes it through a
 * Java-side native ad manager reached over JNI. RequestBanner builds an ad slot and hands a
 * NativeAdListener to the lazily created AdNative. The listener stores the first loaded Java ad
 * object and reports success or failure, which flows into the BaseBanner hooks. Update drives the
 * cycle: a 30-second timer re-requests while bannerCanShow is false, and ShowBanner runs on every
 * frame where it is true. RemoveBanner tears down the Java view, drops the stored ad and at once
 * requests a replacement.
 */
using ByteDance.Union;
using UnityEngine;

public class ADSBannerUnion : BaseBanner
{
    /// <summary>
    /// Assigned in Start rather than Awake, so it stays null until the first Start has run.
    /// </summary>
    public static ADSBannerUnion Instance = null;
    /// <summary>
    /// Seconds between re-request checks in Update; ShowBannerTime accumulates frame time toward
    /// it.
    /// </summary>
    private float ChangeBannerTime = 30;
    private float ShowBannerTime = 0;

    private static string __slotId = "YOUR_BANNER_SLOT_ID";
    private static string object_name = "S_GameCache";


    AdNative adNative;
    /// <summary>
    /// Creates the SDK's AdNative on first access and reuses it for every later load.
    /// </summary>
    private AdNative AdNative
    {
        get
        {
            if (adNative == null)
            {
                adNative = ByteDance.Union.SDK.CreateAdNative();
            }
            return adNative;
        }
    }

    #region android 原生调用
    NativeAd bannerAd;
    NativeAd intersititialAd;
    AndroidJavaObject mBannerAd;
    AndroidJavaObject mIntersititialAd;
    AndroidJavaObject activity;
    AndroidJavaObject mNativeAdManager;

    /// <summary>
    /// Caches both the Unity activity (UnityPlayer.currentActivity) and the Java manager from the
    /// static getNativeAdManager, so later calls return the stored manager without further JNI
    /// lookups. ShowBanner passes the cached activity, which is filled here on the first call.
    /// </summary>
    public AndroidJavaObject GetNativeAdManager()
    {
        if (mNativeAdManager != null)
        {
            return mNativeAdManager;
        }

        if (activity == null)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        }

        AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.bytedance.android.NativeAdManager");
        mNativeAdManager = androidJavaClass.CallStatic<AndroidJavaObject>("getNativeAdManager");

        return mNativeAdManager;
    }
    #endregion
    /// <summary>
    /// Interaction callbacks that only write to the log.
    /// </summary>
    private sealed class NativeAdInteractionListener : IInteractionAdInteractionListener
    {
        ADSInsterstitialUnion interstitial;
        public NativeAdInteractionListener(ADSInsterstitialUnion interstitial)
        {
            this.interstitial = interstitial;
        }

        public void OnAdShow()
        {
            Debug.Log("NativeAd show");
        }

        public void OnAdClicked()
        {
            Debug.Log("NativeAd click");
        }

        public void OnAdDismiss()
        {
            Debug.Log("NativeAd close");
        }
    }

    /// <summary>
    /// Bridges SDK load callbacks back into the owning banner's private success and error handlers.
    /// </summary>
    private sealed class NativeAdListener : INativeAdListener
    {
        ADSBannerUnion banner;
        public NativeAdListener(ADSBannerUnion banner)
        {
            this.banner = banner;
        }

        public void OnError(int code, string message)
        {
            Debug.LogError("OnNativeAdError: " + message);
            // A message such as "no fill" with code 20001 reaches the error handler as "no fill
            // code: 20001".
            banner.bannerAdOnLoadError(__slotId, message + " code: " + code);
        }
        public void OnNativeAdLoad(AndroidJavaObject list, NativeAd ad)
        {
            // Only element 0 is kept, and the same Java object is stored as both the banner and
            // the interstitial ad. An empty list still falls through to success with mBannerAd
            // unchanged.
            if (list.Call<int>("size") > 0)
            {
                banner.mBannerAd = list.Call<AndroidJavaObject>("get", 0);
                banner.mIntersititialAd = list.Call<AndroidJavaObject>("get", 0);
            }

            Debug.Log("OnNativeAdLoad");
            banner.bannerAdOnLoadSuccess(__slotId);
        }
    }
    void Awake()
    {
        // This tag is what ADSManage matches against its priority list when choosing which
        // component to show.
        AdsType = ADSType.UNION;//类型设置
    }

    void Start()
    {
        Instance = this;
        if (ConstData.IsUseSDK == false)
        {
            return;
        }
        // Loading starts as soon as the component starts; showing is left to Update.
        RequestBanner();//请求广告
    }

    public override void RequestBanner()
    {
        Debug.Log("请求ADSBannerUnion");
        base.RequestBanner();
        // Asks for one banner-type native ad at a 900x90 image size, with deep links supported.
        AdSlot bannerSlot = new AdSlot.Builder()
            .SetCodeId(ADSBannerUnion.__slotId)
            .SetSupportDeepLink(true)   
            .SetImageAcceptedSize(900, 90)
            .SetNativeAdType(AdSlotType.Banner)
            .SetAdCount(1)
            .Build();
        AdNative.LoadNativeAd(bannerSlot, new NativeAdListener(this));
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
        Debug.Log("开始展示banner广告");
        base.ShowBanner();
        // Returns early when no ad is stored, either because none has loaded yet or because
        // RemoveBanner cleared it.
        if (mBannerAd == null)
        {
            Debug.LogError("请先加载banner广告");
            return;
        }
        if (mNativeAdManager == null)
        {
            mNativeAdManager = GetNativeAdManager();
        }
        // The Java manager receives the activity and the stored ad object in order to place the
        // banner view.
        mNativeAdManager.Call("showNativeBannerAd", activity, mBannerAd);
    }

    public override void RemoveBanner()
    {
        base.RemoveBanner();
        if (mBannerAd == null)
        {
            Debug.LogError("请先加载banner广告");
            return;
        }
        if (mNativeAdManager == null)
        {
            mNativeAdManager = GetNativeAdManager();
        }
        mNativeAdManager.Call("removeBannerView");
        // Clearing the ad before requesting again makes ShowBanner refuse until the new load
        // stores an ad.
        mBannerAd = null;
        RequestBanner();
    }
    private void bannerAdOnLoadSuccess(string slotId)
    {
        Debug.Log($"ADSBannerUnion ad on laod success, slotId:{slotId}");
        BannerLoadedFinish();
    }

    private void showBannerAd()
    {
        ShowBanner();
    }

    private void bannerAdOnLoadError(string slotId, string error)
    {
        Debug.Log($"ADSBannerUnion ad on laod error, slotId:{slotId} ,error: {error}");
        BannerLoadFailed();
    }

    void Update()
    {
        // With SDK use switched off, as in Start, no banner is requested or shown.
        if (ConstData.IsUseSDK == false)
        {
            return;
        }
        // At 60 frames per second deltaTime is about 0.0167, so the 30-second threshold is reached
        // after roughly 1800 frames and the timer restarts at 0.
        ShowBannerTime += Time.deltaTime;
        if (ShowBannerTime >= ChangeBannerTime)
        {
            ShowBannerTime = 0;
            if (bannerCanShow() == false)
            {
                RequestBanner();
            }
        }
        // Runs on every frame in which bannerCanShow returns true, independent of the timer.
        if (bannerCanShow() == true)
        {
            ShowBanner();
        }
    }
}
