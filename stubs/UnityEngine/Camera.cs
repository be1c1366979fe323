// Stand-in for the Unity engine (plain, for running the game's scripts in a console host).
namespace UnityEngine
{
    // Always maps orthographically: orthographicSize world units from the centre to the top of the screen.
    public class Camera : Behaviour
    {
        /// <summary>
        /// True by default here, where a camera added in Unity starts as perspective; no mapping
        /// below reads this field.
        /// </summary>
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;

        public static Camera main
        {
            get
            {
                foreach (Camera camera in FindObjectsOfType<Camera>())
                {
                    if (camera.isActiveAndEnabled && camera.gameObject.tag == "MainCamera")
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Scales by the whole Screen height; the camera's viewport rect, which Unity applies,
        /// plays no part here.
        /// </summary>
        private float PixelsPerUnit => Screen.height / (2f * orthographicSize);

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 offset = position - transform.position;
            Quaternion rotation = transform.rotation;
            return new Vector3(
                Screen.width / 2f + Vector3.Dot(offset, rotation * Vector3.right) * PixelsPerUnit,
                Screen.height / 2f + Vector3.Dot(offset, rotation * Vector3.up) * PixelsPerUnit,
                Vector3.Dot(offset, rotation * Vector3.forward));
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Quaternion rotation = transform.rotation;
            return transform.position
                + rotation * Vector3.right * ((position.x - Screen.width / 2f) / PixelsPerUnit)
                + rotation * Vector3.up * ((position.y - Screen.height / 2f) / PixelsPerUnit)
                + rotation * Vector3.forward * position.z;
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            return new Ray(origin, transform.rotation * Vector3.forward);
        }
    }
}
