/*
 * Drives the player's plane: keyboard and touch-drag movement, automatic multi-column firing while
 * the screen is held, and a special weapon on its own timer. Power and fire rate are rebuilt every
 * physics step from the cached plane and level data, and InitPowerRate turns the rate into a
 * column count plus a per-column rate. The live plane is published in the static Instance, which
 * PlaneHelp and PlanetCtrl read for the touch state, power and firing settings. CreatePlane builds
 * it from a prefab and DestroyPlane clears it; LateUpdate moves the plane toward the finger and
 * drags the light weapon and helper plane along.
 */
using DG.Tweening;
using DailyTask;
using UnityEngine;
/// <summary>
/// World-space rectangle that FixedUpdate clamps the plane's rigidbody position to.
/// </summary>
[System.Serializable]

public class Bound
{

    public float xMin;

    public float xMax;

    public float yMin;

    public float yMax;
}

public class PlaneCtrl : MonoBehaviour

{

    /// <summary>
    /// Set in Awake, so the most recently awoken plane wins; cleared only by DestroyPlane.
    /// </summary>
    public static PlaneCtrl Instance;

    public Vector3 moveSpeed;

    private Vector3 moveDirection;

    private PlaneData planeData;

    public bool isTouch;

    /// <summary>
    /// Last seen mouse position during a drag; Vector3.zero marks that no drag has started yet.
    /// </summary>
    private Vector3 touchStartPos;

    private Vector3 initPos;

    public float speed;

    /// <summary>
    /// Damage per bullet, read by PlanetCtrl when a bullet hits.
    /// </summary>
    public int power;

    /// <summary>
    /// Shots per second for each column; set together with fireCol by InitPowerRate.
    /// </summary>
    public float fireRate;

    public int fireCol;

    /// <summary>
    /// Total rate above which extra columns are added.
    /// </summary>
    public int maxRate;

    public float gapCol;

    public Bound boundary;

    /// <summary>
    /// Time.time after which the next volley may fire.
    /// </summary>
    private float nextFire;

    private float nextWeapon;

    public GameObject weaponStop;

    public GameObject weaponLight;

    /// <summary>
    /// Last spawned light weapon, kept so LateUpdate can move it with the plane.
    /// </summary>
    private GameObject weaponLightInstance;

    public GameObject shot;
    public Transform shotPos;

    public GameObject shotdouble;

    /// <summary>
    /// Defaults that Init and updatePlaneMaxRate later overwrite.
    /// </summary>
    private void Awake()
    {

        Instance = this;

        maxRate = 8;

        fireRate = maxRate;

        fireCol = 1;

        nextFire = 0;

        nextWeapon = Time.time;

        gapCol = 0.15f;

    }

    // Use this for initialization

    void Start()
    {}

    //init
    private void Init(Vector3 strat, Vector3 speed, int power, int rate)
    {

        // initPos is kept for resetPosition.
        initPos = strat;

        transform.position = strat;

        moveSpeed = speed;

        InitPowerRate(power, rate);

    }

    private void InitPowerRate(int power, int rate)
    {

        this.power = power;


        // Example with maxRate 8: rate 20 gives fireCol (20+8)/8 = 3 by integer division and
        // fireRate 20/3 ≈ 6.67, so about 20 bullets a second over three columns; a rate of 8 or
        // less keeps one column at that rate.
        if (rate > maxRate)
        {

            fireCol = (rate + maxRate) / maxRate;

            // The column count is capped at 25 before the rate is split over it, so the total
            // output stays at rate.
            if (fireCol > 25)
            {

                fireCol = 25;

            }

            fireRate = (float)rate / fireCol;
        }

        else

        {

            fireRate = rate;

            fireCol = 1;

        }

    }

    //update:Touch move
    void Update()
    {
        // Only tracks whether a press is held; FixedUpdate fires and LateUpdate moves based on
        // isTouch.
        if (!GameControl.GetInstance().IsRunning)
        {
            return;
        }

        if (!GameControl.GetInstance().IsOver)
        {
            // A press counts only if it didn't land on UI, but any release ends it; after game
            // over the flag is forced off.
            if (!Util.IsOnClickUI() && Input.GetMouseButtonDown(0))
            {
                isTouch = true;
            }
            if (Input.GetMouseButtonUp(0))
            {
                isTouch = false;
            }
        }
        else
        {
            isTouch = false;
        }
    }

