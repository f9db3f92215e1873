// Stand-in for the ad service's SDK: the entry and the loader, answering at once.
using UnityEngine;

namespace ByteDance.Union
{
    public static class SDK
    {
        public static AdNative CreateAdNative()
        {
            return new AdNative();
        }
    }

    /// <summary>
    /// Each load answers its listener with an ad before it returns.
    /// </summary>
    public sealed class AdNative
    {
        public void LoadRewardVideoAd(AdSlot adSlot, IRewardVideoAdListener listener)
        {
            listener.OnRewardVideoAdLoad(new RewardVideoAd());
        }

        public void LoadFullScreenVideoAd(AdSlot adSlot, IFullScreenVideoAdListener listener)
        {
            listener.OnFullScreenVideoAdLoad(new FullScreenVideoAd());
        }

        /// <summary>
        /// The list is a device object, so it holds nothing.
        /// </summary>
        public void LoadNativeAd(AdSlot adSlot, INativeAdListener listener)
        {
            listener.OnNativeAdLoad(new AndroidJavaObject("java.util.ArrayList"), new NativeAd());
        }
    }
}
