// Stand-in for the ad service's SDK: the listener interfaces the game implements.
using UnityEngine;

namespace ByteDance.Union
{
    public interface IRewardVideoAdListener
    {
        void OnError(int code, string message);

        void OnRewardVideoAdLoad(RewardVideoAd ad);

        void OnRewardVideoCached();
    }

    public interface IRewardAdInteractionListener
    {
        void OnAdShow();

        void OnAdVideoBarClick();

        void OnAdClose();

        void OnVideoComplete();

        void OnVideoError();

        void OnRewardVerify(bool rewardVerify, int rewardAmount, string rewardName);
    }

    public interface IFullScreenVideoAdListener
    {
        void OnError(int code, string message);

        void OnFullScreenVideoAdLoad(FullScreenVideoAd ad);

        void OnFullScreenVideoCached();
    }

    public interface IFullScreenVideoAdInteractionListener
    {
        void OnAdShow();

        void OnAdVideoBarClick();

        void OnAdClose();

        void OnVideoComplete();

        void OnVideoError();

        void OnSkippedVideo();
    }

    public interface INativeAdListener
    {
        void OnError(int code, string message);

        void OnNativeAdLoad(AndroidJavaObject list, NativeAd ad);
    }

    public interface IInteractionAdInteractionListener
    {
        void OnAdShow();

        void OnAdClicked();

        void OnAdDismiss();
    }

    public interface IAppDownloadListener
    {
        void OnIdle();

        void OnDownloadActive(long totalBytes, long currBytes, string fileName, string appName);

        void OnDownloadPaused(long totalBytes, long currBytes, string fileName, string appName);

        void OnDownloadFailed(long totalBytes, long currBytes, string fileName, string appName);

        void OnDownloadFinished(long totalBytes, string fileName, string appName);

        void OnInstalled(string fileName, string appName);
    }

    /// <summary>
    /// No game class implements it, so it carries no methods here.
    /// </summary>
    public interface IDislikeInteractionListener
    {
    }

    /// <summary>
    /// Wraps a dislike listener for the device side.
    /// </summary>
    public sealed class DislikeInteractionCallback
    {
        /// <summary>
        /// The listener is only stored; unlike the SDK's callback, this stub passes no dislike
        /// events on to it.
        /// </summary>
        private readonly IDislikeInteractionListener mListener;

        public DislikeInteractionCallback(IDislikeInteractionListener listener)
        {
            mListener = listener;
        }
    }
}
