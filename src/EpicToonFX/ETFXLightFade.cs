/*
 * Dims the Light on this object to zero over life seconds, and removes that Light once it is used
 * up if killAfterLife is set.
 */
using UnityEngine;

namespace EpicToonFX
{
    public class ETFXLightFade : MonoBehaviour
    {
        Light li;
        float initIntensity;

        [Header("Seconds to dim the light")]
        public float life = 0.2f;
        public bool killAfterLife = true;

        void Start()
        {
            if (gameObject.GetComponent<Light>())
            {
                li = gameObject.GetComponent<Light>();
                initIntensity = li.intensity;
            }
            else
            {
                print("No light object found on " + gameObject.name);
            }
        }

        void Update()
        {
            if (gameObject.GetComponent<Light>())
            {
                // Each frame takes off a share of the starting intensity: starting at 2 with life
                // 0.2, that is 10 per second, reaching 0 after 0.2 seconds.
                li.intensity -= initIntensity * (Time.deltaTime / life);
                    
                if (killAfterLife && li.intensity <= 0)
                {
                    Destroy(gameObject.GetComponent<Light>());
                }
            }
        }
    }
}