    void FixedUpdate()
    {

        if (!GameControl.GetInstance().IsRunning)
        {
            return;
        }

        //deal position
        float moveH = Input.GetAxis("Horizontal");

        float moveV = Input.GetAxis("Vertical");

        Vector3 movement = new Vector3(moveH, moveV, 0.0f);


        // Keyboard axes drive the rigidbody, then its position is pulled back inside boundary each
        // step; the z given is dropped because Rigidbody2D.position is two-dimensional.
        GetComponent<Rigidbody2D>().velocity = movement * speed;
        GetComponent<Rigidbody2D>().position = new Vector3
        (
            Mathf.Clamp(GetComponent<Rigidbody2D>().position.x, boundary.xMin, boundary.xMax),

            Mathf.Clamp(GetComponent<Rigidbody2D>().position.y, boundary.yMin, boundary.yMax),

            0.0f
        );
        // Refreshes power, fireRate and fireCol before firing, so a level or prop change applies
        // in the same step.
        updatePlaneMaxRate();
        //开火
        if (isTouch)
        {
            float curTime = Time.time;
            if (curTime > nextFire)
            {
                // Example: fireRate 5 allows one volley every 0.2 s.
                nextFire = curTime + 1 / fireRate;
                bool isEven = fireCol % 2 == 0;
                for (int i = 0; i < fireCol; ++i)
                {
                    Vector3 pos = shotPos.position;
                    // Columns are spaced gapCol apart around shotPos: with gapCol 0.15 three
                    // columns sit at -0.15, 0, +0.15; two start at -0.15, 0 and the half-gap shift
                    // moves them to -0.075, +0.075.
                    pos.x = pos.x - (fireCol / 2 * gapCol) + i * gapCol;
                    if (isEven)
                    {
                        pos.x += gapCol / 2;
                    }
                    // Under the double prop the shotdouble prefab is used; every bullet spawns at
                    // shotPos and gets its column position through Fire.
                    if (GameControl.GetInstance().PropFlag[(int)PropCtrl.PropType.PropDouble])
                    {
                        Instantiate(this.shotdouble, this.shotPos.position, this.shotPos.rotation, transform.parent).GetComponent<PlaneBullet>().Fire(pos);
                    }
                    else
                    {
                        Instantiate(this.shot, this.shotPos.position, this.shotPos.rotation, transform.parent).GetComponent<PlaneBullet>().Fire(pos);
                    }

                }
                //AudioSource源播放
                GetComponent<AudioSource>().Play();

            }
        }

        //开炮
        WeaponData weaponData = HS.Base.HS_SingletonGameObject<GameCache>.GetInstance().WeaponData[GameAccountCahche.GetInstance().GameCacheInfo.CurWeaponId];
        // The current weapon fires on its own timer whether or not the screen is touched; the
        // interval is one over the cached weapon rate.
        if(weaponData != null)
        {
            float curTimeWeapon = Time.time;
            if (curTimeWeapon > nextWeapon)
            {
                nextWeapon = curTimeWeapon + 1f / (float)GameAccountCahche.GetInstance().GameCacheInfo.getCurWeaponRate();
                //判断武器的类型
                float power = GameAccountCahche.GetInstance().GameCacheInfo.getCurWeaponPower();
                // Type 1 is the light weapon, stored so it follows the plane; type 2 is the stop
                // weapon; any other type fires nothing but still advances the timer.
                if (weaponData.ActType == 1)
                {
                    //weaponLight
                    weaponLightInstance = Instantiate(weaponLight, this.shotPos.position, this.shotPos.rotation, transform.parent);
                    weaponLightInstance.GetComponent<WeaponLight>().Fire(0);
                }
                else
                if (weaponData.ActType == 2)
                {
                    //weaponStop
                    Instantiate(weaponStop, this.shotPos.position, this.shotPos.rotation, transform.parent).GetComponent<WeaponStop>().Fire(0);
                }
            }
        }

    }

