/*
 * Rewarded-video component for the Union ad SDK. RequestVideo notifies BaseVideo and schedules
 * delayLoadVideo two seconds later, which builds a vertical reward slot and hands a
 * RewardVideoAdListener to the lazily created AdNative. On success the listener reports to
 * BaseVideo, attaches interaction and download listeners and stores rewardAd, whose presence is
 * what new_loadComplete reports. Completing the video grants the reward through VideoRewarded.
 * Closing it runs VideoClose and drops rewardAd, and Update then retries loading every 20 seconds
 * until an ad is held again.
 */
using ByteDance.Union;
using HS.Base;
using UnityEngine;
using UnityEngine.Events;


public class ADSVideoUnion : BaseVideo 
{
    /// <summary>
    /// Seconds spent without a loaded ad since the last retry; Update resets it on each retry and
    /// whenever an ad is loaded.
    /// </summary>
    float passedTime = 0;
    public static ADSVideoUnion Instance = null;
    private static string object_name = "S_GameCache";
    private static string __slotId = "YOUR_REWARD_VIDEO_SLOT_ID";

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

    /// <summary>
    /// Retry timer: with no ad, deltaTime accumulates and RequestVideo fires once it reaches 20. At
    /// 60 frames per second that is about 1200 frames, and the actual load starts 2 seconds later
    /// because of the delay in RequestVideo.
    /// </summary>
    public override void Update()
    {
        if(!new_loadComplete())
        {
            passedTime += Time.deltaTime;
            if(passedTime >= 20f)
            {
                RequestVideo();
                passedTime = 0;
            }
        }
        else
        {
            passedTime = 0;
        }
    }

    /// <summary>
    /// Only drops the managed reference, which turns new_loadComplete false and lets the Update
    /// retry timer start counting.
    /// </summary>
    public void DisposeAds()
    {
        if (rewardAd != null)
        {
            rewardAd = null;
        }
    }

    #region Fun
    void Awake()
    {
        Instance = this;
        AdsType = ADSType.UNION;
    }

    void Start()
    {
        RequestVideo();
    }

    public override void RequestVideo()
    {
        base.RequestVideo();

        // Invoke looks the method up by name, so renaming delayLoadVideo breaks this call;
        // repeated RequestVideo calls each schedule their own delayed load.
        Invoke("delayLoadVideo", 2);
    }

    public void delayLoadVideo()
    {
        Debug.Log("开始加载ADSVideoDCG");
        
        

        // A held ad means no new load; the request ends here without any callback to BaseVideo.
        if (rewardAd != null)
        {
            Debug.LogError("广告已经加载");
            return;
        }
        // Reward name, amount, user id and extra data travel with the request; the reward granted
        // in game is driven by OnVideoComplete, not by these values.
        AdSlot adSlot = new AdSlot.Builder()
                .SetCodeId(__slotId) //广告位ID
                .SetSupportDeepLink(true)
                .SetImageAcceptedSize(1080, 1920)
                .SetRewardName("金币") //奖赏的名称
                .SetRewardAmount(3)  //奖赏的数量
                .SetUserID("user123")//用户id,必传参数
                .SetMediaExtra("media_extra") //附加参数，可选
                .SetOrientation(AdOrientation.Vertical)//必填参数，期望视频的播放方向：AdOrientation.HORIZONTAL 或 AdOrientation.VERTICAL
                .Build();
                AdNative.LoadRewardVideoAd( adSlot, new RewardVideoAdListener(this));
    }

    public override void VideoLoadedFinish()
    {
        base.VideoLoadedFinish();
    }

    public override void VideoLoadFailed()
    {
        base.VideoLoadFailed();
    }
    private RewardVideoAd rewardAd;

    /// <summary>
    /// Readiness is just whether an ad object is held; whether the video has been cached is not
    /// checked.
    /// </summary>
    public override bool new_loadComplete()
    {
        return rewardAd != null;
    }

    /// <summary>
    /// slotid is only logged; the ad shown is always the one in rewardAd, and it stays stored until
    /// VideoClose clears it.
    /// </summary>
    public override void ShowVideo(string slotid)
    {
        Debug.Log("开始展示激励视频" + slotid);
        if (rewardAd == null)
        {
            Debug.LogError("请先加载广告");
            return;
        }
        rewardAd.ShowRewardVideoAd();
    }

    public override void VideoRewarded()
    {
        base.VideoRewarded();
    }

    /// <summary>
    /// Base close runs before the ad is dropped, so BaseVideo still sees new_loadComplete as true
    /// during its close handling.
    /// </summary>
    public override void VideoClose()
    {
        base.VideoClose();
        DisposeAds();
    }
    #endregion


    #region VideoAdLoadListener
    class RewardVideoAdListener : IRewardVideoAdListener
    {

        private ADSVideoUnion video;

        public RewardVideoAdListener(ADSVideoUnion video)
        {
            this.video = video;
        }

