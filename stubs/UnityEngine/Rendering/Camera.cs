// Stand-in for Unity's Camera (no renderer here): Camera.main and a plain screen-to-world mapping.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        internal float unitsPerPixel = 1f;

        /// <summary>The first live camera that is active and enabled and tagged "MainCamera"; null when none.</summary>
        public static Camera main
        {
            get
            {
                foreach (var camera in Object.AllLive<Camera>())
                {
                    if (camera.isActiveAndEnabled && camera.tag == "MainCamera")
                        return camera;
                }
                return null;
            }
        }

        /// <summary>
        /// world = camera position + (x * s, y * s, z), s the world units per screen pixel the host sets
        /// (Host.SetScreenToWorldScale, 1 by default); z is the distance in front of the camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var origin = transform.position;
            return new Vector3(origin.x + position.x * unitsPerPixel, origin.y + position.y * unitsPerPixel,
                origin.z + position.z);
        }
    }
}