    /// <summary>
    /// Drag movement: the first touched frame only records the mouse position, later frames with a
    /// changed position tween the plane there over 0.1 s.
    /// </summary>
    void LateUpdate()
    {
        if (!GameControl.GetInstance().IsRunning)
        {
            return;
        }
        if (isTouch)
        {
            if (touchStartPos == Vector3.zero)
            {
                touchStartPos = Input.mousePosition;
            }
            else if (touchStartPos != Input.mousePosition)
            {
                Vector3 pos = Input.mousePosition;

                // Clamped so the plane can't be dragged beyond the visible screen.
                pos.x = Mathf.Clamp(pos.x, 0, Screen.width);
                pos.y = Mathf.Clamp(pos.y, 0, Screen.height);

                Vector3 worldPos = Camera.main.ScreenToWorldPoint(pos);
                // Keeps the plane's own depth after the screen-to-world conversion.
                worldPos.z = transform.position.z;
                transform.DOMove(worldPos, 0.1f);           
                if (weaponLightInstance != null)
                {
                    weaponLightInstance.transform.DOMove(worldPos, 0.1f);
                }
                if (PlaneHelp.Instance != null)
                {
                    // The helper plane receives the same target so it can keep its side offset.
                    PlaneHelp.Instance.updatePosition(worldPos);
                }
                touchStartPos = Input.mousePosition;
            }
        }
        else
        {
            // Releasing resets the sentinel so the next press starts a fresh drag.
            touchStartPos = Vector3.zero;
        }
    }

    /// <summary>
    /// Rebuilds power and rate from the current plane id and its power and rate levels; while
    /// PropNone is set the rate level is replaced by the MaxLevel of LevelUpCoinData[1]. Example:
    /// Rate0 4, RateUp 2, level 3 gives rate 10. Both values are floored at 1.
    /// </summary>
    public void updatePlaneMaxRate()
    {
        PlaneData mData = HS.Base.HS_SingletonGameObject<GameCache>.GetInstance().PlaneData[GameAccountCahche.GetInstance().GameCacheInfo.CurPlaneId];
        int currate = GameAccountCahche.GetInstance().GameCacheInfo.CurPlaneRateLevel;
        //确认是否为无敌的状况
        if (GameControl.GetInstance().PropFlag[(int)PropCtrl.PropType.PropNone])
        {
            currate = HS.Base.HS_SingletonGameObject<GameCache>.GetInstance().LevelUpCoinData[1].MaxLevel;
        }
        int curpower = mData.Power0 + mData.PowerUp * GameAccountCahche.GetInstance().GameCacheInfo.CurPlanePowerLevel;
        if (curpower < 1)
        {
            curpower = 1;
        }
        int currateUp = mData.Rate0 + mData.RateUp * currate;
        if (currateUp < 1)
        {
            currateUp = 1;
        }
        InitPowerRate(curpower, currateUp);
    }

    /// <summary>
    /// Same computation from a given PlaneData, without the PropNone override.
    /// </summary>
    public void updatePlane(PlaneData planeData)
    {
        //实现飞机的被刷新
        int curpower = planeData.Power0 + planeData.PowerUp * GameAccountCahche.GetInstance().GameCacheInfo.CurPlanePowerLevel;
        if (curpower < 1)
        {
            curpower = 1;
        }
        int currate = planeData.Rate0 + planeData.RateUp * GameAccountCahche.GetInstance().GameCacheInfo.CurPlaneRateLevel;
        if (currate < 1)
        {
            currate = 1;
        }
        InitPowerRate(curpower, currate);
    }

    /// <summary>
    /// Zero-length tween, so the plane jumps back to the position given to Init.
    /// </summary>
    public void resetPosition()
    {
        transform.DOMove(initPos, 0);
    }

    /// <summary>
    /// Computes starting power and rate as updatePlane does, instantiates the plane's skin prefab
    /// under parent and initializes it with the same speed on every axis.
    /// </summary>
    public static GameObject CreatePlane(Transform parent, Vector3 start, float speed, PlaneData planeData)
    {
        int curpower = planeData.Power0 + planeData.PowerUp * GameAccountCahche.GetInstance().GameCacheInfo.CurPlanePowerLevel;
        if (curpower<1)
        {
            curpower = 1;
        }
        int currate = planeData.Rate0 + planeData.RateUp * GameAccountCahche.GetInstance().GameCacheInfo.CurPlaneRateLevel;
        if (currate < 1)
        {
            currate = 1;
        }
        GameObject go = ResLoader.LoadAndCreat(planeData.SkinPath, parent);
        go.transform.position = start;
        go.transform.GetComponent<PlaneCtrl>().Init(start, new Vector3(speed, speed, speed), curpower, currate);
        return go;
    }
    /// <summary>
    /// Does nothing when no plane is registered.
    /// </summary>
    public static void DestroyPlane()
    {
        if (Instance != null)
        {
            GameObject.Destroy(Instance.gameObject);
            Instance = null;
        }
    }
}
