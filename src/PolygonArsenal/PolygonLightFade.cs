/*
 * Fades the attached Light linearly to zero over life seconds and, if killAfterLife is set,
 * destroys the GameObject when it gets there.
 */
using UnityEngine;

namespace PolygonArsenal
{
public class PolygonLightFade : MonoBehaviour {

    Light li;
    float initIntensity;
    [Header("Seconds to dim the light")]
    public float life = 0.2f;
    public bool killAfterLife = true;
	// Use this for initialization
	void Start () {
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
	
	// Update is called once per frame
	void Update () {

        if (gameObject.GetComponent<Light>())
        {
            // With life 0.5, a light of intensity 2 loses 4 units per second and hits zero after
            // half a second.
            li.intensity -= initIntensity * (Time.deltaTime / life);
            if (killAfterLife && li.intensity <= 0)
            {
                Destroy(gameObject);
            }
        }
	}
}
}
