/*
 * Spins the object each frame by rotateVector degrees per second, around either its own axes or
 * the world axes depending on rotateSpace.
 */
using UnityEngine;

namespace PixelArsenal
{
    public class PixelArsenalRotation : MonoBehaviour
    {
        public enum spaceEnum { Local, World }
        public spaceEnum rotateSpace;

        [Header("Rotate axises by degrees per second")]
        public Vector3 rotateVector = Vector3.zero;

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            if (rotateSpace == spaceEnum.Local)
            {
                // Multiplying by Time.deltaTime makes the speed frame-rate independent, so (0, 90,
                // 0) gives a quarter turn per second around local axes.
                transform.Rotate(rotateVector * Time.deltaTime);
            }

            if (rotateSpace == spaceEnum.World)
            {
                transform.Rotate(rotateVector * Time.deltaTime, Space.World);
            }
        }
    }
}
