/*
 * Interstitial component for the Union ad SDK that requests one native interaction ad, keeps the
 * loaded Java ad object, and shows or removes it through a Java-side NativeAdManager bridge.
 * LoadInterstitial builds the ad slot and hands a NativeAdListener to the lazily created AdNative.
 * That listener stores the ad and routes success or failure into the BaseInterstitial handlers.
 * Play and remove both need a loaded ad, and removal clears it and immediately requests the next
 * one.
 */
using ByteDance.Union;
using HS.Base;
using UnityEngine;

public class ADSInsterstitialUnion : BaseInterstitial 
{
    /// <summary>
    /// mIntersititialAd is the loaded ad object passed back to the Java bridge; activity is filled
    /// in by GetNativeAdManager before the bridge is first fetched.
    /// </summary>
    AndroidJavaObject mBannerAd = null, mIntersititialAd = null, activity;

    private static string __slotId = "YOUR_INTERSTITIAL_SLOT_ID";
    private static string object_name = "S_GameCache";
    private AdNative adNative;
    /// <summary>
    /// Created on first access and reused, so every load in this component goes through one
    /// AdNative.
    /// </summary>
    AdNative AdNative
    {
        get
        {
            if (adNative == null)
            {
                adNative = SDK.CreateAdNative();
            }
            return adNative;
        }
    }
    NativeAd bannerAd;
    NativeAd intersititialAd;
    AndroidJavaObject mNativeAdManager;


        /// <summary>
        /// Caches the bridge and the current Unity activity on first call; because activity is set
        /// before mNativeAdManager, a non-null manager means activity is available for
        /// PlayInterstitial.
        /// </summary>
        public AndroidJavaObject GetNativeAdManager()
        {
            if (mNativeAdManager != null)
                return mNativeAdManager;

			if(activity == null){
                AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
			}

            AndroidJavaClass bridgeClass = new AndroidJavaClass("com.bytedance.android.NativeAdManager");	
            this.mNativeAdManager = bridgeClass.CallStatic<AndroidJavaObject>("getNativeAdManager");   
            return this.mNativeAdManager;
        }

    #region Fun
    void Awake()
    {
        AdsType = ADSType.UNION;
    }

    void Start()
    {
        // When ConstData.IsUseSDK is false no load starts here, so PlayInterstitial will only log
        // an error.
        if(!ConstData.IsUseSDK)
            return;

        LoadInterstitial();
    }

    public void LoadInterstitial()//插屏加载
    {
        // Keeps at most one loaded ad; calling again before the ad is removed only logs.
        if (mIntersititialAd != null)
        {
            Debug.LogError("广告已经加载");
            return;
        }
       AdSlot adSlot = new AdSlot.Builder()
               .SetCodeId(__slotId) 
               .SetSupportDeepLink(true)
               .SetImageAcceptedSize(1080, 1920)
               .SetNativeAdType(AdSlotType.InteractionAd) //请求原生信息流广告
               .SetAdCount(1)
               .Build();
               AdNative.LoadNativeAd(adSlot, new NativeAdListener(this));
    }
    public override void RemoveInterstitial()//移除插屏
    {
        base.RemoveInterstitial();
        // The base removal always runs, but with no loaded ad nothing is removed on the Java side
        // and no new load is requested.
        if (mIntersititialAd == null)
        {
            Debug.LogError("请先加载插屏广告");
            return;
        }
        if (mNativeAdManager == null)
            mNativeAdManager = GetNativeAdManager();

        mNativeAdManager.Call("removeInterstitial");
        // Clearing the field first lets the LoadInterstitial guard pass, so the follow-up request
        // actually loads a new ad.
        mIntersititialAd = null;
        RequestInterstitial();

    }
    public override void RequestInterstitial()
    {
        LoadInterstitial();
    }

