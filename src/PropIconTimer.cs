/*
 * Shows a prop's icon and counts down the prop's duration. When time runs out it sends
 * PropTimerEnd with the prop id and removes itself; it is also removed when the game stops
 * running.
 */
using UnityEngine;
using UnityEngine.UI;
public class PropIconTimer : MonoBehaviour
{
    int propid;
    float time;
    bool active;
    private void Awake()
    {
        time = 0;
        // Until Init runs, active stays false, so nothing counts down.
        active = false;
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (!GameControl.GetInstance().IsRunning)
        {
            Destroy(this.gameObject);
            return;
        }
    }

    void FixedUpdate()
    {
        if (active)
        {
            // Inside FixedUpdate, deltaTime is the fixed step, so the countdown follows physics
            // time.
            time -= UnityEngine.Time.deltaTime;
            if (time <= 0)
            {
                MsgMgr.SendMessage(UIEventID.PropTimerEnd, propid.ToString());
                active = false;
                Destroy(this.gameObject);
            }
        }

    }

    private void Init(string skinPath, Vector3 strat, int time, int propid)
    {
        this.transform.position = strat;
        this.transform.GetComponentInChildren<SpriteRenderer>().sprite = ResLoader.Load<Sprite>(skinPath);
        this.propid = propid;
        // The duration comes from the Prop table's Time field.
        this.time = time;
        active = true;
    }

    public static GameObject CreatePropIcon(Transform parent, Vector3 start, PropData data)
    {

        GameObject prop = ResLoader.LoadAndCreat("Prefab/PropIcon", parent);
        prop.transform.position = start;
        prop.transform.GetComponent<PropIconTimer>().Init(
            data.IconSkinPath,
            start,
            data.Time,
            data.id);
        return prop;
    }
}
