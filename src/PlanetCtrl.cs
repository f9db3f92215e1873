/*
 * Controls a falling planet that the player shoots down. Each planet moves by rigidbody velocity
 * along a normalized direction, bounces off colliders named B_lf, B_rt and B_up, and loses hp to
 * bullets on trigger enter and to the light weapon on trigger stay. At zero hp it may spawn
 * splitOnce smaller children, adds its coin value to the score, sends a PlanetDestory message and
 * destroys itself; surviving hits update the hp text, pulse the scale and tint the sprite at two
 * thresholds. CreatePlanet builds a planet from PlanetData and returns how many planets it can
 * become in total.
 */
using DG.Tweening;

using DailyTask;
using UnityEngine;




public class PlanetCtrl : MonoBehaviour

{

    /// <summary>
    /// Starting value of colorTimes: the number of tint changes, not of split generations.
    /// </summary>
    private const int SPLIT_TIMES = 2;

    /// <summary>
    /// Scale factor for the short pulse played when a hit is survived.
    /// </summary>
    private const float HITED_PLANET_BIGGER = 1.2f;

    public GameObject hited;

    public GameObject explosion;

    public GameObject playerExplosion;

    public GameObject text;



    private int pid;

    public int fullhp;

    public int hp;

    public int type;

    public string skinPath;

    /// <summary>
    /// Children spawned on each death.
    /// </summary>
    public int splitOnce;

    /// <summary>
    /// Remaining split generations; children get one fewer, so 0 means no children.
    /// </summary>
    public int splitTimes;

    /// <summary>
    /// Score added on death, plus one under the coin prop.
    /// </summary>
    public int deadCoin;



    public Vector3 moveSpeed;

    private Vector3 moveDirection;



    private Vector3 initPos;



    private bool active;

    /// <summary>
    /// Seconds left before Update starts driving velocity.
    /// </summary>
    private float delay;

    private float m_scale;
    /// <summary>
    /// Next time the light weapon may deal damage; throttles it to once every 0.1 s.
    /// </summary>
    private float m_NextHited;

    /// <summary>
    /// Counts down 2, 1, 0 so each tint is applied once and in order.
    /// </summary>
    private int colorTimes;

