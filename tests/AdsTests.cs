using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The ad providers that ADSManage holds, as the game's own calls reach them.
/// </summary>
public class AdsTests
{
    [Fact]
    public void WithTheSdkSwitchedOffTheBannerIsNeverRequested()
    {
        if (Fresh.Enter(this)) return;
        ConstData.IsUseSDK = false;
        Fresh.Start();
        // The ad manager comes with the first video asked for, here the offline coins' x3.
        Fresh.Play("wait 2\nclick UI_OfflineCoinPanel/m_btnWatchVideo\nwait 31");
        Assert.NotNull(ADSBannerUnion.Instance);
        Assert.DoesNotContain("请求ADSBannerUnion", Fresh.Log.ToString());
    }

    [Fact]
    public void PlaceholderProvidersMakeNoGameCacheWhenFirstLoaded()
    {
        if (Fresh.Enter(this)) return;
        new GameObject("ads").AddComponent<ADSVideoYoMob>();
        new GameObject("ads").AddComponent<ADSBannerYoMob>();
        new GameObject("ads").AddComponent<ADSInsterstitialYoMob>();
        Assert.Null(GameObject.Find("S_GameCache"));
    }
}
