/*
 * YoMob interstitial component: Awake tags it with the YoMob ad type and Start calls
 * LoadInterstitial, while the load, request and play methods have empty bodies.
 */
using UnityEngine;
using HS.Base;

public class ADSInsterstitialYoMob : BaseInterstitial 
{
    private static string slotId = "YOUR_INTERSTITIAL_SLOT_ID";
    private static string object_name = "S_GameCache";
    
    
	
	void Awake () 
	{
        AdsType = ADSType.YOMOB;
    }
	
	void Start () 
	{
        LoadInterstitial();
    }

    public void LoadInterstitial()//插屏加载
    {
    }


    public override void RequestInterstitial()
    {
    }


    public override void PlayInterstitial()
    {
    }


    void OnDestroy()
    {

    }
}
