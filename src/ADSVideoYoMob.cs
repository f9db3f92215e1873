/*
 * YoMob rewarded-video component: Awake sets Instance and the YoMob ad type, Start calls
 * RequestVideo, and the load, reward and close overrides pass straight to BaseVideo.
 */
using UnityEngine;
using HS.Base;

public class ADSVideoYoMob : BaseVideo 
{
    public static ADSVideoYoMob Instance = null;
    private static string object_name = "S_GameCache";
    private static string slotId = "YOUR_REWARD_VIDEO_SLOT_ID";
    #region Fun
    void Awake()
    {
        Instance = this;
        AdsType = ADSType.YOMOB;
    }

    void Start()
    {
        RequestVideo();
    }

    public override void RequestVideo()
    {
        base.RequestVideo();
    }

    public override void VideoLoadedFinish()
    {
        base.VideoLoadedFinish();
    }

    public override void VideoLoadFailed()
    {
        base.VideoLoadFailed();
    }

    /// <summary>
    /// Always false, so this component never reports a video as ready, and ShowVideo below has an
    /// empty body.
    /// </summary>
    public override bool new_loadComplete()
    {
        return false;
    }

    public override void ShowVideo(string slotid )
    {

    }

    public override void VideoRewarded()
    {
        base.VideoRewarded();
    }

    public override void VideoClose()
    {
        base.VideoClose();
    }
    #endregion
}
