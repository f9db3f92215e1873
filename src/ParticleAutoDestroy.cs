/*
 * Destroys its game object once every ParticleSystem in its hierarchy, gathered at Start, reports
 * stopped; with none found it destroys on the first Update.
 */
using UnityEngine;

public class ParticleAutoDestroy : MonoBehaviour
{

    private ParticleSystem[] particleSystems;

    void Start()
    {
        particleSystems = GetComponentsInChildren<ParticleSystem>();
    }

    void Update()
    {
        bool isDead = true;
        foreach (ParticleSystem ps in particleSystems)
        {
            if (!ps.isStopped)
            {
                isDead = false;
            }
        }
        if (isDead)
        {
            Destroy(gameObject);
        }
    }
}
