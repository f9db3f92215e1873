/*
 * Full-screen video interstitial for the Union ad SDK. LoadInterstitial requests a vertical
 * full-screen video through the lazily created AdNative. FullScreenVideoAdListener reports the
 * load, attaches interaction and download listeners, and stores the ad. PlayInterstitial shows the
 * stored ad once and drops the reference, or starts a load when none is ready. Closing the ad
 * reports to BaseInterstitial and immediately loads the next one, so the component refills itself
 * after each showing.
 */
using ByteDance.Union;
using HS.Base;
using UnityEngine;

public class ADSInsterstitialUnion_fullRewardVideo : BaseInterstitial {

    private static string __slotId = "YOUR_FULLSCREEN_VIDEO_SLOT_ID";
    private static string object_name = "S_GameCache";
    
    private AdNative adNative;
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


    void Awake () 
	{
        AdsType = ADSType.UNION;
    }
	
	void Start () 
	{
        // With ConstData.IsUseSDK false nothing is loaded at start, but PlayInterstitial can still
        // trigger a load later.
        if(!ConstData.IsUseSDK)
            return;

        LoadInterstitial();
    }

    /// <summary>
    /// Has no check for an ad already held; each call sends a new request, and the last successful
    /// load replaces fullScreenVideoAd.
    /// </summary>
    public void LoadInterstitial()//插屏加载
    {
        AdSlot adSlot = new AdSlot.Builder()
                .SetCodeId(__slotId) //广告广告位ID
                .SetSupportDeepLink(true)
                .SetImageAcceptedSize(1080, 1920)
                .SetOrientation(AdOrientation.Vertical)
                .Build();
        AdNative.LoadFullScreenVideoAd(adSlot, new FullScreenVideoAdListener(this));
    }

    public override void RequestInterstitial()
    {
        LoadInterstitial();
    }
    /// <summary>
    /// Set only by the load listener and cleared right after showing, so non-null means an ad that
    /// has not been shown yet.
    /// </summary>
    FullScreenVideoAd fullScreenVideoAd;

    public override void PlayInterstitial()
    {
        Debug.Log("开始展示插屏");
        // With nothing loaded, a load is started and this call returns without showing; the caller
        // must call again once the load completes.
        if (fullScreenVideoAd == null)
        {
            LoadInterstitial();
            Debug.LogError("请先加载广告");
            return;
        }

        fullScreenVideoAd.ShowFullScreenVideoAd();
        // Dropping the reference makes each loaded ad playable once; a second play before the
        // reload finishes takes the load-and-return path above.
        fullScreenVideoAd = null;
    }

    void OnDestroy()
    {

    }


    #region FullScreenVideoAdListener
    class FullScreenVideoAdListener : IFullScreenVideoAdListener
    {

        private ADSInsterstitialUnion_fullRewardVideo interstitial;

        public FullScreenVideoAdListener(ADSInsterstitialUnion_fullRewardVideo interstitial)
        {
            this.interstitial = interstitial;
        }

        /// <summary>
        /// 广告加载完成的回调
        /// 加载成功以后还需要调用FullScreenVideoAd上面的cacheReady状态进行判断
        /// cacheReady为真的时候表示资源已经缓存到本地，这时候播放才不会卡顿
        /// 可以在FullScreenVideoCached()回调或通过轮询FullScreenVideoAd上面的cacheReady状态确认是否已经缓存
        /// </summary>
        public void OnFullScreenVideoAdLoad(FullScreenVideoAd ad)
        {
            Debug.Log("OnFullScreenAdLoad");

            // The base class is told of the load before the ad is stored, so fullScreenVideoAd is
            // still null while HandleOnAdLoaded runs.
            interstitial.actionForIntsLoadSuccess(__slotId, "load success");

            ad.SetFullScreenVideoAdInteractionListener(new FullScreenAdInteractionListener(interstitial));
            ad.SetDownloadListener(new AppDownloadListener(interstitial));

            interstitial.fullScreenVideoAd = ad;
        }

