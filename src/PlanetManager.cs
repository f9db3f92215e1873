/*
 * Spawns a level's planets in waves. CreatePlanet fills a queue of entries from the level's Planet
 * ids and counts. Update then tries one spawn per second while FixedUpdate allows it, and
 * CreatePlanetOne launches an unspawned entry if the current wave's limit permits. PlanetDestory
 * messages count entries down, drop finished ones and tell GameControl. nextRound moves to the
 * next wave once something has spawned, and PropManager reads IsOutTimes to pace props with the
 * same waves.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using HS;

public class PlanetManager : MonoBehaviour
{
    public static PlanetManager Instance;

    private LevelData CurLevelData;

    private List<PlanetQueue> planetList = new List<PlanetQueue>();
    private Transform PlanetParent;
    private GameObject PlanetPosL;
    private GameObject PlanetPosR;
    private float CreateTime;
    private float CreateTimer;
    private float Prob;
    private bool CreateFlag;

    public bool roundCheck = false;
    public int IsOutCount = 0;
    public int IsOutTimes = 0;

    void Awake()
    {
        Instance = this;
        // The message carries an entry's pid. Each hit takes one from planetNum, and at zero the
        // entry is dropped and GameControl is told. An entry not yet spawned (planetNum -1) is
        // dropped on its first message.
        MsgMgr.AddListener(UIEventID.PlanetDestory, (Message msg) =>
        {
            int id = Convert.ToInt32(msg.Params[0]);
            for (int i = 0; i < planetList.Count; i++)
            {
                PlanetQueue entry = planetList[i];
                if (id == entry.pid)
                {
                    if (entry.planetNum > 0)
                    {
                        entry.planetNum -= 1;
                    }
                    if (entry.planetNum <= 0)
                    {
                        entry.planetNum = 0;
                        planetList.Remove(entry);
                        GameControl.GetInstance().subPlanetLeave();
                    }
                    break;
                }
            }
        });
    }

    public void CreatePlanet(LevelData curLD, Transform parent, GameObject PlanetPosL, GameObject PlanetPosR)
    {
        // All wave and queue state is reset, so each call starts the level from scratch.
        roundCheck = false;
        IsOutTimes = 0;
        IsOutCount = 0;
        CurLevelData = curLD;
        PlanetParent = parent;
        this.PlanetPosL = PlanetPosL;
        this.PlanetPosR = PlanetPosR;
        planetList.Clear();
        CreateFlag = true;
        ResetTime();

        Prob = 0.9f;

        string[] lv = curLD.Planet.Split(',');
        // Every planet type uses the same min and max. There are only three slots, so Planet may
        // list at most three ids.
        int[] num1 = new int[3] { curLD.Num1, curLD.Num1, curLD.Num1 };
        int[] num2 = new int[3] { curLD.Num2, curLD.Num2, curLD.Num2 };
        int planTotalCount = 0;
        for (int i = 0; i < lv.Length; i++)
        {
            // The per-type count is the level range split over the types, with the max excluded.
            // For example, Num1 6, Num2 12 and two types give Range(3, 6), so 3 to 5 planets each.
            int r = UnityEngine.Random.Range(num1[i] / lv.Length, num2[i] / lv.Length);
            planTotalCount += r;
            for (int j = 0; j < r; j++)
            {
                PlanetQueue pq = new PlanetQueue();
                // pid is the type index times 1000 plus the position, which stays unique while a
                // type has fewer than 1000 entries. A planetNum of -1 marks an entry not yet
                // spawned.
                pq.pid = i * 1000 + j;
                pq.planetId = lv[i];
                pq.planetNum = -1;
                planetList.Add(pq);
            }
        }
        GameControl.GetInstance().InitPlanetCount(planTotalCount);
        // The first planet appears at once instead of waiting for the first tick.
        CreatePlanetOne();
    }

    void ResetTime()
    {
        CreateTimer = 0;
        CreateTime = 1f;
    }

    void FixedUpdate()
    {
        if (GameControl.GetInstance().IsRunning && !GameControl.GetInstance().IsOver && !GameControl.GetInstance().IsPass)
        {
            // Caps live planets at 20 by tag; at the cap nothing is created.
            int planetCount = GameObject.FindGameObjectsWithTag("Planet").Length;
            int maxNum = 20;
            if (planetCount >= maxNum)
            {
                CreateFlag = false;
                return;
            }
            CreateFlag = true;
        }
        else
        {
            CreateFlag = false;
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (!GameControl.GetInstance().IsRunning)
        {
            return;
        }
        if (GameControl.GetInstance().IsOver)
        {
            return;
        }
        if (!CreateFlag)
        {
            return;
        }

        bool Flag = false;
        CreateTimer += Time.deltaTime;
        if (CreateTimer >= CreateTime)
        {
            // Range(0, 100) yields 0 to 99, so draws up to 89 pass the 0.9 check: 90 chances in
            // 100.
            float CreateProb = UnityEngine.Random.Range(0, 100) / 100f;
            if (CreateProb < Prob)
            {
                Flag = true;
            }

            ResetTime();
        }
        if (Flag)
        {
            CreatePlanetOne();
        }
    }

    public void CreatePlanetOne()
    {
        if (planetList.Count <= 0)
            return;

        int total = GameControl.GetInstance().totalPlanet;

        // Wave limits are cumulative: 30% (at least 1), then 60% (at least 2), then 100% of
        // totalPlanet; with 10 planets, 3, 6 and 10. After three waves nothing more spawns.
        if (IsOutTimes < 1)
        {
            if (IsOutCount >= Mathf.Max(1, (int)(total * 0.3f)))
            {
                return;
            }
        }
        else if (IsOutTimes < 2)
        {
            if (IsOutCount >= Mathf.Max(2, (int)(total * 0.6f)))
            {
                return;
            }
        }
        else if (IsOutTimes < 3)
        {
            if (IsOutCount >= total)
            {
                return;
            }
        }
        else
        {
            return;
        }


        // The scan starts at a random entry and wraps around, so the first unspawned entry at or
        // after it is chosen.
        int beginIndex = UnityEngine.Random.Range(0, planetList.Count);

        for (int i = 0; i < planetList.Count; i++)
        {
            int idx = (beginIndex + i) % planetList.Count;
            PlanetQueue p = planetList[idx];
            if (p.planetNum < 0)
            {

                PlanetData data = GameCache.GetInstance().PlanetData[int.Parse(p.planetId)];

                Vector3 PlanetStart = PlanetPosL.transform.position;
                PlanetStart.x = UnityEngine.Random.Range(PlanetPosL.transform.position.x, PlanetPosR.transform.position.x);
                PlanetStart.y = PlanetStart.y + UnityEngine.Random.Range(0f, 2f);
                // The returned number becomes the entry's remaining count, which PlanetDestory
                // messages count down.
                p.planetNum = PlanetCtrl.CreatePlanet(PlanetParent, PlanetStart, data, p.pid);
                roundCheck = true;
                IsOutCount++;
                break;
            }
        }
        // This is cleared on every call that passes the wave check, whether or not an unspawned
        // entry was found.
        GameControl.GetInstance().IsPass = false;
    }


    /// <summary>
    /// Advances the wave only if a planet spawned since the last advance, so a round with no spawn
    /// does not use up a wave.
    /// </summary>
    public void nextRound()
    {
        if (roundCheck)
        {
            IsOutTimes++;
            roundCheck = false;
        }
    }

}
