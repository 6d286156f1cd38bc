// Stand-in for the Unity engine: a camera with a plain fixed top-down projection onto a 1080 x 1920 screen.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>The first enabled camera in the scene.</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera camera in EngineHost.FindObjects<Camera>(false))
                {
                    if (camera.enabled)
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        /// <summary>50 pixels a unit around the screen centre: world x to screen x, world z to screen y.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return new Vector3(540 + position.x * 50, 960 + position.z * 50, position.y);
        }
    }
}
