/*
 * Moves a collectable prop that drifts down and bounces off the side and top walls; at the map end
 * it restarts from its spawn point. A touch by the player or helper counts toward the eat-prop
 * daily task, removes the prop and sends EatProps with its id. CreateProp builds one from the Prop
 * prefab.
 */
using System;
using UnityEngine;
using DailyTask;
using UnityEngine.UI;
public class PropCtrl : MonoBehaviour
{
    /// <summary>
    /// Prop kinds, valued as the Prop table's ids.
    /// </summary>
    public enum PropType
    {
        PropDouble = 1,
        PropSlow,
        PropCoin,
        PropNone,
        PropLater,
        PropHelp,
    }

    private Vector3 initPos;
    public Vector3 moveSpeed;
    private Vector3 moveDirection;
    private int propid;
    private float delay = 0;
    /// <summary>
    /// Sends the prop back to its spawn point with its current heading, so it loops until eaten.
    /// </summary>
    public void resetPosition()
    {
        this.transform.position = initPos;
        this.GetComponent<Rigidbody2D>().velocity = moveDirection * moveSpeed.y;
    }

    void Start()
    {
        delay = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // Props are removed as soon as the game stops running.
        if (!GameControl.GetInstance().IsRunning)
        {
            Destroy(this.gameObject);
            return;
        }

        if (GameControl.GetInstance().IsOver)
        {
            // After game over the velocity is still set each frame, but nothing else runs.
            this.GetComponent<Rigidbody2D>().velocity = moveDirection * moveSpeed.y;

            return;
        }

        // delay starts at 0, so the velocity is reapplied every frame, undoing any change made by
        // physics.
        delay -= UnityEngine.Time.deltaTime;
        if (delay < 0)
        {
            this.GetComponent<Rigidbody2D>().velocity = moveDirection * moveSpeed.y;
        }
    }



    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Boundary")
        {
            if (collision.name == "B_lf")
            {
                // The sign is set rather than flipped, so the prop keeps moving away from the wall
                // even if the trigger fires again.
                moveDirection.x = Mathf.Abs(moveDirection.x);
                this.GetComponent<Rigidbody2D>().velocity = moveDirection * moveSpeed.y;
            }
            else if (collision.name == "B_rt")
            {
                moveDirection.x = -Mathf.Abs(moveDirection.x);
                this.GetComponent<Rigidbody2D>().velocity = moveDirection * moveSpeed.y;
            }
            else if (collision.name == "B_up")
            {
                if (moveDirection.y > 0)//防止两个对撞
                {
                    moveDirection.y = -Mathf.Abs(moveDirection.y);
                    this.GetComponent<Rigidbody2D>().velocity = moveDirection * moveSpeed.y;
                }
            }
            else if (collision.name == ConstData.MapEnd)
            {
                resetPosition();
            }
        }
        else if (collision.tag == "Player" || collision.tag == "PlayerHelp")
        {
            DailyTaskDataManager.getInstance().updateIngSmallTaskProcessByType(TaskType.Type_eat_prop, 1);
            Destroy(this.gameObject);

            // Destroy takes effect at the end of the frame, so the message still goes out.
            MsgMgr.SendMessage(UIEventID.EatProps, propid.ToString());
        }
    }

    private void Init(string skinPath, Vector3 strat, Vector3 speed, Vector3 direction, int propid)
    {
        initPos = strat;
        this.transform.position = strat;
        moveSpeed = speed;
        moveDirection = direction;

        this.transform.GetComponentInChildren<SpriteRenderer>().sprite = ResLoader.Load<Sprite>(skinPath);

        this.propid = propid;
    }

    /// <summary>
    /// x is drawn from -50 to 49 against a y of -100, so after normalizing, the heading points down
    /// at most about 27 degrees off vertical. A speed of 1 gives a velocity of length 1.
    /// </summary>
    public static GameObject CreateProp(Transform parent, Vector3 start, PropData data)
    {
        float speed = 1f;
        int r = UnityEngine.Random.Range(-50, 50);
        Vector3 direction = new Vector3(r, -100, 0f);
        direction.Normalize();
        GameObject prop = ResLoader.LoadAndCreat("Prefab/Prop", parent);
        prop.transform.position = start;
        prop.transform.GetComponent<PropCtrl>().Init(
            data.SkinPath,
            start,
            new Vector3(speed, speed, speed),
            direction,
            data.id);
        return prop;
    }
}
