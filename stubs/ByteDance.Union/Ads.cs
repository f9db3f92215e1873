// Stand-in for the ad service's SDK: the ads a load hands back.
namespace ByteDance.Union
{
    /// <summary>
    /// Showing it reports show, video complete and close to its interaction listener.
    /// </summary>
    public sealed class RewardVideoAd
    {
        private IRewardAdInteractionListener mListener;

        public void SetRewardAdInteractionListener(IRewardAdInteractionListener listener)
        {
            mListener = listener;
        }

        public void SetDownloadListener(IAppDownloadListener listener)
        {
        }

        public void ShowRewardVideoAd()
        {
            if (mListener != null)
            {
                mListener.OnAdShow();
                mListener.OnVideoComplete();
                mListener.OnAdClose();
            }
        }
    }

    /// <summary>
    /// Showing it reports show, video complete and close to its interaction listener.
    /// </summary>
    public sealed class FullScreenVideoAd
    {
        private IFullScreenVideoAdInteractionListener mListener;

        public void SetFullScreenVideoAdInteractionListener(IFullScreenVideoAdInteractionListener listener)
        {
            mListener = listener;
        }

        public void SetDownloadListener(IAppDownloadListener listener)
        {
        }

        public void ShowFullScreenVideoAd()
        {
            if (mListener != null)
            {
                mListener.OnAdShow();
                mListener.OnVideoComplete();
                mListener.OnAdClose();
            }
        }
    }

    public sealed class NativeAd
    {
    }
}
