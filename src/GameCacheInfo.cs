/*
 * Holds the player's state: sound and display flags, the selected plane, weapon and skin, upgrade
 * levels, coins and task state. It also turns upgrade levels into gameplay stats and coin costs.
 * Each stat getter looks up the selected plane or weapon row in the GameCache config and returns
 * level × per-level step + base. Each cost getter applies one quadratic from LevelUpCoinData row 1
 * to the next level. Ids and levels are read from the instance returned by
 * GameAccountCahche.GetInstance().GameCacheInfo rather than from this object's own fields.
 * Per-weapon levels live in WeaponLevelUpDataList, which initWeaponLevelUpList fills and
 * updateWeaponLevelUpList syncs from the current weapon.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DailyTask;

public class GameCacheInfo
{

    public bool IsOpenSound = true;
    public bool IsOpenMusic = true;
    public bool IsOpenShake = true;
    public bool IsShowADS = true;
    /// <summary>
    /// These are taken from Screen when the object is constructed and are not kept in step with
    /// later resolution changes.
    /// </summary>
    public int width = Screen.width;
    public int height = Screen.height;
    public int CurLevel = 1;
    public int CurPlaneId = 1;
    public int CurTheme = 1;
    public int CurThemeLevel = 1;
    public int CurSkinDataID = 1;
    public int CurCoin = 0;
    public DateTime LeaveTime;
    public int CurPlaneRateLevel = 1;
    public int CurPlanePowerLevel = 1;
    public int CurWeaponId = 1;
    public int CurWeaponRateLevel = 1;
    public int CurWeaponPowerLevel = 1;
    public int CurCoinValueLevel = 1;
    public int CurCoinValueOfflineLevel = 1;
    public int CurPower = 0;
    public int BestScore;

    public List<int> SkinDataIDList = new List<int>();

    public List<WeaponLevelUpData> WeaponLevelUpDataList = new List<WeaponLevelUpData>();

    /// <summary>
    /// Defaults to the construction time in UTC, so a fresh instance starts its offline-coin period
    /// when it is created.
    /// </summary>
    public DateTime DateTimeUtcReceiveOfflineCoin = DateTime.UtcNow;

    /// <summary>
    /// One record per weapon id, holding that weapon's own rate and power levels so they can be
    /// restored when the player switches back to it.
    /// </summary>
    public class WeaponLevelUpData
    {
        public int weaponId;
        public int weaponRateLevel;
        public int weaponPowerLevel;
    };


    /// <summary>
    /// This is null until a big task is assigned, so any reader must allow for null.
    /// </summary>
    public BigTaskData IngBigTaskData = null;

    public List<SmallTaskData> IngSmallTaskDataList = new List<SmallTaskData>();
   

    /// <summary>
    /// 初始化武器升级库
    /// </summary>
    public void initWeaponLevelUpList()
    {
        // Adds a level-1 record for each weapon id in the GameCache weapon table that has none
        // yet. Existing records keep their levels, so calling this again only picks up newly added
        // weapons.
        foreach (KeyValuePair<int, WeaponData> o in HS.Base.HS_SingletonGameObject<GameCache>.GetInstance().WeaponData)
        {
            int weaponId = o.Key;
            bool isExist = false;
            foreach (WeaponLevelUpData entry in WeaponLevelUpDataList)
            {
                if (entry.weaponId == weaponId)
                {
                    isExist = true; 
                    break;
                }
            }
            if(!isExist)
            {
                WeaponLevelUpData data = new WeaponLevelUpData();
                data.weaponId = weaponId;
                data.weaponRateLevel = 1;
                data.weaponPowerLevel = 1;
                WeaponLevelUpDataList.Add(data);
            }
         }
    }

    /// <summary>
    /// Copies the current weapon's rate and power levels into its record. If no record has that id,
    /// nothing is stored, so initWeaponLevelUpList needs to have run first.
    /// </summary>
    public void updateWeaponLevelUpList()
    {
 
        foreach (WeaponLevelUpData entry in WeaponLevelUpDataList)
        {
            if (entry.weaponId == GameAccountCahche.GetInstance().GameCacheInfo.CurWeaponId)
            {
                entry.weaponRateLevel = GameAccountCahche.GetInstance().GameCacheInfo.CurWeaponRateLevel;
                entry.weaponPowerLevel = GameAccountCahche.GetInstance().GameCacheInfo.CurWeaponPowerLevel;
            }
        }
    }

    /// <summary>
    /// Despite the Check name, this changes the list: it adds skinID only when it is absent, so the
    /// owned-skin list never gains a duplicate.
    /// </summary>
    public void CheckIsIncludeSkinDataID(int skinID)
    {
        bool IsInclude = false;
        for (int i = 0; i < SkinDataIDList.Count; i++)
        {
            if (SkinDataIDList[i] == skinID)
            {
                IsInclude = true;
                break;
            }
        }
        if (!IsInclude)
        {
            SkinDataIDList.Add(skinID);
        }


    }

    //当前默认飞机射速
    public int getCurPlaneRate()
    {
        // Example: rate level 3 with RateUp 2 and Rate0 10 gives 3 × 2 + 10 = 16.
        PlaneData _planeData = HS.Base.HS_SingletonGameObject<GameCache>.GetInstance().PlaneData[GameAccountCahche.GetInstance().GameCacheInfo.CurPlaneId];
        return GameAccountCahche.GetInstance().GameCacheInfo.CurPlaneRateLevel * _planeData.RateUp + _planeData.Rate0;
    }

    public int getCurPlaneRateLevelUpCoin()
    {
        // The price is for reaching the next level. At level 2, n = 3 and the cost is 9·Needa +
        // 3·Needb + Needc. Every cost getter in this class uses this same formula with
        // LevelUpCoinData row 1.
        int NextRateLevel = GameAccountCahche.GetInstance().GameCacheInfo.CurPlaneRateLevel + 1;
        LevelUpCoinData _LevelUpCoinData = HS.Base.HS_SingletonGameObject<GameCache>.GetInstance().LevelUpCoinData[1];
        return _LevelUpCoinData.Needa * NextRateLevel * NextRateLevel + _LevelUpCoinData.Needb * NextRateLevel + _LevelUpCoinData.Needc;
    }

    //默认飞机攻击力
    public int getCurPlanePower()
    {
        PlaneData _planeData = HS.Base.HS_SingletonGameObject<GameCache>.GetInstance().PlaneData[GameAccountCahche.GetInstance().GameCacheInfo.CurPlaneId];
        return GameAccountCahche.GetInstance().GameCacheInfo.CurPlanePowerLevel * _planeData.PowerUp + _planeData.Power0;
    }

    public int getCurPlanePowerLevelUpCoin()
    {
        int NextPowerLevel = GameAccountCahche.GetInstance().GameCacheInfo.CurPlanePowerLevel + 1;
        LevelUpCoinData _LevelUpCoinData = HS.Base.HS_SingletonGameObject<GameCache>.GetInstance().LevelUpCoinData[1];
        return _LevelUpCoinData.Needa * NextPowerLevel * NextPowerLevel + _LevelUpCoinData.Needb * NextPowerLevel + _LevelUpCoinData.Needc;
    }

    //当前默认子弹射速
    public double getCurWeaponRate()
    {
        // Looks up the selected weapon's config row by CurWeaponId and scales its speed step by
        // the weapon rate level.
        WeaponData _weaponData = HS.Base.HS_SingletonGameObject<GameCache>.GetInstance().WeaponData[GameAccountCahche.GetInstance().GameCacheInfo.CurWeaponId];
        return GameAccountCahche.GetInstance().GameCacheInfo.CurWeaponRateLevel * _weaponData.SpeedUp + _weaponData.Speed0;
    }

    public int getCurWeaponRateLevelUpCoin()
    {
        int NextWeaponRateLevel = GameAccountCahche.GetInstance().GameCacheInfo.CurWeaponRateLevel+1;
        LevelUpCoinData _LevelUpCoinData = HS.Base.HS_SingletonGameObject<GameCache>.GetInstance().LevelUpCoinData[1];
        return _LevelUpCoinData.Needa * NextWeaponRateLevel * NextWeaponRateLevel + _LevelUpCoinData.Needb * NextWeaponRateLevel + _LevelUpCoinData.Needc;
    }

    //当前默认子弹威力
    public float getCurWeaponPower()
    {
        WeaponData _weaponData = HS.Base.HS_SingletonGameObject<GameCache>.GetInstance().WeaponData[GameAccountCahche.GetInstance().GameCacheInfo.CurWeaponId];
        return GameAccountCahche.GetInstance().GameCacheInfo.CurWeaponPowerLevel * _weaponData.PowerUp + _weaponData.Power0;
    }

    public int getCurWeaponPowerLevelUpCoin()
    {
        int NextWeaponPowerLevel = GameAccountCahche.GetInstance().GameCacheInfo.CurWeaponPowerLevel + 1;
        LevelUpCoinData _LevelUpCoinData = HS.Base.HS_SingletonGameObject<GameCache>.GetInstance().LevelUpCoinData[1];
        return _LevelUpCoinData.Needa * NextWeaponPowerLevel * NextWeaponPowerLevel + _LevelUpCoinData.Needb * NextWeaponPowerLevel + _LevelUpCoinData.Needc;
    }

    //当前每次游戏开始时的钱币
    public int getCurCoinValue()
    {
        // The start-of-game coin value is the upgrade level itself; no config table is consulted.
        return GameAccountCahche.GetInstance().GameCacheInfo.CurCoinValueLevel;
    }

    //当前离线的钱币
    public int getCurCoinOffilineValue()
    {
        int Level = GameAccountCahche.GetInstance().GameCacheInfo.CurCoinValueOfflineLevel;
        // The offline value uses FreeCoinData row 1. For example, level 4 with CoinUp 5 and Coin0
        // 20 yields 4 × 5 + 20 = 40.
        FreeCoinData _FreeCoinData = HS.Base.HS_SingletonGameObject<GameCache>.GetInstance().FreeCoinData[1];
        return Level * _FreeCoinData.CoinUp + _FreeCoinData.Coin0;
    }

    //下一级每次游戏开始钱币敌
    public int getCurCoinValueLevelUpCoin()
    {
        int NextLevel = GameAccountCahche.GetInstance().GameCacheInfo.CurCoinValueLevel + 1;
        LevelUpCoinData _LevelUpCoinData = HS.Base.HS_SingletonGameObject<GameCache>.GetInstance().LevelUpCoinData[1];
        return _LevelUpCoinData.Needa * NextLevel * NextLevel + _LevelUpCoinData.Needb * NextLevel + _LevelUpCoinData.Needc;
    }

    //下一级离线钱币敌
    public int getCurCoinValueOfflineLevelUpCoin()
    {
        int NextLevel = GameAccountCahche.GetInstance().GameCacheInfo.CurCoinValueOfflineLevel + 1;
        LevelUpCoinData _LevelUpCoinData = HS.Base.HS_SingletonGameObject<GameCache>.GetInstance().LevelUpCoinData[1];
        return _LevelUpCoinData.Needa * NextLevel * NextLevel + _LevelUpCoinData.Needb * NextLevel + _LevelUpCoinData.Needc;
    }
}
