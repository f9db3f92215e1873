using UnityEngine;

/// <summary>
/// A ship's shot: slides from the muzzle to its column's x, then flies straight up until the top
/// wall or a planet takes it.
/// </summary>
public class PlaneBullet : MonoBehaviour
{
    private const float SPREAD_TIME = 0.1f;

    public float speed;

    public void Fire(Vector3 target)
    {
        GetComponent<Rigidbody2D>().velocity = new Vector2((target.x - transform.position.x) / SPREAD_TIME, speed);
        Invoke("FlyUp", SPREAD_TIME);
    }

    void FlyUp()
    {
        GetComponent<Rigidbody2D>().velocity = new Vector2(0, speed);
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.name == "B_up")
        {
            Destroy(gameObject);
        }
    }
}
