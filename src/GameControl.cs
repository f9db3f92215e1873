using System;
using UnityEngine;

/// <summary>
/// Runs a round: the ship, planet waves and props, the score and progress, game over, revive,
/// passing the level and the prop effects.
/// </summary>
public class GameControl : HS.Base.HS_SingletonGameObject<GameControl>
{
    private const float PLANE_SPEED = 10f;

    public bool IsRunning;
    public bool IsOver;
    public bool IsPass;

    /// <summary>
    /// One flag a prop effect, indexed by (int)PropCtrl.PropType.
    /// </summary>
    public bool[] PropFlag = new bool[(int)PropCtrl.PropType.PropHelp + 1];

    public int totalPlanet;
    public int CurrentScore;

    private int destroyedPlanet;
    private Vector3 deadPos;

    void Awake()
    {
        MsgMgr.AddListener(UIEventID.EatProps, OnEatProps);
        MsgMgr.AddListener(UIEventID.PropTimerEnd, OnPropTimerEnd);
    }

    /// <summary>
    /// Starts a round at the saved level (the last level once all are passed).
    /// </summary>
    public void Restart()
    {
        GameCacheInfo info = GameAccountCahche.GetInstance().GameCacheInfo;
        LevelData levelData = GameCache.GetInstance().LevelData[Mathf.Min(info.CurLevel, GameCache.GetInstance().LevelData.Count)];
        CurrentScore = info.getCurCoinValue();
        Array.Clear(PropFlag, 0, PropFlag.Length);
        IsRunning = true;
        IsOver = false;
        IsPass = false;
        Transform root = MapManager.Instance.GameRoot.transform;
        CreatePlane(new Vector3(0, -3.5f, 0));
        PlanetManager.Instance.CreatePlanet(levelData, root, MapManager.Instance.PlanetPosL, MapManager.Instance.PlanetPosR);
        PropManager.Instance.CreatePropPolicy(levelData, root, MapManager.Instance.PlanetPosL, MapManager.Instance.PlanetPosR);
        MsgMgr.SendMessage(UIEventID.UpdateLevel);
        MsgMgr.SendMessage(UIEventID.UpdateProgress);
        MsgMgr.SendMessage(UIEventID.UpdateCoinInPlay, CurrentScore);
    }

    private void CreatePlane(Vector3 start)
    {
        PlaneData planeData = GameCache.GetInstance().PlaneData[GameAccountCahche.GetInstance().GameCacheInfo.CurPlaneId];
        PlaneCtrl.CreatePlane(MapManager.Instance.GameRoot.transform, start, PLANE_SPEED, planeData);
    }

    public void AddScore(int score)
    {
        CurrentScore += score;
        MsgMgr.SendMessage(UIEventID.UpdateCoinInPlay, CurrentScore);
    }

    public void InitPlanetCount(int count)
    {
        totalPlanet = count;
        destroyedPlanet = 0;
    }

    /// <summary>
    /// One planet group is gone: the level is passed when all are, the next wave starts when all
    /// spawned so far are. The third wave (every group) is never left, else spawning would stop
    /// for good when the player clears the screen three times before every group is out.
    /// </summary>
    public void subPlanetLeave()
    {
        destroyedPlanet++;
        MsgMgr.SendMessage(UIEventID.UpdateProgress);
        if (destroyedPlanet == totalPlanet)
        {
            IsPass = true;
            GameAccountCahche.GetInstance().GameCacheInfo.CurLevel++;
            GameAccountCahche.GetInstance().Save();
            UIMgr.ShowUI(UI_EndPanel.NAME);
            UIMgr.DestoryUI(UI_PlayPanel.NAME);
        }
        else if (destroyedPlanet == PlanetManager.Instance.IsOutCount && PlanetManager.Instance.IsOutTimes < 2)
        {
            PlanetManager.Instance.nextRound();
        }
    }

    public float getPlanetRate()
    {
        return (float)destroyedPlanet / totalPlanet;
    }

    /// <summary>
    /// A planet hit the ship; only the first hit of a round counts.
    /// </summary>
    public void GameOver()
    {
        if (IsOver || IsPass)
        {
            return;
        }
        IsOver = true;
        deadPos = PlaneCtrl.Instance.transform.position;
        MsgMgr.SendMessage(UIEventID.GameOver);
    }

    /// <summary>
    /// Brings the ship back where it was destroyed, sends the live planets back to their start and
    /// fills the new play panel.
    /// </summary>
    public void Revive()
    {
        IsOver = false;
        if (PlaneCtrl.Instance == null)
        {
            CreatePlane(deadPos);
        }
        else
        {
            PlaneCtrl.Instance.resetPosition();
        }
        foreach (GameObject planet in GameObject.FindGameObjectsWithTag("Planet"))
        {
            planet.GetComponent<PlanetCtrl>().resetPosition();
        }
        MsgMgr.SendMessage(UIEventID.UpdateProgress);
        MsgMgr.SendMessage(UIEventID.UpdateCoinInPlay, CurrentScore);
    }

    /// <summary>
    /// Ends the round when the end panel closes.
    /// </summary>
    public void GameReset()
    {
        IsRunning = false;
        PlaneCtrl.DestroyPlane();
        PlaneHelp.DestroyPlaneHelp();
        Array.Clear(PropFlag, 0, PropFlag.Length);
        GameAccountCahche.GetInstance().Save();
    }

    private void OnEatProps(Message msg)
    {
        int id = Convert.ToInt32(msg.Params[0]);
        PropFlag[id] = true;
        // One helper ship at a time.
        if (id == (int)PropCtrl.PropType.PropHelp && PlaneHelp.Instance == null)
        {
            PlaneHelp.CreatePlane(PlaneCtrl.Instance);
        }
        MsgMgr.SendMessage(UIEventID.PropEffectStart, id);
    }

    private void OnPropTimerEnd(Message msg)
    {
        int id = Convert.ToInt32(msg.Params[0]);
        PropFlag[id] = false;
        if (id == (int)PropCtrl.PropType.PropHelp && PlaneHelp.Instance != null)
        {
            PlaneHelp.Instance.flyaway();
        }
    }
}