    /// <summary>
    /// Set when a hit lands while PropLater is on; makes runSpeed return the slow value.
    /// </summary>
    private bool isSlowing;
    /// <summary>
    /// Returns to initPos and zeroes velocity; used when the planet reaches the MapEnd collider.
    /// Update sets velocity again on its next pass once delay is negative.
    /// </summary>
    public void resetPosition()
    {

        transform.position = initPos;

        GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);

    }

    private void Init(int pid, string spritePath, Vector3 initpos, Vector3 speed, int hp, int type, int spliteOnce, int spliteTimes, int deadCoin, float scale, int delay, Vector3 direction)
    {

        this.pid = pid;

        skinPath = spritePath;

        initPos = initpos;

        fullhp = hp;

        this.hp = hp;

        this.type = type;

        splitOnce = spliteOnce;

        splitTimes = spliteTimes;

        this.deadCoin = deadCoin;

        m_scale = scale;


        moveSpeed = speed;

        moveDirection = direction;


        // Loads the sprite from the skin path and shows the starting hp on the text mesh.
        transform.GetComponentInChildren<SpriteRenderer>().sprite = ResLoader.Load<Sprite>(skinPath);

        text.GetComponent<TextMesh>().text = hp.ToString();


        this.delay = delay;

        if (delay == 0)

        {

            active = true;

        }

        else

        {

            active = true;

        }
        // Applied at once; hit pulses scale relative to this m_scale.
        transform.DOScale(m_scale, 0);


        colorTimes = SPLIT_TIMES;
        isSlowing = false;

    }

    // Use this for initialization
    void Start()
    {
        m_NextHited = 0.0f;
    }

    void FixedUpdate()
    {
        if (GameControl.GetInstance().IsRunning)
        {

        }
    }

    // Update is called once per frame

    void Update()
    {
        // Planets destroy themselves as soon as the game stops running.
        if (!GameControl.GetInstance().IsRunning)
        {
            GameObject.Destroy(gameObject);
            return;
        }
        if (GameControl.GetInstance().IsOver)
        {
            // After game over, delay is recomputed from height each frame instead of counting
            // down, and velocity isn't refreshed: at y 3 with moveSpeed.y 2 it is (3+5)/2 = 4.
            if (transform.position != initPos)
            {
                //快速进入
                delay = (transform.position.y + 5) / moveSpeed.y;
            }
        }
        else
        {
            // Velocity is reassigned every frame once delay drops below 0, so changes to
            // moveDirection or runSpeed take effect on the next frame.
            delay -= Time.deltaTime;
            if (delay < 0)
            {
                GetComponent<Rigidbody2D>().velocity = moveDirection * runSpeed();
            }
        }
        // Example with fullhp 90: below 60 the sprite turns magenta, below 30 red. A hit from 90
        // to 20 gives magenta this frame and red the next, since only one branch runs per frame.
        if (colorTimes == SPLIT_TIMES && hp < (fullhp * 2 / 3f))
        {
            colorTimes--;
            transform.GetComponentInChildren<SpriteRenderer>().material.color = Color.magenta;
        }
        else if (colorTimes == (SPLIT_TIMES - 1) && hp < (fullhp / 3f))
        {
            colorTimes--;
            transform.GetComponentInChildren<SpriteRenderer>().material.color = Color.red;
        }
    }

    /// <summary>
    /// Repeats the wall bounce while the overlap lasts, and applies light-weapon damage while that
    /// weapon overlaps.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {
        //实现 回弹
        if (collision.tag == "Boundary" || collision.tag == "Planet" || collision.tag == "Prop")
        {

            if (collision.name == "B_lf")
            {
                // Directions are forced away from the wall rather than flipped, so lasting contact
                // can't turn them back; B_up only turns an upward motion downward.
                moveDirection.x = Mathf.Abs(moveDirection.x);
                GetComponent<Rigidbody2D>().velocity = moveDirection * runSpeed();
            }
            else if (collision.name == "B_rt")
            {
                moveDirection.x = -Mathf.Abs(moveDirection.x);
                GetComponent<Rigidbody2D>().velocity = moveDirection * runSpeed();
            }
            else if (collision.name == "B_up")
            {
                if (moveDirection.y > 0)
                {
                    moveDirection.y = -Mathf.Abs(moveDirection.y);
                    GetComponent<Rigidbody2D>().velocity = moveDirection * runSpeed();
                }
            }
        }
        else if (collision.tag == "WeaponLight" && hp > 0)
        {
            // The slow state is recorded even on frames where the throttle below skips damage.
            if (GameControl.GetInstance().PropFlag[(int)PropCtrl.PropType.PropLater]) { isSlowing = true; }
            else { isSlowing = false; }

            float curtime = Time.time;
            if (curtime > m_NextHited)
            {
                m_NextHited = curtime + 0.1f;
            }
            else
            {
                return;
            }

            float bulletpower = GameAccountCahche.GetInstance().GameCacheInfo.getCurWeaponPower();
            // Float damage is truncated: hp 10 hit by 2.5 becomes (int)7.5 = 7.
            hp = (int)(hp - bulletpower);
            if (hp <= 0)
            {
                //此处 如果存在子行星
                if (splitTimes > 0)
                {
                    // Each child gets fullhp divided by splitOnce, at least 1: fullhp 10 and
                    // splitOnce 3 give three children of 3 hp, each with one fewer split
                    // generation.
                    int halfHp = fullhp / splitOnce;
                    if (halfHp < 1)
                    {
                        halfHp = 1;
                    }
                    for (int i = 0; i < splitOnce; ++i)
                    {
                        CreatePlanetSelf(halfHp, this.deadCoin, splitTimes - 1);
                    }
                }
                int deadCoin = this.deadCoin;
                if (GameControl.GetInstance().PropFlag[(int)PropCtrl.PropType.PropCoin])
                {
                    deadCoin++;
                }
                GameControl.GetInstance().AddScore(deadCoin);
                MsgMgr.SendMessage(UIEventID.PlanetDestory, pid.ConverToString());
                if (explosion != null)
                {
                    Instantiate(explosion, transform.position, transform.rotation, transform.parent);
                }

                //x:震动Vibrator的使用
                if (GameAccountCahche.GetInstance().GameCacheInfo.IsOpenShake)
                {
                    MapManager.Instance._ajo.Call("vibrate", 100);
                }
                // Played apart from the planet, which is destroyed at the frame's end.
                AudioSource.PlayClipAtPoint(GetComponent<AudioSource>().clip, transform.position);
                GameObject.Destroy(gameObject);
            }
            else
            {
                if (hited != null)
                {
                    Instantiate(hited, transform.position, transform.rotation, transform.parent);
                }
                text.GetComponent<TextMesh>().text = hp.ToString();
                Sequence sequence = DOTween.Sequence();
                // Grows to 1.2 times m_scale and back, 0.02 s each way, ending at the Init scale.
                sequence.Append(transform.DOScale(HITED_PLANET_BIGGER * m_scale, 0.02f).SetEase(Ease.InCirc)).Append(transform.DOScale(1f * m_scale, 0.02f).SetEase(Ease.OutCirc));
                sequence.Play();
            }

        }
    }


    void OnTriggerEnter2D(Collider2D collision)
    {

        //实现 回弹
        if (collision.tag == "Boundary" || collision.tag == "Planet" || collision.tag == "Prop")
        {

            if (collision.name == "B_lf")
            {
                moveDirection.x = Mathf.Abs(moveDirection.x);
                GetComponent<Rigidbody2D>().velocity = moveDirection * runSpeed();
            }
            else if (collision.name == "B_rt")
            {
                moveDirection.x = -Mathf.Abs(moveDirection.x);
                GetComponent<Rigidbody2D>().velocity = moveDirection * runSpeed();
            }
            else if (collision.name == "B_up")
            {
                if (moveDirection.y > 0)
                {
                    moveDirection.y = -Mathf.Abs(moveDirection.y);
                    GetComponent<Rigidbody2D>().velocity = moveDirection * runSpeed();
                }
            }
            else if (collision.name == ConstData.MapEnd)
            {
                // MapEnd sends the planet back to its start position instead of destroying it.
                resetPosition();
            }
        }
        // A planet already killed this step (destroyed at the frame's end) takes no more hits.
        else if (hp > 0)
        {
            // Any tag other than walls, planets and props lands here, the player's collider
            // included: plane bullets deal the plane's power, doubled under PropDouble, while
            // either weapon deals the cached weapon power instead.
            float bulletpower = PlaneCtrl.Instance.power;
            if (GameControl.GetInstance().PropFlag[(int)PropCtrl.PropType.PropDouble])
            {
                bulletpower *= 2;
            }
            if (collision.tag == "WeaponStop" || collision.tag == "WeaponLight")
            {
                bulletpower = GameAccountCahche.GetInstance().GameCacheInfo.getCurWeaponPower();
            }
            hp = (int)(hp - bulletpower);
            //DailyTask  子弹的伤害处理
            DailyTaskDataManager.getInstance().updateIngSmallTaskProcessByType(TaskType.Type_total_damage, (int)bulletpower);

            if (hp <= 0)
            {
                //DailyTask 
                DailyTaskDataManager.getInstance().updateIngSmallTaskProcessByType(TaskType.Type_kill_planet, 1);
                //此处 如果存在子行星
                if (splitTimes > 0)
                {
                    // Splits the same way as under the light weapon.
                    int halfHp = fullhp / splitOnce;
                    if (halfHp < 1)
                    {
                        halfHp = 1;
                    }
                    for (int i = 0; i < splitOnce; ++i)
                    {
                        CreatePlanetSelf(halfHp, this.deadCoin, splitTimes - 1);
                    }
                }

                int deadCoin = this.deadCoin;
                if (GameControl.GetInstance().PropFlag[(int)PropCtrl.PropType.PropCoin])
                {
                    // The coin prop adds one coin and sends a fly-coin notification from the
                    // planet to the play panel's coin position.
                    deadCoin++;
                    //增加了飞金币的行为
                    MsgMgr.SendMessage(UIEventID.FlyCoinNotify, 1, transform.position.x, transform.position.y, transform.position.z, UI_PlayPanel.CoinPos.x, UI_PlayPanel.CoinPos.y, UI_PlayPanel.CoinPos.z, 0.7f);
                }
                GameControl.GetInstance().AddScore(deadCoin);
                MsgMgr.SendMessage(UIEventID.PlanetDestory, pid.ConverToString());
                if (explosion != null)
                {
                    Instantiate(explosion, transform.position, transform.rotation, transform.parent);
                }

                //x:震动Vibrator的使用
                if (GameAccountCahche.GetInstance().GameCacheInfo.IsOpenShake)
                {
                    Handheld.Vibrate();
                }
                // Played apart from the planet, which is destroyed at the frame's end.
                AudioSource.PlayClipAtPoint(GetComponent<AudioSource>().clip, transform.position);
                GameObject.Destroy(gameObject);
            }
            else
            {
                //实现旋转减速
                if (GameControl.GetInstance().PropFlag[(int)PropCtrl.PropType.PropLater]) { isSlowing = true; }
                else { isSlowing = false; }

                if (hited != null)
                {
                    Instantiate(hited, transform.position, transform.rotation, transform.parent);
                }
                text.GetComponent<TextMesh>().text = hp.ToString();
                Sequence sequence = DOTween.Sequence();
                sequence.Append(transform.DOScale(HITED_PLANET_BIGGER * m_scale, 0.02f).SetEase(Ease.InCirc)).Append(transform.DOScale(1f * m_scale, 0.02f).SetEase(Ease.OutCirc));
                sequence.Play();
                // Only bullets carry a hit sound here; it plays at the bullet's position because
                // the bullet is destroyed below.
                if (collision.tag == "Bullet")
                {
                    AudioSource.PlayClipAtPoint(collision.GetComponent<AudioSource>().clip, collision.transform.position);
                }
                // A surviving hit from the stop weapon reverses the direction with random jitter,
                // up to +1 on y and ±0.5 on x, then renormalizes; Update applies it to velocity on
                // the next frame.
                if (collision.tag == "WeaponStop")
                {
                    //靠近两侧弹出
                    moveDirection.y = -moveDirection.y + UnityEngine.Random.Range(0f, 1f);
                    moveDirection.x = -moveDirection.x + UnityEngine.Random.Range(-0.5f, 0.5f);
                    moveDirection.Normalize();
                }
            }
        }

        // Player contact spawns the explosion at the player and ends the game, but only when
        // playerExplosion is assigned.
        if (collision.tag == "Player")
        {
            if (playerExplosion != null)
            {
                Instantiate(playerExplosion, collision.transform.position, collision.transform.rotation, transform.parent);
                GameControl.GetInstance().GameOver();
            }
        }
        // Destroys whatever hit the planet, except the walls, planets and props it bounces off, the
        // light weapon and a stop weapon that has just killed it.
        if (collision.tag != "Boundary" && collision.tag != "Planet" && collision.tag != "Prop" && collision.tag != "WeaponLight" && (collision.tag != "WeaponStop" || hp >= 0))
        {
            //添加不是武器子弹的删除判定
            GameObject.Destroy(collision.gameObject);
        }



    }


    /// <summary>
    /// Random.Range with ints excludes the upper bound, so hp is in [Hp1, Hp2) and likewise the
    /// split and coin values; scale is a float range from 0.4 to 1. The direction has x in [-50,
    /// 50) against y -100, so after normalizing it points down within about 27° of vertical.
    /// </summary>
    public static int CreatePlanet(Transform parent, Vector3 start, PlanetData data, int pid)
    {

        GameObject go = ResLoader.LoadAndCreat("Prefab/Planet", parent);
        var skinPath = data.SkinPath;
        var initpos = start;
        var hp = UnityEngine.Random.Range(data.Hp1, data.Hp2);
        var type = data.Type;
        // Speed is divided by 5 and stored on every axis; runSpeed reads the y component.
        var speed = data.Speed / 5f;
        Vector3 direction = new Vector3(UnityEngine.Random.Range(-50, 50), -100, 0);
        direction.Normalize();
        var spliteOnce = UnityEngine.Random.Range(data.SplitOnce1, data.SplitOnce2);
        var spliteTimes = UnityEngine.Random.Range(data.SplitTimes1, data.SplitTimes2);
        var deadCoin = UnityEngine.Random.Range(data.DeadCoin1, data.DeadCoin2);
        var scale = UnityEngine.Random.Range(0.4f, 1f);
        var delay = 0;
        go.transform.position = start;
        go.transform.GetComponent<PlanetCtrl>().Init(pid, skinPath, initpos, new Vector3(speed, speed, speed), hp, type, spliteOnce, spliteTimes, deadCoin, scale, delay, direction);
        // Counts the planet plus all possible descendants, the sum of splitOnce^i for i from 0 to
        // splitTimes: splitOnce 2 and splitTimes 2 give 1 + 2 + 4 = 7.
        int qNum = 0;
        for (int i = 0; i <= spliteTimes; ++i)
        {
            qNum += (int)Mathf.Pow(spliteOnce, i);
        }
        return qNum;

    }



    /// <summary>
    /// Spawns one child within 0.1 of this planet on each axis, with the same skin, type, pid and
    /// splitOnce, half the scale but at least 0.4, and this planet's spawn point as its reset
    /// position.
    /// </summary>
    private GameObject CreatePlanetSelf(int hp, int deadCoin, int spliteTimes)
    {

        GameObject go = ResLoader.LoadAndCreat("Prefab/Planet", transform.parent);
        var skinPath = this.skinPath;
        var initpos = transform.position;
        initpos.x = UnityEngine.Random.Range(initpos.x - 0.1f, initpos.x + 0.1f);
        initpos.y = UnityEngine.Random.Range(initpos.y - 0.1f, initpos.y + 0.1f);
        var type = this.type;
        var spliteOnce = this.splitOnce;
        var speed = this.moveSpeed.x;
        var scale = this.m_scale / 2;
        if (scale < 0.4f) { scale = 0.4f; }
        Vector3 direction = moveDirection;
        // 80 of the 99 values 0–98 give a reflected, jittered direction; the rest start a fresh
        // downward direction as in CreatePlanet.
        if (UnityEngine.Random.Range(0, 99) < 80)
        {
            direction.y = -direction.y + UnityEngine.Random.Range(0f, 1f);
            direction.x = -direction.x + UnityEngine.Random.Range(-0.5f, 0.5f);

        }
        else
        {
            direction = new Vector3(UnityEngine.Random.Range(-50, 50), -100, 0);
        }
        direction.Normalize();
        var delay = 0;
        go.transform.position = initpos;
        go.transform.GetComponent<PlanetCtrl>().Init(pid, skinPath, this.initPos, new Vector3(speed, speed, speed), hp, type, spliteOnce, spliteTimes, deadCoin, scale, delay, direction);
        return go;

    }

    /// <summary>
    /// 0.33 replaces the normal speed under the slow prop or after a slowed hit; otherwise
    /// moveSpeed.y is used.
    /// </summary>
    private float runSpeed()
    {
        if (GameControl.GetInstance().PropFlag[(int)PropCtrl.PropType.PropSlow] || isSlowing)
        {
            return 0.33f;
        }
        else
        {
            return moveSpeed.y;
        }
    }
}


/// <summary>
/// Plain data holder with no behaviour of its own.
/// </summary>
public class PlanetQueue
{
    public int pid;
    public string planetId;
    public int planetNum;
}