        /// <summary>
        /// 广告广告位加载出错的回调
        /// </summary>
        public void OnError(int code, string message)
        {
            Debug.LogError("OnRewardError: " + message);

            // The SDK error code and message are not forwarded; the fail callback receives the
            // fixed text "Loaded" as its reason.
            video.actionForRewardLoadFail(__slotId, "Loaded");
        }

        /// <summary>
        /// 加载广告成功的回调
        /// </summary>
        public void OnRewardVideoAdLoad(RewardVideoAd ad)
        {
            Debug.Log("OnRewardVideoAdLoad");
            // VideoLoadedFinish runs before rewardAd is assigned, so new_loadComplete is still
            // false inside it.
            video.actionForRewardLoadSuccess(__slotId, "Loaded");

            ad.SetRewardAdInteractionListener(new RewardAdInteractionListener(video));
            ad.SetDownloadListener(new AppDownloadListener(video));

            video.rewardAd = ad;
        }

        //视频广告加载后缓存到本地的回调，在此回调后播放视频不会发生loading现象
        public void OnRewardVideoCached()
        {
            Debug.Log("OnRewardVideoCached");

        }
    }


    #endregion


    #region RewardAdInteractionListener

    class RewardAdInteractionListener : IRewardAdInteractionListener
    {
        private ADSVideoUnion video;

        public RewardAdInteractionListener(ADSVideoUnion video)
        {
            this.video = video;
        }

        /// <summary>
        /// 广告展示发生的回调
        /// </summary>
        public void OnAdShow()
        {
            Debug.Log("rewardVideoAd show");

        }

        /// <summary>
        /// 广告点击发生的回调
        /// </summary>
        public void OnAdVideoBarClick()
        {
            Debug.Log("rewardVideoAd bar click");
            
            video.actionForSdkRewardDidClick(__slotId, "click");
        }

        /// <summary>
        /// 激励视频广告
        /// 关闭的回调
        /// 用户在完整观看完视频后关闭弹出层以后会有该回调
        /// 回调发生后 表示激励视频广告已结束 如果想继续展示广告可以继续调用相应的方法加载广告
        /// </summary>
        public void OnAdClose()
        {
            Debug.Log("rewardVideoAd close");
            video.actionForSdkRewardDidClose(__slotId, "click");
        }

        //视频播放完成的回调
        // 激励视频广告结束的回调
        /// 完整观看完广告后会有该回调
        public void OnVideoComplete()
        {
            Debug.Log("rewardVideoAd complete");
            // The reward is granted here, when the video completes, rather than from
            // OnRewardVerify.
            video.actionForSdkRewardDidGiven(__slotId, "click");
        }

        public void OnVideoError()
        {
            Debug.LogError("rewardVideoAd error");

        }

        public void OnRewardVerify(bool rewardVerify, int rewardAmount, string rewardName)
        {
            //视频广告发放奖励的回调
            //rewardVerify：true时表示发放奖励
            //rewardAmount：奖励的个数
            //rewardName：奖励的名称
        }
    }

    #endregion

    #region AppDownloadListener

    /// <summary>
    /// Download progress is only logged; none of these events reach the video component.
    /// </summary>
    class AppDownloadListener : IAppDownloadListener
    {
        private ADSVideoUnion video;
        public AppDownloadListener(ADSVideoUnion video)
        {
            this.video = video;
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

    private void actionForRewardLoadFail(string placeId, string msg)
    {
        Debug.Log("===> actionForRewardLoadFail Callback at: " + placeId + ", fail reason: " + msg);
        VideoLoadFailed();
    }


    private void actionForRewardLoadSuccess(string placeId, string msg)
    {
        Debug.Log("===> actionForRewardLoadSuccess Callback at: " + placeId);
        VideoLoadedFinish();
    }

    /// <summary>
    /// Will-open, did-open and click only log, so nothing in the reward flow changes before
    /// completion or close.
    /// </summary>
    private void actionForSdkRewardWillOpen(string placeId, string msg)
    {

        Debug.Log("===> actionForSdkRewardWillOpen Callback at: " + placeId);
    }

    private void actionForSdkRewardDidOpen(string placeId, string msg)
    {

        Debug.Log("===> actionForSdkRewardDidOpen Callback at: " + placeId);
    }

    private void actionForSdkRewardDidClick(string placeId, string msg)
    {
        Debug.Log("===> actionForSdkRewardDidClick Callback at: " + placeId);
    }

    private void actionForSdkRewardDidClose(string placeId, string msg)
    {

        Debug.Log("===> actionForSdkRewardDidClose Callback at: " + placeId);
        VideoClose();
    }

    private void actionForSdkRewardDidGiven(string placeId, string msg)
    {
        Debug.Log("===> actionForSdkRewardDidGiven Callback at: " + placeId);
        // The reward is reported here; the close follows on its own callback.
        VideoRewarded();
    }


    /// <summary>
    /// Treats an abandoned video like a close: VideoClose runs and the held ad is dropped, with no
    /// reward.
    /// </summary>
    private void actionForSdkRewardDidAbandon(string placeId, string msg)
    {
        Debug.Log("===> actionForSdkRewardDidAbandon Callback at: " + placeId);
        VideoClose();
    }
    #endregion
}
