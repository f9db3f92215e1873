using UnityEngine;

/// <summary>
/// Short-lived object destroyed after one second.
/// </summary>
public class WeaponLight : MonoBehaviour
{
    public float speed;
    public float timer;
    public int power;

    // Start is called before the first frame update
    void Start()
    {
        timer = 0;
    }

    public void Fire(int rate)
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    private void FixedUpdate()
    {
        // deltaTime inside FixedUpdate is the fixed step, so the lifetime counts in physics time.
        timer += UnityEngine.Time.deltaTime;
        if (timer >= 1.0f)
        {
            Destroy(this.gameObject);
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {

    }
}