        /// <summary>
        /// Caching only logs; PlayInterstitial does not wait for it and uses the ad as soon as the
        /// load callback stores it.
        /// </summary>
        public void OnFullScreenVideoCached()
        {
            Debug.Log("OnFullScreenVideoCached");

        }

        public void OnError(int code, string message)
        {
            Debug.LogError("OnFullScreenError: " + code + " message = " + message );

            interstitial.HandleOnAdFailedToLoad();
        }
    }
    #endregion

    #region FullScreenVideoAdInteractionListener
    class FullScreenAdInteractionListener : IFullScreenVideoAdInteractionListener
    {
        private ADSInsterstitialUnion_fullRewardVideo interstitial;

        public FullScreenAdInteractionListener(ADSInsterstitialUnion_fullRewardVideo interstitial)
        {
            this.interstitial = interstitial;
        }

        public void OnAdShow()
        {
            Debug.Log("fullScreenVideoAd show");
            interstitial.actionForInterstitialDidShow(__slotId, "show");

        }

        /// <summary>
        /// The video bar click is the only interaction event that reaches HandleOnAdOpened; show,
        /// completion, error and skip only log.
        /// </summary>
        public void OnAdVideoBarClick()
        {
            Debug.Log("fullScreenVideoAd bar click");
            interstitial.actionForInterstitialDidClick(__slotId, "click");
        }

        public void OnAdClose()
        {
            Debug.Log("fullScreenVideoAd close");
            interstitial.actionForInterstitialDidClose(__slotId, "close");
        }

        //视频播放完成回调
        public void OnVideoComplete()
        {
            Debug.Log("fullScreenVideoAd complete");

        }

        public void OnVideoError()
        {
            //视频播放失败回调
            Debug.Log("fullScreenVideoAd OnVideoError");


        }

        public void OnSkippedVideo()
        {
            Debug.Log("fullScreenVideoAd OnSkippedVideo");
        }
    }
    #endregion

    #region AppDownloadListener

    /// <summary>
    /// Logs each download state of an advertised app; none of these events reach the interstitial.
    /// </summary>
    class AppDownloadListener : IAppDownloadListener
    {
        private ADSInsterstitialUnion_fullRewardVideo interstitial;
        public AppDownloadListener(ADSInsterstitialUnion_fullRewardVideo interstitial)
        {
            this.interstitial = interstitial;
        }

        public void OnIdle()
        {
        }

        public void OnDownloadActive(long totalBytes, long currBytes, string fileName, string appName)
        {
            Debug.Log("下载中，点击下载区域暂停");
        }

        public void OnDownloadPaused(long totalBytes, long currBytes, string fileName, string appName)
        {
            Debug.Log("下载暂停，点击下载区域继续");
        }

        public void OnDownloadFailed(long totalBytes, long currBytes, string fileName, string appName)
        {
            Debug.LogError("下载失败，点击下载区域重新下载");
        }

        public void OnDownloadFinished(long totalBytes, string fileName, string appName)
        {
            Debug.Log("下载完成，点击下载区域重新下载");
        }

        public void OnInstalled(string fileName, string appName)
        {
            Debug.Log("安装完成，点击下载区域打开");
        }
    }


	#endregion


	#region ADCallBack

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

    private void actionForInterstitialDidClick(string placeId, string msg)
    {
        Debug.Log("===> actionForInterstitialDidClick Callback at: " + placeId);
        HandleOnAdOpened();
    }

    /// <summary>
    /// Reports the close first, then requests a fresh ad, so a new load is already under way before
    /// the next PlayInterstitial.
    /// </summary>
    private void actionForInterstitialDidClose(string placeId, string msg)
    {
        Debug.Log("===> actionForInterstitialDidClose Callback at: " + placeId);

        HandleOnAdClosed();
        LoadInterstitial();
    }

	#endregion
}
