/*
 * Spawns a level's props alongside the planets. CreatePropPolicy queues entries from the level's
 * Propid list, and Update tries one spawn per second while FixedUpdate keeps fewer than three
 * Prop-tagged objects alive. CreatePropOne releases props within the wave limits set by
 * PlanetManager.IsOutTimes and removes each queued entry as it spawns.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using HS;

/// <summary>
/// Queue entry for one prop; propNum is unused.
/// </summary>
public class PropQueue
{

    public int pid;
    public string propId;
    public int propNum;
}


public class PropManager : MonoBehaviour
{
    public static PropManager Instance;

    private LevelData CurLevelData;

    private List<PropQueue> propList = new List<PropQueue>();
    private Transform PropParent;
    private GameObject PlanetPosL;
    private GameObject PlanetPosR;
    private float CreateTime;
    private float CreateTimer;
    private float Prob;
    private bool CreateFlag;
    private int IsOutCount = 0;
    private int TotalCount = 0;


    void Awake()
    {
        Instance = this;
    }

    public void CreatePropPolicy(LevelData curLD, Transform parent, GameObject PlanetPosL, GameObject PlanetPosR)
    {
        CurLevelData = curLD;
        PropParent = parent;
        this.PlanetPosL = PlanetPosL;
        this.PlanetPosR = PlanetPosR;
        propList.Clear();
        CreateFlag = true;
        ResetTime();
        Prob = 0.9f;

        TotalCount = 0;
        IsOutCount = 0;
        // PropNum is split evenly over the listed ids with integer division. For example, 5 props
        // over two ids gives 2 each, 4 in all.
        string[] lv = curLD.Propid.Split(',');
        for (int i = 0; i < lv.Length; i++)
        {
            int r = curLD.PropNum / lv.Length;
            for (int j = 0; j < r; j++)
            {
                PropQueue pq = new PropQueue();
                pq.pid = i * 1000 + j;
                pq.propId = lv[i];
                pq.propNum = -1;
                propList.Add(pq);
            }
            TotalCount += r;
        }

        // A first prop is tried right away, subject to the wave limit.
        CreatePropOne();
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
            int propCount = GameObject.FindGameObjectsWithTag("Prop").Length;
            int maxNum = 3;
            if (propCount >= maxNum)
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
            // As in PlanetManager, 90 of every 100 draws pass.
            float CreateProb = UnityEngine.Random.Range(0, 100) / 100f;
            if (CreateProb < Prob)
            {
                Flag = true;
            }

            ResetTime();
        }
        if (Flag)
        {
            CreatePropOne();
        }
    }

    public void CreatePropOne()
    {
        if (propList.Count <= 0)
            return;

        // Waves follow PlanetManager.IsOutTimes, with limits of 30% and 60% of TotalCount, then
        // all of it, and no minimum. For example, TotalCount 3 gives a limit of 0, so no prop
        // spawns in the first wave.
        if (PlanetManager.Instance.IsOutTimes < 1)
        {
            if (IsOutCount >= (int)(TotalCount * 0.3f))
            {
                return;
            }
        }
        else if (PlanetManager.Instance.IsOutTimes < 2)
        {
            if (IsOutCount >= (int)(TotalCount * 0.6f))
            {
                return;
            }
        }
        else if (PlanetManager.Instance.IsOutTimes < 3)
        {
            if (IsOutCount >= TotalCount)
            {
                return;
            }
        }
        else
        {
            return;
        }

        // The loop ends on its first pass, so the entry at the random start index is always the
        // one spawned.
        int beginIndex = UnityEngine.Random.Range(0, propList.Count);

        for (int i = 0; i < propList.Count; i++)
        {
            int idx = (beginIndex + i) % propList.Count;
            PropQueue pq = propList[idx];

            PropData data = GameCache.GetInstance().PropData[int.Parse(pq.propId)];

            Vector3 PropStart = PlanetPosL.transform.position;
            PropStart.x = UnityEngine.Random.Range(PlanetPosL.transform.position.x, PlanetPosR.transform.position.x);
            PropStart.y = PropStart.y + UnityEngine.Random.Range(0f, 2f);
            PropCtrl.CreateProp(PropParent, PropStart, data);
            IsOutCount++;
            // Removing the entry means each queued prop appears only once.
            propList.Remove(pq);
            break;

        }
    }
}
