/*
 * Dims the attached Light linearly from its starting intensity toward zero over life seconds. When
 * killAfterLife is set, it destroys the GameObject once the intensity reaches zero.
 */
using UnityEngine;

namespace PixelArsenal
{
    public class PixelArsenalLightFade : MonoBehaviour
    {
        Light li;
        float initIntensity;
        [Header("Seconds to dim the light")]
        public float life = 0.2f;
        public bool killAfterLife = true;
        // Use this for initialization
        void Start()
        {
            if (gameObject.GetComponent<Light>())
            {
                li = gameObject.GetComponent<Light>();
                initIntensity = li.intensity;
            }
            else
            {
                // Without a Light this only logs, and Update then does nothing because it rechecks
                // for the component.
                print("No light object found on " + gameObject.name);
            }
        }

        // Update is called once per frame
        void Update()
        {
            if (gameObject.GetComponent<Light>())
            {
                // With life 0.2 at 60 fps, each frame removes about 1/12 of the starting
                // intensity, so the light reaches zero in roughly 12 frames.
                li.intensity -= initIntensity * (Time.deltaTime / life);
                if (killAfterLife && li.intensity <= 0)
                {
                    Destroy(gameObject);
                }
            }
        }
    }
}