    public override void PlayInterstitial()
    {
        Debug.Log("开始展示插屏");
        if (mIntersititialAd == null)
        {
            Debug.LogError("请先加载插屏广告");
            return;
        }
        if (mNativeAdManager == null)
            mNativeAdManager = GetNativeAdManager();

        mNativeAdManager.Call("showNativeIntersititialAd",activity, mIntersititialAd);
    }

    void OnDestroy()
    {

    }
    #endregion


        #region INativeAdListener

        class NativeAdListener : INativeAdListener
        {

            private ADSInsterstitialUnion interstitial;

            public NativeAdListener(ADSInsterstitialUnion interstitial)
            {
                this.interstitial = interstitial;
            }

            public void OnNativeAdLoad(AndroidJavaObject list, NativeAd ad)
            {
                // Only the first entry of the returned Java list is kept, written to both ad
                // fields; load success is reported whether or not the list had an entry.
                if (list.Call<int>("size") > 0)
                {
                    interstitial.mBannerAd = list.Call<AndroidJavaObject>("get", 0);
                    interstitial.mIntersititialAd = list.Call<AndroidJavaObject>("get", 0);
                }


                Debug.Log("OnNativeAdLoad");

                interstitial.actionForIntsLoadSuccess(__slotId, "load success");

            }

            public void OnError(int code, string message)
            {
                Debug.LogError("OnNativeAdError: " + message);

                interstitial.HandleOnAdFailedToLoad();
            }
        }
        #endregion





	#region ADCallBack

    /// <summary>
    /// Reached from the load listener; logs the slot id and forwards to
    /// BaseInterstitial.HandleOnAdLoaded.
    /// </summary>
    private void actionForIntsLoadSuccess(string placeId, string msg)
    {
        Debug.Log("===> actionForIntsLoadSuccess Callback at: " + placeId);
        HandleOnAdLoaded();
    }

    private void actionForInterstitialWillShow(string placeId, string msg)
    {
        Debug.Log("===> actionForInterstitialWillShow Callback at: " + placeId);
    }

    private void actionForInterstitialDidShow(string placeId, string msg)
    {
        Debug.Log("===> actionForInterstitialDidShow Callback at: " + placeId);
    }

    /// <summary>
    /// A click counts as the ad being opened for the base class; the will-show and did-show
    /// callbacks only log.
    /// </summary>
    private void actionForInterstitialDidClick(string placeId, string msg)
    {
        Debug.Log("===> actionForInterstitialDidClick Callback at: " + placeId);
        HandleOnAdOpened();
    }

    private void actionForInterstitialDidClose(string placeId, string msg)
    {
        Debug.Log("===> actionForInterstitialDidClose Callback at: " + placeId);
        HandleOnAdClosed();
    }

	#endregion


    /// <summary>
    /// Maps show, click and dismiss events of an interaction ad onto the callback methods above,
    /// each tagged with the static slot id.
    /// </summary>
    class NativeAdInteractionListener : IInteractionAdInteractionListener
    {
        private ADSInsterstitialUnion interstitial;
        public NativeAdInteractionListener(ADSInsterstitialUnion interstitial)
        {
            this.interstitial = interstitial;
        }

        /// <summary>
        /// 广告展示时的回调
        /// </summary>
        public void OnAdShow()
        {
            Debug.Log("NativeAd show");
            interstitial.actionForInterstitialDidShow(__slotId, "show");

        }

        /// <summary>
        /// 广告点击时的回调
        /// </summary>
        public void OnAdClicked()
        {
            Debug.Log("NativeAd click");
            interstitial.actionForInterstitialDidClick(__slotId, "click");
        }

        /// <summary>
        /// 点击不喜欢，广告关闭时的回调
        /// 在上报用户的“不喜欢”反馈之后可以移除广告（例如关闭当前的窗口使广告从界面上消失）或者更换广告
        /// </summary>
        public void OnAdDismiss()
        {
            Debug.Log("NativeAd close");
            interstitial.actionForInterstitialDidClose(__slotId, "close");
        }
    }
}
