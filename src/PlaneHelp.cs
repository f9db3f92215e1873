/*
 * Runs a helper plane that copies the main plane's firing: it reads PlaneCtrl.Instance for the
 * touch state, fire rate, column count and gap, and fires its own bullets on its own timer.
 * CreatePlane spawns it at the main plane, PlaneCtrl.LateUpdate feeds it positions through
 * updatePosition, and flyaway sends it off screen and destroys it.
 */
using DG.Tweening;



using UnityEngine;

public class PlaneHelp : MonoBehaviour

{

    private float nextFire;

    public GameObject shot;

    public Transform shotPos;



    public Vector3 initPos;

    /// <summary>
    /// Set only after the Init tween completes and cleared by flyaway; updatePosition ignores calls
    /// while it is false.
    /// </summary>
    private bool inplace;


    public static PlaneHelp Instance;


    void Awake()

    {

        Instance = this;

        inplace = false;
    }

    private void Init(Vector3 strat)

    {

        initPos = strat;

        // A zero-duration tween; its completion callback is what lets updatePosition start moving
        // the helper.
        transform.DOMove(strat, 0).OnComplete(() =>
        {

            inplace = true;

        }
        );

        transform.DOScale(0.8f, 0);

    }

    // Use this for initialization

    void Start()

    {}



    // Update is called once per frame

    void Update()
    {
        // Update shares nextFire with FixedUpdate, so it fires only what FixedUpdate would: a
        // single-column shot while the game runs and the finger is down.
        if (!GameControl.GetInstance().IsRunning || !PlaneCtrl.Instance.isTouch || PlaneCtrl.Instance.fireCol > 1)
        {
            return;
        }
        float curTime = Time.time;
        if (curTime > nextFire)
        {
            nextFire = curTime + 1 / PlaneCtrl.Instance.fireRate;
            Vector3 pos = shotPos.position;
            Instantiate(shot, this.shotPos.position, this.shotPos.rotation, transform.parent).GetComponent<PlaneBullet>().Fire(pos);
        }
    }

    void FixedUpdate()

    {

        if (!GameControl.GetInstance().IsRunning)
        {
            return;
        }
        if (PlaneCtrl.Instance.isTouch)
        {
            float curTime = Time.time;
            if (curTime > nextFire)
            {
                nextFire = curTime + 1 / PlaneCtrl.Instance.fireRate;
                bool isEven = PlaneCtrl.Instance.fireCol % 2 == 0;
                // Same column layout as PlaneCtrl, but always with the plain shot prefab.
                for (int i = 0; i < PlaneCtrl.Instance.fireCol; ++i)
                {
                    Vector3 pos = shotPos.position;
                    pos.x = pos.x - (PlaneCtrl.Instance.fireCol / 2 * PlaneCtrl.Instance.gapCol) + i * PlaneCtrl.Instance.gapCol;
                    if (isEven)
                    {
                        pos.x += PlaneCtrl.Instance.gapCol / 2;
                    }
                    Instantiate(this.shot, this.shotPos.position, this.shotPos.rotation, transform.parent).GetComponent<PlaneBullet>().Fire(pos);
                }
            }
        }

    }

    public static GameObject CreatePlane(PlaneCtrl pc)
    {

        // Spawned under the main plane's parent at its current position.
        GameObject go = ResLoader.LoadAndCreat("Prefab/PlaneHelp", pc.transform.parent);

        go.transform.position = pc.transform.position;

        go.transform.GetComponent<PlaneHelp>().Init(pc.transform.position);

        return go;

    }



    public static void DestroyPlaneHelp()

    {

        if (Instance != null)

        {

            GameObject.Destroy(Instance.gameObject);

            Instance = null;

        }



    }



    public void updatePosition(Vector3 mainPos)
    {

        if (inplace)
        {

            // Keeps the helper 1 unit beside the plane near the side markers: with PlanetPosR at x
            // 2.5 and the plane at 2, 3 > 2.5 so the helper goes to x 1. Away from both markers it
            // doesn't move; the left check sees any shift the right check already made.
            if (mainPos.x + 1.0f > MapManager.Instance.PlanetPosR.transform.position.x)
            {

                mainPos.x -= 1.0f;

                transform.DOMove(mainPos, 0.1f);

            }

            if (mainPos.x - 1.0f < MapManager.Instance.PlanetPosL.transform.position.x)
            {

                mainPos.x += 1.0f;

                transform.DOMove(mainPos, 0.1f);

            }

        }

    }



    public void flyaway()
    {


        // Stops updatePosition from moving it while it leaves; it tweens to y -6 over 0.5 s, then
        // destroys itself.
        inplace = false;

        transform.DOMove(new Vector3(transform.position.x, -6, 0), 0.5f).OnComplete(() =>

        {

            GameObject.Destroy(gameObject);

        });



    }

}
