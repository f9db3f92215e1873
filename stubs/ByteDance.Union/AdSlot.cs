// Stand-in for the ad service's SDK: ad slots; the builder keeps nothing.
namespace ByteDance.Union
{
    public enum AdOrientation
    {
        Vertical,
        Horizontal,
    }

    public enum AdSlotType
    {
        Banner,
        InteractionAd,
        Splash,
        CachedSplash,
        Feed,
        RewardVideo,
        FullScreenVideo,
        DrawFeed,
    }

    public sealed class AdSlot
    {
        public sealed class Builder
        {
            public Builder SetCodeId(string codeId)
            {
                return this;
            }

            public Builder SetSupportDeepLink(bool support)
            {
                return this;
            }

            public Builder SetImageAcceptedSize(int width, int height)
            {
                return this;
            }

            public Builder SetRewardName(string name)
            {
                return this;
            }

            public Builder SetRewardAmount(int amount)
            {
                return this;
            }

            public Builder SetUserID(string id)
            {
                return this;
            }

            public Builder SetMediaExtra(string extra)
            {
                return this;
            }

            public Builder SetOrientation(AdOrientation orientation)
            {
                return this;
            }

            public Builder SetNativeAdType(AdSlotType type)
            {
                return this;
            }

            public Builder SetAdCount(int count)
            {
                return this;
            }

            public AdSlot Build()
            {
                // Build returns a new slot holding none of the builder's settings, whereas the
                // SDK's slot carries them into the ad request.
                return new AdSlot();
            }
        }
    }
}
