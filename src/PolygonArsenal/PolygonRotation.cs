/*
 * Rotates the object every frame by rotateVector degrees per second, in local or world space as
 * chosen by rotateSpace.
 */
using UnityEngine;

namespace PolygonArsenal
{
    public class PolygonRotation : MonoBehaviour
    {
        public enum spaceEnum { Local, World}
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
                transform.Rotate(rotateVector * Time.deltaTime);
            }

            if (rotateSpace == spaceEnum.World)
            {
                // Space.World turns around the scene axes, so a tilted object with (0, 90, 0)
                // still spins around world up.
                transform.Rotate(rotateVector * Time.deltaTime, Space.World);
            }
        }
    }
}
