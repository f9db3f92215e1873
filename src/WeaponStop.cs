using UnityEngine;

/// <summary>
/// Projectile launched upward that bounces off the boundaries at a constant speed.
/// </summary>
public class WeaponStop : MonoBehaviour
{
    public float speed;
    public int score;
    public int power;
    Vector3 moveDirection;
    // Start is called before the first frame update
    void Start()
    {
        // x -50..49 against y 100 gives an upward heading up to about 27 degrees off vertical.
        moveDirection = new Vector3(UnityEngine.Random.Range(-50, 50), 100, 0f);
        moveDirection.Normalize();
        this.GetComponent<Rigidbody2D>().velocity = moveDirection * speed;
        // Turned about z to face the heading (the sprite points up).
        this.transform.eulerAngles = new Vector3(0, 0, Mathf.Atan2(moveDirection.y, moveDirection.x) * Mathf.Rad2Deg - 90);
    }

    public void Fire(int power)
    {
        this.power = power;
    }

    // Update is called once per frame
    void Update()
    {
        this.transform.eulerAngles = new Vector3(0, 0, Mathf.Atan2(moveDirection.y, moveDirection.x) * Mathf.Rad2Deg - 90);
    }

    void OnTriggerEnter2D(Collider2D collision)
    {


        if (collision.tag == "Boundary")
        {
            if (collision.name == "B_lf")
            {
                // Always away from the wall, as in PropCtrl, so a repeated trigger cannot flip it
                // back.
                moveDirection.x = Mathf.Abs(moveDirection.x);
                this.GetComponent<Rigidbody2D>().velocity = moveDirection * speed;

            }
            else if (collision.name == "B_rt")
            {
                moveDirection.x = -Mathf.Abs(moveDirection.x);
                this.GetComponent<Rigidbody2D>().velocity = moveDirection * speed;
            }
            else if (collision.name == "B_up")
            {

                // Flips only while moving up, so two contacts cannot cancel out.
                if (moveDirection.y > 0)//防止两个对撞
                {
                    moveDirection.y = -moveDirection.y;
                    this.GetComponent<Rigidbody2D>().velocity = moveDirection * speed;
                }
            }
        }
    }
}
