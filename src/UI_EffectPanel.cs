/*
 * Overlay that turns FlyCoinNotify messages into flying-coin animations. The listener is added in
 * RegisterUIEvent and removed in OnClose, so coins fly only while this panel is open. Each message
 * spawns one or more UI_CoinAnimation objects under this transform, staggered in time.
 */
using UnityEngine.UI;
using UnityEngine;

public class UI_EffectData : UIPanelData
{

}
public class UI_EffectPanel : UIPanel
{
    #region 私有字段

    UI_EffectData mPrivateData = null;

    #endregion

    #region 公有字段

    public const string NAME = "UI_EffectPanel";

    #endregion

    #region 属性

    public UI_EffectData mData
    {
        get
        {
            return mPrivateData ?? (mPrivateData = new UI_EffectData());
        }
        set
        {
            mUIData = value;
            mPrivateData = value;
        }
    }
    public override UIMoveType MoveType
    {
        get{ return UIMoveType.Fixed; }
    }

    #endregion

    #region 继承 UIPanel 的逻辑

    protected override void InitUI(IUIData uiData = null)
    {
        mData = uiData as UI_EffectData ?? new UI_EffectData();
    }

    protected override void RegisterUIEvent()
    {
        MsgMgr.AddListener(UIEventID.FlyCoinNotify, flyCoinListener);
    }

    protected override void OnUpdate()
    {
    }


    protected override void OnClose()
    {
        base.OnClose();
        MsgMgr.RemoveListener(UIEventID.FlyCoinNotify, flyCoinListener);
    }
    void flyCoinListener(Message msg)
    {
        Vector3 worldPos_src = Vector3.zero;
        // The default target is the coin icon position that UI_GamePanel records in its InitUI.
        Vector3 worldPos_dest = UI_GamePanel.m_coinIconPos_worldSpace;

        float scale = 1.0f;

        int coin = msg.Params[0].ToString().ToInt();
        if(coin<=0)
        {
            return;
        }
        // Params layout: [0] coin count, [1..3] source xyz, [4..6] destination xyz, [7] scale.
        // Destination and scale are read only inside this block, so a message with 4 to 6 params
        // keeps the default target.
        if(msg.Params.Length>=4)
        {
            worldPos_src = new Vector3(msg.Params[1].ToString().ToFloat(), msg.Params[2].ToString().ToFloat(), msg.Params[3].ToString().ToFloat());
            if(msg.Params.Length>=7)
            {
                worldPos_dest = new Vector3(msg.Params[4].ToString().ToFloat(),msg.Params[5].ToString().ToFloat(),msg.Params[6].ToString().ToFloat());
            }
            if(msg.Params.Length>=8)
            {
                scale = msg.Params[7].ToString().ToFloat();
            }
        }

        // One coin sprite per 3 coins, capped at 15 and at least 1. For example, 2 coins give 1
        // sprite, 30 give 10, and 100 give 15.
        int animationTotalNum = Mathf.Min(coin/3,15);
        animationTotalNum = Mathf.Max(animationTotalNum,1);
        for(int i = 0; i < animationTotalNum; ++i)
        {
            UI_CoinAnimation ca = UI_CoinAnimation.create(this.transform, worldPos_src, scale);
            // Each coin starts 0.1 s after the previous one, so 15 coins span 1.4 s.
            ca.moveToDestByWorldSpace(i*0.1f, worldPos_dest);
        }
    }

    protected override void ClearUIComponents()
    {
        
    }
    #endregion
}
